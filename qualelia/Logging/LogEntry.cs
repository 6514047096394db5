using System;
using System.Threading;

namespace qualelia.Logging
{
    /// <summary>
    /// One logged event.
    /// </summary>
    public class LogEntry
    {
        /// <summary>
        /// The level of the entry as int.
        /// </summary>
        public int Type { get; private set; }

        public DateTime Stamp { get; private set; }

        /// <summary>
        /// The text; for the entries a logger keeps, the text formatted by its EventFormatter.
        /// </summary>
        public string Message { get; private set; }

        internal int ThreadId { get; private set; }
        internal string ThreadName { get; private set; }

        internal LogEntry(Level level, string message)
        {
            Type = (int)level;
            Stamp = DateTime.Now;
            Message = message;
            ThreadId = Thread.CurrentThread.ManagedThreadId;
            ThreadName = Thread.CurrentThread.Name ?? "";
        }

        internal LogEntry WithMessage(string message)
        {
            var entry = (LogEntry)MemberwiseClone();
            entry.Message = message;
            return entry;
        }
    }
}
