/*
 * Every logging call builds one line from the thread id, thread name, timestamp, a type tag and
 * the text, then hands it in turn to each registered ILogger on the calling thread. Outputs are
 * added with RegisterLogger. The per-type helpers, the prefixed LoggerInstance methods and Scope's
 * entry and exit traces all end in Message, so the line format and delivery order are decided
 * there.
 */
using System;
using System.Collections.Generic;
using System.Threading;

#pragma warning disable

namespace BSLogs
{
	public static class Logger
	{
		public enum MessageType
		{
			Info,
			Warning,
			Error,
			Trace
		}

		private class LogItem
		{
			public string                    Message { get; set; }

			public MessageType               MessageType { get; set; }

			public ILogger                   Logger { get; set; }
		}

		/// <summary>
		/// Traces "&gt;&gt;&gt; name" when created and "&lt;&lt;&lt; name" on Dispose, each with
		/// the thread id, so a using block brackets its body in the log.
		/// </summary>
		public class Scope : IDisposable
		{
			private readonly string m_scopeName;

			internal Scope(string scopeName)
			{
				m_scopeName = scopeName;
				Trace("[Thd {0}] >>> {1}", Thread.CurrentThread.ManagedThreadId, scopeName);
			}

			public void Dispose()
			{
				Trace("[Thd {0}] <<< {1}", Thread.CurrentThread.ManagedThreadId, m_scopeName);
			}
		}

		/// <summary>
		/// Registering and writing lock this list; each message goes to a copy of it, so an output
		/// registered while messages are being written does not disturb them.
		/// </summary>
		private static readonly List<ILogger> m_loggers = new List<ILogger>();

		public static LoggerInstance CreateInstance(string prefix)
		{
			return new LoggerInstance(prefix);
		}

		public static void RegisterLogger(ILogger logger)
		{
			lock (m_loggers)
			{
				m_loggers.Add(logger);
			}
		}

		/// <summary>
		/// Delivers one item synchronously on the caller's thread; an exception from an output
		/// propagates out of Message and the remaining outputs for that message are skipped.
		/// </summary>
		private static void WaitCallback(object state)
		{
			LogItem logItem = ((LogItem)state);
			logItem.Logger.OutMessage(logItem.MessageType, logItem.Message);
		}

		public static void Message(MessageType messageType, string text)
		{
			// A value outside the enum matches no case and leaves the tag empty.
			string mt = string.Empty;

			switch (messageType)
			{
				case MessageType.Info:
					mt = "[INFO]";
					break;
				case MessageType.Warning:
					mt = "[WARNING]";
					break;
				case MessageType.Error:
					mt = "[ERROR]";
					break;
				case MessageType.Trace:
					mt = "[TRACE]";
					break;
			}

			// Example: thread 5 named Main logging Info "ready" gives "[Thr: 5 Main] [dd-MM-yyyy
			// HH:mm:ss:fff] [INFO] ready"; an unnamed thread leaves a blank after the id.
			string msg = string.Format("[Thr: {3} {4}] [{0}] {1} {2}",DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss:fff"), mt, text, Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name);
			ILogger[] loggers;
			lock (m_loggers)
			{
				loggers = m_loggers.ToArray();
			}
			// Outputs receive the message in the order they were registered.
			foreach (ILogger logger in loggers)
			{
				WaitCallback(new LogItem { Logger = logger, Message = msg, MessageType = messageType});
			}
		}

		public static void Error(string msg)
		{
			Message(MessageType.Error, msg);
		}

		public static void Error(string format, params object[] args)
		{
			Message(MessageType.Error, string.Format(format, args));
		}

		public static void Error(Exception exp, string format, params object[] args)
		{
			// The caller's formatted text comes first, then a line with the exception type and
			// message, then the stack trace.
			Message(MessageType.Error, string.Format("{3}\r\n{0} - {1}\r\n{2}", exp.GetType().Name, exp.Message, exp.StackTrace, string.Format(format, args)));
		}

		public static void Error(Exception exp)
		{
			Message(MessageType.Error, FormatException(exp, true));
		}

		public static void Warning(string msg)
		{
			Message(MessageType.Warning, msg);
		}

		public static void Warning(string format, params object[] args)
		{
			Message(MessageType.Warning, string.Format(format, args));
		}

		public static void Info(string msg)
		{
			Message(MessageType.Info, msg);
		}
		public static void Info(string format, params object[] args)
		{
			Message(MessageType.Info, string.Format(format, args));
		}

		/// <summary>
		/// Trace has no single-string overload, so the text is always run through string.Format and
		/// literal braces must be doubled.
		/// </summary>
		public static void Trace(string format, params object[] args)
		{
			Message(MessageType.Trace, string.Format(format, args));
		}

		public static string FormatException(Exception exp)
		{
			return FormatException(exp, true);
		}

		public static string FormatException(Exception exp, bool includeStackTrace)
		{
			if(includeStackTrace)
				return string.Format("{0} - {1}\r\n{2}", exp.GetType().Name, exp.Message, exp.StackTrace);
			return string.Format("{0} - {1}", exp.GetType().Name, exp.Message);
		}

		public static Scope InScope(string name)
		{
			return new Scope(name);
		}

		/// <summary>
		/// Returns null; a using statement accepts null and disposes nothing, so no scope lines are
		/// written.
		/// </summary>
		public static Scope InScope()
		{
			return null;
		}
	}
}
