namespace qualelia.Logging.EventFormatters
{
    /// <summary>
    /// Formats an entry by a pattern: {ts} timestamp, {ln} level name, {ti} thread id,
    /// {tn} thread name, {msg} message.
    /// </summary>
    public class PatternEventFormatter
    {
        private readonly string pattern;

        public PatternEventFormatter(string pattern)
        {
            this.pattern = pattern;
        }

        public string Format(LogEntry entry, bool withContext)
        {
            return pattern
                .Replace("{ts}", entry.Stamp.ToString("yyyy-MM-dd HH:mm:ss.fff"))
                .Replace("{ln}", ((Level)entry.Type).ToString())
                .Replace("{ti}", withContext ? entry.ThreadId.ToString() : "")
                .Replace("{tn}", withContext ? entry.ThreadName : "")
                .Replace("{msg}", entry.Message);
        }
    }
}
