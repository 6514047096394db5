/*
 * Checks that a discovery reply keeps only the first label of the reported host name and takes its
 * IPv4 address from the sender rather than from the reply.
 */
using System.Net;
using qualelia.CaptureCAM;
using Xunit;

namespace qualelia.Tests
{
    public class DiscoveredServerTests
    {
        [Fact]
        public void AReplyFromAnotherHostIsParsedWithTheSendersAddress()
        {
            var server = new CCDiscoverdServer("cam01.corp.local", "1.2.3.4", 9690, IPAddress.Loopback);

            Assert.True(server.IsParsedSuccess);
            Assert.Equal("cam01", server.HostName);
            Assert.Equal("127.0.0.1", server.IpAddressV4);
        }
    }
}
