using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace qualelia.CaptureCAM.HMI
{
    public static class Program
    {
        /// <summary>
        /// The language given with /lang:xx, "" when none was given.
        /// </summary>
        public static string SelectedLanguage { get; private set; } = "";

        /// <summary>
        /// garreNix-ScreenCam.exe [/show] [/toggle_auto] [/lang:xx] [/pwd:&lt;encrypted&gt;]
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            bool show, toggleAuto;
            string encryptedPassword;
            ParseCommandLine(args, out show, out toggleAuto, out encryptedPassword);

            // Only one instance runs: a second one finds the lock file taken and just exits.
            string lockPath = Path.Combine(Path.GetTempPath(), StatusContext.AppName + ".lock");
            using (var instanceLock = new FileStream(lockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    instanceLock.Lock(0, 1);
                }
                catch (IOException)
                {
                    return;
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                using (var context = new StatusContext(show, toggleAuto, encryptedPassword))
                {
                    Application.Run(context);
                }
            }
        }

        internal static void ParseCommandLine(string[] args, out bool show, out bool toggleAuto, out string encryptedPassword)
        {
            show = false;
            toggleAuto = false;
            encryptedPassword = null;
            SelectedLanguage = "";
            foreach (var arg in args)
            {
                if (arg.Equals("/show", StringComparison.OrdinalIgnoreCase))
                    show = true;
                else if (arg.Equals("/toggle_auto", StringComparison.OrdinalIgnoreCase))
                    toggleAuto = true;
                else if (arg.StartsWith("/lang:", StringComparison.OrdinalIgnoreCase))
                {
                    SelectedLanguage = arg.Substring(6);
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(SelectedLanguage);
                }
                else if (arg.StartsWith("/pwd:", StringComparison.OrdinalIgnoreCase))
                    encryptedPassword = arg.Substring(5);
            }
        }
    }
}
