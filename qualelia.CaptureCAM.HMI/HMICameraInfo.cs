using System.Drawing;
using System.Windows.Forms;

namespace qualelia.CaptureCAM.HMI
{
    public enum ManagerStatus
    {
        Stopped,
        Initialized,
        Running,
        Shutdown,
        Failed,
        Waiting = Initialized,
        Recording = Running,
        Stopping = Shutdown,
        Error = Failed
    }

    /// <summary>
    /// A screen camera as the grid shows it. Editing its name or data port marks it Dirty.
    /// </summary>
    public class HMICameraInfo
    {
        private string cameraName;
        private int dataPort;

        public int CameraIndex { get; set; }

        public string CameraName
        {
            get { return cameraName; }
            set { if (cameraName != value) { cameraName = value; Dirty = true; } }
        }

        public int DataPort
        {
            get { return dataPort; }
            set { if (dataPort != value) { dataPort = value; Dirty = true; } }
        }

        /// <summary>
        /// The captured screen area; empty for the whole primary screen.
        /// </summary>
        public Rectangle CaptureArea { get; set; }

        public int Framerate { get; set; } = RegistryHelper.DefaultFramerate;

        public string Status { get; set; } = "";
        public string DestinationHost { get; set; } = "";

        /// <summary>
        /// Frames sent in the last second.
        /// </summary>
        public int ActLoad { get; set; }

        public bool Active { get; set; }
        public bool Dirty { get; set; }
        public bool IsApplied { get; set; }

        public Rectangle ActualCaptureArea
        {
            get { return CaptureArea.IsEmpty ? Screen.PrimaryScreen.Bounds : CaptureArea; }
        }

        public string StrCaptureSize
        {
            get { return string.Format("{0}x{1}", ActualCaptureArea.Width, ActualCaptureArea.Height); }
        }

        public string StrCaptureOffset
        {
            get { return string.Format("{0},{1}", ActualCaptureArea.X, ActualCaptureArea.Y); }
        }

        public string StrFramerate
        {
            get { return string.Format("{0} fps", Framerate); }
        }
    }
}
