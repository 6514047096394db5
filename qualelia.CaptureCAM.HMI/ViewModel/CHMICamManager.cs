using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using qualelia.Logging;

namespace qualelia.CaptureCAM.HMI.ViewModel
{
    public class NotifyChangeEventArgs : EventArgs
    {
        public NotifyChangeEventArgs(ManagerStatus status, bool updateCameraInfoes)
        {
            Status = status;
            UpdateCameraInfoes = updateCameraInfoes;
        }

        public ManagerStatus Status { get; }

        /// <summary>
        /// The camera rows changed.
        /// </summary>
        public bool UpdateCameraInfoes { get; }
    }

    /// <summary>
    /// The screen cameras and the service that offers them to a recording server.
    /// Service port: the client sends the admin password and a newline and gets one line per
    /// applied camera, "index\tname\tdata port\twidth\theight\tfps" (or "DENIED"). Data port: the
    /// same password line, then while connected one frame every 1/fps s: a 4-byte little-endian
    /// length and the PNG of the capture area.
    /// </summary>
    public class CHMICamManager
    {
        private readonly object sync = new object();
        private readonly Dictionary<int, CameraChannel> channels = new Dictionary<int, CameraChannel>();
        private List<HMICameraInfo> applied = new List<HMICameraInfo>();
        // The data port of each camera's last Apply; the grid edits the cameras themselves.
        private readonly Dictionary<int, int> appliedPorts = new Dictionary<int, int>();
        private TcpListener serviceListener;
        private volatile string adminPassword = "";
        private CopyPixelOperation rasterOperation = CopyPixelOperation.SourceCopy;

        public static CHMICamManager Instance { get; } = new CHMICamManager();

        public BindingList<HMICameraInfo> Cameras { get; } = new BindingList<HMICameraInfo>();
        public ManagerStatus Status { get; private set; } = ManagerStatus.Stopped;

        public event EventHandler<NotifyChangeEventArgs> NotifyChange;

        [DllImport("dwmapi.dll")]
        private static extern int DwmEnableComposition(uint compositionAction);

        public List<HMICameraInfo> GetCameras()
        {
            lock (sync)
            {
                return Cameras.ToList();
            }
        }

        /// <summary>
        /// Adds a camera that is not applied yet and returns its row.
        /// </summary>
        public int AddCamera(string name, int dataPort)
        {
            lock (sync)
            {
                var camera = new HMICameraInfo { CameraIndex = NextCameraIndex(), CameraName = name, DataPort = dataPort };
                Cameras.Add(camera);
                return Cameras.IndexOf(camera);
            }
        }

        /// <summary>
        /// Applies every camera; while the service runs, a camera whose port changed is opened
        /// again on its new port. Returns the cameras to save.
        /// </summary>
        public List<HMICameraInfo> ApplyCameras()
        {
            lock (sync)
            {
                var cameras = Cameras.ToList();
                foreach (var camera in cameras)
                {
                    camera.IsApplied = true;
                    camera.Dirty = false;
                    appliedPorts[camera.CameraIndex] = camera.DataPort;
                    CameraChannel channel;
                    if (channels.TryGetValue(camera.CameraIndex, out channel) && channel.Port != camera.DataPort)
                        CloseChannel(camera);
                    if (IsStarted && !channels.ContainsKey(camera.CameraIndex))
                        TryOpenChannel(camera);
                }
                applied = cameras;
                UpdateRecordingStatus(true);
                return cameras;
            }
        }

        /// <summary>
        /// Ends the camera's recording and removes it. Returns the cameras to save.
        /// </summary>
        public List<HMICameraInfo> RemoveCamera(int cameraIndex)
        {
            lock (sync)
            {
                var camera = Cameras.FirstOrDefault(c => c.CameraIndex == cameraIndex);
                if (camera != null)
                {
                    CloseChannel(camera);
                    Cameras.Remove(camera);
                    applied.Remove(camera);
                    UpdateRecordingStatus(true);
                }
                return Cameras.ToList();
            }
        }

        /// <summary>
        /// Replaces the cameras with saved ones, as applied cameras, each handed to
        /// <paramref name="add"/> for the list.
        /// </summary>
        public void ConfigureCameras(List<HMICameraInfo> cameras, bool disableAero, Action<BindingList<HMICameraInfo>, HMICameraInfo> add)
        {
            if (disableAero && CHMICamInfo.IsVistaOrWin7())
                DwmEnableComposition(0);
            lock (sync)
            {
                foreach (var camera in applied)
                    CloseChannel(camera);
                Cameras.Clear();
                applied = cameras.ToList();
                foreach (var camera in cameras)
                {
                    camera.IsApplied = true;
                    camera.Dirty = false;
                    appliedPorts[camera.CameraIndex] = camera.DataPort;
                    if (IsStarted)
                        TryOpenChannel(camera);
                    add(Cameras, camera);
                }
                UpdateRecordingStatus(true);
            }
        }

        /// <summary>
        /// Opens the service port and a data port for each applied camera, on all addresses.
        /// </summary>
        public bool Initialize(int portNr, string password)
        {
            lock (sync)
            {
                if (serviceListener != null)
                    return true;
                adminPassword = password ?? "";
                try
                {
                    serviceListener = StartListener(portNr, ServeCameraList);
                    foreach (var camera in applied)
                        OpenChannel(camera);
                }
                catch (SocketException ex)
                {
                    qualeliaLogger.Log(ex, "CHMICamManager: a port could not be opened");
                    CloseAll();
                    SetStatus(ManagerStatus.Failed, true);
                    return false;
                }
                SetStatus(ManagerStatus.Initialized, true);
                return true;
            }
        }

        /// <summary>
        /// Ends the recordings and closes every port.
        /// </summary>
        public void Deinitialize(bool full)
        {
            lock (sync)
            {
                SetStatus(ManagerStatus.Shutdown, false);
                CloseAll();
                SetStatus(ManagerStatus.Stopped, true);
            }
        }

        /// <summary>
        /// The password that the next connection must give.
        /// </summary>
        public void ChangeAdminPassword(string newPassword)
        {
            adminPassword = newPassword ?? "";
        }

        public void CleanUp()
        {
            lock (sync)
            {
                CloseAll();
                Status = ManagerStatus.Stopped;
            }
        }

        /// <summary>
        /// Cameras without an own area capture the whole primary screen, so they follow a new
        /// screen size; the rows are refreshed.
        /// </summary>
        public void OnDisplayChange()
        {
            RaiseNotifyChange(Status, true);
        }

        public void UpdateRastorOperationCode(bool avoidFlickering)
        {
            rasterOperation = avoidFlickering ? CopyPixelOperation.SourceCopy : CopyPixelOperation.SourceCopy | CopyPixelOperation.CaptureBlt;
        }

        /// <summary>
        /// The PNG of the camera's capture area.
        /// </summary>
        private byte[] Capture(HMICameraInfo camera)
        {
            var area = camera.ActualCaptureArea;
            using (var bitmap = new Bitmap(area.Width, area.Height))
            using (var stream = new MemoryStream())
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    try
                    {
                        graphics.CopyFromScreen(area.X, area.Y, 0, 0, area.Size, rasterOperation);
                    }
                    catch (InvalidEnumArgumentException)
                    {
                        // Mono knows no CaptureBlt.
                        graphics.CopyFromScreen(area.X, area.Y, 0, 0, area.Size, CopyPixelOperation.SourceCopy);
                    }
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private bool IsStarted
        {
            get { return serviceListener != null; }
        }

        private int NextCameraIndex()
        {
            return Cameras.Concat(applied).Select(c => c.CameraIndex + 1).DefaultIfEmpty(0).Max();
        }

        private void SetStatus(ManagerStatus status, bool updateCameraInfoes)
        {
            Status = status;
            RaiseNotifyChange(status, updateCameraInfoes);
        }

        private void RaiseNotifyChange(ManagerStatus status, bool updateCameraInfoes)
        {
            NotifyChange?.Invoke(this, new NotifyChangeEventArgs(status, updateCameraInfoes));
        }

        /// <summary>
        /// While the service runs: Running when a camera records, else Initialized.
        /// </summary>
        private void UpdateRecordingStatus(bool updateCameraInfoes)
        {
            lock (sync)
            {
                if (Status != ManagerStatus.Initialized && Status != ManagerStatus.Running)
                {
                    if (updateCameraInfoes)
                        RaiseNotifyChange(Status, true);
                    return;
                }
                var status = applied.Any(c => c.Active) ? ManagerStatus.Running : ManagerStatus.Initialized;
                if (status != Status || updateCameraInfoes)
                    SetStatus(status, true);
            }
        }

        private void CloseAll()
        {
            serviceListener?.Stop();
            serviceListener = null;
            foreach (var camera in channels.Values.Select(c => c.Camera).ToList())
                CloseChannel(camera);
        }

        private void TryOpenChannel(HMICameraInfo camera)
        {
            try
            {
                OpenChannel(camera);
            }
            catch (SocketException ex)
            {
                qualeliaLogger.Log(ex, string.Format("CHMICamManager: data port {0} of {1} could not be opened", camera.DataPort, camera.CameraName));
                camera.Status = Properties.Resources.Error;
            }
        }

        private void OpenChannel(HMICameraInfo camera)
        {
            var channel = new CameraChannel { Camera = camera, Port = appliedPorts[camera.CameraIndex] };
            channel.Listener = StartListener(channel.Port, client => ServeCamera(channel, client));
            channels[camera.CameraIndex] = channel;
            camera.Status = Properties.Resources.Waiting;
        }

        private void CloseChannel(HMICameraInfo camera)
        {
            CameraChannel channel;
            if (!channels.TryGetValue(camera.CameraIndex, out channel))
                return;
            channels.Remove(camera.CameraIndex);
            channel.Closed = true;
            channel.Listener.Stop();
            channel.Client?.Close();
            EndRecording(camera, Properties.Resources.Stopped);
        }

        private static void EndRecording(HMICameraInfo camera, string status)
        {
            camera.Status = status;
            camera.Active = false;
            camera.DestinationHost = "";
            camera.ActLoad = 0;
        }

        /// <summary>
        /// Listens on all addresses; each client is handled in turn on the listener's thread.
        /// </summary>
        internal static TcpListener StartListener(int portNr, Action<TcpClient> serve)
        {
            var listener = new TcpListener(IPAddress.Any, portNr);
            listener.Start();
            var thread = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                    {
                        return;
                    }
                    serve(client);
                }
            });
            thread.IsBackground = true;
            thread.Name = "Port " + portNr;
            thread.Start();
            return listener;
        }

        private bool Authenticate(TcpClient client, NetworkStream stream)
        {
            client.ReceiveTimeout = 10000;
            if ((ReadLine(stream) ?? "") == adminPassword)
                return true;
            var denied = Encoding.ASCII.GetBytes("DENIED\n");
            stream.Write(denied, 0, denied.Length);
            qualeliaLogger.LogFormat(Level.Warning, "CHMICamManager: wrong password from {0}", client.Client.RemoteEndPoint);
            return false;
        }

        private void ServeCameraList(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    if (!Authenticate(client, stream))
                        return;
                    var list = new StringBuilder();
                    lock (sync)
                    {
                        foreach (var camera in applied)
                        {
                            var area = camera.ActualCaptureArea;
                            list.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n", camera.CameraIndex, camera.CameraName,
                                appliedPorts[camera.CameraIndex],
                                area.Width, area.Height, camera.Framerate);
                        }
                    }
                    var bytes = Encoding.UTF8.GetBytes(list.ToString());
                    stream.Write(bytes, 0, bytes.Length);
                }
                catch (IOException ex)
                {
                    qualeliaLogger.Log(ex, "CHMICamManager: service connection failed");
                }
            }
        }

        private void ServeCamera(CameraChannel channel, TcpClient client)
        {
            var camera = channel.Camera;
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    if (!Authenticate(client, stream))
                        return;
                    lock (sync)
                    {
                        if (channel.Closed)
                            return;
                        channel.Client = client;
                        camera.Active = true;
                        camera.Status = Properties.Resources.Recording;
                        camera.DestinationHost = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    }
                    qualeliaLogger.LogFormat(Level.Info, "{0}: recording to {1}", camera.CameraName, camera.DestinationHost);
                    UpdateRecordingStatus(true);
                    var sent = new Queue<DateTime>();
                    while (!channel.Closed)
                    {
                        var started = DateTime.UtcNow;
                        var frame = Capture(camera);
                        int length = frame.Length;
                        stream.Write(new[] { (byte)length, (byte)(length >> 8), (byte)(length >> 16), (byte)(length >> 24) }, 0, 4);
                        stream.Write(frame, 0, length);
                        var now = DateTime.UtcNow;
                        sent.Enqueue(now);
                        while (sent.Peek() <= now.AddSeconds(-1))
                            sent.Dequeue();
                        camera.ActLoad = sent.Count;
                        int wait = 1000 / Math.Max(1, camera.Framerate) - (int)(now - started).TotalMilliseconds;
                        if (wait > 0)
                            Thread.Sleep(wait);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException)
                {
                    // The recording server went away.
                }
                lock (sync)
                {
                    channel.Client = null;
                    if (!channel.Closed)
                        EndRecording(camera, Properties.Resources.Waiting);
                }
                qualeliaLogger.LogFormat(Level.Info, "{0}: recording ended", camera.CameraName);
                UpdateRecordingStatus(true);
            }
        }

        /// <summary>
        /// One line without its line end; null when the stream ends before a newline.
        /// </summary>
        internal static string ReadLine(NetworkStream stream)
        {
            var line = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                line.Add((byte)b);
            return b < 0 ? null : Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
        }

        private class CameraChannel
        {
            public HMICameraInfo Camera;
            public int Port;
            public TcpListener Listener;
            public TcpClient Client;
            public volatile bool Closed;
        }
    }
}
