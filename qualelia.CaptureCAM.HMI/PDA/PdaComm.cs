using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using qualelia.CaptureCAM.HMI.ViewModel;
using qualelia.Logging;

namespace qualelia.CaptureCAM.HMI.PDA
{
    /// <summary>
    /// Feeds the camera states to qualeliaPDA clients. A client sends its sample period in ms as a
    /// decimal line (1000 when it is not a positive number); then every period it gets the line
    /// "unix ms;index:1 recording|0:frames per second;..." with an entry per applied camera.
    /// </summary>
    public class PdaComm
    {
        private const int DefaultSamplePeriod = 1000;
        private readonly object sync = new object();
        private readonly List<Connection> connections = new List<Connection>();
        private TcpListener listener;

        public static PdaComm Instance { get; } = new PdaComm();

        /// <summary>
        /// Listens on the PDA port on all addresses; false when the port cannot be opened.
        /// </summary>
        public bool Start()
        {
            lock (sync)
            {
                if (listener != null)
                    return true;
                try
                {
                    listener = CHMICamManager.StartListener(RegistryHelper.GetPdaPortNr(), client =>
                    {
                        var connection = new Connection(this, client);
                        new Thread(connection.Run) { IsBackground = true, Name = "PdaComm " + client.Client.RemoteEndPoint }.Start();
                    });
                }
                catch (SocketException ex)
                {
                    qualeliaLogger.Log(ex, "PdaComm: the PDA port could not be opened");
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Closes the listener and every connection.
        /// </summary>
        public void Stop()
        {
            lock (sync)
            {
                listener?.Stop();
                listener = null;
                foreach (var connection in connections.ToList())
                    connection.Close();
                connections.Clear();
            }
        }

        /// <summary>
        /// A snapshot of the statistics of every connected client.
        /// </summary>
        public List<PdaConnStats> GetConnStats()
        {
            lock (sync)
            {
                return connections.Select(c => c.Snapshot()).ToList();
            }
        }

        private static string BuildPacket()
        {
            var packet = new StringBuilder();
            packet.Append(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            foreach (var camera in CHMICamManager.Instance.GetCameras().Where(c => c.IsApplied))
                packet.AppendFormat(";{0}:{1}:{2}", camera.CameraIndex, camera.Active ? 1 : 0, camera.ActLoad);
            return packet.Append('\n').ToString();
        }

        private class Connection
        {
            private readonly PdaComm owner;
            private readonly TcpClient client;
            private readonly PdaConnStats stats = new PdaConnStats();
            private Timer timer;
            private Task pending;

            public Connection(PdaComm owner, TcpClient client)
            {
                this.owner = owner;
                this.client = client;
                var endPoint = (IPEndPoint)client.Client.RemoteEndPoint;
                stats.Address = endPoint.Address.ToString();
                stats.PortNr = endPoint.Port;
            }

            public PdaConnStats Snapshot()
            {
                var copy = new PdaConnStats();
                lock (stats)
                {
                    copy.CopyFrom(stats);
                }
                return copy;
            }

            public void Run()
            {
                try
                {
                    var stream = client.GetStream();
                    var line = CHMICamManager.ReadLine(stream);
                    if (line == null)
                        return;
                    int period;
                    if (!int.TryParse(line.Trim(), out period) || period <= 0)
                        period = DefaultSamplePeriod;
                    stats.SamplePeriod = period;
                    lock (owner.sync)
                    {
                        if (owner.listener == null)
                            return;
                        owner.connections.Add(this);
                        timer = new Timer(state => Send(stream), null, period, period);
                    }
                    // The client sends nothing more; the read ends when it goes away.
                    var buffer = new byte[256];
                    while (stream.Read(buffer, 0, buffer.Length) > 0)
                    {
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException)
                {
                    // The client went away.
                }
                finally
                {
                    Close();
                }
            }

            /// <summary>
            /// A packet that cannot go out because the previous one is still pending is dropped.
            /// </summary>
            private void Send(NetworkStream stream)
            {
                bool failed = false;
                lock (stats)
                {
                    if (pending != null && !pending.IsCompleted)
                    {
                        stats.DroppedPackets++;
                        return;
                    }
                    var bytes = Encoding.ASCII.GetBytes(BuildPacket());
                    try
                    {
                        pending = stream.WriteAsync(bytes, 0, bytes.Length).ContinueWith(t =>
                        {
                            if (t.IsFaulted)
                                Close();
                            else
                                lock (stats) { stats.SentPackets++; }
                        });
                    }
                    catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                    {
                        failed = true;
                    }
                }
                // Closing takes the list's lock, which GetConnStats holds while it takes this one.
                if (failed)
                    Close();
            }

            public void Close()
            {
                timer?.Dispose();
                client.Close();
                lock (owner.sync)
                {
                    owner.connections.Remove(this);
                }
            }
        }
    }
}
