/*
 * Writes log entries to one file opened for appending, keeping the writer, the date of the last
 * written line and a count of unflushed lines, all guarded by one lock. Open must run before
 * entries are written: until then, and after Close, Write drops every entry. A timer and
 * BufferSize, both inherited from Logger along with IsBufferingEnabled and Format, decide when
 * buffered lines reach the disk; without buffering each line is flushed as soon as it is written.
 */
using System;
using System.IO;
using System.Threading;

namespace qualelia.Logging.Loggers
{
    /// <summary>
    /// Appends formatted lines to a file. <see cref="DailyString"/> heads a new file and each new
    /// day. With buffering, lines are flushed every <see cref="AutoFlushInterval"/> ms and on Close.
    /// </summary>
    public class FileLogger : Logger
    {
        private readonly object writeLock = new object();
        private readonly string path;
        private StreamWriter writer;
        private Timer flushTimer;
        private DateTime lastDate;
        private int pending;

        public string DailyString { get; set; } = "";

        public int AutoFlushInterval { get; set; } = 1000;

        public FileLogger(string path)
        {
            this.path = path;
        }

        public override void Open()
        {
            // A missing or zero-length file counts as new, so it gets DailyString at its head;
            // reopening a file that already has content writes no heading for the current day.
            bool isNew = !File.Exists(path) || new FileInfo(path).Length == 0;
            writer = new StreamWriter(path, true);
            // Starting from today means the first entry stamped on a later date writes DailyString
            // before itself.
            lastDate = DateTime.Today;
            if (isNew)
                writer.Write(DailyString);
            writer.Flush();
            if (IsBufferingEnabled)
                flushTimer = new Timer(_ => Flush(), null, AutoFlushInterval, AutoFlushInterval);
        }

        public override void Close()
        {
            // The timer is stopped first so no further periodic flushes start; a callback already
            // running still takes the lock and finds either the open writer or null.
            flushTimer?.Dispose();
            flushTimer = null;
            Flush();
            lock (writeLock)
            {
                writer?.Dispose();
                writer = null;
            }
        }

        protected override void Write(LogEntry entry)
        {
            lock (writeLock)
            {
                if (writer == null)
                    return;
                if (entry.Stamp.Date != lastDate)
                {
                    lastDate = entry.Stamp.Date;
                    writer.Write(DailyString);
                }
                writer.WriteLine(Format(entry));
                pending++;
                // With buffering and a BufferSize of 3, the third pending line forces a flush; a
                // BufferSize of 0 or less leaves flushing to the timer and Close.
                if (!IsBufferingEnabled || (BufferSize > 0 && pending >= BufferSize))
                    FlushLocked();
            }
        }

        private void Flush()
        {
            lock (writeLock)
            {
                FlushLocked();
            }
        }

        /// <summary>
        /// The caller must hold writeLock; the pending count is reset even when no writer is open.
        /// </summary>
        private void FlushLocked()
        {
            writer?.Flush();
            pending = 0;
        }
    }
}
