using System.Diagnostics;
namespace Keysight.Wfe.Diagnostic
{
    /// <summary>
    /// This class ovarrides the Trace Listner and redirects the all the sutff to Visual Studio Output Win.
    /// </summary>
    public class VisualStudioTrace : TraceListener
    {
        #region Constructors
        public VisualStudioTrace()
        { }
        #endregion
        #region Trace Listner

        public override void Write(string strMessage)
        {
            // Everything is forwarded through Trace.WriteLine, so every Write, not only WriteLine,
            // ends with a line break.
            Trace.WriteLine(strMessage);
        }

        public override void WriteLine(string sMessage)
        {
            this.Write(sMessage);
        }

        #endregion

    }
}
