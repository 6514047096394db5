/*
 * Static front for logging: every overload builds a LogEntry and passes it to whatever Logger is
 * set, dropping it when none is. Exceptions are logged at Exception level with their full ToString
 * text.
 */
using System;

namespace qualelia.Logging
{
    /// <summary>
    /// The process-wide entry point for logging. Nothing is logged while <see cref="Logger"/> is null.
    /// </summary>
    public static class qualeliaLogger
    {
        public static Logger Logger { get; set; }

        public static void Log(string message)
        {
            Log(Level.Info, message);
        }

        public static void Log(Level level, string message)
        {
            Logger?.Log(new LogEntry(level, message));
        }

        public static void Log(Exception exception)
        {
            Log(Level.Exception, exception.ToString());
        }

        public static void Log(Exception exception, string message)
        {
            // For example, the message "Load failed" gives "Load failed: " followed by the
            // exception's ToString text.
            Log(Level.Exception, message + ": " + exception);
        }

        public static void LogFormat(Level level, string format, params object[] args)
        {
            // string.Format runs even while Logger is null, so a malformed format throws here
            // regardless.
            Log(level, string.Format(format, args));
        }

        public static void DebugFormat(string format, params object[] args)
        {
            LogFormat(Level.Debug, format, args);
        }
    }
}
