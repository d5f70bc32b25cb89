using System;

namespace Keysight.Wfe.Diagnostic
{
    /// <summary>
    /// Diagnostic mode. It also indicates svn download diagnostic version or a stripped version.
    /// eDebug: for the debug version .
    /// eRelease:for the optimized code for release. In this case the diagnotic calss do not start at all.
    /// </summary>
    public enum enumDiagnosticMode
    {
        eDebug = 0,
        eRelease = 1,
        /// <summary>
        /// eNull takes the next value, 2.
        /// </summary>
        eNull
    }
    /// <summary>
    ///  Type of the logging.
    /// eNull: can be used to suppress a particular call log, other than the global settings.
    /// eLog: log in the file for more specifics please look at the help file mentioned in the Diagnostic Framework Word Document.
    /// eSocket:accepts the port number as well as the ip address and it just broadcast on the socket.
    /// </summary>
    public enum enumListnerType
    {
        /// <summary>
        /// eSocket follows as 1 and eNull as 2. The trailing comma adds no member.
        /// </summary>
        eLog = 0,
        eSocket,
        eNull,
    }

    /// <summary>
    /// eON:ON
    /// eOFF:Off
    /// This is kind of Master Switch for turning it on or off the diagnostics.
    /// if it is off all the messages will be suppressed, by defeult this flag will be ON.
    /// </summary>
    public enum enumBoolValue
    {
        eOFF=0,
        eON=1,
        /// <summary>
        /// eNull is 2, so it is neither off nor on.
        /// </summary>
        eNull
    }
    public enum enumEventType
    {
        #region Function Related
        eEnterFunction = 0,
        eLeaveFunction = 1,
        #endregion
        #region NULL Query Related
        eNativeCall = 2,
        eNullReturned = 3,
        eNoMatchFound = 4,
        #endregion
        #region Informational related
        eInfo = 5,
        eObjectState = 6,
        #endregion
        #region Error Related
        eException = 7,
        eCollectionAccess = 8,
        eFileOpen = 9,
        eFormat = 10,
        eInvalidOperation = 11,
        eFailAction = 12,
        #endregion


        /// <summary>
        /// EnumSize is 13, the number of event types above, as long as they stay numbered from 0
        /// without gaps. New types go before it.
        /// </summary>
        EnumSize

    }
    /// <summary>
    /// This is a sort of equivalent to the TraceSwitch. This switch acts as a master switch. 
    /// If this particular switch is set , rest others will be taken over by this switch.
    /// This is just to prevent the changes in the module specific switches (TraceSwitch).
    /// The fundamental rule is that if the master switch is OFF then all the other switches will be OFF. So care has to be taken while settin the other module specific switches.
    /// eMasterDebugSwitch: is basically is a switch that can be turn ona nd off to disable or enable  all the debug mode related stuff .this should be valid only in the debug mode,
    ///                                       In case of release it automatically do not compiles the whole thing. 
    /// eMasterReleaseSwitch: is basically to enable and to disable all that release related stuff.
    /// eMasterLogSwitch: is basiclally to turn off the Log related stuff.
    /// eSocketListnerSwitch: Is basically to turn off the socket related stuff.
    /// </summary>
    public enum enumMasterSwitch
    {
        eMasterDebugSwitch = 0,
        eMasterReleaseSwitch,
        eMasterLogSwitch,
        eSocketListnerSwitch,
        /// <summary>
        /// eNull is 4, after the four switches.
        /// </summary>
        eNull
    }
    /// <summary>
    /// This enum is module type.
    /// </summary>
    public enum enumModuleType
    {
        eTraceCtrl = 0, eLocalization, eMisce, eFPSerialization, eInstrumentInterface, eFrontPanel, eFileOperations, eUndoRedo, eGUI, eDspOperation, eApplication,
        /// <summary>
        /// EnumSize is 11, the count of module types, since they number from 0 in order. New
        /// modules go before it.
        /// </summary>
        EnumSize
    }
}
