/*
 * Client for the diagnose provider service on net.tcp port 14809. One static binding and endpoint
 * format are shared by all instances. The base class opens the factory and channel when Build
 * runs. DoRequest then forwards a request to the open channel and returns null on any failure
 * instead of throwing. CloseChannel releases one use of the shared channel.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using qualelia.Logging;
using System.Threading.Tasks;
using System.Xml;

namespace qualelia.CaptureCAM
{
    public class CCDiagnoseProviderCached : BaseCachedClient<ICCDiagnoseProvider>, ICCDiagnoseProvider, IBaseCachedClient
    {
        private static NetTcpBinding binding;
        private static string endpoint;

        /// <summary>
        /// Runs once per process. Security is off, and the message and buffer quotas are raised so
        /// that large byte results fit into one buffered message.
        /// </summary>
        static CCDiagnoseProviderCached()
        {
            binding = new NetTcpBinding(SecurityMode.None, false);
            // Time-out
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            binding.CloseTimeout = TimeSpan.FromSeconds(5);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(10);
            binding.SendTimeout = TimeSpan.FromSeconds(10);
            // Quota
            binding.MaxReceivedMessageSize = 0x1400000; //20971520 bytes = 20 MiB  //standard 65.536 bytes = 64 kiB (to big files and results are returned as continuous nonchunked stream)
            binding.MaxBufferSize = 0x1400000; //20971520 bytes = 20 MiB // standard 65.536 bytes = 64 kiB
            binding.MaxBufferPoolSize = 0x400000; //4194304 bytes = 4 MiB // standard 524.288 bytes = 512 kiB
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            //others
            binding.MaxConnections = 100; // standard 10

            endpoint = @"net.tcp://{0}:14809/CCDiagnoseProvider";
        }

        private Guid _id;
        private string _address;
        private string _endpoint;
        private NetTcpBinding _binding;

        /// <summary>
        /// The instance copies the shared static binding and endpoint. An empty or null host falls
        /// back to "localhost".
        /// </summary>
        internal CCDiagnoseProviderCached(Guid id, string host)
        {
            _binding = binding;
            _endpoint = endpoint;
            _id = id;
            if (Binding == null || string.IsNullOrEmpty(Endpoint))
            {
                return;
            }
            if (string.IsNullOrEmpty(host))
            {
                host = "localhost";
            }
            _address = host;
        }

        protected override IChannelFactory<ICCDiagnoseProvider> Factory { get; set; }
        protected override ICCDiagnoseProvider Channel { get; set; }
        protected override Guid Id { get { return _id; } }
        protected override string Address { get { return _address; } }
        protected override string Endpoint { get { return _endpoint; } }
        protected override NetTcpBinding Binding { get { return _binding; } }

        protected override void ClearChannel()
        {
            Channel = null;
        }

        /// <summary>
        /// Needs a successful Build first. If Channel is null or the call fails, the exception is
        /// caught, logged, and null is returned, so callers must treat null as a failure.
        /// </summary>
        public List<byte[]> DoRequest(List<DiagnoseRequest> request)
        {
            try
            {
                return Channel.DoRequest(request);
            }
            catch (Exception e)
            {
                qualeliaLogger.DebugFormat("Exception in CCDiagnoseServer::DoRequest: {0}", e);
                return null;
            }
        }

        /// <summary>
        /// Runs the blocking DoRequest on a thread-pool task; the null-on-failure result is carried
        /// through unchanged.
        /// </summary>
        public Task<List<byte[]>> DoRequestAsync(List<DiagnoseRequest> requests)
        {
            return Task<List<byte[]>>.Factory.StartNew(() => { return DoRequest(requests); });
        }

        /// <summary>
        /// Releases one use; the channel closes only when the base class count reaches zero.
        /// </summary>
        public void CloseChannel()
        {
            InternalCloseChannel();
        }

        public bool IsDisposed
        {
            get { return base.Disposed; }
        }

        public Type FactoryType
        {
            get { return typeof(ICCDiagnoseProvider); }
        }

        /// <summary>
        /// After a successful build, the serializer limit is raised to 5000000 items so that large
        /// result lists can be deserialized.
        /// </summary>
        public bool Build()
        {
            var retVal = InternalBuild();
            if (retVal)
            {
                SetMaxItemsInObjectGraph(5000000);
            }
            return retVal;
        }
    }
}
