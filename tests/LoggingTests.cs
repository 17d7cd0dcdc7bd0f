/*
 * Tests of LogFile and StdLogFile against the per-user registry value LogControl, which switches
 * logging on. The constructor and Dispose close the shared StdLogFile, and Dispose deletes the
 * value. Each test therefore starts with logging off and no open standard log.
 */
using System;
using System.IO;
using MELTAZA.Vienna.MelriRex.Common;
using Microsoft.Win32;
using Xunit;

namespace MELTAZA.Tests
{
    public class LoggingTests : IDisposable
    {
        const string SwitchKey = @"Software\EvvoDorAT\MelriRex";

        /// <summary>
        /// A log file of the given source, with its path
        /// </summary>
        class SourceLog : LogFile
        {
            public SourceLog(string source) : base(source) { }
            /// <summary>
            /// Null while no file has been written.
            /// </summary>
            public string Path { get { return filename; } }
            public string Folder { get { return GetLogFilePath(); } }
        }

        public LoggingTests()
        {
            StdLogFile.LogFile.Close();
        }

        public void Dispose()
        {
            Registry.CurrentUser.CreateSubKey(SwitchKey).DeleteValue("LogControl", false);
            StdLogFile.LogFile.Close();
        }

        static void SwitchLoggingOn()
        {
            Registry.CurrentUser.CreateSubKey(SwitchKey).SetValue("LogControl",
                new byte[] { 0x00, 0xAA, 0x55, 0x44, 0x11, 0xEE, 0x5A, 0xA5 }, RegistryValueKind.Binary);
        }

        [Fact]
        public void LogFileWritesOnlyWithTheRegistrySwitch()
        {
            using (var off = new SourceLog("off"))
            {
                off.Log("not written");
                Assert.Null(off.Path);
            }

            SwitchLoggingOn();
            string path;
            using (var on = new SourceLog("on"))
            {
                // The test expects both entries on one line: the entry logged with false does not
                // end its line, and the next one does.
                on.Log("first", false);
                on.Log("second");
                path = on.Path;
            }

            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.Single(lines);
            // Each entry starts with a time that ends in a comma and three digits, followed by two
            // spaces.
            Assert.Matches(",[0-9]{3}:  first.*,[0-9]{3}:  second$", lines[0]);
        }

        [Fact]
        public void StdLogFileKeepsTheNewestFiveMegabytesWhenClosed()
        {
            string path = Path.Combine(new SourceLog("folder").Folder, "MelriRexLog.log");
            File.WriteAllText(path, new string('x', 6000000));
            // With logging off, the log is neither written nor cut: it keeps its 6,000,000
            // characters.
            StdLogFile.LogFile.Log("before the switch");
            StdLogFile.LogFile.Close();
            Assert.Equal(6000000, new FileInfo(path).Length);

            SwitchLoggingOn();
            StdLogFile.LogFile.Log("newest");
            // With logging on, Close keeps only the newest 5 MiB of the file, 5,242,880
            // characters. The new entry stays at the end and older characters are kept at the
            // start.
            StdLogFile.LogFile.Close();

            string text = File.ReadAllText(path);
            File.Delete(path);
            Assert.Equal(5 * 1024 * 1024, text.Length);
            Assert.EndsWith(":  newest" + Environment.NewLine, text);
            Assert.StartsWith("xxx", text);
        }
    }
}
