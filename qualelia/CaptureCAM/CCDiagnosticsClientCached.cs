/*
 * Client proxy for the diagnostics service that forwards each ICCDiagnostics call to a cached WCF
 * channel managed by BaseCachedClient. The constructor copies the shared binding and endpoint from
 * CCDiagnosticsClient and records the host. The overridden Id, Address, Endpoint and Binding
 * properties pass these to the base class. Build must succeed before the forwarding methods are
 * used, because it produces Channel; CloseChannel and ClearChannel release it again. Some methods
 * return null when no channel exists, while the rest call Channel directly.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace qualelia.CaptureCAM
{
    public class CCDiagnosticsClientCached : BaseCachedClient<ICCDiagnostics>, ICCDiagnostics
    {
        private Guid _id;
        private string _address;
        private string _endpoint;
        private NetTcpBinding _binding;

        protected override IChannelFactory<ICCDiagnostics> Factory { get; set; }
        protected override ICCDiagnostics Channel { get; set; }
        protected override Guid Id { get { return _id; } }
        protected override string Address { get { return _address; } }
        protected override string Endpoint { get { return _endpoint; } }
        protected override NetTcpBinding Binding { get { return _binding; } }
        protected override void ClearChannel() { Channel = null; }

        public bool IsDisposed { get { return Disposed; } }

        public Type FactoryType
        {
            get { return typeof(ICCDiagnostics); }
        }

        /// <summary>
        /// Returns InternalBuild's result unchanged and raises the object graph limit to 5000000
        /// items only on success, so a failed build leaves the limit untouched.
        /// </summary>
        public bool Build()
        {
            bool bRet = InternalBuild();
            if (bRet)
            {
                SetMaxItemsInObjectGraph(5000000);
            }
            return bRet;
        }

        public void CloseChannel()
        {
            InternalCloseChannel();
        }
       
        /// <summary>
        /// The host is kept only when a binding and endpoint are available; otherwise Address stays
        /// null. A null or empty host becomes localhost.
        /// </summary>
        internal CCDiagnosticsClientCached(Guid id, string host)
        {
            _binding = CCDiagnosticsClient.binding;
            _endpoint = CCDiagnosticsClient.endpoint;

            _id = id;
            if (Binding != null && !string.IsNullOrEmpty(Endpoint))
            {
                if (string.IsNullOrEmpty(host))
                    host = "localhost";
                _address = host;
            }
        }

        #region WCF Connection Methods

        /// <summary>
        /// Requires a built channel: like the other methods without a guard, it calls Channel with
        /// no null check, unlike GetStatus.
        /// </summary>
        public string GetConfiguration()
        {
            return Channel.GetConfiguration();
        }

        /// <summary>
        /// Returns null instead of calling the service when no channel has been built.
        /// </summary>
        public CCStatus GetStatus()
        {
            if (Channel == null)
                return null;
            return Channel.GetStatus();
        }

        public LicenseInfo GetLicenseInfo()
        {
            if (Channel == null)
                return null;
            return Channel.GetLicenseInfo();
        }

        public CameraStatus GetCameraStatus(string cameraId)
        {
            return Channel.GetCameraStatus(cameraId);
        }

        public CCSegment[] GetCameraSegments(string cameraId)
        {
            if (Channel == null)
                return null;
            return Channel.GetCameraSegments(cameraId);
        }

        public List<CCSequence> GetSequences(string cameraId, string nameFilter, long beginFilter, long endFilter)
        {
            return Channel.GetSequences(cameraId, nameFilter, beginFilter, endFilter);
        }

        public List<ClientConnectionInfo> GetClientConnections()
        {
            if (Channel == null)
                return null;
            return Channel.GetClientConnections();
        }

        /// <summary>
        /// Passes the credentials on as given; the V4 variants take a LoginData object instead.
        /// </summary>
        public bool CheckUserPassword(string userName, string password)
        {
            return Channel.CheckUserPassword(userName, password);
        }

        public bool HasRight(string userName, string password, string cameraId, uint right)
        {
            return Channel.HasRight(userName, password, cameraId, right);
        }

        public bool CheckUserPasswordV4(LoginData logindata)
        {
            return Channel.CheckUserPasswordV4(logindata);
        }

        public bool HasRightV4(LoginData logindata, string cameraId, uint right)
        {
            return Channel.HasRightV4(logindata, cameraId, right);
        }

        public CCVersionUpgrade GetActualVersionUpdateData()
        {
            return Channel.GetActualVersionUpdateData();
        }


        #endregion
    }
}
