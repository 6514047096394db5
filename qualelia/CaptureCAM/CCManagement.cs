/*
 * Client side of a duplex management service. CCManagementDuplexClient connects as soon as it is
 * constructed, then forwards each service operation by name to its base class's ExecuteMethod and
 * converts the untyped result. An optional monitor is told when the channel closes because of an
 * error or a disconnect fails. CCManagementDuplexClientFactory looks up a registered client by id
 * through DuplexClientFactory and throws when none matches, so callers work with ids rather than
 * client objects.
 */
using System;
using System.Linq;
using System.ServiceModel;
using qualelia.Logging;

namespace qualelia.CaptureCAM {
    public class CCManagementCallbackEventArgs : EventArgs {
        

        public readonly int Id;

        public CCManagementCallbackEventArgs(int id) {
            this.Id = id;
        }
    }

    public class CCManagementCallbackReportEventArgs : CCManagementCallbackEventArgs {
        

        public readonly ValidationMessage[] Messages;

        public CCManagementCallbackReportEventArgs(int id, ValidationMessage[] messages)
            : base(id) {
            Messages = messages;
        }

        /// <summary>
        /// Wraps a single error text as one ValidationMessage of type Error, with level 0 and
        /// overwrite off.
        /// </summary>
        public CCManagementCallbackReportEventArgs(int id, string errorMsg)
            : base(id) {
            Messages = new ValidationMessage[1] { new ValidationMessage((int)ValidationMessageType.Error, errorMsg, 0, false) };
        }
    } 


    /// <summary>
    /// wrapper class around specific service proxies
    /// </summary>
    class CCManagementDuplexClient : qualeliaDuplexClient<ICCManagement>, ICCManagement {

        /// <summary>
        /// Null when the client was built with a plain callback; every use checks for null.
        /// </summary>
        private ICCManagementMonitor monitor;

        public CCManagementDuplexClient(ICCManagementMonitor serviceMonitor) : this("", serviceMonitor) { }

        /// <summary>
        /// A null monitor gives a null callback. The monitor field is assigned only after the
        /// chained constructor has created the channel and called Connect, so nothing in that
        /// connect step sees a monitor.
        /// </summary>
        public CCManagementDuplexClient(string host, ICCManagementMonitor serviceMonitor) : this(host, serviceMonitor != null ? serviceMonitor.ChannelCallback : null) {
            monitor = serviceMonitor;            
        }

        public CCManagementDuplexClient(ICCManagementCallback oCallback) : this("", oCallback) { }


        /// <summary>
        /// Throws when the channel cannot be created. On success Connect runs at once with machine
        /// and user name joined by a backslash, for example machine WS01 and user op give
        /// "WS01\op", so a constructed client is already connected.
        /// </summary>
        public CCManagementDuplexClient(string host, ICCManagementCallback oCallback) : base(host, "CCManagement", "Ping") {
            if (this.CreateChannel(host, oCallback)) {
                Connect(System.Environment.MachineName + "\\" + System.Environment.UserName);
                return;
            }
            throw new Exception(string.Format("Could not connect to the service endpoint CCManagement  of <<{0}>>", host));
        }


        public ICCManagementMonitor ServiceMonitor {
            get {
                return monitor;
            }
        }

        #region qualeliaDuplexClient overrides

        /// <summary>
        /// Runs while the channel factory closes; a failing Disconnect is logged silently so the
        /// close goes on.
        /// </summary>
        protected override void OnChannelFactoryClosing() {
            base.OnChannelFactoryClosing();
            // shit happens at shutdown - get away with it           
            try {
                Disconnect();
            } catch (Exception ex) {
                Utility.Logging.HandleSilent(ex, "CCManagementDuplexClient Error when calling Disconnect from server {0}: {1}", address, ex.Message);
            }

        }

        /// <summary>
        /// Only closes caused by an error reach the monitor; a normal close does not.
        /// </summary>
        protected override void OnChannelFactoryClosed(bool bOriginatedByError) {
            base.OnChannelFactoryClosed(bOriginatedByError);
            if (bOriginatedByError) {
                if (monitor != null)
                    monitor.OnForciblyClosed();
            }

        }

        protected override void OnChannelFactoryDisconnectError(Exception ex) {
            base.OnChannelFactoryDisconnectError(ex);
            if (ex != null && monitor != null)
                monitor.OnException(ex);
        }

        #endregion

        public void Connect(string clientName) {
            ExecuteMethod("Connect",new object[] {clientName});
        }

        public void Disconnect() {
            ExecuteMethod("Disconnect");
        }

        public void Ping() {
            ExecuteMethod("Ping");
        }

        public string GetConfiguration() {
            object o = ExecuteMethod("GetConfiguration");
            if (o == null)
                return string.Empty;
            return o.ToString();
        }

        /// <summary>
        /// Marks the monitor as applying before the call. If the call fails, the whole
        /// configuration text is written to the debug log.
        /// </summary>
        public void ApplyConfiguration(string newConfiguration, int callbackId, Guid sessionId) {
            if (monitor != null) {
                monitor.IsApplyingConfiguration = true;
            }
            bool succeeded = false;
            ExecuteMethod("ApplyConfiguration", out succeeded, new object[] { newConfiguration, callbackId, sessionId });
            if (!succeeded) {
                qualeliaLogger.DebugFormat("DUMP OF FAILED CONFIGURATION\r\n{0}", newConfiguration);
            }
        }

        public CCManagementResult ApplyDynamicCameraConfiguration(string cameraId, CameraType camType, string camSourceConfig, Guid sessionId) {
            object result = ExecuteMethod("ApplyDynamicCameraConfiguration", new object[] { cameraId, camType, camSourceConfig, sessionId });
            // as yields null when the result is not a CCManagementResult, including when
            // ExecuteMethod returns null.
            return result as CCManagementResult;
        }

        public CCManagementResult StartRecording(int callbackId, Guid sessionId) {
            object result = ExecuteMethod("StartRecording", new object[] { callbackId, sessionId });
            return result as CCManagementResult;
        }

        public CCManagementResult StopRecording(Guid sessionId) {
            object result = ExecuteMethod("StopRecording", new object[] { sessionId });
            return result as CCManagementResult;
        }

        public bool Login(string username, string password) {
            object obj = ExecuteMethod("Login", new object[] { username, password });
            bool success = false;
            // True only when the result's text parses as a bool that is true; a null result or
            // text such as "yes" gives false.
            return (obj != null && bool.TryParse(obj.ToString(), out success)) && success; //returns true if this calls succeeds                
        }

        public bool LoginV4(LoginData logindata) {
            object obj = ExecuteMethod("LoginV4", new object[] {logindata} );
            bool success = false;
            return (obj != null && bool.TryParse(obj.ToString(), out success)) && success; //returns true if this calls succeeds                
        }

        public int GetGigEDiagnosticsPort() {
            object obj = ExecuteMethod("GetGigEDiagnosticsPort");
            int port = 0;
            // A null result, or text that is not an integer, yields 0.
            if (obj == null || !int.TryParse(obj.ToString(), out port))
                return 0;
            return port;
        }
    }

    /// <summary>
    /// static factory class to encapsulate full functionality 
    /// </summary>
    public static class CCManagementDuplexClientFactory {

        /// <summary>
        /// Starts at 1, so the first GenerateCallbackId call returns 2.
        /// </summary>
        private static int callbackId = 1;
        /// <summary>
        /// applies the configuration to the video server of the given client
        /// </summary>
        /// <param name="clientid"></param>
        /// <param name="sessionId"></param>
        /// <param name="config"></param>
        public static void ApplyConfig(Guid clientid,  Guid sessionId, VideoServerConfiguration config, bool bServerIsv4) {
            if (config == null) {
                throw new Exception("No configuration to apply");
            }
            CCManagementDuplexClient client = DuplexClientFactory.GetClient(clientid) as CCManagementDuplexClient;
            if (client == null) {
                throw new Exception(String.Format("Client with id {0} not found", clientid));
            }
            // The v4 flag is handed to SerializeToXml, so the XML sent depends on the server's
            // version.
            string xml = config.SerializeToXml(false, bServerIsv4);
            // client.ClientId is passed as the callback id, not a number from GenerateCallbackId.
            client.ApplyConfiguration(xml, client.ClientId, sessionId);
        }

        public static void Ping(Guid clientid) {
            CCManagementDuplexClient client = DuplexClientFactory.GetClient(clientid) as CCManagementDuplexClient;
            if (client == null) {
                throw new Exception(String.Format("Client with id {0} not found", clientid));
            }
            client.Ping();
		}

		public static bool Login(Guid clientid, LoginData logindata, bool isV4) {
			CCManagementDuplexClient client = DuplexClientFactory.GetClient(clientid) as CCManagementDuplexClient;
			if (client == null) {
				throw new Exception(String.Format("Client with id {0} not found", clientid));
			}

            // Older servers get user name and password as two arguments; v4 servers receive the
            // whole LoginData object.
            if (!isV4)
			    return client.Login(logindata.UserName, logindata.Pwd);
            return client.LoginV4(logindata);
		}

		public static int GetGigEDiagnosticsPort(Guid clientid) {
            CCManagementDuplexClient client = DuplexClientFactory.GetClient(clientid) as CCManagementDuplexClient;
            if (client == null) {
                throw new Exception(String.Format("Client with id {0} not found", clientid));
            }
            return client.GetGigEDiagnosticsPort();
        }

        public static string GetConfig(Guid clientid) {
            CCManagementDuplexClient client = DuplexClientFactory.GetClient(clientid) as CCManagementDuplexClient;
            if (client == null) {
                throw new Exception(String.Format("Client with id {0} not found", clientid));
            }
            return client.GetConfiguration();
        }

        /// <summary>
        /// incremenets and returns callback id. Thread safe
        /// </summary>
        /// <returns></returns>
        public static int GenerateCallbackId() {
            // Interlocked.Increment gives concurrent callers distinct ids; after int.MaxValue it
            // wraps to int.MinValue.
            return System.Threading.Interlocked.Increment(ref callbackId);
        }     
    }
}
