namespace Keysight.Wfe.Diagnostic
{
	/// <summary>
	/// This class defines the error codes for all error, which are issued from Framework.
	/// </summary>
	public class CommonExceptionCodes
	{		
		/// <summary>
		/// Constructors that take no code argument store this value.
		/// </summary>
		public const int UNKNOWN=0;
		public const int OUT_OF_MEMORY = 1;
		
	}
}
