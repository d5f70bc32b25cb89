using System;
using System.Diagnostics;
using Keysight.Wfe.Diagnostic;
using Keysight.Wfe.Resources;

namespace Keysight.Wfe.Example
{
	/// <summary>
	/// The libraries' example: the first argument is an enumLanguages name, each further one a
	/// resource key that is looked up, printed and traced.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			// Shows on the console what VisualStudioTrace forwards to System.Diagnostics.Trace.
			Trace.Listeners.Add(new ConsoleTraceListener());

			ResourceLocator.NotifyLanguageChange += delegate(enumLanguages eLang) { Console.WriteLine("Language changed to " + eLang); };
			ResourceLocator.ChangeLanguage((enumLanguages)Enum.Parse(typeof(enumLanguages),args[0],true));

			for(int i=1;i<args.Length;i++)
			{
				string strKey  = args[i];
				string strText = ResourceLocator.GetString(strKey);
				string strLine = strKey + " = " + strText;

				Console.WriteLine(strLine);
				DebugTrace.WriteLine(enumModuleType.eLocalization,enumEventType.eInfo,strLine);
				ReleaseTrace.WriteLine(enumModuleType.eLocalization,enumEventType.eInfo,strLine);

				if(strText == null)
				{
					try
					{
						throw new BaseException(enumModuleType.eLocalization,enumEventType.eNoMatchFound,strKey,"No string for the key",true);
					}
					catch(BaseException)
					{
					}
				}
			}
		}
	}
}
