using System;
using System.Collections;
using System.Collections.Generic;

namespace qualelia.Logging.Loggers
{
    /// <summary>
    /// Keeps the newest entries in a list that a grid binds to. The list is changed under the lock
    /// of its SyncRoot.
    /// </summary>
    public class GridLogger : Logger
    {
        private readonly int capacity;

        public List<LogEntry> Entries { get; } = new List<LogEntry>();

        /// <summary>
        /// Raised after each entry is added.
        /// </summary>
        public event EventHandler ItemAdded;

        public GridLogger(int capacity)
        {
            this.capacity = capacity;
        }

        protected override void Write(LogEntry entry)
        {
            lock (((ICollection)Entries).SyncRoot)
            {
                Entries.Add(entry.WithMessage(Format(entry)));
                if (Entries.Count > capacity)
                    Entries.RemoveRange(0, Entries.Count - capacity);
            }
            ItemAdded?.Invoke(this, EventArgs.Empty);
        }
    }
}
