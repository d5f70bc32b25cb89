/*
 * Writes formatted diagnostic lines to a set of trace listeners in DEBUG builds only. Every method
 * other than the static constructor carries Conditional("DEBUG"), so calls from code compiled
 * without DEBUG are removed. DiagnosticConfig fills the module/event switch table and the four
 * header flags through LoadSettingsFromXML, and registers listeners through AddListner. Each
 * WriteLine overload funnels into WriteLineCheck, which consults the table, builds the optional
 * header fields and the message into one string, and hands it to the listener collection. All
 * state is static and shared by every caller.
 */
using System;
using System.Text;
using System.Xml;
using System.Diagnostics;
using System.Threading;

namespace Keysight.Wfe.Diagnostic
{
    public class DebugTrace
    {
        private static TraceListnerCollection _TraceCollection; 

        /// <summary>
        /// One flag per module and event pair; a message that asks to be checked is written only
        /// when its cell is true, and every cell starts false.
        /// </summary>
        private static bool[,] _ModuleEventInfo;

        /// <summary>
        /// Header switches set from the Descriptions section; all start off, so by default only the
        /// MESSAGE part is written.
        /// </summary>
        private static bool		_WriteThreadID			= false;
        private static bool		_WriteTime				= false;
        private static bool		_WriteModuleName		= false;
        private static bool		_WriteEventName			= false;

        static DebugTrace()
        {
            _TraceCollection = new TraceListnerCollection();
            // Indexed by (int)enumModuleType and (int)enumEventType, sized by their EnumSize values.
            _ModuleEventInfo = new bool[(int)enumModuleType.EnumSize,(int)enumEventType.EnumSize];
            // Runs after the collection and table exist because DiagnosticConfig's static
            // constructor, triggered here, calls back into AddListner and LoadSettingsFromXML on
            // this class; those calls proceed inside this constructor and would hit null fields if
            // the order were swapped.
            DiagnosticConfig.Init();
        }

        [Conditional("DEBUG")]
        internal static void LoadSettingsFromXML(XmlNode oXmlNode) 
        {
            // Walks the children of the DebugConfig element; names other than ModuleEventSettings
            // and Descriptions are skipped, including the master switch that DiagnosticConfig
            // already read.
            for(int i=0;i<oXmlNode.ChildNodes.Count;i++)
            {
                switch(oXmlNode.ChildNodes[i].Name)
                {
                    case "ModuleEventSettings":
                    {
                        for(int j=0;j<oXmlNode.ChildNodes[i].ChildNodes.Count;j++)
                        {
                            XmlNode oXmlNodeModuleEvent = oXmlNode.ChildNodes[i].ChildNodes[j];
                            
                            // A missing attribute makes GetNamedItem return null and the .Value
                            // access throw, and Enum.Parse throws on a name that is not an enum
                            // member (case is ignored). Either exception ends this method and
                            // reaches DiagnosticConfig's catch, leaving later settings unread.
                            string sModuleType = oXmlNodeModuleEvent.Attributes.GetNamedItem("enumValue").Value;
                            enumModuleType enModuleType = (enumModuleType) Enum.Parse(typeof(enumModuleType),sModuleType,true);

                            string sModuleValue = oXmlNodeModuleEvent.Attributes.GetNamedItem("Value").Value;
                            enumBoolValue enModuleTypeValue = (enumBoolValue) Enum.Parse(typeof(enumBoolValue),sModuleValue,true);
                            
                            for(int k=0;k<oXmlNodeModuleEvent.ChildNodes.Count;k++)
                            {
                                string sEventType = oXmlNodeModuleEvent.ChildNodes[k].Attributes.GetNamedItem("enumValue").Value;
                                enumEventType enEventType = (enumEventType) Enum.Parse(typeof(enumEventType),sEventType,true);

                                string sEventValue = oXmlNodeModuleEvent.ChildNodes[k].Attributes.GetNamedItem("Value").Value;
                                enumBoolValue enEventTypeValue = (enumBoolValue) Enum.Parse(typeof(enumBoolValue),sEventValue,true);
                                
                                // A pair is enabled only when both its module and its event are
                                // eON; for example, module eOFF with event eON stores false, so a
                                // module switch turns off all its listed events.
                                if(enModuleTypeValue == enumBoolValue.eON && enEventTypeValue == enumBoolValue.eON)
                                    _ModuleEventInfo[(int)enModuleType,(int)enEventType] = true;
                                else
                                    _ModuleEventInfo[(int)enModuleType,(int)enEventType] = false;
                            }
                        }
                    }
                        break;

                    case "Descriptions":
                    {
                        for(int j=0;j<oXmlNode.ChildNodes[i].ChildNodes.Count;j++)
                        {
                            switch(oXmlNode.ChildNodes[i].ChildNodes[j].Name)
                            {
                                case "WriteThreadID":
                                {
                                    string value = oXmlNode.ChildNodes[i].ChildNodes[j].Attributes.GetNamedItem("ThreadID").Value;
                                    enumBoolValue thread = (enumBoolValue) Enum.Parse(typeof(enumBoolValue),value,true);
                                
                                    // Any value other than eON, such as eOFF, turns the field off.
                                    _WriteThreadID = thread == enumBoolValue.eON ? true : false;
                                }
                                break;

                                case "WriteTime":
                                {
                                    string value = oXmlNode.ChildNodes[i].ChildNodes[j].Attributes.GetNamedItem("Time").Value;
                                    enumBoolValue time = (enumBoolValue) Enum.Parse(typeof(enumBoolValue),value,true);
                                
                                    _WriteTime = time == enumBoolValue.eON ? true : false;
                                }
                                break;

                                case "WriteModuleName":
                                {
                                    string value = oXmlNode.ChildNodes[i].ChildNodes[j].Attributes.GetNamedItem("ModuleName").Value;
                                    enumBoolValue modulename = (enumBoolValue) Enum.Parse(typeof(enumBoolValue),value,true);
                                
                                    _WriteModuleName = modulename == enumBoolValue.eON ? true : false;
                                }
                                break;

                                case "WriteEventName":
                                {
                                    string value = oXmlNode.ChildNodes[i].ChildNodes[j].Attributes.GetNamedItem("EventName").Value;
                                    enumBoolValue eventname = (enumBoolValue) Enum.Parse(typeof(enumBoolValue),value,true);
                                
                                    _WriteEventName = eventname == enumBoolValue.eON ? true : false;
                                }
                                break;
                            }
                        }
                    }
                        break;
                }
            }
        }

        [Conditional("DEBUG")]
        internal static void AddListner(TraceListener oTraceListener)
        {
            _TraceCollection.AddListner(oTraceListener);
        }

        [Conditional("DEBUG")]
        internal static void RemoveListner(TraceListener oTraceListener)
        {
            _TraceCollection.RemoveListner(oTraceListener);
        }
        
        [Conditional("DEBUG")]
        public static void WriteLine(bool bWrite,enumModuleType eModuleType,enumEventType eEventType,string message) 
        {
            // A false bWrite drops the message before any formatting is done.
            if(bWrite)
                WriteLine(eModuleType,eEventType,message);
        }
        
        [Conditional("DEBUG")]
        public static void WriteLine(string message) 
        {
            // Passes false for the check, so this overload is written whatever the table holds,
            // tagged as eMisce and eInfo.
            WriteLineCheck(false,enumModuleType.eMisce,enumEventType.eInfo,message);
        }

        [Conditional("DEBUG")]
        private static void WriteLineCheck(bool bcheckbeforeWrite,enumModuleType eModuleType,enumEventType eEventType,string message) 
        {
            // Writes when no check is asked for or when the pair's cell is true. Example: check
            // true with a false cell gives !(true && true), so nothing is written.
            if(!(bcheckbeforeWrite && !_ModuleEventInfo[(int)eModuleType,(int)eEventType])) 
            {
                StringBuilder sblDebugString = new StringBuilder();

                // The sections come in the order thread ID, time, module, event, message; only the
                // thread ID part starts with a line break, so with that flag off the entry begins
                // with two spaces.
                if(_WriteThreadID) 
                    sblDebugString.Append("\r\nWRITE THREAD ID :- ").Append(Thread.CurrentThread.ManagedThreadId.ToString());

                if(_WriteTime) 
                    sblDebugString.Append("  WRITE TIME :- ").Append(DateTime.Now.ToString());

                if(_WriteModuleName) 
                    sblDebugString.Append("  MODULE NAME :- ").Append(eModuleType.ToString());
                
                if(_WriteEventName) 
                    sblDebugString.Append("  EVENT NAME :- ").Append(eEventType.ToString());

                sblDebugString.Append("  MESSAGE :- ").Append(message).Append("\r\n");
                
                _TraceCollection.WriteLine(sblDebugString.ToString());
            }
        }

        [Conditional("DEBUG")]
        public static void WriteLine(enumModuleType eModuleType,enumEventType eEventType,object obj)
        {
            // obj.ToString() is called before anything else, so a null obj throws
            // NullReferenceException.
            WriteLine(eModuleType,eEventType,obj.ToString());
        }
        
        [Conditional("DEBUG")]
        public static void WriteLine(enumModuleType eModuleType,enumEventType eEventType,string message) {
            // Checked writes: the message appears only when the configuration turned on the module
            // and event cell.
            WriteLineCheck(true,eModuleType,eEventType,message);        
        }
    }
}
