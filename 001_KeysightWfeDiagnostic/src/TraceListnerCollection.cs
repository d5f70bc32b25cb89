using System;
using System.Diagnostics;

namespace Keysight.Wfe.Diagnostic
{
    /// <summary>
    /// This class stores the set of Trace Listner type.
    /// </summary>
    internal class TraceListnerCollection
    {
        #region MemberVariable

        /// <summary>
        /// This is the number of listeners in use. Slots from this index upward are null.
        /// </summary>
        private int _nCurrentCount = 0;
        private TraceListener[] _TraceListnerArr;
        private object WriteLock;
        #endregion
        #region Constructors
        public TraceListnerCollection()
            : this(2)
        { }

        /// <summary>
        /// size must not be negative. A size of 0 still works, because the first add grows the
        /// array.
        /// </summary>
        public TraceListnerCollection(int size)
        {
            _TraceListnerArr = new TraceListener[size];
            WriteLock = new object();
        }
        #endregion
        #region Helper Method
        internal void AddListner(TraceListener oTraceListener)
        {
            // Null listeners are ignored.
            if (oTraceListener != null)
            {
                lock (WriteLock)
                {
                    // The count is incremented before the store fails, so the catch block puts the
                    // listener at _nCurrentCount - 1. With size 2, the third add raises the count
                    // to 3, resizes the array to 6 and stores at index 2.
                    try
                    {
                        //Insert the Trace Listner in thr Array
                        _TraceListnerArr[_nCurrentCount++] = oTraceListener;
                    }
                    //Catch the out of index range Exception and increase the size of the Listner Array
                    catch (IndexOutOfRangeException oException)
                    {
                        string strException = oException.ToString();
                        //Incress the out of range by double
                        Array.Resize<TraceListener>(ref _TraceListnerArr, _nCurrentCount * 2);
                        //Set the listner at the out of bound index
                        _TraceListnerArr[_nCurrentCount - 1] = oTraceListener;
                    }
                }
            }
        }

        /// <summary>
        /// Listeners compare by reference. Each match shifts the later entries down one slot and
        /// clears the freed last slot.
        /// </summary>
        internal void RemoveListner(TraceListener oTraceListener)
        {
            lock (WriteLock)
            {
                for (int index = 0; index < this._nCurrentCount; index++)
                {
                    if (this._TraceListnerArr[index] == oTraceListener)//if found then adjust the array
                    {
                        //Make it as null for gracefull replace and shifting.
                        _TraceListnerArr[index] = null;
                        int temp;
                        for (temp = index; temp < _nCurrentCount - 1; temp++)
                        {
                            _TraceListnerArr[temp] = _TraceListnerArr[temp + 1];
                        }
                        _TraceListnerArr[temp] = null;
                        _nCurrentCount--;
                        // Check this slot again: the entry shifted into it may be another copy.
                        index--;
                    }
                }
            }
        }
        internal void WriteLine(string message)
        {
            // The lock keeps RemoveListner on another thread from shifting the slots under the loop.
            lock (WriteLock)
            {
                for (int index = 0; index < this._nCurrentCount; index++)
                {
                    try
                    {
                        this._TraceListnerArr[index].WriteLine(message);
                    }
                    catch (Exception oException)
                    {
                        string strErrMessage = oException.ToString();
                        //call close and remove that Trace Listner from listner array
                        this._TraceListnerArr[index].Close();
                        RemoveListner(_TraceListnerArr[index]);
                        // Stepping back lets the listener shifted into this slot receive the message
                        // too.
                        index--;
                    }
                }
            }
        }
        #endregion

    }
}
