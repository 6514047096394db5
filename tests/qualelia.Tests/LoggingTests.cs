/*
 * Tests the logging library. A composite logger fans one entry out to a bounded in-memory grid and
 * a buffered file, each logger filters by its own level, the grid drops its oldest entries, and
 * FileBackup rotates numbered copies. Each test uses its own temporary folder, and Dispose clears
 * the static logger before deleting that folder.
 */
using System;
using System.IO;
using System.Linq;
using qualelia.Logging;
using qualelia.Logging.EventFormatters;
using qualelia.Logging.Loggers;
using qualelia.Utility;
using Xunit;

namespace qualelia.Tests
{
    public class LoggingTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "qualelia-log-" + Guid.NewGuid());

        public LoggingTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            qualeliaLogger.Logger = null;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AnEntryReachesTheGridAndTheFileThroughACompositeLogger()
        {
            string path = Path.Combine(folder, "app.txt");
            // The grid keeps at most 10 entries and formats each as the bracketed level name
            // followed by the message.
            var grid = new GridLogger(10) { EventFormatter = new PatternEventFormatter("[{ln}] {msg}") };
            int added = 0;
            grid.ItemAdded += (s, e) => added++;
            var file = Logger.CreateFileLogger(path, "{ln}|{ti}|{msg}");
            // DailyString is written once as the file's first line.
            file.DailyString = "head\r\n";
            file.IsBufferingEnabled = true;
            file.AutoFlushInterval = 50;
            file.IsContextEnabled = true;
            qualeliaLogger.Logger = Logger.CreateCompositeLogger(grid, file);
            qualeliaLogger.Logger.Open();

            // Closing right after logging flushes the buffered file, so it can be read back at
            // once.
            qualeliaLogger.LogFormat(Level.Warning, "port {0} busy", 9700);
            qualeliaLogger.Logger.Close();

            Assert.Equal(1, added);
            var entry = Assert.Single(grid.Entries);
            Assert.Equal((int)Level.Warning, entry.Type);
            Assert.Equal("[Warning] port 9700 busy", entry.Message);
            // {ti} is the managed id of the logging thread, which here is the test thread.
            Assert.Equal(new[] { "head", "Warning|" + Environment.CurrentManagedThreadId + "|port 9700 busy" }, File.ReadAllLines(path));
        }

        [Fact]
        public void TheGridKeepsOnlyItsNewestEntries()
        {
            var grid = new GridLogger(3);
            qualeliaLogger.Logger = grid;

            for (int i = 1; i <= 5; i++)
                qualeliaLogger.Log("entry " + i);

            // With capacity 3, five entries drop entries 1 and 2; the text before entry is cut off
            // because the default format adds a prefix.
            Assert.Equal(new[] { "entry 3", "entry 4", "entry 5" }, grid.Entries.Select(e => e.Message.Substring(e.Message.IndexOf("entry"))));
        }

        [Fact]
        public void EntriesBelowALoggersLevelAreDropped()
        {
            // Level.Info drops the debug entry but keeps the exception entry, while Level.All
            // keeps both.
            var grid = new GridLogger(10) { Level = Level.Info };
            var debugGrid = new GridLogger(10) { Level = Level.All };
            qualeliaLogger.Logger = Logger.CreateCompositeLogger(grid, debugGrid);

            qualeliaLogger.DebugFormat("detail {0}", 1);
            qualeliaLogger.Log(new InvalidOperationException("broken"), "failed");

            Assert.Equal(new[] { (int)Level.Exception }, grid.Entries.Select(e => e.Type));
            Assert.Equal(2, debugGrid.Entries.Count);
            // An exception entry appends the exception type and message after its text.
            Assert.Contains("failed: System.InvalidOperationException: broken", grid.Entries[0].Message);
        }

        [Fact]
        public void BackupRotatesTheLogAndDropsTheOldest()
        {
            string log = Path.Combine(folder, "app.txt");
            for (int i = 1; i <= 5; i++)
            {
                File.WriteAllText(log, "run " + i);
                // The same arguments are passed on each run; after five runs the log itself is
                // moved away, and only the three newest numbered copies, 0003 to 0005, remain.
                FileBackup.Backup(log, folder, "app", 2, 3);
            }

            Assert.False(File.Exists(log));
            var backups = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "app.0003.txt", "app.0004.txt", "app.0005.txt" }, backups);
            Assert.Equal("run 5", File.ReadAllText(Path.Combine(folder, "app.0005.txt")));
        }
    }
}
