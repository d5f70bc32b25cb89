/*
 * Reads the diagnostic XML file once, from a static constructor, and wires DebugTrace and
 * ReleaseTrace to it. Switch tables and header flags go to each trace class, and Log or Socket
 * listeners are created per Listner entry and registered with the trace class that matches their
 * MessageType. When the file cannot be opened, a built-in document is used; when the Listners
 * section yields no release listener, a default log listener is added. The static constructor runs
 * the first time either trace class calls Init, and any exception during setup is written to
 * DebugTrace and leaves the rest of the file unread.
 */
using System;
using System.Xml;
using System.IO;
using System.Diagnostics;

namespace Keysight.Wfe.Diagnostic
{
	/// <summary>
	/// Summary description for DiagnosticConfig.
	/// </summary>
	internal class DiagnosticConfig
	{
		static DiagnosticConfig() 
		{
			// Added before the file is read so that, in DEBUG builds, the catch block below has a
			// listener to report parse errors to.
			AddVisualStudioListner();

			try
			{
				//Load XML Document try to load it from file
				//If fails load the default settings
				XmlDocument		oXmlDocument	= GetXMLDocumentFromXMLFile(Constants.CONFIGURATION_XML_FILE_PATH);
				// Children are handled in document order, and the Listners case depends on the two
				// flags set by DebugConfig and ReleaseConfig; if Listners comes first, both are
				// still eOFF and only the default release log listener is added.
				XmlElement		oXmlDocRoot		= oXmlDocument.DocumentElement;

				enumBoolValue	enDebugConfig	= enumBoolValue.eOFF;
				enumBoolValue	enReleaseConfig = enumBoolValue.eOFF;

				foreach(XmlNode oXmlNode in oXmlDocRoot.ChildNodes)
				{
					switch(oXmlNode.Name)
					{
						case "DebugConfig":
						{
							// The switch is the Value attribute of the section's first child,
							// MasterDebugSwitch in the built-in document.
							string strDebugConfig = oXmlNode.FirstChild.Attributes.GetNamedItem("Value").Value;
							enDebugConfig = (enumBoolValue) Enum.Parse(typeof(enumBoolValue),strDebugConfig,true);
							if(enDebugConfig	== enumBoolValue.eON)
								DebugTrace.LoadSettingsFromXML(oXmlNode);
						}
							break;

						case "ReleaseConfig":
						{
							string strReleaseConfig = oXmlNode.FirstChild.Attributes.GetNamedItem("Value").Value;
							enReleaseConfig = (enumBoolValue) Enum.Parse(typeof(enumBoolValue),strReleaseConfig,true);
							if(enReleaseConfig	== enumBoolValue.eON)
								ReleaseTrace.LoadSettingsFromXML(oXmlNode);
						}
							break;

						case "Listners":
						{
							// When either section is on, each Listner entry is examined; when both
							// are off, the default release log listener is used instead.
							if(enDebugConfig != enumBoolValue.eOFF
								|| enReleaseConfig != enumBoolValue.eOFF)
							{
								int nReleaseListnerCount=0;
								foreach(XmlNode olxmlNode in oXmlNode)
								{
									//INITIALISE ALL DIAGNOSTIC OUTPUT OPTIONS
									string sListnerType = olxmlNode.SelectSingleNode("ListnerType").Attributes.GetNamedItem("enumValue").Value;
									enumListnerType enListnerType = (enumListnerType)Enum.Parse(typeof(enumListnerType),sListnerType,true);

									string sMaster = olxmlNode.SelectSingleNode("MasterSwitch").Attributes.GetNamedItem("Value").Value;
									enumBoolValue enMasterCheck = (enumBoolValue) Enum.Parse(typeof(enumBoolValue),sMaster,true);

									string sMode = olxmlNode.SelectSingleNode("MessageType").Attributes.GetNamedItem("Value").Value;
									enumDiagnosticMode enDiagnosticMode = (enumDiagnosticMode) Enum.Parse(typeof(enumDiagnosticMode),sMode,true);

									TraceListener oTraceListener = null;

									// An entry is used only when its MasterSwitch is eON and the
									// section named by its MessageType is also on; otherwise it is
									// skipped.
									if(enMasterCheck == enumBoolValue.eON)
									{
										switch(enDiagnosticMode)
										{
											case enumDiagnosticMode.eDebug:
											{
												if(enDebugConfig == enumBoolValue.eON)
												{
													if(enListnerType == enumListnerType.eLog)
														oTraceListener = new LogListner(olxmlNode);
													else if(enListnerType == enumListnerType.eSocket)
														oTraceListener = new SocketListner(olxmlNode);

													DebugTrace.AddListner(oTraceListener);
												}
											}
											break;

											case enumDiagnosticMode.eRelease:
											{
												if(enReleaseConfig == enumBoolValue.eON)
												{
													if(enListnerType == enumListnerType.eLog)
														oTraceListener = new LogListner(olxmlNode);
													else if(enListnerType == enumListnerType.eSocket)
														oTraceListener = new SocketListner(olxmlNode);

													ReleaseTrace.AddListner(oTraceListener);
													// Counts release listeners so the default log
													// listener is added only when the file defines no
													// active one.
													nReleaseListnerCount++;
												}
											}
											break;
										}
									}
								}
								if(nReleaseListnerCount==0)
								{
									XmlNode olxmlReleaseListener = GetDefaultListner();
									ReleaseTrace.AddListner(new LogListner(olxmlReleaseListener));
								}
							}
							else
							{
								XmlNode olxmlReleaseListener = GetDefaultListner();
								ReleaseTrace.AddListner(new LogListner(olxmlReleaseListener));
							}
						}
							break;

						default:
									break;
					}
				}
			}
			catch(Exception ex)
			{
				DebugTrace.WriteLine(ex.ToString());
			}
			finally
			{
			}
		}

		[Conditional("DEBUG")]
		private static void AddVisualStudioListner()
		{
			VisualStudioTrace	oVSTrace = new VisualStudioTrace();

			ReleaseTrace.AddListner(oVSTrace);
			DebugTrace.AddListner(oVSTrace);
		}

		//This function will not do anything. This will be called before the first call to DEbugTrace.WriteLine
		//to initialise the static memebers defaults.
		internal static void Init()
		{
		}

		/// <summary>
		/// WhitespaceHandling.None keeps whitespace nodes, and IgnoreComments keeps comments, out of
		/// ChildNodes and FirstChild. A null XmlResolver stops external resources from being fetched
		/// during load.
		/// </summary>
		private static XmlDocument GetXMLDocumentFromXMLFile(string strFilePath)
		{
			FileStream oFs=null;
			XmlDocument oXmlDocument = new XmlDocument();

			try
			{
				// FileMode.Open throws FileNotFoundException, an IOException, when the file is
				// absent, which selects the built-in settings. A malformed file raises
				// XmlException instead, which is not caught here and ends configuration in the
				// static constructor's catch.
				oFs = new FileStream(strFilePath,FileMode.Open,FileAccess.Read);
				XmlTextReader oXmlReader = new XmlTextReader(oFs);
				oXmlReader.WhitespaceHandling	= WhitespaceHandling.None;
				oXmlReader.XmlResolver = null;

				XmlReaderSettings oXmlReaderSettings = new XmlReaderSettings();
				oXmlReaderSettings.IgnoreComments = true;
				oXmlDocument.Load(XmlReader.Create(oXmlReader,oXmlReaderSettings));
				oXmlReader.Close();
			}
			catch(IOException e)
			{
				oXmlDocument = LoadDefaultXMLSettings();
			}
			finally
			{
				if(oFs!=null)
					oFs.Close();
			}

			return oXmlDocument;
		}
		private static XmlDocument LoadDefaultXMLSettings()
		{
			XmlDocument oXmlDocument = new XmlDocument();
			// Built-in settings: debug tracing off, and release tracing on with no module/event
			// pairs enabled, so only ReleaseTrace.WriteException text gets through. There is one
			// release log listener of 100 KB per file, two files and a 1024-byte buffer, named
			// ReleaseLog.txt under \Windows.
			oXmlDocument.LoadXml("<Configuration><DebugConfig><MasterDebugSwitch name='Master Debug Switch' Value='eOFF'> </MasterDebugSwitch ></DebugConfig><ReleaseConfig><MasterReleaseSwitch name='Master Release Switch' Value='eON'> </MasterReleaseSwitch></ReleaseConfig><Listners><Listner><ListnerType ListnerType='Log Listner' enumValue='eLog'> </ListnerType><MasterSwitch name='Master Log Switch' enumValue='eMasterLogSwitch' Value='eON' Description='Used as a master switch for logging option'> </MasterSwitch><MessageType MessageType ='Release' Value='eRelease' Description='The type of messages this listner will receive'> </MessageType ><LogFileSize LogFileSize='100' Description='Log file size in Kb before starting a new file'> </LogFileSize><BufferSize BufferSize ='1024' Description='Buffer Size to store infor before write in one go'> </BufferSize ><LogFileCount LogFileCount='2' Description='Number of Log files to keep before overwriting first create'> </LogFileCount ><LogFileStoragePath FilePath='\\Windows' Description='File storage path on the disk'> </LogFileStoragePath><LogFileName LogFileName='ReleaseLog.txt' Description='Log file name'> </LogFileName></Listner></Listners></Configuration>");

			return oXmlDocument;
		}

		private static XmlNode GetDefaultListner()
		{
			// Parses a fresh copy of the built-in document on each call and returns its first
			// Listner element, or null if no Listners element is found.
			XmlDocument oXmlDocument = LoadDefaultXMLSettings();
			XmlElement	oXmlDocRoot	 = oXmlDocument.DocumentElement;

			foreach(XmlNode olxmlNode in oXmlDocRoot)
			{
				if(olxmlNode.Name == "Listners")
					return olxmlNode.FirstChild;
			}
			return null;
		}
	}
}
