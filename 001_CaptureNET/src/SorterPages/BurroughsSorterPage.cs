/*
 * Drives a scanner through BurroughsAPI native calls and turns its asynchronous callbacks into
 * WscEvents results. Initialize opens the handle, registers this page's callback methods and
 * powers up; PoweredUpEvent, ConnectedEvent and ReadyToProcessEvent then finish setup. StartScan,
 * StopScan and Shutdown also start native steps whose completion is reported from later callbacks.
 * The flags isInitializing, isFeeding, isShuttingDown and sdWhileFeeding are the shared state that
 * tells each callback which operation it is closing. During a feed, DocReadCompleteEvent records
 * each item's sequence number and code line, and DocImageCompleteEvent attaches the item's images
 * and sends it on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using CaptureNET.SorterParams;


namespace CaptureNET.SorterPages
{
    internal partial class BurroughsSorterPage : BaseSorterPage
    {

        // Strings
        public string statusString { get; set; }
        public string makeString { get; set; }
        public string modelString { get; set; }
        public string snString { get; set; }
        public string apiVerString { get; set; }
        public string releaseString { get; set; }
        public string osVerString { get; set; }
        /// <summary>
        /// _previousItemNum and _sequenceResetHolder carry the sequence offset used when the
        /// scanner's document id drops back to a lower value. StartScan does not reset them, so the
        /// offset carries across feeds on the same page.
        /// </summary>
        private int _previousItemNum = 0;
        private int _sequenceResetHolder;
        /// <summary>
        /// errorString holds text between a failure and its report. HandlePendingError sets and
        /// clears it, ConvertErrorCode may overwrite it, and ReadyToProcessEvent leaves it for
        /// PoweredDownEvent to read.
        /// </summary>
        private String errorString;
        /// <summary>
        /// initMsg is stored by Initialize and read later by SetConfigDir, SetEndorsementText and
        /// the feed callbacks, so they all rely on Initialize having run first.
        /// </summary>
        private InitReqMessage initMsg;

        private Boolean isInitializing;     // Handles flow of initialization process
        private Boolean isFeeding;          // Handles flow of feeding process
        private Boolean isShuttingDown;     // Handles flow of shutdown process
        private Boolean sdWhileFeeding;        // Handles flow of shutdown process


        private BurroughsAPI.DocProcHandle m_dph;            // Needed for scanner access
        private BurroughsAPI.DPcbs m_dpcbs;                   // Needed for callbacks

        private int endorseCount;               //track sequence per item

        /// <summary>
        /// Items that have been read but not yet sent wait here. DocReadCompleteEvent adds one
        /// entry per document, and DocImageCompleteEvent removes it once both black-and-white
        /// images are attached. StartScan replaces the list with a new empty one.
        /// </summary>
        private List<ScanItemReadyEventArgs> itemArgsList;      // List of args to use when sending ItemReady event.


        /// <summary>
        /// SetConfigDir fills these five paths during Initialize. The two directories go to
        /// DPOpenHandleEx, and the three ini paths are applied in PoweredUpEvent.
        /// </summary>
        private String trkBaseWrite;            // Need to set TrkBaseWrite directly.
        private String trkBaseConfig;           // Need to set TrkBaseConfig directly.
        private String readerIniFileName;              // File location of reader.ini.
        private String endorseIniFileName;              // File location of endorse.ini (sets endorser font in TB GUI).
        private String imageIniFileName;                // File location of image.ini (sets contrast and image quality).

        /// <summary>
        /// The scanner-info strings start as N/A, so GetScanInfo returns placeholders until
        /// ConnectedEvent fills them.
        /// </summary>
        public BurroughsSorterPage()
        {
            InitializeComponent();
            Text = "SmartSource Sorter Page";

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

        /// <summary>
        /// Starts initialization but does not finish it. On success it returns right after
        /// DPPowerUp, and the success InitEvent comes later from ReadyToProcessEvent at the end of
        /// the callback chain. Every failure found here raises InitEvent(false) at once and clears
        /// isInitializing.
        /// </summary>
        public override void Initialize(InitReqMessage msg)
        {
            try
            {

                WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing SmartSource API.");

                isInitializing = true;

                // initMsg must be stored before SetConfigDir runs, because that method reads it
                // and may append a backslash to its m_configFilesDir.
                initMsg = msg;
                // SetConfigDir must run before InitializeParameters, because DPOpenHandleEx takes
                // trkBaseWrite and trkBaseConfig.
                SetConfigDir();
                
                int rs = 0;

                // InitializeParameters returns 0 on success. On failure it returns a negative
                // handle value or the DPSetCallBacks result, or -1 on an exception, and it has
                // already reported its own error through HandlePendingError.
                rs = InitializeParameters();

                if (rs != 0)
                {
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Error at InitializeParameters().");
                    return;
                }

                ///////////////////////////////
                // Power Up and wait for callback
                ///////////////////////////////
                rs = BurroughsAPI.DPPowerUp(m_dph);
                // A nonzero DPPowerUp result is reported here. With zero, initialization continues
                // in PoweredUpEvent once the scanner calls back.
                if (rs != 0)
                {
                    HandlePendingError(rs, "There was an error initializing the scanner.");
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "There was an error initializing the scanner.");
                }
            }
            catch (Exception e)
            {
                // -200 maps to ET_GEN_INITIALIZE in ConvertErrorCode, and the callback-stage init
                // failures use the same code.
                HandlePendingError(-200, "Exception at Initialize(): " + e.Message);
                isInitializing = false;
                WscEvents.InitEvent(this, false, "Exception at Initialize(): " + e.Message);
            }
        }

        /// <summary>
        /// Reports whatever ConnectedEvent stored and reads nothing from the scanner itself; before
        /// that callback runs, each field is still N/A.
        /// </summary>
        public override void GetScanInfo()
        {
            try
            {
                WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.", makeString, modelString, snString, apiVerString, releaseString, osVerString);
            }
            catch (Exception e)
            {
                HandlePendingError(-201, "Failed to retrieve scanner info: " + e.Message);
                WscEvents.ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + e.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        /// <summary>
        /// Creates a fresh pending-item list, queues the endorsement for item 1, raises the success
        /// StartScanEvent and then calls DPFlowStart. Documents then arrive through
        /// DocReadCompleteEvent and DocImageCompleteEvent.
        /// </summary>
        public override void StartScan()
        {
            try
            {
                itemArgsList = new List<ScanItemReadyEventArgs>();


                // Endorsements are queued one item ahead: this call covers the first document, and
                // each DocReadCompleteEvent queues the text for its item number + 1. A false
                // result here does not stop the feed from starting.
                SetEndorsementText(1);

                // isFeeding must be true before DPFlowStart, because the document callbacks only
                // record items while it is set.
                isFeeding = true;
                             
                // Success is reported before the flow starts. A nonzero DPFlowStart result below
                // therefore reaches the client only as an ErrorEvent, not as a failed
                // StartScanEvent.
                WscEvents.StartScanEvent(this, true, "Start Scan routine complete.  Feed starting...");
                
                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Starting feed.");
                int rs = BurroughsAPI.DPFlowStart(m_dph, 0);
                if (rs != 0)
                {
                    // isFeeding is cleared before HandlePendingError, so no DPClearTrack retry
                    // runs for this error.
                    isFeeding = false;
                    HandlePendingError(rs, "Error at DPFlowStart: result=" + rs.ToString());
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
        /// While feeding, only DPFlowStop is called here, and FlowStoppedEvent raises the
        /// StopScanEvent later. When not feeding, completion is reported at once.
        /// </summary>
        public override void StopScan()
        {
            try
            {
                if (isFeeding)
                {
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while feeding. Calling DPFlowStop().");
                    BurroughsAPI.DPFlowStop(m_dph);
                }
                else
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
        /// A shutdown during a feed takes two passes. The first pass sets sdWhileFeeding and stops
        /// the flow; FlowStoppedEvent then clears the flags and calls Shutdown again, and that
        /// second pass takes the idle branch. There DPGoIdle leads to IdleEvent, DPPowerDown and
        /// PoweredDownEvent, which raises the success ShutdownEvent.
        /// </summary>
        public override void Shutdown()
        {
            try
            {
                if (isFeeding)
                {                                                                   //if being shutdown while calling stopscan
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Detected shutdown call during feeding.  Stopping feed before returning to shutdown procedure.");
                    sdWhileFeeding = true;
                    StopScan();
                }
                else
                {                                                                   //if being shutdown while NOT calling stopscan
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Received shutdown call.  Calling DPGoIdle().");
                    // isShuttingDown is set before DPGoIdle so that ExceptionCompleteEvent can
                    // report a failed shutdown if the scanner raises an exception on the way down.
                    isShuttingDown = true;
                    int result = BurroughsAPI.DPGoIdle(m_dph);
                    if (result != 0)
                    {
                        HandlePendingError(result, "Error at DPGoIdle: result=" + result.ToString());
                        WscEvents.ShutdownEvent(this, false, "Error at DPGoIdle: result=" + result.ToString());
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

        /// <summary>
        /// Closes the scanner handle when the form closes, but only when m_dph has a nonzero Size.
        /// An exception is only logged, so the form still closes.
        /// </summary>
        private void BurroughsSorterPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (m_dph.Size != 0)
                {
                    BurroughsAPI.DPCloseHandle(m_dph);
                }
            }
            catch (Exception ex)
            {
                WscEvents.WriteLog(this, LogCategory.Error, "Exception at Form Closing Event: " + ex.Message);
            }
        }


        //Callback methods below

        //*******************************************************
        // Function: PoweredUpEvent (Callback method)
        // Parameters:  [in]  None
        // Returns:     None
        // Description: This is the callback for PoweredUp (initialize)
        //*******************************************************
        public void PoweredUpEvent()
        {
            // Applies the three ini paths chosen by SetConfigDir and then the options value, in
            // this fixed order. The first nonzero result ends initialization with InitEvent(false)
            // and skips DPGoReadyToProcess; when all succeed, DPGoReadyToProcess leads on to
            // ReadyToProcessEvent.
            try
            {
                int result = 0;

                result = BurroughsAPI.setDPiRdrFontLoadPath(m_dph, readerIniFileName);
                if (result != 0)
                {
                    HandlePendingError(result, "Initialization Error: Could not set reader.ini path.");
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Initialization Error: Could not set reader.ini path.");
                    return;
                }

                result = BurroughsAPI.setDPiEndFontSetup(m_dph, endorseIniFileName);
                if (result != 0)
                {
                    HandlePendingError(result, "Initialization Error: Could not set endorse.ini path.");
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Initialization Error: Could not set endorse.ini path.");
                    return;
                }

                result = BurroughsAPI.setDPiImgCarSetupFilePath(m_dph, imageIniFileName);
                if (result != 0)
                {
                    HandlePendingError(result, "Initialization Error: Could not set image.ini path.");
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Initialization Error: Could not set image.ini path.");
                    return;
                }

                result = BurroughsAPI.setDPiOptions(m_dph, 4);
                if (result != 0)
                {
                    HandlePendingError(result, "Initialization Error: setDPiOptions() failed." );
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Initialization Error: setDPiOptions() failed.");
                    return;
                }

                result = BurroughsAPI.DPGoReadyToProcess(m_dph);
                
                if (result != 0)
                {
                    HandlePendingError(result, "DPGoReadyToProcess Error: result=" + result.ToString());
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "DPGoReadyToProcess Error: result=" + result.ToString());
                }
            }
            catch (Exception ex)
            {
                // On an exception the scanner is powered down before the failure is reported.
                BurroughsAPI.DPPowerDown(m_dph);
                HandlePendingError(-200, "PoweredUpEvent Callback Error: " + ex.Message);
                isInitializing = false;
                WscEvents.InitEvent(this, false, "PoweredUpEvent Callback Error: " + ex.Message);
            }
        }

        //*******************************************************
        // Function: ConnectedEvent (Callback method)
        // Parameters:  [in]  None
        // Returns:     None
        // Description: This is the callback for Connected
        //*******************************************************
        public void ConnectedEvent()
        {
            // Fills the strings GetScanInfo returns. Make and model are fixed text, and API
            // version and release stay N/A; only the serial number comes from the scanner, read
            // into a 1024-character buffer.
            try
            {
                makeString = "Burroughs";
                modelString = "SmartSource";

                //Get serial number
                StringBuilder sb = new StringBuilder(1024);
                BurroughsAPI.getDPtSerialNumber0(m_dph, sb, 1024);
                snString = sb.ToString();

                //Get version
                apiVerString = "N/A";

                //Get release number
                releaseString = "N/A";

                //Get OS version
                osVerString = Environment.OSVersion.ToString();                
            }
            catch (Exception ex)
            {
                // A failure while reading connection details powers the scanner down and ends
                // initialization with InitEvent(false).
                BurroughsAPI.DPPowerDown(m_dph);
                HandlePendingError(-200, "ConnectedEvent Callback Error: " + ex.Message);
                isInitializing = false;
                WscEvents.InitEvent(this, false, "ConnectedEvent Callback Error: " + ex.Message);
            }

        }

        //*******************************************************
        // Function: ReadyToProcessEvent (Callback method)
        // Parameters:  [in]  None
        // Returns:     None
        // Description: This is the callback for ReadyToProcess
        //*******************************************************
        public void ReadyToProcessEvent()
        {
            // This is the final step of a successful initialization. Clearing isInitializing here
            // makes a later PoweredDownEvent report a shutdown rather than an init failure.
            try
            {
                isInitializing = false;
                WscEvents.InitEvent(this, true, "Burroughs API initialized successfully.");
            }
            catch (Exception e)
            {
                // Kept for PoweredDownEvent, which includes it in the init failure report since
                // isInitializing is set again. DPGoIdle leads there through IdleEvent.
                errorString = e.Message;
                isInitializing = true;
                BurroughsAPI.DPGoIdle(m_dph);
            }
        }

        //*******************************************************
        // Function: FlowStoppedEvent (Callback method)
        // Parameters:  [in]  None
        // Returns:     None
        // Description: This is the callback for FlowStopped
        //*******************************************************
        public void FlowStoppedEvent()
        {
            // A stop requested by Shutdown resumes the shutdown instead of raising StopScanEvent.
            // Both flags are cleared first so the re-entered Shutdown takes its DPGoIdle branch.
            if (sdWhileFeeding)
            {
                isFeeding = false;
                sdWhileFeeding = false;
                Shutdown();
            }
            else
            {
                // When isFeeding is already false, as after a feed error in a document callback,
                // the flow stop raises nothing.
                if (isFeeding)
                {
                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                    isFeeding = false;
                }
            }
        }

        //*******************************************************
        // Function: IdleEvent (Callback method)
        // Parameters:  [in]  None
        // Returns:     None
        // Description: This is the callback for Idle
        //*******************************************************
        public void IdleEvent()
        {
            // This page always goes straight from idle to DPPowerDown, whose callback is
            // PoweredDownEvent.
            BurroughsAPI.DPPowerDown(m_dph);
        }

        //*******************************************************
        // Function: PoweredDownEvent (Callback method)
        // Parameters:  [in]  None
        // Returns:     None
        // Description: This is the callback for PoweredDown
        //*******************************************************
        public void PoweredDownEvent()
        {
            // If isInitializing is still true, the power-down ended an initialization rather than
            // a shutdown. The report always names ReadyToProcessEvent, followed by whatever text
            // errorString holds.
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
        
        //*******************************************************
        // Function: DocReadCompleteEvent (Callback method)
        // Parameters:  [in]  None
        // Returns:     None
        // Description: This is the callback for DocReadComplete
        //*******************************************************
        public void DocReadCompleteEvent()
        {
            // For each document read during a feed, builds the item record with its sequence
            // number and cleaned code line and queues it for DocImageCompleteEvent. It then queues
            // the next endorsement and accepts the document into pocket 1 so the scanner
            // continues.
            try
            {
                if (isFeeding)
                {

                    ScanItemReadyEventArgs itemArg = new ScanItemReadyEventArgs();
                    // The scanner's document id serves as the item number, and
                    // DocImageCompleteEvent matches images to items by this same id.
                    itemArg.m_nItemNum = BurroughsAPI.getDPrRdrDocId(m_dph);
                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Detected new item. [ID=" + itemArg.m_nItemNum + "]");
                    //This is to handle the item number rollover
                    if (_previousItemNum > itemArg.m_nItemNum)
                    {
                        // A document id lower than the previous one is treated as a rollover, and
                        // the span already used (previous id × increment) is added to the running
                        // offset. Example: increment 1, previous id 5, new id 2: the offset grows
                        // by 5 and the sequence becomes m_seqStart + 5 + 2.
                        _sequenceResetHolder += _previousItemNum * (int)initMsg.m_nSequenceIncrement;
                    }
                    // Example without rollover: m_seqStart 1000, increment 10, id 3 and offset 0
                    // give 1000 + 30 = 1030.
                    itemArg.m_nSequenceNum = initMsg.m_seqStart + (_sequenceResetHolder + itemArg.m_nItemNum * initMsg.m_nSequenceIncrement);
                    _previousItemNum = (int)itemArg.m_nItemNum;
                    StringBuilder sb = new StringBuilder(256);
                    // The code line is read into a 256-character buffer. The loop below edits that
                    // same StringBuilder in place, using temp1 as an unchanged copy so the indexes
                    // line up.
                    BurroughsAPI.getDPrRdr1CodeLine(m_dph, sb, 256);

                    //	Re-map new (non-parseable) characters into existing ones.
                    //	This is needed to allow SmartSource configuration
                    //	files in UTF-16 to be read.
                    //	U+2014 em-dash -> ':' used when needing to put it in reader/endorser fonts.
                    //	U+2013 en-dash -> ';' ditto.
                    //	U+02dc small tilde -> '<' ditto.
                    //	U+2122 trade mark sign -> '=' ditto.
                    string temp1 = sb.ToString();
                    var temp2 = 0;
                    foreach (var c in temp1)
                    {
                        // Only these four code points are rewritten, one character for one, so the
                        // string keeps its length and temp2 stays aligned with sb.
                        if (c == 0x2014)
                        {
                            sb[temp2] = ':';
                        }
                        else if (c == 0x2013)
                        {
                            sb[temp2] = ';';
                        }
                        else if (c == 0x2DC)
                        {
                            sb[temp2] = '<';
                        }
                        else if (c == 0x2122)
                        {
                            sb[temp2] = '=';
                        }
                        ++temp2;
                    }
                    // TrimEnd drops trailing blanks from the fixed-size read, and the four
                    // replacements then turn the mapped punctuation into letters and a dash.
                    // Example: an em-dash becomes ':' in the loop and then 'd' here, and a trade
                    // mark sign ends as '-'. A ':' read directly from the scanner is converted the
                    // same way.
                    var sMicrLine = sb.ToString();
                    sMicrLine = sMicrLine.TrimEnd();
                    sMicrLine = sMicrLine.Replace(':', 'd');
                    sMicrLine = sMicrLine.Replace('<', 'c');
                    sMicrLine = sMicrLine.Replace(';', 'b');
                    sMicrLine = sMicrLine.Replace('=', '-');
                    itemArg.m_strMicrLine = sMicrLine;

                    // The item waits in itemArgsList until its images arrive in
                    // DocImageCompleteEvent.
                    itemArgsList.Add(itemArg);

                    // Queues the endorsement for the next document, one item ahead of this one.
                    SetEndorsementText(itemArg.m_nItemNum + 1);
                    // The accept, pocket-selection and process calls release this document. The
                    // same three calls run in the non-feeding branch and in the error path below.
                    BurroughsAPI.DPDocAccept(m_dph);
                    BurroughsAPI.setDPpStkPocket(m_dph, 1);
                    BurroughsAPI.DPDocProcess(m_dph);

                }
                else
                {

                    //***********
                    //It is not possible to set DP_OPTION_DOCACCEPTONREPLY option to 0, so this is necessary.  This will run
                    //every time the scanner processes an item while not in feed, which will add about 1/10th of a second but
                    //only occurs during calibration.
                    //***********
                    BurroughsAPI.DPDocAccept(m_dph);
                    BurroughsAPI.setDPpStkPocket(m_dph, 1);
                    BurroughsAPI.DPDocProcess(m_dph);

                }
            }
            catch (Exception e)
            {
                // On an error the feed is stopped and the current document is still accepted and
                // processed. isFeeding is cleared first, so FlowStoppedEvent raises no
                // StopScanEvent and HandlePendingError runs no track clear.
                isFeeding = false;
                BurroughsAPI.DPFlowStop(m_dph);
                BurroughsAPI.DPDocAccept(m_dph);
                BurroughsAPI.setDPpStkPocket(m_dph, 1);
                BurroughsAPI.DPDocProcess(m_dph);

                HandlePendingError(-206, "Exception at DocReadCompleteEvent(): " + e.Message);
            }
        }

        //*******************************************************
        // Function: DocImageCompleteEvent (Callback method)
        // Parameters:  [in]  None
        // Returns:     None
        // Description: This is the callback for DocImageComplete
        //*******************************************************
        public void DocImageCompleteEvent()
        {
            // Attaches one document's images to its waiting item and raises OnScanItemReady once
            // the item has both black-and-white sides. Pointers and sizes are read up front from
            // the scanner and copied into managed arrays with Marshal.Copy.
            try
            {
                if (isFeeding)
                {

                    long sentToClientItemNum = -1;

                    int imgDocId = BurroughsAPI.getDPimgDocId(m_dph);
                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Setting images. [ID=" + imgDocId + "]");
                    IntPtr ptrF = (IntPtr)BurroughsAPI.getDPimg1FrontPtr(m_dph);
                    IntPtr ptrR = (IntPtr)BurroughsAPI.getDPimg1RearPtr(m_dph);
                    int iSizeF = BurroughsAPI.getDPimg1FrontSize(m_dph);
                    int iSizeR = BurroughsAPI.getDPimg1RearSize(m_dph);
                    IntPtr ptrGF = (IntPtr)BurroughsAPI.getDPimg2FrontPtr(m_dph);
                    IntPtr ptrGR = (IntPtr)BurroughsAPI.getDPimg2RearPtr(m_dph);
                    int iSizeGF = BurroughsAPI.getDPimg2FrontSize(m_dph);
                    int iSizeGR = BurroughsAPI.getDPimg2RearSize(m_dph);

                    // Matching is by document id. Every entry with this id is filled and sent, but
                    // only the first such entry is removed below.
                    foreach (ScanItemReadyEventArgs args in itemArgsList)
                    {
                        if (imgDocId == args.m_nItemNum)
                        {
                            if (ptrF != IntPtr.Zero)
                            {
                                // Each array is two bytes longer than the image, so its last two
                                // bytes stay zero.
                                args.m_pBWFrontImgBuf = new byte[iSizeF + 2];
                                Marshal.Copy(ptrF, args.m_pBWFrontImgBuf, 0, iSizeF);
                                // Gray images are copied only when m_bUseGrayscale is set, and
                                // only for a side whose black-and-white pointer is non-zero.
                                // Otherwise that gray buffer is set to null.
                                if (initMsg.m_bUseGrayscale)
                                {
                                    args.m_pGrayFrontImgBuf = new byte[iSizeGF + 2];
                                    Marshal.Copy(ptrGF, args.m_pGrayFrontImgBuf, 0, iSizeGF);
                                }
                                else
                                {
                                    args.m_pGrayFrontImgBuf = null;
                                }
                            }
                            if (ptrR != IntPtr.Zero)
                            {
                                args.m_pBWBackImgBuf = new byte[iSizeR + 2];
                                Marshal.Copy(ptrR, args.m_pBWBackImgBuf, 0, iSizeR);
                                if (initMsg.m_bUseGrayscale)
                                {
                                    args.m_pGrayBackImgBuf = new byte[iSizeGR + 2];
                                    Marshal.Copy(ptrGR, args.m_pGrayBackImgBuf, 0, iSizeGR);
                                }
                                else
                                {
                                    args.m_pGrayBackImgBuf = null;
                                }
                            }
                            // An item is sent only when both black-and-white buffers exist; an
                            // item with one side missing stays in itemArgsList.
                            if (args.m_pBWFrontImgBuf != null && args.m_pBWBackImgBuf != null)
                            {
                                sentToClientItemNum = args.m_nItemNum;
                                WscEvents.OnScanItemReady(this, args);
                            }
                        }
                    }

                    // Removal runs after the first loop because removing from a List inside its
                    // foreach would throw on the next step. The break right after Remove avoids
                    // that for the same reason.
                    if (sentToClientItemNum > -1)
                    {
                        foreach (ScanItemReadyEventArgs args in itemArgsList)
                        {
                            if (args.m_nItemNum == sentToClientItemNum)
                            {
                                itemArgsList.Remove(args);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An error stops the feed without a StopScanEvent. isFeeding is cleared before
                // DPFlowStop and HandlePendingError, so neither a stop report nor a track clear
                // follows.
                isFeeding = false;
                BurroughsAPI.DPFlowStop(m_dph);
                HandlePendingError(-206, "Exception at DocImageCompleteEvent(): " + e.Message);
            }
        }

        //*******************************************************
        // Function: DocCompleteEvent (Callback method)
        // Parameters:  [in]  None
        // Returns:     None
        // Description: This is the callback for DocComplete
        //*******************************************************
        public void DocCompleteEvent()
        {
            //NOT USED IN SMARTSOURCE
        }

        #region Unused Callbacks

        /// <summary>
        /// Clears every in-progress flag without raising any result event, so a pending Initialize,
        /// StartScan or Shutdown gets no completion report from here.
        /// </summary>
        public void StateExceptionEvent()
        {
            if (isInitializing) isInitializing = false;
            if (isShuttingDown) isShuttingDown = false;
            if (isFeeding) isFeeding = false;
        }

        /// <summary>
        /// The scanner's exception type goes through HandlePendingError. Codes 1, 3, 5, 6 and 10
        /// get named error types and messages, and any other value becomes ET_NULL with Unknown
        /// Error.
        /// </summary>
        public void ExceptionInProgressEvent()
        {
            int error = BurroughsAPI.getDPepExceptionType(m_dph);
            HandlePendingError((int)error, "Burroughs: Exception In Progress");
        }

        /// <summary>
        /// Ends whichever operation was in progress with a failure: a failed InitEvent, a flow
        /// stop, or a failed ShutdownEvent.
        /// </summary>
        public void ExceptionCompleteEvent()
        {
            if (isInitializing)
            {
                WscEvents.InitEvent(this, false, "Burroughs API failed to initialize.");
                isInitializing = false;
            }
            // A shutdown or stop asked for during the feed stays pending, so the following
            // FlowStoppedEvent resumes the shutdown or sends the StopScanEvent; otherwise it is silent.
            if (isFeeding)
            {
                isFeeding = WscEvents.isStoppingBool;
                BurroughsAPI.DPFlowStop(m_dph);
            }
            if (isShuttingDown)
            {
                WscEvents.ShutdownEvent(this, false, "Shutdown could not complete complete.");
                isShuttingDown = false;
            }
        }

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
            // Not utilized.
        }

        public void PoweringUpEvent()
        {
            // Not utilized.
        }

        public void ReadyingEvent()
        {
            // Not utilized.
        }

        public void WarningEvent()
        {
            // Not utilized.
        }
        #endregion

        #region Private Methods
        // Event and utlilization methods
        private void SetConfigDir()
        {

            // Unsure if config files directories in initMsg is set correctly.
            // Added as a double check.
            if (initMsg.m_configFilesDir.Trim().Length > 0 &&
                initMsg.m_configFilesDir[initMsg.m_configFilesDir.Length - 1] != '\\')
            {
                // A trailing backslash is added so folder names can be appended directly. Example:
                // D:\cfg becomes D:\cfg\, and the config folder checked below is
                // D:\cfg\PVA_Config.
                initMsg.m_configFilesDir += "\\";
            }

            //Check for customer specified configuration and folders as well as a reasonable default
            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting config files directories: " + initMsg.m_configFilesDir);

            // Each directory prefers the BurroughsSorterParams path, then the message's folder,
            // then the application folder. Only existence is checked, not contents.
            if (Directory.Exists(BurroughsSorterParams.trkBaseWrite))
            {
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

            if (Directory.Exists(BurroughsSorterParams.trkBaseConfig))
            {
                trkBaseConfig = BurroughsSorterParams.trkBaseConfig;
            }
            else if (initMsg.m_configFilesDir.Trim().Length > 0 &&
                     Directory.Exists(initMsg.m_configFilesDir + "PVA_Config"))
            {
                trkBaseConfig = initMsg.m_configFilesDir + "PVA_Config";
            }
            else
            {
                // Without a separate config folder, configuration is read from the same directory
                // as trkBaseWrite.
                trkBaseConfig = trkBaseWrite;
            }
            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting TrkBaseConfig directory: " + trkBaseConfig);


            // The ini files fall back to the application folder without checking that the fallback
            // file exists; the setter calls in PoweredUpEvent report any path the API rejects.
            if (File.Exists(BurroughsSorterParams.readerIniPath))
            {
                readerIniFileName = BurroughsSorterParams.readerIniPath;
            }
            else
            {
                readerIniFileName = Application.StartupPath + "\\reader.ini";
            }
            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting ReaderINI directory: " + readerIniFileName);

            if (File.Exists(BurroughsSorterParams.endorseIniPath))
            {
                endorseIniFileName = BurroughsSorterParams.endorseIniPath;
            }
            else
            {
                endorseIniFileName = Application.StartupPath + "\\endorse.ini";
            }
            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting EndorseINI directory: " + endorseIniFileName);


            if (File.Exists(BurroughsSorterParams.imageIniPath))
            {
                imageIniFileName = BurroughsSorterParams.imageIniPath;
            }
            else
            {
                imageIniFileName = Application.StartupPath + "\\image.ini";
            }
            WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting ImageINI directory: " + imageIniFileName);
        }

        /// <summary>
        /// Opens the scanner handle once and registers every callback method of this page with
        /// DPSetCallBacks. It returns 0 on success, and any failure is reported through
        /// HandlePendingError before returning.
        /// </summary>
        private int InitializeParameters()
        {
            try
            {
                int rs = 0;

                // The handle is opened only while m_dph is null, so a later Initialize reuses the
                // open handle and only re-registers the callbacks.
                if (m_dph == null)
                {
                    WscEvents.WriteLog(this, LogCategory.InitSequence, "Config directories set.  Opening handle.");
                    IntPtr dph = BurroughsAPI.DPOpenHandleEx(7, trkBaseWrite, trkBaseConfig, 0);

                    // A negative pointer value is treated as an error code and returned. It is
                    // reported with an empty message, which ConvertErrorCode replaces with Unknown
                    // Error unless the value is one of the listed codes.
                    if ((int)dph < 0)
                    {
                        HandlePendingError((int)dph, "");
                        return (int)dph;
                    }

                    // The native handle structure is copied into m_dph, which every later API call
                    // takes.
                    m_dph = (BurroughsAPI.DocProcHandle)Marshal.PtrToStructure(dph, typeof(BurroughsAPI.DocProcHandle));
                }

                WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing parameters.");

                // m_dpcbs is kept in a field so the delegates passed to native code stay
                // referenced by this page. Its size field is set from the marshaled struct size.
                m_dpcbs = new BurroughsAPI.DPcbs();
                m_dpcbs.size = Marshal.SizeOf(typeof(BurroughsAPI.DPcbs));
                m_dpcbs.connectedCB = new BurroughsAPI.ConnectedEventDel(this.ConnectedEvent);
                m_dpcbs.disconnectedCB = new BurroughsAPI.DisconnectedEventDel(this.DisconnectedEvent);
                m_dpcbs.docCompleteCB = new BurroughsAPI.DocCompleteEventDel(this.DocCompleteEvent);
                m_dpcbs.docImageCompleteCB = new BurroughsAPI.DocImageCompleteEventDel(this.DocImageCompleteEvent);
                m_dpcbs.docImageSnippetCompleteCB = new BurroughsAPI.DocImageSnippetCompleteEventDel(this.DocImageSnippetCompleteEvent);
                m_dpcbs.docReadCompleteCB = new BurroughsAPI.DocReadCompleteEventDel(this.DocReadCompleteEvent);
                m_dpcbs.exceptionCompleteCB = new BurroughsAPI.ExceptionCompleteEventDel(this.ExceptionCompleteEvent);
                m_dpcbs.exceptionInProgressCB = new BurroughsAPI.ExceptionInProgressEventDel(this.ExceptionInProgressEvent);
                m_dpcbs.flowStoppedCB = new BurroughsAPI.FlowStoppedEventDel(this.FlowStoppedEvent);
                m_dpcbs.hopperEmptyCB = new BurroughsAPI.HopperEmptyEventDel(this.HopperEmptyEvent);
                m_dpcbs.idleCB = new BurroughsAPI.IdleEventDel(this.IdleEvent);
                m_dpcbs.machineDeadCB = new BurroughsAPI.MachineDeadEventDel(this.MachineDeadEvent);
                m_dpcbs.poweredDownCB = new BurroughsAPI.PoweredDownEventDel(this.PoweredDownEvent);
                m_dpcbs.poweredUpCB = new BurroughsAPI.PoweredUpEventDel(this.PoweredUpEvent);
                m_dpcbs.poweringUpCB = new BurroughsAPI.PoweringUpEventDel(this.PoweringUpEvent);
                m_dpcbs.readyingCB = new BurroughsAPI.ReadyingEventDel(this.ReadyingEvent);
                m_dpcbs.readyToProcessCB = new BurroughsAPI.ReadyToProcessEventDel(this.ReadyToProcessEvent);
                m_dpcbs.stateExceptionCB = new BurroughsAPI.StateExceptionEventDel(this.StateExceptionEvent);
                m_dpcbs.warningCB = new BurroughsAPI.WarningEventDel(this.WarningEvent);

                rs = BurroughsAPI.DPSetCallBacks(m_dph, ref m_dpcbs);

                if (rs != 0)
                {
                    HandlePendingError(rs, "Failed to intialize callback methods!");
                    return rs;
                }
                WscEvents.WriteLog(this, LogCategory.InitSequence, "Parameters set.");
                return rs;
            }
            catch (Exception e)
            {
                errorString = "InitializeParameters error: " + e.Message;
                HandlePendingError(-200, errorString);
                return -1;
            }
        }

        /// <summary>
        /// Queues the rear endorsement for the given item number, replacing &lt;C&gt; with that
        /// item's sequence number. Blank text sets nothing and returns true, and a failed API call
        /// is reported with -205 and returns false.
        /// </summary>
        private bool SetEndorsementText(long m_nItemNum)
        {
            try
            {
                ++endorseCount;

                string strEndorseText = initMsg.m_endorsementText;
                int rs = 0;

                WscEvents.WriteLog(this, LogCategory.General, "strEndorseText=" + strEndorseText);

                // Text that is only whitespace counts as empty, and trailing whitespace is removed
                // before the text is used.
                if (strEndorseText.Trim().Length > 0)
                {
                    strEndorseText = strEndorseText.TrimEnd();

                    // Add in the custom length for sequencce
                    if (strEndorseText.IndexOf("<C>") > -1)
                    {
                        // Example: m_seqStart 100, increment 2 and item 5 give 110. With
                        // m_nZeroFillLength 6 the format is D6, so <C> becomes 000110; with 0 it
                        // becomes 110.
                        int nSequenceNum = (int)(initMsg.m_seqStart +
                                          m_nItemNum * initMsg.m_nSequenceIncrement);
                        if (initMsg.m_nZeroFillLength > 0)
                        {
                            string strFormat = "D" + initMsg.m_nZeroFillLength.ToString();
                            strEndorseText = strEndorseText.Replace("<C>",
                                                nSequenceNum.ToString(strFormat));
                        }
                        else
                        {
                            strEndorseText = strEndorseText.Replace("<C>",
                                                nSequenceNum.ToString());
                        }
                    }

                    // The line text is set before the options call, and a failure in either ends
                    // the method with false.
                    rs = BurroughsAPI.setDPnextEndRearLine4(m_dph, strEndorseText);
                    if (rs != 0)
                    {
                        HandlePendingError(-205, "Error at setDPnextEndRearLine4: result=" + rs.ToString());
                        return false;
                    }


                    rs = BurroughsAPI.setDPnextEndRearOptions(m_dph, 1);
                    if (rs != 0)
                    {
                        HandlePendingError(-205, "Error at setDPnextEndRearOptions: result=" + rs.ToString());

                        return false;
                    }

                    return true;
                }
                return true;
            }
            catch (Exception e)
            {
                HandlePendingError(-205, "Failed to set endorsement text: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Raises ErrorEvent for the code and message. During a feed it then calls DPClearTrack up
        /// to three times until a call returns a non-negative result.
        /// </summary>
        private void HandlePendingError(int nErr, string strErr)
        {
            errorString = strErr;
            // Arguments are evaluated left to right, so ConvertErrorCode runs before errorString
            // is read. For codes 1, 3, 5, 6, 10 and any unlisted code it replaces the caller's
            // text; only -200 to -206 keep it. errorString is then cleared for the next error.
            WscEvents.ErrorEvent(this, (int)ConvertErrorCode(nErr), errorString);
            errorString = "";
            
            //	Clear track any time we encounter an error. This often
            //	allows the feeder to come back online without restoring
            //	power to the scanner - especially important when a Clear
            //	function has become unavailable due to a low-level error.
            if (isFeeding)
            {
                try
                {
                    int rs = -1;
                    int nCount = 0;
                    // Example: results -1, -1, 0 stop after three calls with the track cleared,
                    // and three negative results end the loop at the count limit. An exception
                    // from DPClearTrack is swallowed.
                    while (rs < 0 && nCount < 3)
                    {
                        rs = BurroughsAPI.DPClearTrack(m_dph);
                        nCount++;
                    }
                    nCount = 0;
                }
                catch (Exception)
                {
                    //	ignore
                }
            }
        }

        /// <summary>
        /// -200 to -206 are this page's own operation codes and keep the caller's message. The
        /// positive codes are scanner exception types and write a fixed message into errorString as
        /// a side effect.
        /// </summary>
        private WSErrorTypes ConvertErrorCode(int nErr)
        {
            WSErrorTypes type = WSErrorTypes.ET_NULL;

            switch (nErr)
            {
                case -200:
                    type = WSErrorTypes.ET_GEN_INITIALIZE;
                    break;

                case -201:
                    type = WSErrorTypes.ET_GEN_GET_SCAN_INFO;
                    break;

                case -202:
                    type = WSErrorTypes.ET_GEN_START_FEED;
                    break;

                case -203:
                    type = WSErrorTypes.ET_GEN_STOP_FEED;
                    break;

                case -204:
                    type = WSErrorTypes.ET_GEN_SHUTDOWN;
                    break;

                case -205:
                    type = WSErrorTypes.ET_GEN_ENDORSE;
                    break;

                case -206:
                    type = WSErrorTypes.ET_GEN_FEEDING;
                    break;

                case 1:
                    type = WSErrorTypes.ET_EP_TRACK_ERROR;
                    errorString = "Track Error";
                    break;

                case 3:
                    type = WSErrorTypes.ET_EP_START_UP;
                    errorString = "Start Up / Power On Confidence Error / Track Power Up Error";
                    break;

                case 5:
                    type = WSErrorTypes.ET_EP_GENERAL;
                    errorString = "General Error";
                    break;

                case 6:
                    type = WSErrorTypes.ET_EP_PAPER_JAM;
                    errorString = "Paper Jam or Missort";
                    break;

                case 10:
                    type = WSErrorTypes.ET_EP_POCKET_FULL;
                    errorString = "Pocket Full";
                    break;

                default:
                    type = WSErrorTypes.ET_NULL;
                    errorString = "Unknown Error.";
                    break;
            }
            return type;
        }
        #endregion
    }
}
