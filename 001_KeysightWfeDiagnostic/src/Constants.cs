/*
 * Holds the configuration file location and the element names of the diagnostic XML settings, plus
 * the kilobyte multiplier used when reading log file sizes.
 */
namespace Keysight.Wfe.Diagnostic
{
	/// <summary>
	/// Summary description for Constants.
	/// </summary>
	internal static class Constants
	{
		//Configuartion XML file to Init Diagnostic Tool
        public static readonly string CONFIGURATION_XML_FILE_PATH	  = "\\hard disk\\Diagnostic.xml";
        public static readonly string DEBUG_CONFIG				  = "DebugConfig";
        public static readonly string RELEASE_CONFIG			  = "ReleaseConfig";
        public static readonly string LISTNERS					  = "Listners";
        public static readonly string MASTER_DEBUG_SWITCH		  = "MasterDebugSwitch";
        public static readonly string MODULE_EVENT_SETTINGS		  = "ModuleEventSettings";
        public static readonly string DESCRIPTION				  = "Descriptions";
        public static readonly string WRITE_THREAD_ID			  = "WriteThreadID";
        public static readonly string WRITE_TIME				  = "WriteTime";
        public static readonly string WRITE_MODULE_NAME			  = "WriteModuleName";
        public static readonly string WRITE_EVENT_NAME			  = "WriteEventName";
		/// <summary>
		/// LogListner multiplies the configured LogFileSize by this, so a setting of 100 becomes a
		/// limit of 102400 characters.
		/// </summary>
		public static readonly int	  ONE_KILO_BYTES			  = 1024;
	}
}
