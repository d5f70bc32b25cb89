/*
 * Builds an application exception that records a module, an event type, a numeric code and an
 * optional source, and formats a multi-line summary of them when it is constructed. Every public
 * constructor chains into the seven-argument one, which fills in code 0
 * (CommonExceptionCodes.UNKNOWN), a null source or a null inner exception where they are not
 * given. That constructor renders the summary through FormatExceptionString, which uses BuildStack
 * to walk the inner-exception chain. It then sends the text to ReleaseTrace.WriteException when
 * logging is requested, and to DebugTrace.WriteLine in DEBUG builds.
 */
using System;
using System.Text;

namespace Keysight.Wfe.Diagnostic
{
    /// <summary>
    /// Summary description for BaseException.
    /// </summary>
    public class BaseException : System.ApplicationException
    {
        private int _nCode;
        private enumModuleType _moduleType;
        private static string	_Source=""; 
        private static object	_LockObject		=new object(); 

        /// <summary>
        /// Private, so that every instance is made through a constructor that supplies module and
        /// event types.
        /// </summary>
        private BaseException() 
        {
        }

        /// <summary>
        /// Shortest form: no source, code UNKNOWN, no inner exception, and logging to the release
        /// trace switched on.
        /// </summary>
        public BaseException(enumModuleType oenumModuleType,
                             enumEventType oenumEventType,
                             string strMessage):
            this(oenumModuleType, oenumEventType, null, CommonExceptionCodes.UNKNOWN, strMessage, null, true)
        {
        }

        public BaseException(enumModuleType oenumModuleType,
                             enumEventType oenumEventType,
                             object oSource, 
                             string strMessage,
                             bool bLog):this(oenumModuleType,oenumEventType,oSource,CommonExceptionCodes.UNKNOWN,strMessage,null,bLog)
        {
        }

        /// <summary>
        /// Keeps the inner exception, so both Exception.InnerException and the summary's error
        /// stack include it; the code stays UNKNOWN.
        /// </summary>
        public BaseException(enumModuleType oenumModuleType, 
                             enumEventType oenumEventType,
                             string strMessage, 
                             Exception oInnerException,
                             bool bLog):this(oenumModuleType,oenumEventType,null,CommonExceptionCodes.UNKNOWN,strMessage,oInnerException,bLog)
        {
        }

        /// <summary>
        /// Constructor called with Source, Error Code and Error Message
        /// </summary>
        /// <param name="oSource"></param>
		public BaseException(enumModuleType oenumModuleType,
                             enumEventType oenumEventType,
                             object oSource,
                             int nCode,
                             string sMessage,
                             bool bLog):this(oenumModuleType,oenumEventType,oSource,nCode,sMessage,null,bLog)                             
        {
        }
        
        /// <summary>
        /// All other constructors end here; the message and inner exception go to
        /// System.ApplicationException, so Message and InnerException return them as usual.
        /// </summary>
        public BaseException(enumModuleType oenumModuleType,
                             enumEventType oenumEventType,
                             object oSource,
                             int nCode,
                             string sMessage,
                             Exception oInnerException,
                             bool bLog): base(sMessage,oInnerException)
        {
			string strException;

            // _Source is static and shared by all instances, so the summary shows the source passed
            // in (nothing for a null source), not this field.
            if(oSource!=null)
             _Source = oSource.ToString();

			// Kept for the ErrorCode and ModuleType properties; the event type and source are only
			// written into the summary.
			_nCode=nCode;
			_moduleType=oenumModuleType;


			strException = FormatExceptionString(oenumModuleType
                                                 ,oenumEventType
                                                 ,oSource
                                                 ,nCode
                                                 ,sMessage
                                                 ,oInnerException);
			// Only the ReleaseTrace call depends on bLog; with no braces, the DebugTrace line
			// after it runs for every instance, though the compiler drops that call from builds
			// without DEBUG because of its Conditional attribute.
			if(bLog)
			ReleaseTrace.WriteException(strException);
			DebugTrace.WriteLine(strException);
        }



        static private string FormatExceptionString(enumModuleType oenumModuleType, 
                                                enumEventType oenumEventType,
                                                object oSource,
                                                int nCode,
                                                string strMessage,
                                                Exception oInnerException)
        {
            StringBuilder strBuilder;
            string strError;

            // Locks on the shared static object, so only one thread at a time assembles a summary.
            lock(_LockObject)
            {
                strBuilder=new StringBuilder();

                // Built first so the chain text can be appended last, after the message section; a
                // null inner exception yields the NOT CHAINED marker.
                strError=BuildStack(oInnerException);

                strBuilder
                    .Append("\r\nEXCEPTION SUMMARY \r\n")
                    .Append("-----------------------\r\n")
                    .Append("\r\nDATE :- ")
                    .Append(DateTime.Now.ToShortDateString())
                    .Append("    TIME :- ")
                    .Append(DateTime.Now.ToShortTimeString())
                    .Append("\r\nEXCEPTION SOURCE :")
                    .Append(oSource)
                    .Append("\r\nEXCEPTION ZONE :")
                    .Append(oenumModuleType.ToString())
                    .Append("\r\nEXCEPTION EVENT :")
                    .Append(oenumEventType.ToString())
                    .Append("\r\nEXCEPTION CODE :")
                    .Append(nCode.ToString())
                    .Append("\r\n\r\n")
                    .Append("\r\nEXCEPTION MESSAGE :")
                    .Append("\r\n---------------------------\r\n")
                    .Append(strMessage)
                    .Append("\r\n\r\n")
                    .Append("\r\nINNER EXCEPTIONS :")
                    .Append("\r\n------------------------\r\n")
                    .Append(strError);
                return strBuilder.ToString();
            }
        }


        /// <summary>
        /// Lists every message in the chain, numbered from 1 starting at the exception passed in,
        /// then adds only that first exception's own stack trace. Example: an exception "read
        /// failed" wrapping one with "disk error" gives the lines (1)read failed and (2)disk error.
        /// </summary>
        static private string BuildStack(Exception oChainedException)
        {
            string     s = null;
            StringBuilder strBuilder;
            int nCounter=1;
            Exception innerException=null;

            if (oChainedException!=null)
            {
                strBuilder=new StringBuilder();
                strBuilder
                    .Append("\r\nError Stack\r\n")
                    .Append("-------------\r\n");

                innerException=oChainedException;

                // Follows InnerException links until one is null, so a chain of n exceptions
                // produces n numbered lines.
                while(innerException!=null)
                {
                    strBuilder
                        .Append("(")
                        .Append(nCounter)
                        .Append(")")
                        .Append(innerException.Message)
                        .Append("\r\n");

                    innerException=innerException.InnerException;
                    nCounter++;
                }

                // StackTrace is null for an exception that was never thrown, and appending null
                // adds nothing, so the Call Stack header may be followed by no text.
                strBuilder
                    .Append("\r\n-----------")
                    .Append("\r\nCall Stack\r\n")
                    .Append(oChainedException.StackTrace);

                s = strBuilder.ToString();                
            }
            else
            {
                s = "\r\nEXCEPTION WAS NOT CHAINED\r\n";
            }

            return s;
        }

        /// <summary>
        /// Returns the code given to the constructor, or 0 for constructors that take none.
        /// </summary>
        public int ErrorCode
        {
            get
            {
                return _nCode;
            }
        }

        public enumModuleType ModuleType
        {
            get
            {
                return _moduleType;
            }
        }

    }
}
