using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Security.Principal;
using qualelia.CaptureCAM.Utility;

namespace qualelia.Capture.MachineVision
{
    /// <summary>
    /// Provides the global IDs and values for the garreNix DiscoveryServer
    /// </summary>
	[Obsolete]
	public sealed class garreNixDiscovery
	{
		/// <summary>
		/// The server GUID.
		/// </summary>
        public static readonly Guid ServerGuid = new Guid("D5EDD44D-2AC9-401B-9224-C295ECC6D517");
		/// <summary>
		/// The multicast address on which the list of servers is announced.
		/// </summary>
        public static readonly System.Net.IPAddress GroupAddress = System.Net.IPAddress.Parse("238.23.7.78");
		/// <summary>
		/// The port.
		/// </summary>
        public static readonly Int32 ServerPort = 2378;
	}
}
