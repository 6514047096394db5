// Stand-in for a qualeliaPDA acquisition client, which cannot be had here. It asks for the
// camera states at its sample period and prints each line it receives.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace PdaClient
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("PdaClient <host> <port> <period ms> <count>");
                return 2;
            }
            using (var client = new TcpClient(args[0], int.Parse(args[1])))
            {
                var stream = client.GetStream();
                var period = Encoding.ASCII.GetBytes(args[2] + "\n");
                stream.Write(period, 0, period.Length);
                var reader = new StreamReader(stream, Encoding.ASCII);
                for (int i = 0; i < int.Parse(args[3]); i++)
                {
                    var line = reader.ReadLine();
                    if (line == null)
                        return 1;
                    Console.WriteLine(line);
                }
            }
            return 0;
        }
    }
}
