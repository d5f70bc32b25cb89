/*
 * Sends trace text to a remote endpoint over a socket. The constructor reads the address, port and
 * socket kind from the child elements of an XML node, then connects once. If the connection fails,
 * the socket stays null and Write drops every message without error. WriteLine forwards to Write
 * unchanged, and text is sent as ASCII bytes. Close, also run from the finalizer, closes the
 * socket and clears it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Xml;
using System.Text;

namespace Keysight.Wfe.Diagnostic
{
    /// <summary>
    /// This Listner is used to send the data thro Socket Connection (over the network)
    /// </summary>
    public class SocketListner : TraceListener
    {
        #region Member Variable

        private IPAddress _IPAddress;
        private int _nPort;
        private AddressFamily _AddressFamily;
        private SocketType _SocketType;
        private ProtocolType _ProtocolType;
        private Socket _socketConected = null;
        /// <summary>
        /// Held around each Send so that calls from different threads go out one at a time.
        /// </summary>
        private object _WriteLockObj = new object();
        private object _WriteLineLockObj = new object();

        #endregion
        #region Constructor

        public SocketListner(XmlNode oXmlNode)
        {
            //Load the settings from xml
            LoadSettingsFromXML(oXmlNode);
            //Connect the Client to the Serer
            Connect();
        }

        #endregion
        #region Destuctor
        /// <summary>
        /// Runs Close when the listener is collected; Close absorbs the exception raised if the
        /// socket is already null.
        /// </summary>
        ~SocketListner()
        {
            Close();
        }
        #endregion

        #region Private & Helper

        private void LoadSettingsFromXML(XmlNode oXmlNode)
        {
            for (int i = 0; i < oXmlNode.ChildNodes.Count; i++)
            {
                switch (oXmlNode.ChildNodes[i].Name)
                {
                    // The address and port elements carry an attribute named after the element
                    // itself, while the three enum elements use an attribute named Value. Other
                    // element names are skipped.
                    case "RemoteIPAddress":
                        _IPAddress = IPAddress.Parse(oXmlNode.ChildNodes[i].Attributes.GetNamedItem("RemoteIPAddress").Value);
                        break;
                    case "RemotePort":
                        // int.Parse throws on non-numeric text, and the exception leaves the
                        // constructor.
                        this._nPort = int.Parse(oXmlNode.ChildNodes[i].Attributes.GetNamedItem("RemotePort").Value);
                        break;
                    case "AddressFamily":
                        // The final true makes Enum.Parse ignore case, so "internetwork" and
                        // "InterNetwork" give the same value.
                        _AddressFamily = (AddressFamily)System.Enum.Parse(typeof(AddressFamily), oXmlNode.ChildNodes[i].Attributes.GetNamedItem("Value").Value, true);
                        break;
                    case "SocketType":
                        _SocketType = (SocketType)System.Enum.Parse(typeof(SocketType), oXmlNode.ChildNodes[i].Attributes.GetNamedItem("Value").Value, true);
                        break;
                    case "ProtocolType":
                        _ProtocolType = (ProtocolType)System.Enum.Parse(typeof(ProtocolType), oXmlNode.ChildNodes[i].Attributes.GetNamedItem("Value").Value, true);
                        break;

                }

            }
        }

        /// <summary>
        /// Connect the socket to the server.
        /// </summary>
        private void Connect()
        {
            try
            {
                //Create the instance of the Socket
                _socketConected = new Socket(_AddressFamily, _SocketType, _ProtocolType);
                IPEndPoint oIPEndPoint = new IPEndPoint(_IPAddress, _nPort);
                _socketConected.Connect(oIPEndPoint);
            }
            catch (SocketException oSocketException)
            {
                // Only SocketException is handled here. The partly made socket is closed and the
                // field set to null, which is the state Write checks before sending.
                string strException = oSocketException.ToString();
                if (_socketConected != null)
                    _socketConected.Close();
                _socketConected = null;
            }
        }
        #endregion

        #region TraceListner Members
        /// <summary>
        /// Closes the socket for the server.
        /// </summary>
        public override void Close()
        {
            try
            {
                // After a failed connect or an earlier Close the field is null; the resulting
                // exception is caught below and ignored.
                _socketConected.Close();
                _socketConected = null;
            }
            catch (Exception oException)
            {
                string strException = oException.ToString();
            }
        }

        /// <summary>
        /// Write to the socket for the server.
        /// </summary>
        /// <param name="strMessage"></param>
        public override void Write(string strMessage)
        {
            // A null socket means no connection exists, so the message is discarded.
            if (_socketConected != null)
            {
                lock (_WriteLockObj)
                {
                    try
                    {
                        //Send to the Server!
                        byte[] sendbuffer = Encoding.ASCII.GetBytes(strMessage);
						// Any SocketException from the send is swallowed, so one failed message
						// does not stop later writes.
						_socketConected.Send(sendbuffer);
                    }
                    catch (SocketException oSocketException)
                    {
                        string strException = oSocketException.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// ovverides the WriteLine and calls the Write.
        /// </summary>
        /// <param name="sMessage"></param>
        public override void WriteLine(string sMessage)
        {
            // No line terminator is appended, so consecutive lines arrive joined unless the
            // message already ends in one.
            Write(sMessage);
        }
        #endregion
    }
}
