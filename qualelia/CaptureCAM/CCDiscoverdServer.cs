using System;
using System.Net;
using System.Net.Sockets;
using System.Linq;


namespace qualelia.CaptureCAM {
    /// <summary>
    /// One server found by discovery. Id is a new random Guid per instance, so two objects for the
    /// same host never compare equal by Id.
    /// </summary>
    public class CCDiscoverdServer  {        
        public Guid Id = Guid.NewGuid();

        /// <summary>
        /// Gets the name of the host.
        /// </summary>
        /// <value>The name of the host.</value>
        public string HostName { get; set; }
        public string IpAddressV4 { get; set ; }
        public string IpAddressV6 { get; set; }

        
        public bool IsParsedSuccess { get; private set; }
        

        public string Version { get; set; }
        public bool IsQualeliaServer { get { return true; } }

        
        public int PortNr { get; set; }

        internal CCDiscoverdServer(string host, string version, int portNr, IPAddress remoteAddress) {
            this.ParseHost(host, remoteAddress);
            this.Version = version;
            this.PortNr = portNr;
        }

        

        /// <summary>
        /// tries to parse host name and also tries to get the ip address
        /// The ipv4 address is taken from the sender aka remoteAddress parameter if available,
        /// otherwise the addresses are resolved by dns from the host parameter.
        /// </summary>
        /// <param name="host">tha host parameter comes from servers version information</param>
        /// <param name="remoteAddress">sender ip address</param>
        private void ParseHost(String host, IPAddress remoteAddress) {
            // An empty name from the reply is taken to be this machine, and no DNS lookup is done.
            if (string.IsNullOrEmpty(host)) {
                HostName = "localhost";
                this.IpAddressV4 = "127.0.0.1";
                this.IsParsedSuccess = true;
                return;
            }
            try {
                string fullName = host;

                // Only the part before the first dot is kept. For example, "cam01.corp.local"
                // becomes "cam01". The full name is still used for DNS.
                int idx = host.IndexOf('.');
                if (idx > 0) {
                    host = host.Substring(0, idx);
                }
                // this namecheck works only for real localhost machines, because namesolution will alway fail locally here
                if (string.Compare(Environment.MachineName, host, StringComparison.OrdinalIgnoreCase) == 0) {
                    HostName = "localhost";
                    IpAddressV4 = "127.0.0.1";
                    IsParsedSuccess = true;
                    return;
                }
                HostName = host;
                string ipv4 = string.Empty;
                bool ipv4set = false;
                bool ipv6set = false;

                if (remoteAddress != null && remoteAddress.AddressFamily == AddressFamily.InterNetwork) {
                    var bytes = remoteAddress.GetAddressBytes();
                    if (bytes.Length == 4) {
                        ipv4set = true;
                        ipv4 = string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
                    }
                }
                // DNS is queried only when the sender gave no IPv4 address. In that case IPv6 is
                // also filled, from the first v6 entry found.
                if (ipv4set) {
                    this.IpAddressV4 = ipv4;
                } else {
                    IPHostEntry entry = Dns.GetHostEntry(fullName);
                    if (entry == null)
                        throw new System.Exception(string.Format("Unable to get IPHostEntry for <<{0}>>", host ?? ""));

                    foreach (IPAddress address in entry.AddressList) {
                        if (address != null) {
                            if (!ipv4set && address.AddressFamily == AddressFamily.InterNetwork) {
                                IpAddressV4 = address.ToString();
                                ipv4set = true;
                            } else if (!ipv6set && address.AddressFamily == AddressFamily.InterNetworkV6) {
                                IpAddressV6 = address.ToString();
                                ipv6set = true;
                            }
                            if (ipv4set && ipv6set)
                                break;
                        }
                    }
                }
                IsParsedSuccess = true;
            } catch (Exception ex) {
                // On failure the server is still returned, with empty addresses and
                // IsParsedSuccess false. Callers must check that flag.
                Utility.Logging.HandleSilent(ex, "CCDiscoveredServer ParseHost host <<{0}>>", host);                
                HostName = host;
                IpAddressV4 = string.Empty;
                IpAddressV6 = string.Empty;
                IsParsedSuccess = false;
            }
        }
    }
}
