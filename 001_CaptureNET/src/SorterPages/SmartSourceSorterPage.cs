/*
 * Drives a check scanner through the native SmartSourceAPI and turns its callbacks into WscEvents
 * reports for the host. Initialize resolves config paths, opens a handle, registers this page's
 * methods as callbacks and powers the device up; success is reported later by ReadyToProcessEvent,
 * after PoweredUpEvent has set the ini paths and asked for the ready state. During a feed,
 * DocReadCompleteEvent stores each item's MICR line and sequence number in itemArgsList, and
 * DocImageCompleteEvent attaches the images under the same document ID and raises OnScanItemReady.
 * Stop and shutdown finish in FlowStoppedEvent and PoweredDownEvent. The bool flags are shared
 * between the public calls and the callbacks and decide which of them reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CaptureNET.SorterParams;

namespace CaptureNET.SorterPages
{
    internal class SmartSourceSorterPage : BaseSorterPage
    {
        #region Member Variables
        /// <summary>
        /// Message handed from HandlePendingError to ConvertErrorCode, and from a failing
        /// ReadyToProcessEvent to PoweredDownEvent; HandlePendingError resets it to empty once the
        /// error is sent.
        /// </summary>
        private string errorString;
        /// <summary>
        /// Settings from Initialize, read later for paths, sequence numbers, endorsement text and
        /// grayscale; SetConfigDir may append a backslash to its m_configFilesDir.
        /// </summary>
        private InitReqMessage initMsg;
        /// <summary>
        /// True from Initialize until a success or failure InitEvent is sent; PoweredDownEvent uses
        /// it to tell an init failure from a normal shutdown.
        /// </summary>
        private bool isInitializing;
        /// <summary>
        /// True between StartScan and the end of the flow; the document callbacks only build scan
        /// items while it is set, and HandlePendingError only clears the track while it is set.
        /// </summary>
        private bool isFeeding;
        /// <summary>
        /// Set while DPGoIdle is pending, so ExceptionCompleteEvent can report a failed shutdown.
        /// </summary>
        private bool isShuttingDown;
        /// <summary>
        /// Marks a Shutdown that arrived mid-feed; FlowStoppedEvent sees it and calls Shutdown
        /// again once the flow has stopped.
        /// </summary>
        private bool sdWhileFeeding;

        /// <summary>
        /// Opened once by InitializeParameters and reused by later Initialize calls; closed only
        /// when the form closes.
        /// </summary>
        private SmartSourceAPI.DocProcHandle m_dph;
        /// <summary>
        /// Kept in a field so the callback delegates stay reachable by the garbage collector for as
        /// long as native code may call them.
        /// </summary>
        private SmartSourceAPI.DPcbs m_dpcbs;
        private int endorseCount;
        /// <summary>
        /// Items that have been read but still wait for their images, matched by document ID;
        /// created fresh by each StartScan.
        /// </summary>
        private List<ScanItemReadyEventArgs> itemArgsList;

        /// <summary>
        /// Directories given to DPOpenHandleEx; SetConfigDir fills them and falls back to other
        /// folders when a configured one does not exist.
        /// </summary>
        private string trkBaseWrite;
        private string trkBaseConfig;
        /// <summary>
        /// Ini file paths given to the device in PoweredUpEvent.
        /// </summary>
        private string readerIniFileName;
        private string endorseIniFileName;
        private string imageIniFileName;
        #endregion

        #region Properties
        public string statusString { get; set; }

        /// <summary>
        /// These stay "N/A" until ConnectedEvent fills them; GetScanInfo only reports whatever they
        /// hold at that moment.
        /// </summary>
        public string makeString { get; set; }
        public string modelString { get; set; }
        public string snString { get; set; }
        public string apiVerString { get; set;}
        public string releaseString { get; set; }
        public string osVerString { get; set; }
        #endregion

        public SmartSourceSorterPage()
        {
            InitializeComponent();
            this.Text = "SmartSource Sorter Page";

            errorString = "";
            isInitializing = false;
            isFeeding = false;
            isShuttingDown = false;
            sdWhileFeeding = false;
            endorseCount = 0;
            itemArgsList = null;

            trkBaseWrite = "";
            trkBaseConfig = "";
            readerIniFileName = "";
            endorseIniFileName = "";
            imageIniFileName = "";

            makeString = "N/A";
            modelString = "N/A";
            snString = "N/A";
            apiVerString = "N/A";
            releaseString = "N/A";
            osVerString = "N/A";
        }

        #region Base Sorter Methods
        /// <summary>
        /// Starts an asynchronous init: this method only reports failures, and the success
        /// InitEvent comes from ReadyToProcessEvent. Any failure here clears isInitializing before
        /// sending InitEvent(false).
        /// </summary>
        public override void Initialize(InitReqMessage msg)
        {
            try
            {
                WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing Burroughs API...");

                int nRetVal = 0;
                // Set before any API call so every failure path, here or in the callbacks, can see
                // an init is running and clear it.
                isInitializing = true;
                this.initMsg = msg;

                // SetConfigDir must run before InitializeParameters, because the handle is opened
                // with the track directories it chooses.
                SetConfigDir();

                nRetVal = InitializeParameters();
                if (nRetVal != 0)
                {
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Error at InitializeParameters().");
                    return;
                }

                // A zero return only means power-up was started; PoweredUpEvent carries on the
                // sequence.
                nRetVal = SmartSourceAPI.DPPowerUp(m_dph);
                if (nRetVal != 0)
                {
                    HandlePendingError(nRetVal, "There was an error initializing the scanner.");
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "There was an error initializing the scanner.");
                    return;
                }
            }
            catch(Exception e)
            {
                HandlePendingError(-200, "Exception at Initialize(): " + e.Message);

                isInitializing = false;
                WscEvents.InitEvent(this, false, "Exception at Initialize(): " + e.Message);
            }
        }

        /// <summary>
        /// Reports the cached device strings with no device call, so a call made before
        /// ConnectedEvent returns "N/A" values.
        /// </summary>
        public override void GetScanInfo()
        {
            try
            {
                WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.",
                    makeString, modelString, snString, apiVerString, releaseString, osVerString);
            }
            catch (Exception ex)
            {
                HandlePendingError(-201, "Failed to retrieve scanner info: " + ex.Message);

                WscEvents.ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + ex.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        /// <summary>
        /// The list is created before isFeeding is set, because DocReadCompleteEvent adds to it as
        /// soon as feeding is true.
        /// </summary>
        public override void StartScan()
        {
            try
            {
                itemArgsList = new List<ScanItemReadyEventArgs>();
                // isFeeding is cleared before each HandlePendingError below, so no track clearing
                // is tried when the feed never started.
                isFeeding = true;

                WscEvents.StartScanEvent(this, true, "Start Scan routine complete.  Feed starting...");

                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Starting feed.");

                // StartScanEvent has already reported success before the flow starts. An exception
                // here turns it into a failure; an error code ends the feed with an error report.
                int nRetVal = SmartSourceAPI.DPFlowStart(m_dph, 0);
                if (nRetVal != 0)
                {
                    isFeeding = false;
                    HandlePendingError(nRetVal, "Error at DPFlowStart: result=" + nRetVal.ToString());
                }
            }
            catch (Exception e)
            {
                HandlePendingError(-202, "Start Scan routine failed: " + e.Message);
                isFeeding = false;

                WscEvents.StartScanEvent(this, false, "Start Scan routine failed: " + e.Message);
            }
        }

        /// <summary>
        /// While feeding, this only asks the flow to stop; the StopScanEvent is then sent by
        /// FlowStoppedEvent. When not feeding it reports success at once.
        /// </summary>
        public override void StopScan()
        {
            try
            {
                if (isFeeding) // Currently Feeding so we stop
                {
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while feeding. Calling DPFlowStop().");
                    SmartSourceAPI.DPFlowStop(m_dph);
                }
                else // Not feeding, return stop scan message.
                {
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while NOT feeding. Returning StopScanComplete message.");
                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                }
            }
            catch (Exception e)
            {
                HandlePendingError(-203, "Exception at StopScan(): " + e.Message);
                WscEvents.StopScanEvent(this, false, "Exception at StopScan(): " + e.Message);
            }
        }

        /// <summary>
        /// Shutdown is done in two passes when a feed is running: stop the flow first, and
        /// FlowStoppedEvent calls back in here with isFeeding cleared. The success ShutdownEvent
        /// comes from PoweredDownEvent after IdleEvent powers down.
        /// </summary>
        public override void Shutdown()
        {
            try
            {
                if (isFeeding) // Currently Feeding so we stop
                {
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Detected shutdown call during feeding.  Stopping feed before returning to shutdown procedure.");

                    // Set before StopScan so FlowStoppedEvent takes the shutdown branch instead of
                    // sending a plain StopScanEvent.
                    sdWhileFeeding = true;
                    this.StopScan();
                }
                else // Not feeding, go idle.
                {
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Received shutdown call.  Calling DPGoIdle().");

                    // Raised before DPGoIdle so ExceptionCompleteEvent can report a failed
                    // shutdown.
                    isShuttingDown = true;

                    int nRetVal = SmartSourceAPI.DPGoIdle(m_dph);
                    if (nRetVal != 0)
                    {
                        HandlePendingError(nRetVal, "Error at DPGoIdle: result=" + nRetVal.ToString());
                        WscEvents.ShutdownEvent(this, false, "Error at DPGoIdle: result=" + nRetVal.ToString());
                        isShuttingDown = false;
                    }
                }
            }
            catch (Exception e)
            {
                HandlePendingError(-204, "Failed to shutdown scanner: " + e.Message);

                WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: " + e.Message);

                sdWhileFeeding = false;
                isShuttingDown = false;
            }
        }
        #endregion

        #region Events
        private void BurroughsSorterPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // No handle (initialize failed before opening one) or a handle size of zero means there is
            // nothing to close.
            if(m_dph != null && m_dph.Size != 0)
                SmartSourceAPI.DPCloseHandle(m_dph); // Release handle
        }

        /// <summary>
        /// Fills the strings GetScanInfo reports. The serial number is read into a 1024-character
        /// buffer, while API version and release stay "N/A".
        /// </summary>
        public void ConnectedEvent()
        {
            try
            {
                makeString = "Burroughs";
                modelString = "SmartSource";
                StringBuilder outMsg = new StringBuilder(1024);

                SmartSourceAPI.getDPtSerialNumber0(m_dph, outMsg, 1024);
                snString = outMsg.ToString();
                apiVerString = "N/A";
                releaseString = "N/A";
                // Reports the host operating system, not the scanner firmware.
                osVerString = Environment.OSVersion.ToString();
            }
            catch (Exception e)
            {
                SmartSourceAPI.DPPowerDown(m_dph);

                HandlePendingError(-200, "ConnectedEvent Callback Error: " + e.Message);

                isInitializing = false;
                WscEvents.InitEvent(this, false, "ConnectedEvent Callback Error: " + e.Message);
            }
        }

        /// <summary>
        /// Second step of init: the reader, endorse and image ini paths are set in that order, and
        /// the first one that fails ends init with InitEvent(false). When all three succeed,
        /// DPGoReadyToProcess is asked for, and ReadyToProcessEvent then finishes the sequence.
        /// </summary>
        public void PoweredUpEvent()
        {
            try
            {
                int nRetVal = 0;

                nRetVal = SmartSourceAPI.setDPiRdrFontLoadPath(m_dph, readerIniFileName);
                if(nRetVal != 0)
                {
                    HandlePendingError(nRetVal, "Initialization Error: Could not set reader.ini path.");

                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Initialization Error: Could not set reader.ini path.");
                    return;
                }

                nRetVal = SmartSourceAPI.setDPiEndFontSetup(m_dph, endorseIniFileName);
                if(nRetVal != 0)
                {
                    HandlePendingError(nRetVal, "Initialization Error: Could not set endorse.ini path.");

                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Initialization Error: Could not set endorse.ini path.");
                    return;
                }

                nRetVal = SmartSourceAPI.setDPiImgCarSetupFilePath(m_dph, imageIniFileName);
                if(nRetVal != 0)
                {
                    HandlePendingError(nRetVal, "Initialization Error: Could not set image.ini path.");

                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Initialization Error: Could not set image.ini path.");
                    return;
                }

                nRetVal = SmartSourceAPI.DPGoReadyToProcess(m_dph);
                if(nRetVal != 0)
                {
                    HandlePendingError(nRetVal, "DPGoReadyToProcess Error: result=" + nRetVal.ToString());

                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "DPGoReadyToProcess Error: result=" + nRetVal.ToString());
                }
            }
            catch (Exception e)
            {
                SmartSourceAPI.DPPowerDown(m_dph);

                HandlePendingError(-200, "PoweredUpEvent Callback Error: " + e.Message);

                isInitializing = false;
                WscEvents.InitEvent(this, false, "PoweredUpEvent Callback Error: " + e.Message);
            }
        }

        /// <summary>
        /// Last step of init: clears isInitializing and sends the success InitEvent.
        /// </summary>
        public void ReadyToProcessEvent()
        {
            try
            {
                isInitializing = false;
                WscEvents.InitEvent(this, true, "Burroughs API initialized successfully.");
            }
            catch (Exception e)
            {
                // The message is kept so PoweredDownEvent can report it after idle leads to
                // power-down while isInitializing is set again.
                this.errorString = e.Message;
                isInitializing = true;
                SmartSourceAPI.DPGoIdle(m_dph);
            }
        }

        /// <summary>
        /// Sends at most one StopScanEvent per feed, and only while isFeeding is still set; paths
        /// that cleared isFeeding first, such as a document callback failing, end the flow without
        /// one.
        /// </summary>
        public void FlowStoppedEvent()
        {
            // If the driver is being shutdown, start the shutdown procedure.
            if(sdWhileFeeding)
            {
                isFeeding = false;
                sdWhileFeeding = false;
                // isFeeding is now false, so this second Shutdown call goes straight to DPGoIdle.
                this.Shutdown();
            }
            // Else this is a natural stop. 
            // Return the StopScanEvent
            else
            {
                if (isFeeding)
                {
                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                    isFeeding = false;
                }
            }
        }

        /// <summary>
        /// Idle always leads to power-down; the outcome is reported by PoweredDownEvent.
        /// </summary>
        public void IdleEvent()
        {
            SmartSourceAPI.DPPowerDown(m_dph);
        }

        /// <summary>
        /// Ends either a failed init started by ReadyToProcessEvent, or a normal shutdown.
        /// </summary>
        public void PoweredDownEvent()
        {
            // If we are initializing, this event is being called as a result
            // of a failed initialization. 
            if (isInitializing)
            {
                // HandlePendingError clears errorString, so the text is built first.
                string strErr = "ReadyToProcessEvent Callback Error: " + errorString;
                HandlePendingError(-200, strErr);

                isInitializing = false;
                WscEvents.InitEvent(this, false, strErr);
            }
            else
            {
                WscEvents.ShutdownEvent(this, true, "Shutdown routine complete.");
                isShuttingDown = false;
            }
        }

        /// <summary>
        /// Every document read is accepted and sent to pocket 1, whether or not a feed is active,
        /// so none is left in the track. Only during a feed is a scan item built for it.
        /// </summary>
        public void DocReadCompleteEvent()
        {
            try
            {
                if (isFeeding)
                {
                    // Create event args
                    ScanItemReadyEventArgs e = new ScanItemReadyEventArgs();

                    // Set imageready item number and sequence number from docId
                    e.m_nItemNum = SmartSourceAPI.getDPrRdrDocId(m_dph);

                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Detected new item. [ID=" + e.m_nItemNum.ToString() + "]");

                    // Sequence number is start plus doc ID times increment, for example start
                    // 1000, increment 2 and ID 3 give 1006.
                    e.m_nSequenceNum = initMsg.m_seqStart + (e.m_nItemNum * initMsg.m_nSequenceIncrement);

                    // Get micrline value
                    StringBuilder micrLineResult = new StringBuilder(256);
                    SmartSourceAPI.getDPrRdr1CodeLine(m_dph, micrLineResult, 256);

                    // Get rid of dashes
                    string microTmp = micrLineResult.ToString();
                    // microTmp is a copy of the buffer's text, so idx keeps each character lined
                    // up with the same position in micrLineResult while it is rewritten.
                    int idx = 0;
                    foreach (char c in microTmp)
                    {
                        // Two-step mapping: dash to ':' to 'd', double dash to ';' to 'b', transit
                        // to '<' to 'c', on-us to '=' to '-'. Any ':', ';', '<' or '=' already in
                        // the raw line is rewritten by the second step too.
                        if (c == '—') // MICR dash
                            micrLineResult[idx] = ':';
                        else if (c == '–') // MICR double dash
                            micrLineResult[idx] = ';';
                        else if (c == '˜') // MICR Transit symbol
                            micrLineResult[idx] = '<';
                        else if (c == '™') // MICR On-Us symbol
                            micrLineResult[idx] = '=';
                        
                        idx++;
                    }

                    // Trailing blanks from the fixed 256-character buffer are trimmed before the
                    // letters are substituted.
                    string newLine = micrLineResult.ToString();
                    newLine = newLine.TrimEnd();

                    newLine = newLine.Replace(':', 'd');
                    newLine = newLine.Replace('<', 'c');
                    newLine = newLine.Replace(';', 'b');
                    newLine = newLine.Replace('=', '-');

                    e.m_strMicrLine = newLine;

                    // Add event args to list
                    itemArgsList.Add(e);

                    // Set endorsement line
                    SetEndorsementText(e.m_nItemNum);
                
                    // Accept Doc&Stack it.
                    SmartSourceAPI.DPDocAccept(m_dph);
                    // The endorsement for this item must be set before DPDocProcess, so it is done
                    // just above, before the accept.
                    SmartSourceAPI.setDPpStkPocket(m_dph, 1);
                    SmartSourceAPI.DPDocProcess(m_dph);
                }
                else // not feeding anymore
                {
                    // Stack last document
                    SmartSourceAPI.DPDocAccept(m_dph);
                    // The document still in the track after a stop is stacked the same way.
                    SmartSourceAPI.setDPpStkPocket(m_dph, 1);
                    SmartSourceAPI.DPDocProcess(m_dph);
                }
            }
            catch (Exception e)
            {
                // isFeeding is cleared first, so HandlePendingError skips its track clearing and
                // the later FlowStoppedEvent sends no StopScanEvent. The flow is stopped and the
                // current document is still stacked before the error is reported.
                isFeeding = false;

                // Stop feed to exit
                SmartSourceAPI.DPFlowStop(m_dph);

                // Stack last document
                SmartSourceAPI.DPDocAccept(m_dph);
                SmartSourceAPI.setDPpStkPocket(m_dph, 1);
                SmartSourceAPI.DPDocProcess(m_dph);

                HandlePendingError(-206, "Exception at DocReadCompleteEvent(): " + e.Message);
            }
        }

        /// <summary>
        /// Copies the bitonal images, and the grayscale ones when m_bUseGrayscale is set, into the
        /// waiting item with the same document ID. OnScanItemReady is raised once both bitonal
        /// sides are present, and that item is then removed from itemArgsList.
        /// </summary>
        public void DocImageCompleteEvent()
        {
            try
            {
                if (isFeeding)
                {
                    // -1 means no item was completed in this call; otherwise it holds the ID of
                    // the item to drop.
                    long nDrop = -1;
                    // Compared with m_nItemNum, which DocReadCompleteEvent took from the reader's
                    // doc ID.
                    int docID = SmartSourceAPI.getDPimgDocId(m_dph);

                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Setting images. [ID=" + docID.ToString() + "]");

                    IntPtr fBW = (IntPtr)SmartSourceAPI.getDPimg1FrontPtr(m_dph);
                    IntPtr bBW = (IntPtr)SmartSourceAPI.getDPimg1RearPtr(m_dph);
                    int fBWSz = SmartSourceAPI.getDPimg1FrontSize(m_dph);
                    int bBWSz = SmartSourceAPI.getDPimg1RearSize(m_dph);

                    IntPtr fGray = (IntPtr)SmartSourceAPI.getDPimg2FrontPtr(m_dph);
                    IntPtr bGray = (IntPtr)SmartSourceAPI.getDPimg2RearPtr(m_dph);
                    int fGraySz = SmartSourceAPI.getDPimg2FrontSize(m_dph);
                    int bGraySz = SmartSourceAPI.getDPimg2RearSize(m_dph);

                    // Search for matching event args
                    foreach (ScanItemReadyEventArgs itemArgs in itemArgsList)
                    {
                        // Check for matching docID
                        if (docID == itemArgs.m_nItemNum)
                        {
                            // Set front image buffer
                            if (fBW != IntPtr.Zero)
                            {
                                // Two bytes larger than the image, so each buffer ends with two
                                // zero bytes after the copied data.
                                itemArgs.m_pBWFrontImgBuf = new byte[fBWSz + 2];
                                Marshal.Copy(fBW, itemArgs.m_pBWFrontImgBuf, 0, fBWSz);

                                // Grayscale images are copied only together with a present bitonal
                                // image of the same side.
                                if (initMsg.m_bUseGrayscale)
                                {
                                    itemArgs.m_pGrayFrontImgBuf = new byte[fGraySz + 2];
                                    Marshal.Copy(fGray, itemArgs.m_pGrayFrontImgBuf, 0, fGraySz);
                                }
                                else
                                {
                                    itemArgs.m_pGrayFrontImgBuf = null;
                                }
                            }
                            // Set back image buffer
                            if (bBW != IntPtr.Zero)
                            {
                                itemArgs.m_pBWBackImgBuf = new byte[bBWSz + 2];
                                Marshal.Copy(bBW, itemArgs.m_pBWBackImgBuf, 0, bBWSz);

                                if (initMsg.m_bUseGrayscale)
                                {
                                    itemArgs.m_pGrayBackImgBuf = new byte[bGraySz + 2];
                                    Marshal.Copy(bGray, itemArgs.m_pGrayBackImgBuf, 0, bGraySz);
                                }
                                else
                                {
                                    itemArgs.m_pGrayBackImgBuf = null;
                                }
                            }

                            // Fire off scan item ready event if front and back images are set
                            if (itemArgs.m_pBWFrontImgBuf != null && itemArgs.m_pBWBackImgBuf != null)
                            {
                                // Removal waits until after the foreach, since removing from the
                                // list inside its own enumeration would throw.
                                nDrop = itemArgs.m_nItemNum;

                                WscEvents.OnScanItemReady(this, itemArgs);
                            }
                        }
                    }

                    // Remove processed item from eventArgs list
                    if (nDrop > -1)
                    {
                        // Removes only the first item with the finished ID, then stops.
                        foreach (ScanItemReadyEventArgs itemArgs in itemArgsList)
                        {
                            if (itemArgs.m_nItemNum == nDrop)
                            {
                                itemArgsList.Remove(itemArgs);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // As in DocReadCompleteEvent, isFeeding is cleared before the flow stop and the
                // error report.
                this.isFeeding = false;
                SmartSourceAPI.DPFlowStop(m_dph);

                HandlePendingError(-206, "Exception at DocImageCompleteEvent(): " + e.Message);
            }
        }

        /// <summary>
        /// Registered with the driver but does nothing.
        /// </summary>
        public void DocCompleteEvent()
        {
            //NO OP;
        }

        // Initialize may leave us in the middle of one of these states, so we need to clear them if that happens.
        public void StateExceptionEvent()
        {
            // Flags are cleared without sending any InitEvent, ShutdownEvent or StopScanEvent.
            if(isInitializing)
            {
                isInitializing = false;
            }

            if(isShuttingDown)
            {
                isShuttingDown = false;
            }

            if(isFeeding)
            {
                isFeeding = false;
            }
        }

        /// <summary>
        /// The driver's exception type goes through ConvertErrorCode, so the sent text is replaced
        /// by that code's fixed description.
        /// </summary>
        public void ExceptionInProgressEvent()
        {
            int nErr = SmartSourceAPI.getDPepExceptionType(m_dph);
            HandlePendingError(nErr, "Burroughs: Exception In Progress");
        }

        /// <summary>
        /// Ends each operation still pending when a device exception completes: a running init
        /// fails, a feed is stopped, and a pending shutdown is reported as failed.
        /// </summary>
        public void ExceptionCompleteEvent()
        {
            if(isInitializing)
            {
                WscEvents.InitEvent(this, false, "Burroughs API failed to initialize.");
                isInitializing = false;
            }

            if(isFeeding)
            {
                // A shutdown or stop asked for during the feed stays pending, so the following flow
                // stop resumes the shutdown or sends the StopScanEvent; otherwise the stop is silent.
                isFeeding = WscEvents.isStoppingBool;
                SmartSourceAPI.DPFlowStop(m_dph);
            }

            if(isShuttingDown)
            {
                WscEvents.ShutdownEvent(this, false, "Shutdown could not complete complete.");
                isShuttingDown = false;
            }
        }

        // Not Implemented
        public void DisconnectedEvent()
        {
        }
        public void DocImageSnippetCompleteEvent()
        {
        }
        public void HopperEmptyEvent()
        {
        }
        public void MachineDeadEvent()
        {
        }
        public void PoweringUpEvent()
        {
        }
        public void ReadyingEvent()
        {
        }
        public void WarningEvent()
        {
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Picks the track and ini locations: for each one a configured BurroughsSorterParams path
        /// is used when it exists, otherwise a fallback. With m_configFilesDir "cfg", it becomes
        /// "cfg\" and the config directory candidate is "cfg\PVA_Config".
        /// </summary>
        private void SetConfigDir()
        {
            // Make sure path ends in a slash for use in building trackpath string
            if (initMsg.m_configFilesDir.Trim().Length > 0)
            {
                // A trailing backslash is needed because "PVA_Config" is appended to this string
                // without a separator.
                if (initMsg.m_configFilesDir[initMsg.m_configFilesDir.Length - 1] != '\\')
                    initMsg.m_configFilesDir += "\\";
            }

            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting config files directories: " + initMsg.m_configFilesDir);

            // Set TrkBaseWrite directory
            if (Directory.Exists(BurroughsSorterParams.trkBaseWrite))
            {
                // Fallback order: configured path, then the init message directory, then the
                // application folder.
                trkBaseWrite = BurroughsSorterParams.trkBaseWrite;
            }
            else if (Directory.Exists(initMsg.m_configFilesDir))
            {
                trkBaseWrite = initMsg.m_configFilesDir;
            }
            else
            {
                trkBaseWrite = Application.StartupPath;
            }

            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting TrkBaseWrite directory: " + trkBaseWrite);

            // Set TrkBaseConfig directory
            if (Directory.Exists(BurroughsSorterParams.trkBaseConfig))
            {
                // Falls back to the write directory when neither the configured nor the PVA_Config
                // folder exists.
                trkBaseConfig = BurroughsSorterParams.trkBaseConfig;
            }
            else if (initMsg.m_configFilesDir.Trim().Length > 0 && 
                Directory.Exists(initMsg.m_configFilesDir + "PVA_Config"))
            {
                trkBaseConfig = initMsg.m_configFilesDir + "PVA_Config";
            }
            else
            {
                trkBaseConfig = trkBaseWrite;
            }

            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting TrkBaseConfig directory: " + trkBaseConfig);

            // Set reader.ini path
            if (File.Exists(BurroughsSorterParams.readerIniPath))
            {
                // The startup-folder fallback is used whether or not that file exists; a bad path
                // shows up as a setter failure in PoweredUpEvent.
                readerIniFileName = BurroughsSorterParams.readerIniPath;
            }
            else
            {
                readerIniFileName = Application.StartupPath + @"\reader.ini";
            }

            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting ReaderINI directory: " + readerIniFileName);

            // Set endorse.ini path
            if (File.Exists(BurroughsSorterParams.endorseIniPath))
            {
                endorseIniFileName = BurroughsSorterParams.endorseIniPath;
            }
            else
            {
                endorseIniFileName = Application.StartupPath + @"\endorse.ini";
            }

            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting EndorseINI directory: " + endorseIniFileName);

            // Set image.ini path
            if (File.Exists(BurroughsSorterParams.imageIniPath))
            {
                imageIniFileName = BurroughsSorterParams.imageIniPath;
            }
            else
            {
                imageIniFileName = Application.StartupPath + @"\image.ini";
            }

            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting ImageINI directory: " + imageIniFileName);
        }

        /// <summary>
        /// Opens the handle once and registers every callback again on each call. Returns 0 on
        /// success, a driver code on failure, or -1 after an exception.
        /// </summary>
        private int InitializeParameters()
        {
            try
            {
                int nRetVal = 0;

                // Only opened when no handle exists, so a repeated Initialize reuses the handle
                // opened the first time.
                if (m_dph == null)
                {
                    WscEvents.WriteLog(this, LogCategory.InitSequence, "Config directories set.  Opening handle.");

                    // Open SmartSource instance
                    IntPtr pHandle = SmartSourceAPI.DPOpenHandleEx(7, this.trkBaseWrite, this.trkBaseConfig, 0);

                    // A negative pointer value is treated as an error code; it is passed on
                    // unchanged, and ConvertErrorCode reports codes it does not list as "Unknown
                    // Error.".
                    if ((int)pHandle < 0) // Returned pointer is actually an error code
                    {
                        HandlePendingError((int)pHandle, "");
                        return (int)pHandle;
                    }

                    // The handle structure is copied out of the returned pointer into m_dph.
                    m_dph = (SmartSourceAPI.DocProcHandle)Marshal.PtrToStructure(pHandle, typeof(SmartSourceAPI.DocProcHandle));
                }

                WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing parameters.");

                // Initialize Callbacks
                m_dpcbs = new SmartSourceAPI.DPcbs();
                // The struct size is filled in from its marshalled layout before it is passed to
                // DPSetCallBacks.
                m_dpcbs.size = Marshal.SizeOf(typeof(SmartSourceAPI.DPcbs));
                // Each delegate points at a method of this page, so driver callbacks run against
                // this instance's flags and handle.
                m_dpcbs.connectedCB = new SmartSourceAPI.ConnectedEventDel(this.ConnectedEvent);
                m_dpcbs.disconnectedCB = new SmartSourceAPI.DisconnectedEventDel(this.DisconnectedEvent);
                m_dpcbs.docCompleteCB = new SmartSourceAPI.DocCompleteEventDel(this.DocCompleteEvent);
                m_dpcbs.docImageCompleteCB = new SmartSourceAPI.DocImageCompleteEventDel(this.DocImageCompleteEvent);
                m_dpcbs.docImageSnippetCompleteCB = new SmartSourceAPI.DocImageSnippetCompleteEventDel(this.DocImageSnippetCompleteEvent);
                m_dpcbs.docReadCompleteCB = new SmartSourceAPI.DocReadCompleteEventDel(this.DocReadCompleteEvent);
                m_dpcbs.exceptionCompleteCB = new SmartSourceAPI.ExceptionCompleteEventDel(this.ExceptionCompleteEvent);
                m_dpcbs.exceptionInProgressCB = new SmartSourceAPI.ExceptionInProgressEventDel(this.ExceptionInProgressEvent);
                m_dpcbs.flowStoppedCB = new SmartSourceAPI.FlowStoppedEventDel(this.FlowStoppedEvent);
                m_dpcbs.hopperEmptyCB = new SmartSourceAPI.HopperEmptyEventDel(this.HopperEmptyEvent);
                m_dpcbs.idleCB = new SmartSourceAPI.IdleEventDel(this.IdleEvent);
                m_dpcbs.machineDeadCB = new SmartSourceAPI.MachineDeadEventDel(this.MachineDeadEvent);
                m_dpcbs.poweredDownCB = new SmartSourceAPI.PoweredDownEventDel(this.PoweredDownEvent);
                m_dpcbs.poweredUpCB = new SmartSourceAPI.PoweredUpEventDel(this.PoweredUpEvent);
                m_dpcbs.poweringUpCB = new SmartSourceAPI.PoweringUpEventDel(this.PoweringUpEvent);
                m_dpcbs.readyingCB = new SmartSourceAPI.ReadyingEventDel(this.ReadyingEvent);
                m_dpcbs.readyToProcessCB = new SmartSourceAPI.ReadyToProcessEventDel(this.ReadyToProcessEvent);
                m_dpcbs.stateExceptionCB = new SmartSourceAPI.StateExceptionEventDel(this.StateExceptionEvent);
                m_dpcbs.warningCB = new SmartSourceAPI.WarningEventDel(this.WarningEvent);

                // Register callback methods
                nRetVal = SmartSourceAPI.DPSetCallBacks(m_dph, ref m_dpcbs);
                // Failure stops init before DPPowerUp, since Initialize checks the return value.
                if (nRetVal != 0)
                {
                    HandlePendingError(nRetVal, "Failed to intialize callback methods!");
                    return nRetVal;
                }

                WscEvents.WriteLog(this, LogCategory.InitSequence, "Parameters set.");

                return nRetVal;
            }
            catch (Exception e)
            {
                this.errorString = "InitializeParameters error: " + e.Message;
                HandlePendingError(-200, this.errorString);

                return -1;
            }
        }

        private bool SetEndorsementText(long m_nItemNum)
        {
            try
            {
                endorseCount++;

                String endorseStr = initMsg.m_endorsementText;
                int nRetVal = 0;

                // A blank or whitespace-only endorsement skips all endorsement calls.
                if (endorseStr.Trim().Length > 0)
                {
                    // Remove trailing whitespace
                    endorseStr = endorseStr.TrimEnd();

                    // Replace <C> with item sequence number
                    if (endorseStr.IndexOf("<C>") > -1)
                    {
                        // Same formula as the item's sequence number, cast to int; for example
                        // start 1000, increment 2 and ID 3 give 1006.
                        int nSeqNum = (int)(initMsg.m_seqStart + (m_nItemNum * initMsg.m_nSequenceIncrement));

                        if (initMsg.m_nZeroFillLength > 0)
                        {
                            // A zero-fill length of 8 builds format "D8", so 1006 prints as
                            // 00001006; a length of 0 or less uses the plain number.
                            string format = "D" + initMsg.m_nZeroFillLength.ToString();

                            endorseStr = endorseStr.Replace("<C>", nSeqNum.ToString(format));
                        }
                        else
                        {
                            endorseStr = endorseStr.Replace("<C>", nSeqNum.ToString());
                        }
                    }

                    //##########################################################
                    // Send custom endorsement line back to SORT LIB
                    nRetVal = SmartSourceAPI.setDPpEndRearLine4(m_dph, endorseStr);
                    if (nRetVal != 0)
                    {
                        HandlePendingError(-205, "Error at setDPpEndRearLine4: result=" + nRetVal.ToString());
                        return false;
                    }

                    // Set logo to none
                    nRetVal = SmartSourceAPI.setDPpEndRearLogoNumber(m_dph, 0);
                    // Each setter failure is reported as -205, so the message built here, with the
                    // driver's result in it, is what gets sent.
                    if (nRetVal != 0)
                    {
                        HandlePendingError(-205, "Error at setDPpEndRearLogoNumber: result=" + nRetVal.ToString());
                        return false;
                    }

                    // Set back print options
                    nRetVal = SmartSourceAPI.setDPpEndRearOptions(m_dph, 1);
                    if (nRetVal != 0)
                    {
                        HandlePendingError(-205, "Error at setDPpEndRearOptions: result=" + nRetVal.ToString());
                        return false;
                    }

                    // Set print position to initMsg.m_endorseOffset.
                    nRetVal = SmartSourceAPI.setDPpEndRearPosition(m_dph, (int)initMsg.m_endorseOffset);
                    if (nRetVal != 0)
                    {
                        HandlePendingError(-205, "Error at setDPpEndRearPosition: result=" + nRetVal.ToString());
                        return false;
                    }

                    return true;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                HandlePendingError(-205, "Failed to set endorsement text: " + e.Message);

                return false;
            }
        }

        /// <summary>
        /// Sends one ErrorEvent and, while feeding, tries to clear the track. The message sent is
        /// the caller's text only for codes -200 to -206; every other code gets the fixed text
        /// ConvertErrorCode writes into errorString.
        /// </summary>
        private void HandlePendingError(int nErr, string strErr)
        {
            // ConvertErrorCode runs as an argument before errorString is read, so its rewrite of
            // errorString is the text that is sent; for example code 6 sends "Paper Jam or
            // Missort".
            this.errorString = strErr;
            WscEvents.ErrorEvent(this, (int)ConvertErrorCode(nErr), errorString);
            this.errorString = "";

            // SORT LIB exception handling - clear out track errors
            if (isFeeding)
            {
                // DPClearTrack is tried up to three times while it returns a negative value, and
                // exceptions from it are ignored.
                try
                {
                    // Clear out jam
                    int nRetVal = -1;
                    int nLoops = 0;
                    while (nRetVal < 0 && nLoops < 3)
                    {
                        nRetVal = SmartSourceAPI.DPClearTrack(m_dph);
                        nLoops++;
                    }
                    nLoops = 0;
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Codes -200 to -206 are this page's own general categories and leave errorString as it
        /// is. The listed driver codes map to device categories and overwrite errorString, and any
        /// other code becomes ET_NULL with "Unknown Error.".
        /// </summary>
        private WSErrorTypes ConvertErrorCode(int nErr)
        {
            WSErrorTypes wsErr = WSErrorTypes.ET_NULL;
            switch (nErr)
            {
                case -200:
                    wsErr = WSErrorTypes.ET_GEN_INITIALIZE;
                    break;
                case -201:
                    wsErr = WSErrorTypes.ET_GEN_GET_SCAN_INFO;
                    break;
                case -202:
                    wsErr = WSErrorTypes.ET_GEN_START_FEED;
                    break;
                case -203:
                    wsErr = WSErrorTypes.ET_GEN_STOP_FEED;
                    break;
                case -204:
                    wsErr = WSErrorTypes.ET_GEN_SHUTDOWN;
                    break;
                case -205:
                    wsErr = WSErrorTypes.ET_GEN_ENDORSE;
                    break;
                case -206:
                    wsErr = WSErrorTypes.ET_GEN_FEEDING;
                    break;
                case 1:
                    wsErr = WSErrorTypes.ET_EP_TRACK_ERROR;
                    errorString = "Track Error";
                    break;
                case 3:
                    wsErr = WSErrorTypes.ET_EP_START_UP;
                    errorString = "Start Up / Power On Confidence Error / Track Power Up Error";
                    break;
                case 5:
                    wsErr = WSErrorTypes.ET_EP_GENERAL;
                    errorString = "General Error";
                    break;
                case 6:
                    wsErr = WSErrorTypes.ET_EP_PAPER_JAM;
                    errorString = "Paper Jam or Missort";
                    break;
                case 10:
                    wsErr = WSErrorTypes.ET_EP_POCKET_FULL;
                    errorString = "Pocket Full";
                    break;
                default: // Unknown
                    wsErr = WSErrorTypes.ET_NULL;
                    errorString = "Unknown Error.";
                    break;
            }

            return wsErr;
        }
        #endregion

        #region UI Elements
        /// <summary>
        /// Only hooks form closing, so the native handle is released when the page closes.
        /// </summary>
        private void InitializeComponent()
        {
            this.FormClosing += new FormClosingEventHandler(BurroughsSorterPage_FormClosing);
        }
        #endregion
    }
}
