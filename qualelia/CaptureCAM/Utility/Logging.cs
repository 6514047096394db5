using System;
using qualelia.Logging;

namespace qualelia.CaptureCAM.Utility
{
    public static class Logging
    {
        /// <summary>
        /// Logs the exception with the formatted text and shows nothing to the user.
        /// </summary>
        public static void HandleSilent(Exception exception, string format, params object[] args)
        {
            qualeliaLogger.Log(exception, args.Length > 0 ? string.Format(format, args) : format);
        }
    }
}
