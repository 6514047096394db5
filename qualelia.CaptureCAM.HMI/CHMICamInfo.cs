using System;
using System.Reflection;

namespace qualelia.CaptureCAM.HMI
{
    public static class CHMICamInfo
    {
        public static string GetVersionString()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Windows Vista (NT 6.0) or Windows 7 (NT 6.1), the systems whose desktop composition
        /// (Aero) can be switched off.
        /// </summary>
        public static bool IsVistaOrWin7()
        {
            var os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor <= 1;
        }
    }
}
