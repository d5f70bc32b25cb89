/*
 * These tests drive the diagnostic library directly. They check that a BaseException writes its
 * summary to System.Diagnostics.Trace, that LogListner rotates files by size and count, and that
 * SocketListner sends over TCP and survives a missing receiver. They also check that
 * TraceListnerCollection passes each write to every listener and closes one that throws, even
 * while another thread removes it. Each listener is configured through Settings, which parses an
 * XML string. Two test doubles fail on every write so the collection's failure path can be
 * watched.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Keysight.Wfe.Diagnostic;
using Xunit;

namespace Keysight.Wfe.Tests
{
	public class DiagnosticTests
	{
		/// <summary>
		/// Returns the root element, the &lt;Listner&gt; node itself, which is the node the
		/// listener constructors take.
		/// </summary>
		private static XmlNode Settings(string strXml)
		{
			XmlDocument oXmlDocument = new XmlDocument();
			oXmlDocument.LoadXml(strXml);
			return oXmlDocument.DocumentElement;
		}

		/// <summary>
		/// Counts every write attempt and then throws, and records Close, so a test can see whether
		/// the collection closed it after a failure.
		/// </summary>
		private class ThrowingListner : TraceListener
		{
			/// <summary>
			/// After two collection writes this stays at 1, which shows the listener was dropped
			/// after its first failure.
			/// </summary>
			public int nWrites;
			public bool bClosed;
			public override void Write(string strMessage) { nWrites++; throw new IOException("broken"); }
			public override void WriteLine(string strMessage) { Write(strMessage); }
			public override void Close() { bClosed = true; }
		}

		/// <summary>
		/// Lets the second case in CollectionGrowsAndDropsAListnerThatThrows line up a
		/// RemoveListner call with a write already in progress.
		/// </summary>
		private class WaitingListner : ThrowingListner
		{
			/// <summary>
			/// Set as soon as a write begins, and the removing thread waits on it.
			/// </summary>
			public ManualResetEventSlim oWriting = new ManualResetEventSlim();
			/// <summary>
			/// Set once RemoveListner returns. If the remove blocks until the write ends, the 500
			/// ms wait times out, so the write does not hang.
			/// </summary>
			public ManualResetEventSlim oRemoved = new ManualResetEventSlim();
			// Fails only after a remove on another thread has had its chance to run.
			public override void WriteLine(string strMessage) { oWriting.Set(); oRemoved.Wait(500); Write(strMessage); }
		}

		[Fact]
		public void BaseExceptionLogsItsSummary()
		{
			// The summary reaches System.Diagnostics.Trace through VisualStudioTrace.
			StringWriter oWriter = new StringWriter();
			TextWriterTraceListener oListener = new TextWriterTraceListener(oWriter);
			Trace.Listeners.Add(oListener);
			try
			{
				// The two-level inner chain shows up in the summary as numbered messages, (1)first
				// and (2)second, each ending with \r\n.
				Exception oInner = new InvalidOperationException("first", new FormatException("second"));
				// Nothing is thrown here: the summary checked below is written by the constructor
				// alone.
				BaseException oException = new BaseException(enumModuleType.eFileOperations, enumEventType.eFileOpen, "Loader", 42, "cannot open", oInner, true);
				Assert.Equal(42, oException.ErrorCode);
				Assert.Equal(enumModuleType.eFileOperations, oException.ModuleType);
			}
			finally
			{
				// Removing the listener in finally keeps it off the process-wide Trace.Listeners
				// if an assertion fails.
				Trace.Listeners.Remove(oListener);
			}

			string strSummary = oWriter.ToString();
			foreach(string strPart in new[] { "EXCEPTION SOURCE :Loader", "EXCEPTION ZONE :eFileOperations", "EXCEPTION EVENT :eFileOpen", "EXCEPTION CODE :42", "cannot open", "(1)first\r\n(2)second\r\n" })
				Assert.Contains(strPart, strSummary);
		}

		[Fact]
		public void LogListnerRotatesBySizeAndCount()
		{
			string strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(strDir);
			// The path and name are joined with a backslash: files are named "logs\Test000n.txt".
			string strPath = Path.Combine(strDir, "logs");
			// LogFileSize 1 and LogFileCount 2 give a 1 KB limit and keep at most two files.
			LogListner oLog = new LogListner(Settings("<Listner><LogFileSize LogFileSize='1'/><BufferSize BufferSize='1024'/><LogFileCount LogFileCount='2'/><LogFileStoragePath FilePath='" + strPath + "'/><LogFileName LogFileName='Test.txt'/></Listner>"));

			// Each message passes 1 KB, so each write after the first starts a new file.
			foreach(char c in "ABC")
				oLog.WriteLine(new string(c, 1100));
			oLog.Close();

			// Three 1100-character messages with a count of two leave only the files holding B and
			// C. A's text is in neither.
			Assert.Equal(new string('B', 1100), File.ReadAllText(strPath + "\\Test0001.txt"));
			Assert.StartsWith(new string('C', 1100), File.ReadAllText(strPath + "\\Test0002.txt"));
			// The count of two holds because the backslash-joined names are plain file names
			// directly in strDir.
			Assert.Equal(2, Directory.GetFiles(strDir).Length);
			Directory.Delete(strDir, true);
		}

		[Fact]
		public void SocketListnerSendsToItsReceiverAndDropsWithoutOne()
		{
			// Port 0 lets the system pick a free port, which is then written into RemotePort.
			TcpListener oReceiver = new TcpListener(IPAddress.Loopback, 0);
			oReceiver.Start();
			string strSettings = "<Listner><RemoteIPAddress RemoteIPAddress='127.0.0.1'/><RemotePort RemotePort='" + ((IPEndPoint)oReceiver.LocalEndpoint).Port + "'/><AddressFamily Value='InterNetwork'/><SocketType Value='Stream'/><ProtocolType Value='Tcp'/></Listner>";

			SocketListner oSocket = new SocketListner(Settings(strSettings));
			oSocket.WriteLine("over tcp");
			oSocket.Close();
			// A pending connection shows that the listener connected by the time Close returned.
			Assert.True(oReceiver.Pending());
			using(TcpClient oClient = oReceiver.AcceptTcpClient())
				Assert.Equal("over tcp", new StreamReader(oClient.GetStream()).ReadToEnd());
			// After Stop, connections to that port are refused, which sets up the no-receiver
			// case.
			oReceiver.Stop();

			// Nothing listens on the port now: construction succeeds and the write is dropped.
			new SocketListner(Settings(strSettings)).WriteLine("dropped");
		}

		[Fact]
		public void CollectionGrowsAndDropsAListnerThatThrows()
		{
			TraceListnerCollection oCollection = new TraceListnerCollection();
			StringWriter oFirst = new StringWriter();
			StringWriter oLast = new StringWriter();
			ThrowingListner oThrowing = new ThrowingListner();
			oCollection.AddListner(new TextWriterTraceListener(oFirst));
			oCollection.AddListner(oThrowing);
			// The third listener grows the collection past its initial two slots.
			oCollection.AddListner(new TextWriterTraceListener(oLast));

			// The first write fails on oThrowing. The collection closes that listener and still
			// reaches oLast, which comes after it.
			oCollection.WriteLine("one");
			oCollection.WriteLine("two");

			Assert.True(oThrowing.bClosed);
			// The second write skips the dropped listener, so the count stays at one.
			Assert.Equal(1, oThrowing.nWrites);
			string strExpected = "one" + Environment.NewLine + "two" + Environment.NewLine;
			Assert.Equal(strExpected, oFirst.ToString());
			Assert.Equal(strExpected, oLast.ToString());

			// A remove on another thread waits for the write, so the failed listener is still found.
			oCollection = new TraceListnerCollection();
			WaitingListner oWaiting = new WaitingListner();
			oCollection.AddListner(oWaiting);
			// The thread waits until the write has started, then removes the listener and releases
			// the write.
			Thread oRemove = new Thread(() => { oWaiting.oWriting.Wait(); oCollection.RemoveListner(oWaiting); oWaiting.oRemoved.Set(); });
			oRemove.Start();
			oCollection.WriteLine("three");
			// Joining first ensures the remove has finished before the closed flag is checked.
			oRemove.Join();
			Assert.True(oWaiting.bClosed);
		}
	}
}
