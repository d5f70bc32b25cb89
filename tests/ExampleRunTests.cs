/*
 * Runs the built Example.dll under dotnet as a child process, with its working directory set to a
 * fresh temporary folder. The test then inspects the log files and TCP output that the diagnostic
 * settings produce. The constructor creates the folder and Dispose deletes it, so each case starts
 * with no settings or log files. The three cases cover a settings file with a live receiver port,
 * no settings file, and a malformed one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Keysight.Wfe.Tests
{
	/// <summary>
	/// Settings load once per process, so each case runs the example as a child process in its own
	/// temporary directory, where the device paths are plain file names.
	/// </summary>
	public class ExampleRunTests : IDisposable
	{
		private const string SETTINGS_FILE = "\\hard disk\\Diagnostic.xml";
		private readonly string _strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public ExampleRunTests()
		{
			Directory.CreateDirectory(_strDir);
		}

		public void Dispose()
		{
			Directory.Delete(_strDir, true);
		}

		private string RunExample(params string[] args)
		{
			// Working in _strDir puts the example's settings and log files there, and redirecting
			// stdout lets RunExample return the printed lines.
			ProcessStartInfo oInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = _strDir, RedirectStandardOutput = true };
			oInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
			foreach(string strArg in args)
				oInfo.ArgumentList.Add(strArg);

			using(Process oProcess = Process.Start(oInfo))
			{
				// Reading all output before WaitForExit keeps the child from blocking on a full
				// pipe.
				string strOutput = oProcess.StandardOutput.ReadToEnd();
				oProcess.WaitForExit();
				// Exit code 0 shows the example's own catch stopped the BaseException from ending
				// the run.
				Assert.Equal(0, oProcess.ExitCode);
				return strOutput;
			}
		}

		private string ReadFile(string strName)
		{
			return File.ReadAllText(Path.Combine(_strDir, strName));
		}

		[Fact]
		public void SettingsFileTurnsOnTracesFiltersAndListners()
		{
			TcpListener oReceiver = new TcpListener(IPAddress.Loopback, 0);
			oReceiver.Start();
			string strPort = ((IPEndPoint)oReceiver.LocalEndpoint).Port.ToString();
			string strSettings = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Diagnostic.xml"));
			// Only the RemotePort value "9999" is swapped for the free port, so the socket
			// listener in the shipped settings reaches oReceiver.
			File.WriteAllText(Path.Combine(_strDir, SETTINGS_FILE), strSettings.Replace("RemotePort=\"9999\"", "RemotePort=\"" + strPort + "\""));

			// "Hello" resolves to a string, while the empty key gives null text and so raises the
			// eNoMatchFound exception.
			RunExample("eEnglish", "Hello", "");

			string strDebug = ReadFile("\\hard disk\\DebugLog0001.txt");
			// Debug records start with a thread id line, whereas release records start directly
			// with the module line.
			Assert.StartsWith("\r\nWRITE THREAD ID :- ", strDebug);
			Assert.Contains("MODULE NAME :- eLocalization  EVENT NAME :- eInfo  MESSAGE :- Hello = Hello\r\n", strDebug);

			string strRelease = ReadFile("\\hard disk\\ReleaseLog0001.txt");
			Assert.StartsWith("  MODULE NAME :- eLocalization  EVENT NAME :- eInfo  MESSAGE :- Hello = Hello\r\n", strRelease);
			Assert.Contains("EXCEPTION EVENT :eNoMatchFound", strRelease);
			// eApplication/eFailAction is off, so GetString's empty-key line is not written.
			Assert.DoesNotContain("Calling GetString with null key", strRelease);

			Assert.True(oReceiver.Pending());
			using(TcpClient oClient = oReceiver.AcceptTcpClient())
				Assert.Equal(strRelease, new StreamReader(oClient.GetStream()).ReadToEnd());
			oReceiver.Stop();
		}

		[Fact]
		public void WithoutSettingsFileDefaultsLogOnlyTheExceptionSummary()
		{
			RunExample("eEnglish", "Hello", "");

			// Without a settings file the release log goes to "\Windows\ReleaseLog0001.txt" and
			// holds the exception summary but none of the eInfo lines.
			string strRelease = ReadFile("\\Windows\\ReleaseLog0001.txt");
			Assert.Contains("EXCEPTION EVENT :eNoMatchFound", strRelease);
			Assert.DoesNotContain("MESSAGE :-", strRelease);
		}

		[Fact]
		public void MalformedSettingsFileMakesNoLogFile()
		{
			File.WriteAllText(Path.Combine(_strDir, SETTINGS_FILE), "<Configuration><DebugConfig>");

			Assert.Contains("Hello = Hello", RunExample("eEnglish", "Hello", ""));
			// The folder holds only the settings file, so no log file was created, yet the run
			// still printed its result.
			Assert.Equal(new[] { Path.Combine(_strDir, SETTINGS_FILE) }, Directory.GetFiles(_strDir));
		}
	}
}
