/*
 * Client proxy for the CCServerBrowse service: each ICCServerBrowse method forwards its arguments
 * to the cached WCF channel and returns the reply unchanged. The static constructor prepares one
 * binding and one endpoint format that all instances share. Each instance copies them and records
 * its host, so BaseCachedClient can open the channel through the overridden properties. Build must
 * succeed before any browse call, because none of them checks Channel for null; CloseChannel
 * releases the channel again.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace qualelia.CaptureCAM
{
    public class ServerBrowseClient : BaseCachedClient<ICCServerBrowse>, ICCServerBrowse
    {
        #region ctor

        static ServerBrowseClient()
        {
            // Unsecured TCP with buffered transfer. Timeouts are 5 s to open and close, 60 s to
            // receive and 600 s to send. Messages and buffers may be up to 20 MB and reader quotas
            // are unlimited, so large file lists and images fit in one reply.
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
            // A format string whose {0} slot is left for the host; it uses the same port as
            // CCFileRetrieve with a different path.
            endpoint = "net.tcp://{0}:14809/CCServerBrowse";
        }

        /// <summary>
        /// A null or empty host becomes localhost; if the binding or endpoint is missing, Address
        /// stays null.
        /// </summary>
        internal ServerBrowseClient(Guid id, string host)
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

        protected override IChannelFactory<ICCServerBrowse> Factory { get; set; }
        protected override ICCServerBrowse Channel { get; set; }

        protected override Guid Id { get { return _id; }}
        protected override string Address { get { return _address; } }
        protected override string Endpoint { get { return _endpoint; } }
        protected override NetTcpBinding Binding { get { return _binding; } }
        protected override void ClearChannel() { Channel = null; }

        #region IBaseCachedClient Members

        public bool IsDisposed { get { return Disposed; } }

        public Type FactoryType
        {
            get { return typeof(ICCServerBrowse); }
        }

        /// <summary>
        /// Returns InternalBuild's result; unlike the diagnostics client, it changes no further
        /// channel settings.
        /// </summary>
        public bool Build()
        {
            return InternalBuild();
        }

        public void CloseChannel()
        {
            InternalCloseChannel();
        }

        #endregion

        #region ICCServerBrowse Members

        /// <summary>
        /// Sends the client's version string to the server, which decides whether the two are
        /// compatible.
        /// </summary>
        public bool IsValidVersion(string version)
        {
            return Channel.IsValidVersion(version);
        }

        public List<ServerDriveInfo> GetDrives()
        {
            return Channel.GetDrives();
        }

        public List<string> GetDirectories(string path)
        {
            return Channel.GetDirectories(path);
        }

        public List<string> GetFiles(string path)
        {
            return Channel.GetFiles(path);
        }

        public List<ServerFileInfo> GetFilesInFolder(string path, string searchPattern)
        {
            return Channel.GetFilesInFolder(path, searchPattern);
        }

        /// <summary>
        /// Returns the file's bytes in one reply, so the file's size is bounded by the 20 MB
        /// message limit set above.
        /// </summary>
        public byte[] GetImage(string path)
        {
            return Channel.GetImage(path);
        }

        public bool FileExists(string path)
        {
            return Channel.FileExists(path);
        }

        public bool DirExists(string path)
        {
            return Channel.DirExists(path);
        }

        public string CreateNewDirectory(string path)
        {
            return Channel.CreateNewDirectory(path);
        }

        public bool Rename(string sourcePath, string destPath)
        {
            return Channel.Rename(sourcePath, destPath);
        }

        public bool Delete(string path)
        {
            return Channel.Delete(path);
        }

        public bool WriteFile(string path, byte[] content)
        {
            return Channel.WriteFile(path, content);
        }

        public ServerStorageInfo GetStorageInfo(string location)
        {
            return Channel.GetStorageInfo(location);
        }

        public VideoStorageInfo GetVideoStorageInfo(string location)
        {
            return Channel.GetVideoStorageInfo(location);
        }

        #endregion
    }
}
