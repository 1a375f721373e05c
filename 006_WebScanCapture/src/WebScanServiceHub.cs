/*
 * Relays requests and replies between one remote SignalR client and the scanner front end in
 * GlobalObjects.wscMain. The client calls the instance methods; each one checks that the caller's
 * connection id equals GlobalObjects.connID, writes a log entry and forwards the request to
 * wscMain. wscMain calls the static methods with results, and they push each result to that same
 * connection through HubContext. Connection state is kept in static fields and GlobalObjects,
 * because SignalR creates a new hub instance for every call. If the accepted client drops while
 * work is under way, discWhileProcessing and discAfterShutdown turn the next completion callback
 * into a scanner shutdown, and ShutDownComplete then clears the connection through Disconnect.
 */
using Microsoft.AspNet.SignalR;
using System;
using System.Linq;
using System.Web;
using System.Threading.Tasks;
using CaptureNET;

namespace WebScanCapture
{
    /// <summary>
    /// Serves a single client at a time: the first connection accepted by HandleConnect owns every
    /// request and reply until Disconnect runs.
    /// </summary>
    public class WebScanServiceHub : Hub
    {
        /// <summary>
        /// True from the moment HandleConnect accepts a client until Disconnect runs; while it is
        /// true, a connection with any other id is refused.
        /// </summary>
        public static bool isConnected = false;
        /// <summary>
        /// Set when the accepted client disconnects while cNetMain.isProcessing is true. The next
        /// call to Initialized, ScanInfoRetrieved, StartFeedInitialized or TrackStopped then shuts
        /// the scanner down instead of replying. Only Disconnect clears it.
        /// </summary>
        public static bool discWhileProcessing = false;
        /// <summary>
        /// Marks a shutdown that started because the client left, so ShutDownComplete calls
        /// Disconnect instead of sending shutDownComplete to a connection that is gone. Only
        /// Disconnect clears it.
        /// </summary>
        public static bool discAfterShutdown = false;
        /// <summary>
        /// Makes the check and the update of isConnected and GlobalObjects.connID in HandleConnect
        /// one atomic step.
        /// </summary>
        private static readonly object connectLock = new object();

        /// <summary>
        /// Cached hub context for the static callbacks. They run outside any hub call, so they have
        /// no Clients of their own.
        /// </summary>
        private static IHubContext _context;

        /// <summary>
        /// Fetched from GlobalHost on first use and reused after that.
        /// </summary>
        public static IHubContext HubContext
        {
            get
            {
                if(_context == null) { _context = GlobalHost.ConnectionManager.GetHubContext<WebScanServiceHub>(); }
                return _context;
            }
        }    

        /// <summary>
        /// Every new connection passes through HandleConnect. A refused connection is only sent
        /// connFail, and the base call still completes the connection.
        /// </summary>
        public override Task OnConnected()
        {
            HandleConnect();
            return base.OnConnected();
        }

        /// <summary>
        /// A reconnect passes through the same acceptance check as a new connection, so a
        /// reconnecting id that differs from connID while a client is accepted is sent connFail.
        /// </summary>
        public override Task OnReconnected()
        {
            HandleConnect();
            return base.OnConnected();
        }

        /// <summary>
        /// Only the accepted client's disconnect changes any state; a refused connection's
        /// disconnect goes straight to the base call.
        /// </summary>
        public override Task OnDisconnected(bool stopCalled)
        {
            if (Context.ConnectionId == GlobalObjects.connID)
            {
                // With no scanner instance initialized there is nothing to shut down, so the
                // connection is cleared right away.
                if (GlobalObjects.wscMain.cNetMain.instanceInitialized == false)
                {
                    Disconnect();
                }
                else
                {
                    // Check if client is currently processing. If so, don't Shutdown() now.
                    if (GlobalObjects.wscMain.cNetMain.isProcessing == true)
                    {
                        // The shutdown is deferred here; the callback that ends the current work
                        // sees this flag and calls ShutDownScanner itself.
                        discWhileProcessing = true;
                    }
                    else
                    {
                        // Set before ShutDownScanner is called, so that ShutDownComplete, whenever
                        // it arrives, knows to call Disconnect.
                        discAfterShutdown = true;

                        string strEntry = "Disconnect detected.  Sending Shutdown() call to WebScanCS.";
                        GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);

                        GlobalObjects.wscMain.ShutDownScanner();
                    }
                }
            }
            return base.OnDisconnected(stopCalled);
        }


        /// <summary>
        /// Forwards the client's init request to wscMain.InitScanner. A call from any other
        /// connection is logged and dropped, and nothing is sent back to it.
        /// </summary>
        public void InitScan(InitReqMessage initMsg)
        {
            if (Context.ConnectionId == GlobalObjects.connID)
            {
                try
                {
                    string strEntry = "WebScanHub received InitScan() call from remote client.  Sending to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Init);
                    
                    // Unlike the other forwarded calls, InitScanner runs through wscMain.Invoke,
                    // with the message as the only item of the argument array.
                    InitScannerDelegate iscDel = new InitScannerDelegate(GlobalObjects.wscMain.InitScanner);
                    GlobalObjects.wscMain.Invoke(iscDel, new object[] { initMsg });
                }
                catch (Exception ex)
                {
                    string strEntry = "Exception at 'InitScan()':  " + ex.Message;
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
                }
            }
            else
            {
                // The caller's connection id is written to the log so that the refused connection
                // can be identified.
                string strEntry = "***" + Context.ConnectionId + ": InitScan() Message failed ***";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// The name the client calls differs from the wscMain method it reaches (GetScannerInfo); a
        /// later reply is pushed through the static callbacks below.
        /// </summary>
        public void GetScannerData()
        {
            if (Context.ConnectionId == GlobalObjects.connID)
            {
                try
                {
                    string strEntry = "WebScanHub received GetScannerInfo() call from remote client.  Sending to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.ScanInfo);
                   
                    GlobalObjects.wscMain.GetScannerInfo();
                }
                catch (Exception ex)
                {
                    string strEntry = "Exception at 'GetScannerInfo()':  " + ex.Message;
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
                }
            }
            else
            {
                string strEntry = "***" + Context.ConnectionId + ": GetScannerData() Message failed ***";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Same guard, log and catch pattern as InitScan, but wscMain.StartCapture is called
        /// directly rather than through Invoke.
        /// </summary>
        public void StartFeed()
        {
            if (Context.ConnectionId == GlobalObjects.connID)
            {
                try
                {
                    string strEntry = "WebScanHub received StartFeed() call from remote client.  Sending to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.StartFeed);
                    
                    GlobalObjects.wscMain.StartCapture();
                }
                catch (Exception ex)
                {
                    string strEntry = "Exception at 'StartFeed()':  " + ex.Message;
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
                }
            }
            else
            {
                string strEntry = "***" + Context.ConnectionId + ": StartFeed() Message failed ***";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Same pattern as StartFeed, forwarding to wscMain.StopCapture; any exception is logged
        /// and the client gets no reply from this method.
        /// </summary>
        public void StopFeed()
        {
            if (Context.ConnectionId == GlobalObjects.connID)
            {
                try
                {
                    string strEntry = "WebScanHub received StopFeed() call from remote client.  Sending to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.StopFeed);
                    
                    GlobalObjects.wscMain.StopCapture();
                }
                catch (Exception ex)
                {
                    string strEntry = "Exception at 'StopFeed()':  " + ex.Message;
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
                }
            }
            else
            {
                string strEntry = "***" + Context.ConnectionId + ": StopFeed() Message failed ***";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// A shutdown the client asks for leaves discAfterShutdown false, so ShutDownComplete
        /// replies to the client and the connection stays accepted.
        /// </summary>
        public void Shutdown()
        {
            if (Context.ConnectionId == GlobalObjects.connID)
            {
                try
                {
                    string strEntry = "WebScanHub received Shutdown() call from remote client.  Sending to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Shutdown);
                    
                    GlobalObjects.wscMain.ShutDownScanner();
                }
                catch (Exception ex)
                {
                    string strEntry = "Exception at 'Shutdown()':  " + ex.Message;
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
                }
            }
            else
            {
                string strEntry = "***" + Context.ConnectionId + ": Shutdown() Message failed ***";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Static callback that replies to the accepted client with initialized(item), unless that
        /// client left while work was under way.
        /// </summary>
        public static void Initialized(InitRespMessage item)
        {
            try
            {
                // Example: the client drops while work runs, so OnDisconnected sets
                // discWhileProcessing. This callback then sets discAfterShutdown and calls
                // ShutDownScanner, and ShutDownComplete calls Disconnect, which sets connID back
                // to "0" and clears both flags.
                if (discWhileProcessing == true)
                {
                    // Must be set before ShutDownScanner is called, or ShutDownComplete would
                    // reply to the departed client instead of calling Disconnect.
                    discAfterShutdown = true;

                    string strEntry = "WebScanHub.Initialized() detected a disconnect.  Sending Shutdown() call to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Init);

                    GlobalObjects.wscMain.ShutDownScanner();
                }
                else
                {
                    string strEntry = "WebScanHub received InitScanComplete() msg from WebScanCS.  Sending to remote client.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Init);
                    
                    // Client handler names are resolved at run time through dynamic dispatch, so
                    // this name must match the client's handler exactly; a typo does not fail at
                    // compile time.
                    HubContext.Clients.Client(GlobalObjects.connID).initialized(item);
                }
            }
            catch (Exception ex)
            {
                string strEntry = "Exception at 'WebScanHub.Initialized()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Same disconnect check as Initialized; otherwise it pushes scanInfoRetrieved(item) to the
        /// stored connection.
        /// </summary>
        public static void ScanInfoRetrieved(ScanInfoRespMessage item)
        {
            try
            {
                if (discWhileProcessing == true)
                {
                    discAfterShutdown = true;

                    string strEntry = "WebScanHub.ScanInfoRetrieved() detected a disconnect.  Sending Shutdown() call to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.ScanInfo);

                    GlobalObjects.wscMain.ShutDownScanner();
                }
                else
                {
                    string strEntry = "WebScanHub received ScanInfoRetrieved() msg from WebScanCS.  Sending to remote client.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.ScanInfo);
                    
                    HubContext.Clients.Client(GlobalObjects.connID).scanInfoRetrieved(item);
                }
            }
            catch (Exception ex)
            {
                string strEntry = "Exception at 'WebScanHub.ScanInfoRetrieved()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Same disconnect check as Initialized; otherwise it pushes startFeedInitialized(item).
        /// </summary>
        public static void StartFeedInitialized(StartScanRespMessage item)
        {
            try
            {
                if (discWhileProcessing == true)
                {
                    discAfterShutdown = true;

                    string strEntry = "WebScanHub.StartFeedInitialized() detected a disconnect.  Sending Shutdown() call to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.StartFeed);

                    GlobalObjects.wscMain.ShutDownScanner();
                }
                else
                {
                    string strEntry = "WebScanHub received StartFeedInitialized() msg from WebScanCS.  Sending to remote client.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.StartFeed);
                    
                    HubContext.Clients.Client(GlobalObjects.connID).startFeedInitialized(item);
                }
            }
            catch (Exception ex)
            {
                string strEntry = "Exception at 'WebScanHub.StartFeedInitialized()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Same disconnect check as Initialized; otherwise it pushes trackStopped(item).
        /// </summary>
        public static void TrackStopped(StopScanRespMessage item)
        {
            try
            {
                if (discWhileProcessing == true)
                {
                    discAfterShutdown = true;

                    string strEntry = "WebScanHub.TrackStopped() detected a disconnect.  Sending Shutdown() call to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.StopFeed);

                    GlobalObjects.wscMain.ShutDownScanner();
                }
                else
                {
                    string strEntry = "WebScanHub received StopFeedComplete() msg from WebScanCS.  Sending to remote client.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.StopFeed);
                    
                    HubContext.Clients.Client(GlobalObjects.connID).trackStopped(item);
                }
            }
            catch (Exception ex)
            {
                string strEntry = "Exception at 'WebScanHub.TrackStopped()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Ends either kind of shutdown: one caused by a disconnect clears the connection, and one
        /// the client asked for is reported back to it.
        /// </summary>
        public static void ShutDownComplete(ShutdownScanRespMessage item)
        {
            try
            {
                if (discAfterShutdown == true)
                {
                    string strEntry = "WebScanHub received ShutdownComplete() msg from WebScanCS.  Disconnecting...";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Shutdown);

                    // Disconnect resets both flags, so the next accepted client starts with no
                    // pending shutdown.
                    Disconnect();
                }
                else
                {
                    string strEntry = "WebScanHub received ShutdownComplete() msg from WebScanCS.  Sending to remote client.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Shutdown);
                   
                    HubContext.Clients.Client(GlobalObjects.connID).shutDownComplete(item);
                }
            }
            catch (Exception ex)
            {
                string strEntry = "Exception at 'WebScanHub.ShutDownComplete()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Forwarded whatever the disconnect flags say; this callback has no discWhileProcessing
        /// check.
        /// </summary>
        public static void ItemScanned(ScanItemMessage item)
        {
            try
            {
                // Each item's sequence number and MICR line go into the log before it is sent.
                string strEntry = "WebScanHub received ItemScanned() msg from WebScanCS [Sequence=" + item.m_nSequenceNum.ToString() +
                    " MICR=" + item.m_strMicrLine + "].  Sending to remote client.";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.ItemScanned);
                
                HubContext.Clients.Client(GlobalObjects.connID).itemScanned(item);
            }
            catch (Exception ex)
            {
                string strEntry = "Exception at 'WebScanHub.ItemScanned()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// strEntry is declared outside the try so that both branches can share it.
        /// </summary>
        public static void CaptureError(ScanErrorMessage item)
        {
            string strEntry = "";
            try
            {
                strEntry = "WebScanHub received CaptureError() msg from WebScanCS [nErr=" + item.m_nErr.ToString() +
                    "].  Sending to remote client.";
                // Written under the Error category even when forwarding succeeds, because the
                // message itself reports a capture error; nErr is included.
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
             
                HubContext.Clients.Client(GlobalObjects.connID).captureError(item);
            }
            catch (Exception ex)
            {
                strEntry = "Exception at 'WebScanHub.CaptureError()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Accepts the caller as the single client or refuses it with connFail.
        /// </summary>
        private void HandleConnect()
        {
            // Checked and taken under one lock, so of two clients connecting at once only one is
            // accepted.
            lock (connectLock)
            {
                // The accepted client reconnecting keeps its connection id and is accepted again.
                if (isConnected == false || Context.ConnectionId == GlobalObjects.connID)
                {
                    isConnected = true;
                    // Every instance method compares the caller against this id, and every static
                    // callback sends to it.
                    GlobalObjects.connID = Context.ConnectionId;
                    // The notification-area logo and tooltip are updated to show that a client is
                    // connected, with its id.
                    GlobalObjects.wscMain.SetNotifyLogo(true);
                    GlobalObjects.wscMain.ShowNotifyTooltip(Resources.Strings.showNotifyTip2 + Context.ConnectionId, 
                        System.Windows.Forms.ToolTipIcon.None);

                    string strEntry = "WebScan client connected: " + Context.ConnectionId;
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);
                }
                else
                {
                    string strEntry = "Error: additional connections are not allowed.  Client connection " + Context.ConnectionId + 
                            " has been quarantined.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);

                    // The refused connection is sent connFail but is not closed; its later calls
                    // fail the connID check and are only logged.
                    HubContext.Clients.Client(Context.ConnectionId).connFail("Error: another client is already connected to WebScan.");
                }
            }
        }


        /// <summary>
        /// Returns the hub to the no-client state. It is called from OnDisconnected when no scanner
        /// instance is initialized, and from ShutDownComplete after a shutdown caused by a
        /// disconnect.
        /// </summary>
        private static void Disconnect()
        {
            isConnected = false;
            // "0" is the value connID holds while no client is accepted; a client call is served
            // only from a connection whose id equals connID.
            GlobalObjects.connID = "0";
            GlobalObjects.wscMain.SetNotifyLogo(false);
            GlobalObjects.wscMain.ShowNotifyTooltip(Resources.Strings.showNotifyTip3, 
                System.Windows.Forms.ToolTipIcon.None);

            string strEntry = "WebScan client disconnected...";
            GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);

            // Cleared only after the disconnect entry above has been written.
            GlobalObjects.logFilePath = "";

            // Both flags are reset here and nowhere else in this class.
            discWhileProcessing = false;
            discAfterShutdown = false;
        }

        /// <summary>
        /// Forwarded only while no scanner instance is initialized; otherwise the call is dropped
        /// with no log entry and no reply.
        /// </summary>
        public void
        CheckRemoteUpdate(CheckUpdateReqMessage updateMsg)
        {
            if (Context.ConnectionId == GlobalObjects.connID)
            {
                if ( false == GlobalObjects.wscMain.cNetMain.instanceInitialized)
                {
                    try
                    {
                        string strEntry = "WebScanHub received CheckUpdate() call from remote client.  Sending to WebScanCS.";
                        GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);
                        GlobalObjects.wscMain.CheckRemote(updateMsg);
                    }
                    catch (Exception ex)
                    {
                        string strEntry = "Exception at 'CheckUpdate()':  " + ex.Message;
                        GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
                    }
                }
            }
            else
            {
                string strEntry = "***" + Context.ConnectionId + ": CheckUpdate() Message failed ***";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// Unlike CheckRemoteUpdate, this has no instanceInitialized check; its log entries call it
        /// InstallUpdate.
        /// </summary>
        public void
        DownloadRemoteUpdate(DownloadUpdateReqMessage installMsg)
        {
            if (Context.ConnectionId == GlobalObjects.connID)
            {
                try
                {
                    string strEntry = "WebScanHub received InstallUpdate() call from remote client.  Sending to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);
                    GlobalObjects.wscMain.DownloadRemote(installMsg);
                }
                catch (Exception ex)
                {
                    string strEntry = "Exception at 'InstallUpdate()':  " + ex.Message;
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
                }
            }
            else
            {
                string strEntry = "***" + Context.ConnectionId + ": InstallUpdate() Message failed ***";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }

        /// <summary>
        /// Forwards to wscMain.GetWsVersion; the version comes back through GetWebScanVersionResp.
        /// </summary>
        public void
        GetWebScanVersion()
        {
            if (Context.ConnectionId == GlobalObjects.connID)
            {
                try
                {
                    string strEntry = "WebScanHub received GetWebScanVersion() call from remote client.  Sending to WebScanCS.";
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);
                    GlobalObjects.wscMain.GetWsVersion();
                }
                catch (Exception ex)
                {
                    string strEntry = "Exception at 'GetWebScanVersion()':  " + ex.Message;
                    GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
                }
            }
            else
            {
                string strEntry = "***" + Context.ConnectionId + ": InstallUpdate() Message failed ***";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }


        /// <summary>
        /// The update and version replies have no disconnect-flag check and always go to the stored
        /// connID.
        /// </summary>
        public static void
        CheckRemoteUpdateResp(CheckUpdateRespMessage item)
        {
            try
            {
                string strEntry = "WebScanHub received CheckUpdateResp() msg.  Sending to remote client.";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);
                HubContext.Clients.Client(GlobalObjects.connID).checkRemoteUpdateResponse(item);
            }
            catch (Exception ex)
            {
                string strEntry = "Exception at 'WebScanHub.CheckUpdateResp()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }

        /// <summary>
        /// Same pattern as CheckRemoteUpdateResp, but pushes downloadRemoteUpdateResponse; its log
        /// text reuses the CheckUpdateResp wording.
        /// </summary>
        public static void
        DownloadRemoteUpdateResp(DownloadUpdateRespMessage item)
        {
            try
            {
                string strEntry = "WebScanHub received CheckUpdateResp() msg.  Sending to remote client.";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);
                HubContext.Clients.Client(GlobalObjects.connID).downloadRemoteUpdateResponse(item);
            }
            catch (Exception ex)
            {
                string strEntry = "Exception at 'WebScanHub.CheckUpdateResp()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }

        /// <summary>
        /// Same pattern, pushing getWebScanVersionResponse to the stored connection.
        /// </summary>
        public static void
        GetWebScanVersionResp(GetWebScanVersionRespMessage item)
        {
            try
            {
                string strEntry = "WebScanHub received GetWebScanVersionResp() msg.  Sending to remote client.";
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Info);
                HubContext.Clients.Client(GlobalObjects.connID).getWebScanVersionResponse(item);
            }
            catch (Exception ex)
            {
                string strEntry = "Exception at 'WebScanHub.GetWebScanVersionResp()':  " + ex.Message;
                GlobalObjects.wscMain.WriteLogEntry(DateTime.Now, strEntry, LogCategory.Error);
            }
        }

        /// <summary>
        /// Its signature matches wscMain.InitScanner, which lets InitScan pass that method to
        /// Invoke with a single message argument.
        /// </summary>
        private delegate void InitScannerDelegate(InitReqMessage msg);
    }
}
