/*
 * Checks LoggerManager's text-file logging. Each case runs in a fresh AppDomain through
 * RunInDomain, which passes values in and out with SetData and GetData and unloads the domain
 * afterwards. LogAtError checks level filtering to the console, the main file and its .Fatal file,
 * and that a second Init does not take effect. LogPastSize checks rolling over by size and how
 * many rolled files are kept.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Library.Log;
using Xunit;

namespace Zalroza.Tests
{
    /// <summary>
    /// LoggerManager is initialised once per process, so each case runs in its own AppDomain.
    /// </summary>
    public class LogTests
    {
        /// <summary>
        /// Runs the action in a new AppDomain with "dir" and "extra" set, and returns what it set
        /// as "result".
        /// </summary>
        internal static object RunInDomain(CrossAppDomainDelegate action, string dir, object extra = null)
        {
            // The new domain copies this domain's setup information, so it loads from the same
            // base directory as the tests.
            var domain = AppDomain.CreateDomain("log", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("dir", dir);
                domain.SetData("extra", extra);
                domain.DoCallBack(action);
                return domain.GetData("result");
            }
            finally
            {
                // Unloading in finally runs even if the action throws, so the next case starts in
                // a domain without a set-up logger.
                AppDomain.Unload(domain);
            }
        }

        internal static string NewDir()
        {
            // A GUID name gives each call an empty directory of its own.
            var dir = Path.Combine(Path.GetTempPath(), "ztest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string Read(string file)
        {
            // FileShare.ReadWrite allows reading while the logger may still hold the file open.
            // The reader assumes UTF-16 unless a byte-order mark says otherwise.
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream, Encoding.Unicode, true))
            {
                return reader.ReadToEnd();
            }
        }

        private static void LogAtError()
        {
            var dir = (string)AppDomain.CurrentDomain.GetData("dir");
            var console = new StringWriter();
            // Console output goes to a StringWriter so the Console display can be returned to the
            // test as "result".
            Console.SetOut(console);
            LoggerManager.Ins.Init(new LoggerInitParmsTextFile(LoggerDiaplayType.Console, LogLevel.Error, Path.Combine(dir, "log.txt")));
            LoggerManager.Ins.Log(new LogDefinition(LogLevel.Fatal, "FatalDesc"), "fatal-message");
            LoggerManager.Ins.Log(new LogDefinition(LogLevel.Error, "ErrorDesc"), "error-message", new InvalidOperationException("boom"));
            // At Error level this Linq entry is expected to be dropped everywhere.
            LoggerManager.Ins.LogFormat(new LogDefinition(LogLevel.Linq, "LinqDesc"), "linq-{0}", "message");
            try
            {
                // A second Init is expected to throw NotSupportedException or do nothing. Either
                // way, nothing is written and other.txt is never created.
                LoggerManager.Ins.Init(new LoggerInitParmsTextFile(LoggerDiaplayType.None, LogLevel.Error, Path.Combine(dir, "other.txt")));
                console.Write("second init accepted");
            }
            catch (NotSupportedException)
            {
            }
            AppDomain.CurrentDomain.SetData("result", console.ToString());
        }

        [Fact]
        public void Log_FiltersByLevel_ToConsoleFileAndFatalFile()
        {
            var dir = NewDir();
            var console = (string)RunInDomain(LogAtError, dir);
            var main = Read(Path.Combine(dir, "log.txt"));
            var fatal = Read(Path.Combine(dir, "log.txt.Fatal"));

            foreach (var text in new[] { console, main, fatal })
            {
                Assert.Contains("FatalDesc->fatal-message", text);
                Assert.Contains("ErrorDesc->error-message", text);
                Assert.Contains("boom", text);
                Assert.DoesNotContain("linq-message", text);
            }
            Assert.DoesNotContain("second init accepted", console);
            Assert.False(File.Exists(Path.Combine(dir, "other.txt")));
        }

        private static void LogPastSize()
        {
            var dir = (string)AppDomain.CurrentDomain.GetData("dir");
            // Six entries of about 600 characters are written. With these settings the main file
            // is expected to keep only the last entry, plus exactly two rolled files.
            LoggerManager.Ins.Init(new LoggerInitParmsTextFile(LoggerDiaplayType.None, LogLevel.Linq, Path.Combine(dir, "roll.txt"), 1, 2));
            var def = new LogDefinition(LogLevel.Linq, "Roll");
            for (int i = 0; i < 6; i++)
            {
                LoggerManager.Ins.Log(def, i + new string('x', 600));
                System.Threading.Thread.Sleep(5);
            }
        }

        [Fact]
        public void Log_RollsOverAndKeepsMaxFileCount()
        {
            var dir = NewDir();
            RunInDomain(LogPastSize, dir);
            // The rolled files end in "_roll.txt". The test expects the last of them by name to
            // hold entry 4.
            var rolled = Directory.GetFiles(dir, "*_roll.txt");
            Assert.Equal(2, rolled.Length);
            Assert.Contains("5xxx", Read(Path.Combine(dir, "roll.txt")));
            Assert.Contains("4xxx", Read(rolled.OrderBy(f => f).Last()));
            // The .Fatal file is expected to exist but to hold none of these Linq entries.
            Assert.DoesNotContain("Roll", Read(Path.Combine(dir, "roll.txt.Fatal")));
        }
    }
}
