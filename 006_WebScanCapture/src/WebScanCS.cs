/*
 * The hidden form runs CaptureNET on its UI thread and turns CaptureNET's static WscEvents into
 * hub messages. Hub calls arrive on other threads. GetScannerInfo, StartCapture and StopCapture
 * queue work with BeginInvoke and return at once, while InitScanner calls CaptureNET on the
 * calling thread. Each completion handler copies its event data into a response message and passes
 * it to a static WebScanServiceHub method. The session log and the update log are both written
 * under logLock. Exiting from the tray first shuts down an initialized, idle scanner, and the exit
 * itself finishes in the shutdown-complete handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml;
using CaptureNET;
using WebScanCapture.Resources;
using WebScanCaptureLibs;

namespace WebScanCapture
{
    /// <summary>
    /// The hidden main form: owns the CaptureNET instance on the UI thread, the tray icon and the
    /// session log, and forwards CaptureNET's events to the hub's clients.
    /// </summary>
    public class WebScanCS : Form
    {
        /// <summary>
        /// Public so the hub can reach it; the exit handler reads its instanceInitialized and
        /// isProcessing flags.
        /// </summary>
        public global::CaptureNET.CaptureNET cNetMain;

        private NotifyIcon notifyIcon;
        private Icon idleLogo;
        private Icon connectedLogo;
        /// <summary>
        /// Set only when the tray exit has started a shutdown; the shutdown-complete handler reads
        /// it to finish the exit.
        /// </summary>
        private bool exitRequested = false;
        /// <summary>
        /// Written by CheckRemote and read by DownloadRemote, so a download uses the server from
        /// the most recent check; it stays empty until a check has run.
        /// </summary>
        private string updateUrl = "";
        /// <summary>
        /// Shared by both log writers. WriteClientUpdateLog calls WriteLogEntry while holding it,
        /// and this works because a C# lock can be re-entered by the thread that holds it.
        /// </summary>
        private readonly object logLock = new object();

        public WebScanCS()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WebScanCS));
            idleLogo = (Icon)resources.GetObject("idleLogo");
            connectedLogo = (Icon)resources.GetObject("connectedLogo");

            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(Strings.exitMenuItem, null, exitMenuItem_Click);
            notifyIcon = new NotifyIcon();
            notifyIcon.Icon = idleLogo;
            notifyIcon.Text = Strings.notifyIconText;
            notifyIcon.ContextMenuStrip = menu;
            notifyIcon.Visible = true;

            Text = Strings.formName;
            ShowInTaskbar = false;
            // The hub calls Invoke on this form, which needs its handle; the form itself is never shown.
            CreateHandle();

            // CaptureNET is created after the handle exists, so any BeginInvoke its events trigger
            // has a handle to post to.
            cNetMain = new global::CaptureNET.CaptureNET();
            // The events are static on WscEvents, so these handlers stay attached for the
            // program's life, not for the life of cNetMain.
            WscEvents.InitializeCompleteEvent += CaptureNET_InitializeCompleteEvent;
            WscEvents.ScannerInfoReadyEvent += CaptureNET_ScannerInfoReadyEvent;
            WscEvents.StartScanCompleteEvent += CaptureNET_StartScanCompleteEvent;
            WscEvents.StopScanCompleteEvent += CaptureNET_StopScanCompleteEvent;
            WscEvents.ShutdownCompleteEvent += CaptureNET_ShutdownCompleteEvent;
            WscEvents.ScanItemReadyEvent += CaptureNET_ScanItemReadyEvent;
            WscEvents.ScanErrorEvent += CaptureNET_ScanErrorEvent;
            WscEvents.WriteLogEvent += CaptureNET_WriteLogEvent;

            // BeginInvoke inside this call needs the handle created above, which is why the
            // tooltip comes last.
            ShowNotifyTooltip(Strings.showNotifyTip1, ToolTipIcon.Info);
        }

        #region Scanner calls from the hub
        /// <summary>
        /// Runs CaptureNET's initialization on the calling thread; the result comes back through
        /// InitializeCompleteEvent.
        /// </summary>
        public void InitScanner(InitReqMessage msg)
        {
            cNetMain.InitializeScanner(msg);
        }

        public void GetScannerInfo()
        {
            // Queues the call on the UI thread and returns before the scanner runs; the answer
            // arrives later through ScannerInfoReadyEvent.
            BeginInvoke((MethodInvoker)delegate { cNetMain.GetScannerInfo(); });
        }

        public void StartCapture()
        {
            BeginInvoke((MethodInvoker)delegate { cNetMain.StartCapture(); });
        }

        public void StopCapture()
        {
            BeginInvoke((MethodInvoker)delegate { cNetMain.StopCapture(); });
        }

        public void ShutDownScanner()
        {
            // On the UI thread the shutdown runs at once; from any other thread it is queued.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate { cNetMain.ShutDownScanner(); });
            }
            else
            {
                cNetMain.ShutDownScanner();
            }
        }
        #endregion

        #region CaptureNET events, forwarded to the hub
        private void CaptureNET_InitializeCompleteEvent(object sender, InitializeCompleteEventArgs e)
        {
            InitRespMessage item = new InitRespMessage();
            item.m_bSuccess = e.m_bSuccess;
            item.m_strInitReqStat = e.m_strInitReqStat;
            // Every handler in this region forwards its message through a static hub method, so no
            // hub instance is needed.
            WebScanServiceHub.Initialized(item);
        }

        private void CaptureNET_ScannerInfoReadyEvent(object sender, ScannerInfoReadyEventArgs e)
        {
            ScanInfoRespMessage item = new ScanInfoRespMessage();
            item.m_bSuccess = e.m_bSuccess;
            item.m_strScanInfoReqStat = e.m_strScanInfoReqStat;
            item.m_strMake = e.m_strMake;
            item.m_nModelNum = e.m_nModelNum;
            item.m_strSerialNum = e.m_strSerialNum;
            item.m_strApiVersion = e.m_strApiVersion;
            item.m_strRelease = e.m_strRelease;
            item.m_strOsVersion = e.m_strOsVersion;
            // The version is taken from this program's assembly, not from the event.
            item.m_strWsVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            WebScanServiceHub.ScanInfoRetrieved(item);
        }

        private void CaptureNET_StartScanCompleteEvent(object sender, StartScanCompleteEventArgs e)
        {
            StartScanRespMessage item = new StartScanRespMessage();
            item.m_bSuccess = e.m_bSuccess;
            item.m_strStartFeedInitStat = e.m_strStartFeedInitStat;
            WebScanServiceHub.StartFeedInitialized(item);
        }

        private void CaptureNET_StopScanCompleteEvent(object sender, StopScanCompleteEventArgs e)
        {
            StopScanRespMessage item = new StopScanRespMessage();
            item.m_bSuccess = e.m_bSuccess;
            item.m_strTrkStopStat = e.m_strTrkStopStat;
            WebScanServiceHub.TrackStopped(item);
        }

        private void CaptureNET_ShutdownCompleteEvent(object sender, ShutdownCompleteEventArgs e)
        {
            ShutdownScanRespMessage item = new ShutdownScanRespMessage();
            item.m_bSuccess = e.m_bSuccess;
            item.m_strShutDownStat = e.m_strShutDownStat;
            WebScanServiceHub.ShutDownComplete(item);
            // The exit waits for this event, and it goes ahead whether or not the shutdown
            // succeeded, since m_bSuccess is not checked.
            if (exitRequested)
            {
                Exit();
            }
        }

        private void CaptureNET_ScanItemReadyEvent(object sender, ScanItemReadyEventArgs e)
        {
            ScanItemMessage item = new ScanItemMessage();
            item.m_nItemNum = e.m_nItemNum;
            item.m_nSequenceNum = e.m_nSequenceNum;
            item.m_strMicrLine = e.m_strMicrLine;
            item.m_pBWFrontImgBuf = e.m_pBWFrontImgBuf;
            item.m_pBWBackImgBuf = e.m_pBWBackImgBuf;
            item.m_pGrayFrontImgBuf = e.m_pGrayFrontImgBuf;
            item.m_pGrayBackImgBuf = e.m_pGrayBackImgBuf;
            WebScanServiceHub.ItemScanned(item);
        }

        private void CaptureNET_ScanErrorEvent(object sender, ScanErrorEventArgs e)
        {
            ScanErrorMessage item = new ScanErrorMessage();
            item.m_nErr = e.m_nErr;
            item.m_strError = e.m_strError;
            WebScanServiceHub.CaptureError(item);
        }

        private void CaptureNET_WriteLogEvent(object sender, WriteLogEventArgs e)
        {
            // The event's code is written as the log category, and the time is taken when the
            // event is handled.
            WriteLogEntry(DateTime.Now, e.m_strMsg, e.m_nCode);
        }
        #endregion

        #region Tray icon and log
        public void SetNotifyLogo(bool connected)
        {
            // Queued through BeginInvoke so that hub threads can change the icon.
            BeginInvoke((MethodInvoker)delegate { notifyIcon.Icon = connected ? connectedLogo : idleLogo; });
        }

        public void ShowNotifyTooltip(string text, ToolTipIcon icon)
        {
            // The balloon is asked to stay up for 3000 ms.
            BeginInvoke((MethodInvoker)delegate { notifyIcon.ShowBalloonTip(3000, Strings.notifyIconBalloonTitle, text, icon); });
        }

        /// <summary>
        /// Appends an entry to the client session's log, one file per session under
        /// CommonApplicationData\WELSAVO\WebScan\Logs. Safe from any thread.
        /// </summary>
        public void WriteLogEntry(DateTime time, string entry, LogCategory category)
        {
            lock (logLock)
            {
                try
                {
                    // The first entry of a session names the file after its own time: an entry at
                    // 14:05:09.123 gives a name ending in _140509_123.log.
                    if (GlobalObjects.logFilePath == "")
                    {
                        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WELSAVO", "WebScan", "Logs");
                        // CreateDirectory does nothing when the folder already exists.
                        Directory.CreateDirectory(folder);
                        GlobalObjects.logFilePath = Path.Combine(folder, "WebScan_" + time.ToString("yyyyMMdd_HHmmss_fff") + ".log");
                    }
                    // One line per entry: the timestamp, a tab, the enum name of the category such
                    // as Error, a tab, then the text.
                    File.AppendAllText(GlobalObjects.logFilePath, time.ToString("MM-dd-yyyy HH:mm:ss.fff") + "\t" + category + "\t" + entry + Environment.NewLine);
                }
                catch (Exception ex)
                {
                    // Failures go to standard error and are not rethrown, so logging never throws
                    // to its caller; if the path was never set, the next entry tries again.
                    Console.Error.WriteLine(Strings.writeLogEntryEx1 + ex.Message);
                }
            }
        }
        #endregion

        #region Version and updates
        public void GetWsVersion()
        {
            // The same assembly version that ScannerInfoReady reports is split here into its four
            // parts.
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            GetWebScanVersionRespMessage item = new GetWebScanVersionRespMessage();
            item.m_bSuccess = true;
            item.m_strGetWebScanVersionReqStat = version.ToString();
            item.m_nMajor = version.Major;
            item.m_nMinor = version.Minor;
            item.m_nBuild = version.Build;
            item.m_nRevision = version.Revision;
            WebScanServiceHub.GetWebScanVersionResp(item);
        }

        /// <summary>
        /// Reads the newest version that the update server offers (the text of URL/version.txt) and
        /// compares it with this program's version. The URL is the request's, else config\update.xml's
        /// UpdateURL; with CheckUpdate N in update.xml no server is asked.
        /// </summary>
        public void CheckRemote(CheckUpdateReqMessage msg)
        {
            CheckUpdateRespMessage item = new CheckUpdateRespMessage();
            // Set before the try, so the admin flag is reported even when the check fails.
            item.m_bIsAdmin = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            try
            {
                XmlDocument settings = CaptureLibs.ReadEncryptedConfig("update.xml");
                // With no update.xml (null) the server is still asked. If the CheckUpdate element
                // is absent, the indexer gives null and the call ends in the catch.
                if (settings != null && settings.DocumentElement["CheckUpdate"].InnerText.Trim() == "N")
                {
                    item.m_strCheckUpdateReqStat = Strings.updateCheck6;
                }
                else
                {
                    // The request's URL wins over the configured one, and it is kept in the field
                    // for DownloadRemote.
                    updateUrl = msg.m_strURL;
                    if (string.IsNullOrEmpty(updateUrl) && settings != null)
                    {
                        updateUrl = settings.DocumentElement["UpdateURL"].InnerText.Trim();
                    }
                    // Text that does not parse as a version throws, so the response is sent with
                    // m_bSuccess still false.
                    Version offered = new Version(Download(updateUrl, "version.txt").Trim());
                    item.m_bUpdateAvail = offered > Assembly.GetExecutingAssembly().GetName().Version;
                    item.m_bSuccess = true;
                    item.m_strCheckUpdateReqStat = item.m_bUpdateAvail ? Strings.updateCheck1 + offered : Strings.updateCheck2;
                }
            }
            catch (Exception ex)
            {
                item.m_strCheckUpdateReqStat = Strings.updateCheck3 + ex.Message;
            }
            // The status is logged before it is sent, on success and on failure alike.
            WriteClientUpdateLog(item.m_strCheckUpdateReqStat);
            WebScanServiceHub.CheckRemoteUpdateResp(item);
        }

        /// <summary>
        /// Downloads the package (URL/WebScanCapture.msi) from the last checked update server into
        /// CommonApplicationData\WELSAVO\WebScan\Update. Installing it is the Windows Installer's job.
        /// </summary>
        public void DownloadRemote(DownloadUpdateReqMessage msg)
        {
            DownloadUpdateRespMessage item = new DownloadUpdateRespMessage();
            try
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WELSAVO", "WebScan", "Update");
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, "WebScanCapture.msi");
                using (WebClient client = new WebClient())
                {
                    // WebClient.DownloadFile overwrites a package left by an earlier download.
                    client.DownloadFile(UpdateFile(updateUrl, "WebScanCapture.msi"), file);
                }
                item.m_bSuccess = true;
                item.m_strDownloadUpdateReqStat = Strings.updateCheck4 + file;
            }
            catch (Exception ex)
            {
                item.m_strDownloadUpdateReqStat = Strings.updateCheck5 + ex.Message;
            }
            WriteClientUpdateLog(item.m_strDownloadUpdateReqStat);
            WebScanServiceHub.DownloadRemoteUpdateResp(item);
        }

        /// <summary>
        /// Appends a record to UpdateCheck\UcLog.xml in the form the post-install wizard creates it:
        /// &lt;record&gt;&lt;dt&gt;MM-dd-yyyy HH:mm:ss&lt;/dt&gt;&lt;msg&gt;...&lt;/msg&gt;&lt;/record&gt;.
        /// </summary>
        private void WriteClientUpdateLog(string msg)
        {
            // The same lock as the session log, so the two writers never overlap.
            lock (logLock)
            {
                try
                {
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WELSAVO", "WebScan", "UpdateCheck");
                    string file = Path.Combine(folder, "UcLog.xml");
                    XmlDocument log = new XmlDocument();
                    // An existing file is loaded and extended; a missing one starts as an empty
                    // root element.
                    if (File.Exists(file))
                    {
                        log.Load(file);
                    }
                    else
                    {
                        Directory.CreateDirectory(folder);
                        log.AppendChild(log.CreateElement("root"));
                    }
                    XmlElement record = log.CreateElement("record");
                    // AppendChild returns the child it added, so InnerText sets the new dt
                    // element's text.
                    record.AppendChild(log.CreateElement("dt")).InnerText = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                    record.AppendChild(log.CreateElement("msg")).InnerText = msg;
                    // Records are appended under whatever root element the loaded file has.
                    log.DocumentElement.AppendChild(record);
                    log.Save(file);
                }
                catch (Exception ex)
                {
                    // This call takes logLock again on the same thread, which the re-entrant lock
                    // allows.
                    WriteLogEntry(DateTime.Now, Strings.writeClientUpdateLogEx1 + ex.Message, LogCategory.Error);
                }
            }
        }

        private static string Download(string url, string name)
        {
            using (WebClient client = new WebClient())
            {
                return client.DownloadString(UpdateFile(url, name));
            }
        }

        private static string UpdateFile(string url, string name)
        {
            // Trimming trailing slashes avoids a double slash: a base ending in "/updates/" gives
            // ".../updates/version.txt".
            return url.TrimEnd('/') + "/" + name;
        }
        #endregion

        #region Exit
        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            // A shutdown is started only for an initialized scanner that is not busy; otherwise
            // the program exits at once, without a shutdown.
            if (cNetMain.instanceInitialized && !cNetMain.isProcessing)
            {
                exitRequested = true;
                cNetMain.ShutDownScanner();
            }
            else
            {
                Exit();
            }
        }

        private void Exit()
        {
            // The icon is hidden first, and Application.Exit then ends Application.Run in Main,
            // whose using block disposes the web host.
            notifyIcon.Visible = false;
            Application.Exit();
        }
        #endregion
    }
}
