/*
 * Writes formatted diagnostic lines to its own set of trace listeners in every build, unlike
 * DebugTrace, whose methods are conditional on DEBUG. DiagnosticConfig supplies the module/event
 * switch table, the header flags and the listeners. WriteLine writes only pairs switched on in
 * that table, while WriteException, used by BaseException, passes its text straight to the
 * listeners. All state is static.
 */
using System;
using System.Text;
using System.Xml;
using System.Diagnostics;
using System.Threading;

namespace Keysight.Wfe.Diagnostic
{
	/// <summary>
	/// Summary description for ReleaseTrace.
	/// </summary>
	public class ReleaseTrace
	{
		private static TraceListnerCollection _TraceCollection; 

		/// <summary>
		/// Indexed by (int)enumModuleType and (int)enumEventType; every cell starts false, so with
		/// no ModuleEventSettings nothing passes WriteLine.
		/// </summary>
		private static bool[,] _ModuleEventInfo;

        private static bool		_WriteThreadID			= false;
        private static bool		_WriteTime				= false;
        private static bool		_WriteModuleName		= false;
        private static bool		_WriteEventName			= false;

		static ReleaseTrace()
		{
			_TraceCollection = new TraceListnerCollection();
			_ModuleEventInfo = new bool[(int)enumModuleType.EnumSize,(int)enumEventType.EnumSize];
			// Must follow the allocations above: DiagnosticConfig's static constructor, started by
			// this call, calls AddListner and LoadSettingsFromXML on this class while this
			// constructor is still running.
			DiagnosticConfig.Init();
		}

		/// <summary>
		/// Reads the ReleaseConfig element: ModuleEventSettings entries set table cells and
		/// Descriptions entries set the header flags; any other child, such as the master switch,
		/// is ignored.
		/// </summary>
		internal static void LoadSettingsFromXML(XmlNode oXmlNode) 
		{
			for(int i=0;i<oXmlNode.ChildNodes.Count;i++)
			{
				switch(oXmlNode.ChildNodes[i].Name)
				{
					case "ModuleEventSettings":
					{
						for(int j=0;j<oXmlNode.ChildNodes[i].ChildNodes.Count;j++)
						{
							XmlNode oXmlNodeModuleEvent = oXmlNode.ChildNodes[i].ChildNodes[j];
                            
							// A missing attribute or an unknown enum name throws here, which stops
							// the method and is caught in DiagnosticConfig, leaving the remaining
							// settings at their earlier values.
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
                                
								// True only when both the module and the event are eON; a later
								// entry for the same pair overwrites an earlier one.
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

		internal static void AddListner(TraceListener oTraceListener)
		{
			_TraceCollection.AddListner(oTraceListener);
		}

		internal static void RemoveListner(TraceListener oTraceListener)
		{
			_TraceCollection.RemoveListner(oTraceListener);
		}
        
		/// <summary>
		/// bWrite lets callers skip a message before any table lookup or formatting.
		/// </summary>
		public static void WriteLine(bool bWrite,enumModuleType eModuleType,enumEventType eEventType,string message) 
		{
			if(bWrite)
				WriteLine(eModuleType,eEventType,message);
		}

		public static void WriteLine(enumModuleType eModuleType,enumEventType eEventType,object obj)
		{
			// A null obj throws NullReferenceException from ToString.
			WriteLine(eModuleType,eEventType,obj.ToString());
		}
        
		public static void WriteLine(enumModuleType eModuleType,enumEventType eEventType,string message) 
		{
			// Example: with only the eInfo cell on for a module, an eInfo call for that module is
			// written and any other event type for it is dropped.
			if(_ModuleEventInfo[(int)eModuleType,(int)eEventType]) 
			{
				StringBuilder sblReleaseString = new StringBuilder();

				if(_WriteThreadID) 
					sblReleaseString.Append("\r\nWRITE THREAD ID :- ").Append(Thread.CurrentThread.ManagedThreadId.ToString());

				if(_WriteTime) 
					sblReleaseString.Append("  WRITE TIME :- ").Append(DateTime.Now.ToString());

				if(_WriteModuleName) 
					sblReleaseString.Append("  MODULE NAME :- ").Append(eModuleType.ToString());
                
				if(_WriteEventName) 
					sblReleaseString.Append("  EVENT NAME :- ").Append(eEventType.ToString());

				// The text always ends with a line break; the header parts before it appear only
				// for flags that are turned on.
				sblReleaseString.Append("  MESSAGE :- ").Append(message).Append("\r\n");
                
				_TraceCollection.WriteLine(sblReleaseString.ToString());
			}
		}

		internal static void WriteException(string message)
		{
			// No table check and no header fields: the text, such as a BaseException summary, goes
			// to the listeners as given.
			_TraceCollection.WriteLine(message);
		}
	}
}
