/*
 * Writes trace text to a rotating set of numbered ASCII files. The constructor reads size, count,
 * path, name and buffer settings from a Listner XML element and opens the first file. Every Write
 * or WriteLine goes through AddDataToLogFile, which starts a new file once the current one passes
 * the size limit, dropping the oldest file and renumbering the rest when the count limit is
 * reached.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Text;

namespace Keysight.Wfe.Diagnostic
{
	/// <summary>
	/// This class handles the logging of messages for Release functionality.
	/// It waits for the WriteXXX to buffer size reached and then changes the
	/// file when file size is reached.
	/// </summary>
	public class LogListner:TraceListener
	{
		private int		_CurrentFileCount=0;
		private int		_CurrentFileSize=0;

		private int		_FileSize;
		private int		_FileCount;
		private string	_FilePath;
		private string	_FileName;
		private int		_BufferSize;
		private StreamWriter _StreamWriter;

		/// <summary>
		/// Settings must be loaded first because CreateNewFile builds the path from _FilePath and
		/// _FileName and uses _BufferSize.
		/// </summary>
		public LogListner(XmlNode oXmlNode)
		{
			LoadSettingsFromXML(oXmlNode);
			CreateNewFile();
		}

		~LogListner()
		{
			Close();
		}

		private void LoadSettingsFromXML(XmlNode oXmlNode)
		{
			for(int i=0;i<oXmlNode.ChildNodes.Count;i++)
			{
				switch(oXmlNode.ChildNodes[i].Name)
				{
					case "LogFileSize":
					{
						string strFileSize = oXmlNode.ChildNodes[i].Attributes.GetNamedItem("LogFileSize").Value;
						_FileSize = Convert.ToInt32(strFileSize);
						_FileSize *= Constants.ONE_KILO_BYTES;
					}
						break;

					case "LogFileCount":
					{
						string strFileCount = oXmlNode.ChildNodes[i].Attributes.GetNamedItem("LogFileCount").Value;
						_FileCount = Convert.ToInt32(strFileCount);
					}
						break;

					case "LogFileStoragePath":
					{
						string strFilePath = oXmlNode.ChildNodes[i].Attributes.GetNamedItem("FilePath").Value;
						_FilePath = strFilePath;
					}
						break;

					case "LogFileName":
					{
						string strFileName = oXmlNode.ChildNodes[i].Attributes.GetNamedItem("LogFileName").Value;
						_FileName = strFileName;
					}
						break;

					case "BufferSize":
					{
						string strBufferSize = oXmlNode.ChildNodes[i].Attributes.GetNamedItem("BufferSize").Value;
						_BufferSize = Convert.ToInt32(strBufferSize);
					}
						break;
				}
			}
		}

		private void AddDataToLogFile(string strMessage)		//Buffering is done by StreamWriter already. Need not do more here.
		{
			// The size check comes before the write, so a file can grow past _FileSize by the
			// length of the last message; sizes count characters, which equal bytes in ASCII.
			if(_CurrentFileSize > _FileSize)
			{
				_StreamWriter.Flush();
				if(_CurrentFileCount == _FileCount) //FILE COUNT EXCEEDED
				{
					DeleteOldLog();
				}
				else
					_StreamWriter.Close();

				CreateNewFile();
			}

			_CurrentFileSize+=strMessage.Length;
			_StreamWriter.Write(strMessage);
		}

		private void DeleteOldLog()
		{
			_StreamWriter.Close();
			// The number goes in front of the last four characters, taking the name to end in an
			// extension such as .txt: path \Windows with ReleaseLog.txt gives
			// \Windows\ReleaseLog0001.txt.
			StringBuilder strBuilder = new StringBuilder(_FilePath);
			strBuilder.Append("\\").Append(_FileName);
			strBuilder.Insert(strBuilder.Length - 4,"0001");
			File.Delete(strBuilder.ToString());

			// Shifts each later file down one number. Example with a count of 2: 0001 is deleted,
			// 0002 becomes 0001, the counter drops to 1, and CreateNewFile then reopens 0002.
			for(int i=1;i<_CurrentFileCount;i++)
			{
				StringBuilder strFileBuilder = new StringBuilder(_FilePath);
				strFileBuilder.Append("\\").Append(_FileName);
				strFileBuilder.Insert(strFileBuilder.Length - 4,"000"+(i+1).ToString());

				StringBuilder strNewFileBuilder = new StringBuilder(_FilePath);
				strNewFileBuilder.Append("\\").Append(_FileName);
				strNewFileBuilder.Insert(strNewFileBuilder.Length - 4,"000"+i.ToString());

				File.Move(strFileBuilder.ToString(),strNewFileBuilder.ToString());
			}
			_CurrentFileCount--;
		}

		private void CreateNewFile()
		{
			_CurrentFileCount++;
			_CurrentFileSize=0;
			StringBuilder strBuilder = new StringBuilder(_FilePath);
			strBuilder.Append("\\").Append(_FileName);
			strBuilder.Insert(strBuilder.Length - 4,"000"+_CurrentFileCount.ToString());

			// Opened in append mode, so text already in a file of that name is kept; with
			// AutoFlush on, each write is flushed.
			_StreamWriter = new StreamWriter(strBuilder.ToString(),true,System.Text.Encoding.ASCII,_BufferSize);
			_StreamWriter.AutoFlush = true;
		}
		#region OverRides
		/// <summary>
		/// Any failure is caught and ignored, including a second call after _StreamWriter was set
		/// to null, such as the finalizer running after an explicit Close.
		/// </summary>
		public override void Close()
		{
			try
			{
				_StreamWriter.WriteLine("Closing the Log File");
				_StreamWriter.Flush();
				_StreamWriter.Close();
				_StreamWriter=null;
			}
			catch(Exception e)
			{
				string test = e.ToString();
			}
		}

		public override void Write(string ostring)
		{
			AddDataToLogFile(ostring);
		}

		/// <summary>
		/// Same as Write: no line terminator is added here.
		/// </summary>
		public override void WriteLine(string ostring)
		{
			AddDataToLogFile(ostring);
		}

		#endregion
	}
}
