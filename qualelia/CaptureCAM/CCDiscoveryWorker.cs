/*
 * Finds servers on the network over UDP in two ways: a background search started by
 * SearchCaptureCamServersAsync through a long-lived ServiceLocator, and a blocking SearchServers
 * call that pauses that background search, runs its own locator, and restarts the background
 * search afterwards. Each response carries raw bytes that ParseRawMessage marshals into the
 * sequential ResponseMessage struct and turns into a CCDiscoverdServer when the message id and
 * version checks pass. During a background search ServiceDiscovered handles each response: new
 * hosts, compared by host name ignoring case, are appended by replacing ccUdpServers under
 * asyncUdpStateObject and announced to subscribers through Parallellism.FireAndForget.
 * bIsUdpDiscovering and evCancel link the start, the finished callback and cancellation, and
 * Dispose cancels before releasing the locator and the subscriber list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;
using System.Linq;
using System.Threading;


using qualelia.CaptureCAM.Utility;
using qualelia.Logging;


namespace qualelia.CaptureCAM {
    /// <summary>
    /// the class wraps up the udp discovery service.
    /// </summary>
    public class CCDiscoveryWorker : IDisposable, IServiceDiscovered {
        #region IDicscoveryClient implementation common between api and exe

        /// <summary>
        /// Fields are read from the raw payload in declaration order: six 32-bit unsigned fields,
        /// then a fixed-length string of MaxHostNameLength characters. Marshal.SizeOf of this
        /// layout is the minimum payload length ParseRawMessage accepts, so reordering or retyping
        /// a field changes both the offsets read and that minimum.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ResponseMessage {
            //global things
            private UInt32 size;
            private UInt32 msgType;
            private UInt32 msgVersion;


            // specific device
            private UInt32 softwareVersion;
            private UInt32 controlPortNr;
            private UInt32 licensedCameras;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCDiscoveryWorker.MaxHostNameLength)]
            private string name;


            public bool IsValidResponseMessage {
                // A response counts only when msgType equals ResponseMsgId (2); ParseRawMessage
                // drops every other message type.
                get { return (msgType == CCDiscoveryWorker.ResponseMsgId); }
            }

            public string Host {
                get {
                    // A missing name becomes an empty string, which CCDiscoverdServer maps to
                    // localhost and 127.0.0.1.
                    return (name == null) ? string.Empty : name;
                }
            }

            public int PortNr {
                get {
                    return ((int)controlPortNr);
                }
            }

            public string VersionNr {
                get {
                    return string.Format("{0}.{1}.{2}.{3}", softwareVersion >> 24 & CCDiscoveryWorker.SoftwareVersionMask, softwareVersion >> 16 & CCDiscoveryWorker.SoftwareVersionMask, softwareVersion >> 8 & CCDiscoveryWorker.SoftwareVersionMask, softwareVersion & CCDiscoveryWorker.SoftwareVersionMask);
                }
            }

            public bool IsQualeliaServer {
                // Only responses with msgVersion of 2 or more pass the check in ParseRawMessage.
                get { return (msgVersion > 1); }
            }
        }
        #endregion

        #region ctor-dtor Dispose
        /// <summary>
        /// The GUID, address, port and timeout go unchanged to both the long-lived locator built in
        /// the constructor and the per-call locator in SearchServers, so changing one of them
        /// changes both searches.
        /// </summary>
        private static readonly System.Guid DiscoveryGuid = new System.Guid("{D5EDD44D-2AC9-401b-9224-C295ECC6D517}");
        private static readonly IPAddress DiscoveryIP = new IPAddress(0x4E0717EE);
        /// <summary>
        /// 1 while a background search runs, 0 otherwise. It is claimed with
        /// Interlocked.CompareExchange and read by CancelUdpSearch and SearchServers.
        /// </summary>
        private int bIsUdpDiscovering;
        /// <summary>
        /// Null until the first search starts.
        /// </summary>
        private List<CCDiscoverdServer> ccUdpServers;
        private System.Threading.CancellationTokenSource cts;
        /// <summary>
        /// Guards ccUdpServers, the error text handed out and the swap of cts. Whenever both locks
        /// are held, this one is taken before subscriberLock.
        /// </summary>
        private object asyncUdpStateObject = new object();
        /// <summary>
        /// Cleared at the start of each search and set to cancelMessage when a search is cancelled.
        /// </summary>
        private string errorUdpMsg = "";
        private const int DiscoveryPort = 2378;
        private const int DiscoveryTimeoutInMSeconds = 3000;
        /// <summary>
        /// Key under which a HostResponse's EndpointProperties carries the response bytes.
        /// </summary>
        private const string RawMessagePropName = "RawMessage";
        private const string HostNamePropName = "HostName";
        private const string PortNrPropName = "PortNr";
        private const string VersionPropName = "Version";
        private const string IsQualeliaPropName = "IsQualelia";
        private const UInt32 SoftwareVersionMask = 0xFF;
        private const int ResponseMsgId = 2;
        /// <summary>
        /// Length of the name field in ResponseMessage, so it sets part of the marshalled struct
        /// size.
        /// </summary>
        private const int MaxHostNameLength = 64;
        private ServiceLocator udpServiceLocator;
        /// <summary>
        /// Set to null by Dispose; every reader checks for null under subscriberLock.
        /// </summary>
        private List<IDiscoveryHandler> subscribers = new List<IDiscoveryHandler>();
        private object subscriberLock = new object();


        //signalled when the asynchronous udp search has finished
        private ManualResetEvent evCancel = new ManualResetEvent(false);
        /// <summary>
        /// Copied into errorUdpMsg on cancel, so GetUdpServers can report that the search ended
        /// early.
        /// </summary>
        private string cancelMessage = string.Empty;

        /// <summary>
        /// Only builds the locator; no search runs until SearchCaptureCamServersAsync is called.
        /// </summary>
        public CCDiscoveryWorker(string canceltext) {
            cancelMessage = canceltext;
            //init the udp client
            udpServiceLocator = new ServiceLocator(DiscoveryGuid, DiscoveryIP, DiscoveryPort, DiscoveryTimeoutInMSeconds, true, true);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Order matters: the search is cancelled and waited for (up to 6000 ms) before subscribers
        /// are dropped and cts, the locator and evCancel are disposed. A search that finishes
        /// within that wait therefore signals evCancel before it is disposed.
        /// </summary>
        public void Dispose() {
            qualeliaLogger.DebugFormat("CCDiscoveryWorker Dispose");
            this.CancelUdpSearch();
            qualeliaLogger.DebugFormat("CCDiscoveryWorker UdpSearch is disposed");
            lock (subscriberLock) {
                subscribers.Clear();
                // Nulling the list makes later Subscribe, Unsubscribe and InvokeSubscribers calls
                // return early instead of working on a cleared list.
                subscribers = null;
            }
            if (cts != null)
                cts.Dispose();
            if (udpServiceLocator != null) {
                udpServiceLocator.Dispose();
                udpServiceLocator = null;
            }
            evCancel.Dispose();
            qualeliaLogger.DebugFormat("CCDiscoveryWorker UdpSearch is disposed RETURNING");
        }

        #endregion

        #region UDP searching
        /// <summary>
        /// This function searches for CaptureCAM servers asynchronously using the UDP service locator.
        /// </summary>
        /// <returns>True if asynchronous operation was started succesfully</returns>
        public bool SearchCaptureCamServersAsync() {
            // Atomically claims the discovering flag, so only one async search can run at a time.
            // The flag is cleared in SearchCaptureCamServersFinished, or at once if starting throws.
            if (Interlocked.CompareExchange(ref bIsUdpDiscovering, 1, 0) == 0) {
                qualeliaLogger.DebugFormat("CCDiscoveryWorker SearchCaptureCamServersAsync start");

                // Cleared before the new list is built, so if starting fails GetUdpServers returns
                // null rather than old results.
                ccUdpServers = null;

                try {
                    ccUdpServers = new List<CCDiscoverdServer>();
                    errorUdpMsg = "";

                    lock (asyncUdpStateObject) {
                        if (cts != null)
                            cts.Dispose();
                        cts = new CancellationTokenSource();
                    }

                    // Reset before the search starts, so CancelUdpSearch waits for this search's
                    // finished callback and not an earlier one.
                    evCancel.Reset();


                    // Passing this as the handler routes responses to ServiceDiscovered;
                    // SearchCaptureCamServersFinished is the completion callback.
                    udpServiceLocator.LocateServiceAsync(this, //the callback handler
                          SearchCaptureCamServersFinished, //the callback method
                          -1,
                          cts.Token);
                } catch (Exception ex) {
                    qualeliaLogger.Log(ex, "CCDiscoveryClient SearchCaptureCamServersAsync");
                    // No finished callback will come, so the claim is released here.
                    bIsUdpDiscovering = 0;
                    return false;
                }
                return true;               
            }
            return false; //previous asynchronous operation was still running


        }

        /// <summary>
        /// Responses were already collected one by one in ServiceDiscovered. This only releases the
        /// flag, so another search can start, and sets evCancel to wake a waiting CancelUdpSearch.
        /// </summary>
        private void SearchCaptureCamServersFinished(List<ServiceLocator.HostResponse> responses) {
            qualeliaLogger.DebugFormat("CCDiscoveryWorker SearchCaptureCamServersAsync stop");
            bIsUdpDiscovering = 0;
            evCancel.Set();
        }

        /// <summary>
        /// Gets the discovered ccd using udp protocol
        /// Because this function is called from the environment and synchronized to the environment
        /// the environment should not be blocked while waiting for a lock in this object.
        /// GetUdpServeris onlychanged in the environment thread under 'additional' locks 'SearchCaptureCamServers' so 
        /// we can asume that we wont get inconsistant data here
        /// </summary>
        /// <param name="error">error message containing troubles occured while serching</param>
        /// <param name="servers">prviously serached CCwDs</param>
        public void GetUdpServers(out string error, out List<CCDiscoverdServer> servers) {

            // Returns the list reference, not a copy. ServiceDiscovered replaces the list rather than
            // adding to it, so a list handed out here or by Subscribe never changes afterwards.
            lock (asyncUdpStateObject) {
                error = errorUdpMsg;
                servers = ccUdpServers;
            }
        }
        #endregion

        #region Notification subscribing and unsubscribing
        /// <summary>
        /// Unsubscribes a handler. The handler won't receive discovery or removal notifications anymore.
        /// </summary>
        /// <param name="handler">the notification handler</param>
        public void Unsubscribe(IDiscoveryHandler handler) {
            // A null handler is ignored.
            if (handler != null) {
                lock (subscriberLock) {
                    if (subscribers == null)
                        return;
                    subscribers.Remove(handler);
                }
            }
        }

        /// <summary>
        /// Subscribes a handler. The handler will receive upcoming ccd discovery and removal notifications.
        /// </summary>
        /// <param name="handler">the notification handler</param>
        /// <param name="servers">currently discovered servers</param>
        public void Subscribe(IDiscoveryHandler handler, out List<CCDiscoverdServer> servers) {
            // A null handler only receives the current list; nothing is registered.
            if (handler == null) {
                servers = ccUdpServers;
                return;
            }
            // The state lock is taken first, in the order ServiceDiscovered takes both locks
            // (InvokeSubscribers locks subscriberLock inside it), so the two cannot deadlock.
            lock (asyncUdpStateObject)
            lock (subscriberLock) {
                if (subscribers == null) {
                    servers = ccUdpServers;
                    return;
                }
                // A handler subscribed twice keeps a single entry, so it is not notified twice per
                // server.
                if (subscribers.Contains(handler)) {
                    servers = ccUdpServers;
                    return;
                }

                // The list is handed out and the handler added under both locks. Any server
                // discovered afterwards therefore reaches the handler through InvokeSubscribers,
                // and no server already in the returned list is announced to it again.
                servers = ccUdpServers;
                subscribers.Add(handler);
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Waits up to 6000 ms for the running search to finish.
        /// </summary>
        public void CancelUdpSearch() {
            CancelUdpSearch(true, 6000);
        }

        public void CancelUdpSearch(bool waitForFinish, int milliSecondsTimeout) {
            try {
                // Returns at once when no background search is running or no token source exists
                // yet.
                if (bIsUdpDiscovering != 1 || cts == null) {
                    return;
                }
                cts.Cancel();
                // Set before waiting, so GetUdpServers reports the cancel text even if the wait
                // times out.
                errorUdpMsg = cancelMessage;
                if (waitForFinish) {
                    // Negative timeouts become 0, so WaitOne only tests evCancel and returns at
                    // once; -1 would otherwise mean waiting forever.
                    if (milliSecondsTimeout < 0) {
                        milliSecondsTimeout = 0;
                    }
                    evCancel.WaitOne(milliSecondsTimeout);
                }
            }
            catch(Exception ex) {
                qualeliaLogger.Log(ex, "CCDiscoveryClient CancelUdpSearch");
            }
        }
        #endregion

        /// <summary>
        /// Selects whether InvokeSubscribers calls OnServerDiscovered or OnServerRemoved.
        /// </summary>
        private enum HandlerInvokeType {
            Discovered, Removed
        }

        #region private methods

        /// <summary>
        /// Blocking search. It returns the parsed servers, an empty list when nobody answers, or
        /// null when the token is cancelled or the search throws. state must be a boxed
        /// CancellationToken; anything else, null included, means no cancellation.
        /// </summary>
        public List<CCDiscoverdServer> SearchServers(object state) {
            // Captured before cancelling so the finally block knows whether to restart the
            // background search. The restart runs on every exit path, including the early returns
            // after cancellation.
            bool serverwasDiscovering = (bIsUdpDiscovering == 1);
            try {
                CancellationToken stateObj;
                if (state == null || state.GetType() != typeof(CancellationToken))
                    stateObj = CancellationToken.None;
                else
                    stateObj = (CancellationToken)state;
                if (stateObj.IsCancellationRequested)
                    return null;

                //first cancel async operation, because we wanna do blocking operation here
                if (serverwasDiscovering) {
                    // Waits up to 6000 ms, so the blocking locator below does not run alongside
                    // the background one.
                    CancelUdpSearch();
                }

                //now search
                if (stateObj.IsCancellationRequested)
                    return null;

                errorUdpMsg = string.Empty;


                List<CCDiscoverdServer> servers = new List<CCDiscoverdServer>();

                List<ServiceLocator.HostResponse> hostResponses = null;
                // A fresh locator, disposed as soon as LocateService returns, keeps this blocking
                // search apart from udpServiceLocator.
                using (ServiceLocator locator = new ServiceLocator(CCDiscoveryWorker.DiscoveryGuid,
                    CCDiscoveryWorker.DiscoveryIP, DiscoveryPort,
                    DiscoveryTimeoutInMSeconds, true, false)) {
                    hostResponses = locator.LocateService(stateObj);
                }
                if (hostResponses != null) {
                    foreach (ServiceLocator.HostResponse hres in hostResponses) {
                        if (stateObj.IsCancellationRequested)
                            return null;
                        // Unlike ServiceDiscovered, this loop does not drop duplicate host names,
                        // does not touch ccUdpServers and does not notify subscribers.
                        CCDiscoverdServer server = this.ParseRawMessage(hres.EndpointProperties[RawMessagePropName] as byte[], hres.IPAddress);
                        if (server != null)
                            servers.Add(server);
                    }
                }
                return servers;
            } catch (Exception ex) {
                qualeliaLogger.Log(ex, "CCDiscoveryClient SearchServers");
                return null;
            } finally {
                //restart async operation again if we were discovering
                if (serverwasDiscovering)
                    this.SearchCaptureCamServersAsync();
            }
        }

        private CCDiscoverdServer ParseRawMessage(byte[] rawMsg, IPAddress remoteAddress) {
            // Size of the marshalled struct. Shorter payloads are rejected, and longer ones are
            // read only up to this size.
            int length = Marshal.SizeOf(typeof(CCDiscoveryWorker.ResponseMessage));

            if (rawMsg == null || length > rawMsg.Length)
                return null;

            // The bytes are copied into unmanaged memory so PtrToStructure can lay them out as
            // ResponseMessage; the finally block frees the buffer even if marshalling throws.
            IntPtr ptr = Marshal.AllocHGlobal(length);
            CCDiscoveryWorker.ResponseMessage message;
            try {
                Marshal.Copy(rawMsg, 0, ptr, length);
                message = (CCDiscoveryWorker.ResponseMessage)Marshal.PtrToStructure(ptr, typeof(CCDiscoveryWorker.ResponseMessage));

            } finally {
                Marshal.FreeHGlobal(ptr);
            }
            // A wrong message type or a msgVersion below 2 yields null, and callers skip it.
            if (message.IsValidResponseMessage && message.IsQualeliaServer)
                return new CCDiscoverdServer(message.Host, message.VersionNr, message.PortNr, remoteAddress);
            return null;
        }

        /// <summary>
        /// Runs inside ServiceDiscovered's state lock and holds subscriberLock while dispatching,
        /// so a concurrent Subscribe or Unsubscribe waits until every handler has been handed the
        /// server. If creating or dispatching one handler's call throws, the exception is logged
        /// and the loop goes on.
        /// </summary>
        private void InvokeSubscribers(CCDiscoverdServer srv, HandlerInvokeType invokeType) {
            if (srv == null)
                return;
            lock (subscriberLock) {
                if (subscribers == null || subscribers.Count <= 0)
                    return;
                foreach (IDiscoveryHandler handler in subscribers) {
                    if (handler != null) {
                        try {
                            Action<CCDiscoverdServer> action = null;
                            if (invokeType == HandlerInvokeType.Discovered) {
                                action = new Action<CCDiscoverdServer>(handler.OnServerDiscovered);
                            } else if (invokeType == HandlerInvokeType.Removed) {
                                action = new Action<CCDiscoverdServer>(handler.OnServerRemoved);
                            }
                            if (action != null)
                                Parallellism.FireAndForget<CCDiscoverdServer>(action, srv);
                        } catch (Exception ex) {
                            qualeliaLogger.Log(ex, "CCDiscoveryClient InvokeSubscribers");
                        }
                    }
                }
            }
        }

        #endregion

        #region IServiceDiscovered implementation

        /// <summary>
        /// Handles responses of the background search started by SearchCaptureCamServersAsync.
        /// </summary>
        public void ServiceDiscovered(ServiceLocator.HostResponse host) {

            if (host == null)
                return;
            try {

                //ok this is the callback method 
                CCDiscoverdServer server = this.ParseRawMessage(host.EndpointProperties[RawMessagePropName] as byte[], host.IPAddress);
                if (server != null) {
                    lock (asyncUdpStateObject) {
                        if (ccUdpServers == null)
                            ccUdpServers = new List<CCDiscoverdServer>();
                        // A server is added only when no listed server has the same HostName,
                        // compared ignoring case. ParseHost keeps only the first label, so
                        // "cam1.lan" and a later "CAM1" both yield a name equal to "cam1", and the
                        // second response is dropped without notification.
                        if (ccUdpServers.All<CCDiscoverdServer>(
                            delegate (CCDiscoverdServer foundSrv) {
                                return string.Compare(foundSrv.HostName, server.HostName, true) != 0;
                            })) {
                            ccUdpServers = new List<CCDiscoverdServer>(ccUdpServers) { server };
                            // Notification happens inside the state lock, so Subscribe cannot slip
                            // in between the list swap and the announcement.
                            InvokeSubscribers(server, HandlerInvokeType.Discovered);
                        }
                        }
                }

            }
            catch (Exception ex) {qualeliaLogger.Log(ex, "CCDiscoveryClient ServiceDiscovered");
            }
        }

        #endregion

    }
}
