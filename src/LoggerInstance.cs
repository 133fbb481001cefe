/*
 * Tags every message with a fixed bracketed prefix; each method formats the caller's text,
 * prepends the prefix and forwards to the matching static Logger method, which adds time, thread
 * and type.
 */
using System;

namespace BSLogs
{
	public class LoggerInstance
	{
		private readonly string m_prefix;

		internal LoggerInstance(string prefix)
		{
			// Example: prefix "Net" becomes "[Net]", so Info("up {0}", 1) forwards "[Net] up 1".
			m_prefix = "[" + prefix + "]";
		}

		public void Message(Logger.MessageType messageType, string text)
		{
			Logger.Message(messageType, m_prefix + " " + text);
		}

		public void Error(string format, params object[] args)
		{
			// The text is formatted here and passed as an argument, so braces in the result are
			// not parsed again by Logger.
			Logger.Error("{0} {1}", m_prefix, string.Format(format, args));
		}

		public void Error(Exception exp, string format, params object[] args)
		{
			Logger.Error(exp, "{0} {1}", m_prefix, string.Format(format, args));
		}

		public void Warning(string format, params object[] args)
		{
			Logger.Warning("{0} {1}", m_prefix, string.Format(format, args));
		}

		public void Info(string format, params object[] args)
		{
			Logger.Info("{0} {1}", m_prefix, string.Format(format, args));
		}

		public void Trace(string format, params object[] args)
		{
			Logger.Trace("{0} {1}", m_prefix, string.Format(format, args));
		}

	}
}
