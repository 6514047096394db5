using System.Linq;
using qualelia.Logging.EventFormatters;
using qualelia.Logging.Loggers;

namespace qualelia.Logging
{
    /// <summary>
    /// Base of the loggers: drops entries below <see cref="Level"/> and hands the rest to the
    /// concrete logger.
    /// </summary>
    public abstract class Logger
    {
        public Level Level { get; set; }

        /// <summary>
        /// A buffering logger collects its output and writes it out later.
        /// </summary>
        public bool IsBufferingEnabled { get; set; }

        /// <summary>
        /// With buffering, the number of pending entries that forces a write; 0 for no such limit.
        /// </summary>
        public int BufferSize { get; set; }

        /// <summary>
        /// With context, the formatter fills in the thread of the entry.
        /// </summary>
        public bool IsContextEnabled { get; set; }

        public PatternEventFormatter EventFormatter { get; set; } = new PatternEventFormatter("{ts} [{ln}] {msg}");

        public virtual void Open()
        {
        }

        public virtual void Close()
        {
        }

        internal void Log(LogEntry entry)
        {
            if (entry.Type >= (int)Level)
                Write(entry);
        }

        /// <summary>
        /// Called from any thread; each logger guards its own output.
        /// </summary>
        protected abstract void Write(LogEntry entry);

        protected string Format(LogEntry entry)
        {
            return EventFormatter.Format(entry, IsContextEnabled);
        }

        public static FileLogger CreateFileLogger(string path, string pattern)
        {
            return new FileLogger(path) { EventFormatter = new PatternEventFormatter(pattern) };
        }

        public static Logger CreateCompositeLogger(params Logger[] loggers)
        {
            return new CompositeLogger(loggers);
        }

        /// <summary>
        /// Hands each entry to every inner logger, which applies its own level.
        /// </summary>
        private class CompositeLogger : Logger
        {
            private readonly Logger[] loggers;

            public CompositeLogger(Logger[] loggers)
            {
                this.loggers = loggers.ToArray();
            }

            public override void Open()
            {
                foreach (var logger in loggers)
                    logger.Open();
            }

            public override void Close()
            {
                foreach (var logger in loggers)
                    logger.Close();
            }

            protected override void Write(LogEntry entry)
            {
                foreach (var logger in loggers)
                    logger.Log(entry);
            }
        }
    }
}
