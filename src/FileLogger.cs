/*
 * Appends each message as a UTF-8 line to one file, and deletes the file first once it has grown
 * past one mebibyte, so the log starts over instead of growing without bound.
 */
using System;
using System.IO;
using System.Text;

namespace BSLogs
{
	public class FileLogger : ILogger
	{
		private readonly object m_syncObject = new object();

		private readonly string m_fileName;

		public FileLogger(string fileName)
		{
			m_fileName = fileName;
		}

		private void OutMessageUnsafe(Logger.MessageType messageType, string message)
		{
			lock (m_syncObject)
			{
				FileInfo file = new FileInfo(m_fileName);
				// A file of 1,048,577 bytes or more is deleted and the next line starts a fresh
				// file; one of exactly 1,048,576 bytes is kept.
				if (file.Exists && file.Length > 1024 * 1024)
				{
					file.Delete();
				}

				using (FileStream fileStream = new FileStream(m_fileName, FileMode.Append, FileAccess.Write))
				{
					using (StreamWriter sw = new StreamWriter(fileStream, Encoding.UTF8))
					{
						sw.WriteLine(message);
					}
				}
			}
		}
	
		public void OutMessage(Logger.MessageType messageType, string message)
		{
			// Any failure, such as an unwritable path, is swallowed so that a logging call does
			// not throw to its caller.
			try
			{
				OutMessageUnsafe(messageType, message);
			}
			catch (Exception)
			{
			}
		}

	}
}
