/*
 * Tests the reference-counted channel cache of BaseCachedClient over WCF net.tcp. EchoClient
 * supplies the factory, channel, address and endpoint format that the base class builds from, and
 * a local ServiceHost answers the echo contract. The tests check that each Build counts one user,
 * that the channel closes only on the last Release, and that Build returns false when nothing is
 * listening.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using qualelia.CaptureCAM;
using Xunit;

namespace qualelia.Tests
{
    [ServiceContract]
    public interface IEcho
    {
        [OperationContract]
        string Echo(string text);
    }

    public class EchoService : IEcho
    {
        public string Echo(string text)
        {
            return "echo " + text;
        }
    }

    /// <summary>
    /// The subclass that a caller of BaseCachedClient hands in.
    /// </summary>
    public class EchoClient : BaseCachedClient<IEcho>
    {
        private readonly string address;

        public EchoClient(string address)
        {
            this.address = address;
        }

        /// <summary>
        /// The base class stores its factory and channel through these properties.
        /// </summary>
        protected override IChannelFactory<IEcho> Factory { get; set; }
        protected override IEcho Channel { get; set; }
        protected override Guid Id { get; } = Guid.NewGuid();
        protected override string Address => address;
        /// <summary>
        /// The {0} placeholder takes Address, which matches the URL the host listens on.
        /// </summary>
        protected override string Endpoint => "net.tcp://{0}/echo";
        /// <summary>
        /// Security is off on both sides, so this binding matches the host's.
        /// </summary>
        protected override NetTcpBinding Binding => new NetTcpBinding(SecurityMode.None);

        /// <summary>
        /// Clearing Channel here is what makes Proxy null after the last release.
        /// </summary>
        protected override void ClearChannel()
        {
            Channel = null;
        }

        public bool Build() => InternalBuild();
        public void Release() => InternalCloseChannel();
        public string Echo(string text) => Channel.Echo(text);
        public ICommunicationObject Proxy => Channel as ICommunicationObject;
    }

    public class BaseCachedClientTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void BuildsAChannelAndClosesItOnlyWhenTheLastUserReleasesIt()
        {
            int port = FreePort();
            var host = new ServiceHost(typeof(EchoService));
            host.AddServiceEndpoint(typeof(IEcho), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/echo");
            host.Open();
            try
            {
                using (var client = new EchoClient("localhost:" + port))
                {
                    Assert.True(client.Build());
                    // Two builds count two users of one channel.
                    Assert.True(client.Build());
                    Assert.Equal("echo hi", client.Echo("hi"));
                    var proxy = client.Proxy;

                    // One release leaves the same open proxy for the remaining user.
                    client.Release();
                    Assert.Equal(CommunicationState.Opened, proxy.State);
                    Assert.Same(proxy, client.Proxy);

                    client.Release();
                    Assert.Null(client.Proxy);
                    // The last release closes the proxy and clears the channel.
                    Assert.NotEqual(CommunicationState.Opened, proxy.State);
                }
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void BuildFailsWithoutAService()
        {
            using (var client = new EchoClient("localhost:" + FreePort()))
            {
                // With no listener on the free port, Build returns false instead of throwing.
                Assert.False(client.Build());
            }
        }
    }
}
