// Stand-in for the recording server that records the HMI's screen cameras, which cannot be had
// here. It logs in on the service port, lists the cameras, pulls frames from one camera's data
// port and saves the last frame.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace RecordingServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("RecordingServer <host> <service port> <camera index> <frames> [password] [out.png]");
                return 2;
            }
            string host = args[0];
            int servicePort = int.Parse(args[1]);
            string cameraIndex = args[2];
            int frames = int.Parse(args[3]);
            string password = args.Length > 4 ? args[4] : "";
            string outFile = args.Length > 5 ? args[5] : null;

            string[] cameras;
            using (var client = new TcpClient(host, servicePort))
            {
                var stream = client.GetStream();
                SendLine(stream, password);
                cameras = new StreamReader(stream, Encoding.UTF8).ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (cameras.Length == 1 && cameras[0] == "DENIED")
            {
                Console.WriteLine("DENIED");
                return 1;
            }
            foreach (var camera in cameras)
                Console.WriteLine("camera " + camera.Replace('\t', ' '));
            var fields = cameras.Select(c => c.Split('\t')).FirstOrDefault(f => f[0] == cameraIndex);
            if (fields == null)
            {
                Console.WriteLine("no camera " + cameraIndex);
                return 1;
            }

            using (var client = new TcpClient(host, int.Parse(fields[2])))
            {
                var stream = client.GetStream();
                SendLine(stream, password);
                byte[] frame = null;
                var watch = Stopwatch.StartNew();
                for (int i = 1; i <= frames; i++)
                {
                    var header = ReadExactly(stream, 4);
                    if (header == null)
                    {
                        Console.WriteLine("DENIED or closed");
                        return 1;
                    }
                    frame = ReadExactly(stream, BitConverter.ToInt32(header, 0));
                    // A PNG gives its width and height at bytes 16 to 23, big-endian.
                    Console.WriteLine("frame {0}: {1} bytes, {2}x{3}", i, frame.Length, BigEndian(frame, 16), BigEndian(frame, 20));
                }
                Console.WriteLine("rate {0:0.0} frames/s", frames / watch.Elapsed.TotalSeconds);
                if (outFile != null && frame != null)
                    File.WriteAllBytes(outFile, frame);
            }
            return 0;
        }

        private static void SendLine(NetworkStream stream, string line)
        {
            var bytes = Encoding.UTF8.GetBytes(line + "\n");
            stream.Write(bytes, 0, bytes.Length);
        }

        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    return null;
            }
            return buffer;
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }
}
