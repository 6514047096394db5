/*
 * Client proxy that fetches a server file as a stream over the CCFileRetrieve service. The static
 * constructor builds one binding and one endpoint format that all instances share. Each instance
 * copies them, records its host and passes them to BaseCachedClient through the overridden
 * properties. Build must succeed before RetrieveFile, which reads Channel directly.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace qualelia.CaptureCAM
{
    public class FileRetrieveClient : BaseCachedClient<ICCFileRetrieve>, ICCFileRetrieve
    {
        #region ctor

        static FileRetrieveClient()
        {
            // Unsecured TCP with streamed transfer, so the caller reads the file body from the
            // returned Stream as it arrives. Timeouts are 5 s to open and close, 60 s to receive
            // and 600 s to send, and messages may be up to 20 MB.
            binding = new NetTcpBinding(SecurityMode.None, false);
            binding.OpenTimeout = TimeSpan.FromSeconds(5);
            binding.CloseTimeout = TimeSpan.FromSeconds(5);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(60);
            binding.SendTimeout = TimeSpan.FromSeconds(600);
            binding.MaxReceivedMessageSize = 20971520;
            binding.MaxBufferSize = 20971520;
            binding.MaxBufferPoolSize = 4194304;
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            binding.MaxConnections = 100;
            binding.TransferMode = TransferMode.Streamed;
            // A format string whose {0} slot is left for the host. It shares port 14809 with
            // CCServerBrowse and differs only in its path.
            endpoint = "net.tcp://{0}:14809/CCFileRetrieve";
        }

        /// <summary>
        /// A null or empty host becomes localhost; without a binding and endpoint, Address stays
        /// null.
        /// </summary>
        internal FileRetrieveClient(Guid id, string host)
        {
            _binding = binding;
            _endpoint = endpoint;

            _id = id;
            if (Binding != null && !String.IsNullOrEmpty(Endpoint))
            {
                if (string.IsNullOrEmpty(host))
                    host = "localhost";
                _address = host;
            }
        }

        #endregion 

        private static NetTcpBinding binding;
        private static string endpoint;

        private Guid _id;
        private string _address;
        private string _endpoint;
        private NetTcpBinding _binding;

        protected override IChannelFactory<ICCFileRetrieve> Factory { get; set; }
        protected override ICCFileRetrieve Channel { get; set; }
        
        protected override Guid Id { get { return _id; } }
        protected override string Address { get { return _address; } }
        protected override string Endpoint { get { return _endpoint; } }
        protected override NetTcpBinding Binding { get { return _binding; } }
        protected override void ClearChannel() { Channel = null; }

        #region IBaseCachedClient Members

        public bool IsDisposed { get { return Disposed; } }

        public Type FactoryType
        {
            get { return typeof(ICCFileRetrieve); }
        }

        public bool Build()
        {
            return InternalBuild();
        }

        public void CloseChannel()
        {
            InternalCloseChannel();
        }

        #endregion

        public Stream RetrieveFile(string path)
        {
            return Channel.RetrieveFile(path);
        }
    }
}
