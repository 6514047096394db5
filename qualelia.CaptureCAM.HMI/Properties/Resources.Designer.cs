using System.Drawing;
using System.Globalization;
using System.Resources;

namespace qualelia.CaptureCAM.HMI.Properties
{
    /// <summary>
    /// The strings, images and icons of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("qualelia.CaptureCAM.HMI.Properties.Resources", typeof(Resources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string Error => ResourceManager.GetString("Error", Culture);

        internal static string ErrorDuplicatePorts => ResourceManager.GetString("ErrorDuplicatePorts", Culture);

        internal static string ErrorDuringApply => ResourceManager.GetString("ErrorDuringApply", Culture);

        internal static string ErrorPdaCommStartFailed => ResourceManager.GetString("ErrorPdaCommStartFailed", Culture);

        internal static string ErrorRegAccess => ResourceManager.GetString("ErrorRegAccess", Culture);

        internal static string ErrorWCFStartFailed => ResourceManager.GetString("ErrorWCFStartFailed", Culture);

        internal static string Exit => ResourceManager.GetString("Exit", Culture);

        internal static string Loading => ResourceManager.GetString("Loading", Culture);

        internal static string LogStarted => ResourceManager.GetString("LogStarted", Culture);

        internal static string LogStopped => ResourceManager.GetString("LogStopped", Culture);

        internal static string Login_Error => ResourceManager.GetString("Login_Error", Culture);

        internal static string Login_InvalidPassword => ResourceManager.GetString("Login_InvalidPassword", Culture);

        internal static string ReadOnlyModeRequiresPassword => ResourceManager.GetString("ReadOnlyModeRequiresPassword", Culture);

        internal static string Recording => ResourceManager.GetString("Recording", Culture);

        internal static string ScreenCam => ResourceManager.GetString("ScreenCam", Culture);

        internal static string Start => ResourceManager.GetString("Start", Culture);

        internal static string Status => ResourceManager.GetString("Status", Culture);

        internal static string Stop => ResourceManager.GetString("Stop", Culture);

        internal static string Stopped => ResourceManager.GetString("Stopped", Culture);

        internal static string Stopping => ResourceManager.GetString("Stopping", Culture);

        internal static string Tabs_General => ResourceManager.GetString("Tabs_General", Culture);

        internal static string Tabs_Log => ResourceManager.GetString("Tabs_Log", Culture);

        internal static string Tabs_Pda => ResourceManager.GetString("Tabs_Pda", Culture);

        internal static string Tabs_Security => ResourceManager.GetString("Tabs_Security", Culture);

        internal static string UACCaption => ResourceManager.GetString("UACCaption", Culture);

        internal static string UACText => ResourceManager.GetString("UACText", Culture);

        internal static string Waiting => ResourceManager.GetString("Waiting", Culture);

        internal static string Warning => ResourceManager.GetString("Warning", Culture);

        internal static string WarningCamRemove => ResourceManager.GetString("WarningCamRemove", Culture);

        internal static string WarningRunningCams => ResourceManager.GetString("WarningRunningCams", Culture);

        internal static Bitmap img_add => (Bitmap)ResourceManager.GetObject("img_add", Culture);

        internal static Bitmap img_apply => (Bitmap)ResourceManager.GetObject("img_apply", Culture);

        internal static Bitmap img_book => (Bitmap)ResourceManager.GetObject("img_book", Culture);

        internal static Bitmap img_cog => (Bitmap)ResourceManager.GetObject("img_cog", Culture);

        internal static Bitmap img_error => (Bitmap)ResourceManager.GetObject("img_error", Culture);

        internal static Bitmap img_info => (Bitmap)ResourceManager.GetObject("img_info", Culture);

        internal static Bitmap img_lock => (Bitmap)ResourceManager.GetObject("img_lock", Culture);

        internal static Bitmap img_pda => (Bitmap)ResourceManager.GetObject("img_pda", Culture);

        internal static Bitmap img_remove => (Bitmap)ResourceManager.GetObject("img_remove", Culture);

        internal static Bitmap img_shield => (Bitmap)ResourceManager.GetObject("img_shield", Culture);

        internal static Bitmap img_warning => (Bitmap)ResourceManager.GetObject("img_warning", Culture);

        internal static Bitmap media_play_16 => (Bitmap)ResourceManager.GetObject("media_play_16", Culture);

        internal static Bitmap media_stop_16 => (Bitmap)ResourceManager.GetObject("media_stop_16", Culture);

        internal static Icon garrenix_screencam_dc => (Icon)ResourceManager.GetObject("garrenix_screencam_dc", Culture);

        internal static Icon garrenix_screencam_start => (Icon)ResourceManager.GetObject("garrenix_screencam_start", Culture);

        internal static Icon garrenix_screencam_stop => (Icon)ResourceManager.GetObject("garrenix_screencam_stop", Culture);
    }
}
