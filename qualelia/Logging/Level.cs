namespace qualelia.Logging
{
    /// <summary>
    /// Log levels, lowest first. The value of a level is the <see cref="LogEntry.Type"/> of its
    /// entries, which the status window uses as an index into its icon table.
    /// </summary>
    public enum Level
    {
        All = 0,
        Debug = 3,
        Info = 4,
        Warning = 5,
        Error = 6,
        Exception = 7
    }
}
