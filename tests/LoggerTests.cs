/*
 * Tests the static Logger through two RecordingLogger outputs, "A" and "B", registered once in the
 * static constructor, so every message lands in one shared list tagged with the output's name.
 * Each test logs text carrying its own marker, such as "lv-" or "ex-". Recorded filters the shared
 * list by that marker and output name, then strips this thread's header and timestamp so whole
 * lines can be compared. Outputs that tests register are never removed, and tests that redirect
 * Console or add trace listeners put them back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BSLogs;
using Xunit;

// Logger keeps its outputs in one static list and several tests redirect Console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BSLogs.Tests
{
	/// <summary>
	/// Records each line it is handed as "name type line", in one list shared by all recorders.
	/// </summary>
	public class RecordingLogger : ILogger
	{
		/// <summary>
		/// Static and never cleared, so it gathers lines from every test; only the per-test markers
		/// keep results apart.
		/// </summary>
		public static readonly List<string> Lines = new List<string>();

		private readonly string m_name;

		public RecordingLogger(string name)
		{
			m_name = name;
		}

		public void OutMessage(Logger.MessageType messageType, string message)
		{
			// For name "A", type Info and message "[INFO] lv-1" (after the header is cut), this
			// records "A Info [INFO] lv-1".
			Lines.Add(string.Format("{0} {1} {2}", m_name, messageType, message));
		}
	}

	public class LoggerTests
	{
		static LoggerTests()
		{
			Logger.RegisterLogger(new RecordingLogger("A"));
			Logger.RegisterLogger(new RecordingLogger("B"));
		}

		/// <summary>
		/// The recorded lines that start with the output's name and hold the text, with this
		/// thread's header and the time cut off.
		/// </summary>
		private static List<string> Recorded(string text, string output = "A ")
		{
			// Matches "[Thr: id name] [" followed by a dd-dd-dddd hh:mm:ss:fff time and "] ". An
			// unnamed thread gives "[Thr: 5 ] [". Lines logged from another thread keep their
			// header and so fail the comparisons.
			string header = Regex.Escape(string.Format("[Thr: {0} {1}] [", Thread.CurrentThread.ManagedThreadId, Thread.CurrentThread.Name)) + @"\d\d-\d\d-\d{4} \d\d:\d\d:\d\d:\d{3}\] ";
			// The default "A " keeps one output's copy; passing "" keeps both outputs' lines in
			// recorded order.
			return RecordingLogger.Lines.Where(l => l.StartsWith(output) && l.Contains(text)).Select(l => Regex.Replace(l, header, "")).ToList();
		}

		[Fact]
		public void LevelsReachEveryOutputInOrder()
		{
			Logger.Info("lv-1");
			Logger.Info("lv-{0}", 2);
			Logger.Warning("lv-3");
			Logger.Warning("lv-{0}", 4);
			Logger.Error("lv-5");
			Logger.Error("lv-{0}", 6);
			Logger.Trace("lv-{0}", 7);

			string[] expected = { "Info [INFO] lv-1", "Info [INFO] lv-2", "Warning [WARNING] lv-3", "Warning [WARNING] lv-4", "Error [ERROR] lv-5", "Error [ERROR] lv-6", "Trace [TRACE] lv-7" };
			// SelectMany puts A before B for each message, so the test expects each line to reach
			// both outputs, in registration order, before the next line is logged.
			Assert.Equal(expected.SelectMany(e => new[] { "A " + e, "B " + e }), Recorded("lv-", ""));
		}

		[Fact]
		public void ExceptionsGiveTypeMessageAndStackTrace()
		{
			Exception exp;
			try
			{
				throw new InvalidOperationException("ex-1");
			}
			catch (Exception e)
			{
				exp = e;
			}
			Logger.Error(exp);
			Logger.Error(exp, "ex-{0}", 2);
			Logger.CreateInstance("Net").Error(exp, "ex-{0}", 3);

			// Uses a literal "\r\n" rather than Environment.NewLine, so the expected text is the
			// same on every platform.
			string text = "InvalidOperationException - ex-1\r\n" + exp.StackTrace;
			Assert.Equal(new[] { "A Error [ERROR] " + text, "A Error [ERROR] ex-2\r\n" + text, "A Error [ERROR] [Net] ex-3\r\n" + text }, Recorded("ex-"));
			// With false, only "TypeName - Message" is expected, with no stack trace.
			Assert.Equal("InvalidOperationException - ex-1", Logger.FormatException(exp, false));
		}

		[Fact]
		public void ScopeTracesEntryAndExitWithItsNameAsGiven()
		{
			using (Logger.InScope("sc-{json}"))
			{
				Logger.Info("sc-inside");
			}

			int id = Thread.CurrentThread.ManagedThreadId;
			// "{{json}}" yields literal braces, so the scope name must appear as given rather than
			// being formatted. Entry and exit are expected as Trace lines with "[Thd id]", ">>>"
			// before and "<<<" after.
			Assert.Equal(new[] { string.Format("A Trace [TRACE] [Thd {0}] >>> sc-{{json}}", id), "A Info [INFO] sc-inside", string.Format("A Trace [TRACE] [Thd {0}] <<< sc-{{json}}", id) }, Recorded("sc-"));
		}

		[Fact]
		public void PrefixedInstanceJoinsPrefixAndTextOnce()
		{
			LoggerInstance net = Logger.CreateInstance("Net");
			// The expected "in-{1}" checks that the argument is inserted once and the result is
			// not formatted a second time.
			net.Info("in-{0}", "{1}");
			net.Warning("in-2");
			net.Error("in-3");
			net.Trace("in-4");
			net.Message(Logger.MessageType.Info, "in-5");

			Assert.Equal(new[] { "A Info [INFO] [Net] in-{1}", "A Warning [WARNING] [Net] in-2", "A Error [ERROR] [Net] in-3", "A Trace [TRACE] [Net] in-4", "A Info [INFO] [Net] in-5" }, Recorded("in-"));
		}

		[Fact]
		public void ConsoleOutputsWriteTheLineAndKeepTheColours()
		{
			Logger.RegisterLogger(new ConsoleLogger());
			Logger.RegisterLogger(new ColorConsoleLogger());
			Console.ForegroundColor = ConsoleColor.Green;
			Console.BackgroundColor = ConsoleColor.Blue;
			TextWriter previous = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Logger.Error("co-1");
			}
			finally
			{
				Console.SetOut(previous);
			}

			// Two matches are expected because two console outputs were registered above.
			Assert.Equal(2, Regex.Matches(output.ToString(), Regex.Escape("[ERROR] co-1" + Environment.NewLine)).Count);
			Assert.Equal(ConsoleColor.Green, Console.ForegroundColor);
			Assert.Equal(ConsoleColor.Blue, Console.BackgroundColor);
		}

		[Fact]
		public void FileLoggerAppendsAndStartsAFreshFilePastOneMegabyte()
		{
			string path = "FileLoggerTest.log";
			File.WriteAllText(path, "earlier" + Environment.NewLine);
			Logger.RegisterLogger(new FileLogger(path));
			// The folder doesn't exist, and the test only passes if logging does not throw.
			Logger.RegisterLogger(new FileLogger(Path.Combine("missing-folder", "x.log")));
			Logger.Info("fi-é");
			Logger.Info("fi-2");

			string[] lines = File.ReadAllLines(path, Encoding.UTF8);
			Assert.Equal(3, lines.Length);
			Assert.Equal("earlier", lines[0]);
			Assert.EndsWith("[INFO] fi-é", lines[1]);
			Assert.EndsWith("[INFO] fi-2", lines[2]);

			// This 1,048,576-byte file takes "fi-3" on top, so the file grows past the size;
			// "fi-4" is then expected to start a new file holding just that line.
			File.WriteAllBytes(path, new byte[1024 * 1024]);
			Logger.Info("fi-3");
			Assert.True(new FileInfo(path).Length > 1024 * 1024);
			Logger.Info("fi-4");
			Assert.EndsWith("[INFO] fi-4", Assert.Single(File.ReadAllLines(path, Encoding.UTF8)));
		}

		[Fact]
		public void DebugOutLoggerReachesTraceListeners()
		{
			StringWriter output = new StringWriter();
			TextWriterTraceListener listener = new TextWriterTraceListener(output);
			Trace.Listeners.Add(listener);
			Logger.RegisterLogger(new DebugOutLogger());
			Logger.Info("do-1");
			// Removed so later tests don't write into this StringWriter.
			Trace.Listeners.Remove(listener);

			Assert.EndsWith("[INFO] do-1" + Environment.NewLine, output.ToString());
		}

		[Fact]
		public void DbgOutLoggerReachesTheKernel32StandIn()
		{
			Logger.RegisterLogger(new DbgOutLogger());
			// Passes as long as the call throws nothing.
			Assert.Null(Record.Exception(() => Logger.Info("db-1")));
		}
	}
}
