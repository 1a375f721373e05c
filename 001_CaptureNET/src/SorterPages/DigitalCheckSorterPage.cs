/*
 * Drives a check scanner through the DCCAPI wrapper as one sorter page of the capture program: it
 * configures and opens the device, runs a background feed loop that hands each scanned item to the
 * host, and closes the device on request. Initialize has to run first. It fills the configuration
 * paths and firmware name, sets the driver's string parameters, calls BUICInit, identifies the
 * model and applies per-model settings. StartScan then launches FeedLoop on its own thread.
 * StopScan and Shutdown talk to that thread only through the shared flags isFeeding,
 * stopScanCalled and sdWhileFeeding. Every failure goes through HandlePendingError, which turns a
 * numeric code into a WSErrorTypes value and a message for WscEvents.
 */
using DccApiWrapper;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using CaptureNET.SorterParams;
using System.Runtime.InteropServices;
using System.IO;

namespace CaptureNET.SorterPages
{
    /// <summary>
    /// Replies to the host go out as WscEvents calls, not as return values. The Start, Stop and
    /// Shutdown replies can come from the feed thread after the public method has already returned.
    /// </summary>
    class DigitalCheckSorterPage : BaseSorterPage
    {
        // General error codes reported by this page
        private const int E_GEN_INITIALIZE = 200;
        /// <summary>
        /// These codes start at E_GEN_INITIALIZE, declared just above. They are positive so
        /// ConvertErrorCode can tell them apart from the driver's negative result codes. A method
        /// sends one of them to HandlePendingError when it catches an exception, not when a driver
        /// call returns an error.
        /// </summary>
        private const int E_GEN_GET_SCAN_INFO = 201;
        private const int E_GEN_START_FEED = 202;
        private const int E_GEN_STOP_FEED = 203;
        private const int E_GEN_SHUTDOWN = 204;
        private const int E_GEN_ENDORSE = 205;
        private const int E_GEN_FEEDING = 206;

        // Returned when the feeder is empty
        private const int E_END_LOOP = -212;

        // BUIC parameters
        private const int PRINT_OFF = 31;
        /// <summary>
        /// These are parameter identifiers, passed as the first argument to BUICSetParam,
        /// BUICSetParamString or BUICGetParam. The second argument carries the value.
        /// </summary>
        private const int CFG_MICR_CRC = 45;
        private const int CFG_US_OCR_MICR = 116;
        private const int CFG_INIFILEPATH = 135;
        private const int CFG_CFGPATH = 136;
        private const int CFG_DLLPATH = 137;
        private const int CFG_FIRMWAREPATH = 138;
        private const int CFG_SCANNERTYPE = 158;
        private const int CFG_FEED_LOOP = 160;
        private const int CFG_RO_SCANNERTYPE = 167;
        private const int CFG_RO_FRANKER_INSTALLED = 210;
        /// <summary>
        /// FRANK_BATCH is a value for DCCAPI.CFG_FRANK_MODE, not an identifier. TS300_EBS is the
        /// value GetScannerNumber compares against the read-only CFG_RO_SCANNERTYPE result.
        /// </summary>
        private const int FRANK_BATCH = 1;
        private const int TS300_EBS = 314;

        // Endorsement printing
        private const int FORWARD = 0;
        /// <summary>
        /// FORWARD and PRINT_E13B are passed positionally to DCCBatchPrintBMP in
        /// SetEndorsementText.
        /// </summary>
        private const int PRINT_E13B = 16;

        // Buffer sizes
        private const int MAX_SIZE = 1024;
        /// <summary>
        /// These are the initial capacities of the StringBuilder buffers that the driver fills: the
        /// MICR line in FeedLoop and the serial number in GetScannerNumber. MAX_SIZE sizes the
        /// make, model and release buffers.
        /// </summary>
        private const int MICRLINE_MAX = 255;
        private const int SERIAL_NUMBER_MAX = 255;

        // Scanner numbers
        private const int BUIC_B1000 = 0;
        /// <summary>
        /// This is the internal scanner number that GetScannerNumber returns and
        /// InitializeParameters switches on. The numeric order matters: InitializeParameters turns
        /// MICR CRC on for every number greater than BUIC_TS300EBS. Several models share one
        /// number, for example BUIC_TS400.
        /// </summary>
        private const int BUIC_B1500 = 1;
        private const int BUIC_TS400 = 2;
        private const int BUIC_TS200 = 3;
        private const int BUIC_TS300EBS = 4;
        private const int BUIC_TS220 = 5;
        private const int BUIC_TS230 = 6;
        private const int BUIC_TS440 = 7;
        private const int BUIC_CX30 = 8;
        private const int BUIC_TS240 = 9;
        private const int BUIC_BX7200 = 10;
        private const int BUIC_TS500 = 11;

        /// <summary>
        /// These six strings start as "N/A" in the constructor. GetScannerNumber overwrites them,
        /// and GetScanInfo reports whatever they hold at the time, so calling GetScanInfo before a
        /// successful Initialize reports "N/A".
        /// </summary>
        public string makeString { get; set; }      // Filled in by GetScannerNumber
        public string modelString { get; set; }     // Filled in by GetScannerNumber

        public string snString { get; set; }        // Filled in by GetScannerNumber
        public string apiVerString { get; set; }    // Filled in by GetScannerNumber
        public string releaseString { get; set; }   // Filled in by GetScannerNumber

        public string osVerString { get; set; }      // Filled in by GetScannerNumber

        string errorString;                         // String to use when calling WscEvents.ErrorEvent

        /// <summary>
        /// Initialization request message received from CaptureNET
        /// </summary>
        InitReqMessage initMsg;

        /// <summary>
        /// Boolean flag indicating whether Initialize is in progress
        /// Stored to show error dialog when needed
        /// </summary>
        bool isInitializing;

        /// <summary>
        /// Boolean flag indicating whether feeding is in progress
        /// </summary>
        bool isFeeding;

        /// <summary>
        /// Boolean flag indicating whether shutdown is in progress
        /// </summary>
        bool isShuttingDown;

        /// <summary>
        /// Boolean flag indicating whether shutdown was called while feeding
        /// </summary>
        bool sdWhileFeeding;

        /// <summary>
        /// String containing firmware name.  Determined at SetConfigDir depending
        /// on the firmware files present in the startup directory.
        /// </summary>
        string firmwareName;

        /// <summary>
        /// Number of the current item
        /// </summary>
        int itemNumber;

        /// <summary>
        /// Document Sequence of the current item
        /// </summary>
        int docNumber;

        /// <summary>
        /// Boolean Flag for stop scan messages.
        /// </summary>
        bool stopScanCalled;

        /// <summary>
        /// Feed thread created and started by StartFeed.
        /// </summary>
        Thread feedLoopThread;

        /// <summary>
        /// Puts every flag and counter into its idle state. itemNumber and docNumber are set to
        /// zero only here, so numbering carries on across StartScan sessions on the same instance.
        /// </summary>
        public DigitalCheckSorterPage()
        {
            InitializeComponent();
            this.Text = "Digital Check Sorter Page";
            errorString = "";
            isInitializing = false;
            isFeeding = false;
            isShuttingDown = false;
            sdWhileFeeding = false;
            firmwareName = "";
            itemNumber = 0;
            docNumber = 0;
            stopScanCalled = false;
            feedLoopThread = null;
            makeString = "N/A";
            modelString = "N/A";
            snString = "N/A";
            apiVerString = "N/A";
            releaseString = "N/A";
            osVerString = "N/A";
        }

        /// <summary>
        /// Runs the start-up steps in a fixed order, and each step depends on the one before. It
        /// reports a single InitEvent per call: the success event at the end, or the failure event
        /// from whichever step failed. The helper methods send their own failure InitEvent, so
        /// Initialize only clears isInitializing on those paths. isInitializing stays true while
        /// the steps run.
        /// </summary>
        public override void Initialize(InitReqMessage msg)
        {
            try
            {
                WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing DigitalCheck API...");
                isInitializing = true;
                initMsg = msg;

                // This must come before SetBuicParamStrings. It fills initMsg.m_configFilesDir and
                // firmwareName, and both are used to build the path parameters.
                SetConfigDir();

                int nRes = 0;
                WscEvents.WriteLog(this, LogCategory.InitSequence, "Setting BUIC parameter strings");
                // A negative result means SetBuicParamStrings has already raised the error and the
                // failed InitEvent. The driver has not been opened yet, so there is nothing to
                // exit.
                nRes = SetBuicParamStrings();
                if (nRes < 0)
                {
                    isInitializing = false;
                    return;
                }
                WscEvents.WriteLog(this, LogCategory.InitSequence, "BUIC parameter strings set.");

                WscEvents.WriteLog(this, LogCategory.InitSequence, "Calling BUICInit");
                // The driver reads the path and scanner-type parameters set just above when this
                // call runs, so they have to be in place first.
                nRes = DCCAPI.BUICInit();
                if (nRes < 0)
                {
                    WscEvents.WriteLog(this, LogCategory.InitSequence, "BUICInit failed");
                    // This failure occurs before the device is open, so unlike the later failures
                    // it is not followed by BUICExit.
                    HandlePendingError(nRes, "Error at BUICInit().");
                    WscEvents.InitEvent(this, false, "Error at BUICInit().");
                    isInitializing = false;
                    return;
                }
                WscEvents.WriteLog(this, LogCategory.InitSequence, "BUICInit succeeded. Initializing parameters.");

                // Returns the internal scanner number, or a negative value after having reported
                // the failure itself. It also fills the strings that GetScanInfo reports.
                int nSCN = GetScannerNumber();
                if (nSCN < 0)
                {
                    // From here on BUICInit has succeeded, so each failure closes the driver again
                    // with BUICExit. A later Initialize call can then start from a closed device.
                    // The exit result is not checked.
                    nRes = DCCAPI.BUICExit();
                    isInitializing = false;
                    return;
                }

                // This receives the scanner number because the endorsement offset and the MICR CRC
                // setting depend on the model.
                nRes = InitializeParameters(nSCN);
                if (nRes < 0)
                {
                    WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing parameters failed");
                    nRes = DCCAPI.BUICExit();
                    isInitializing = false;
                    return;
                }

                WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing parameters succeeded");

                WscEvents.InitEvent(this, true, "DigitalCheck API Initialized.");
                isInitializing = false;
            }
            catch (Exception e)
            {
                // An exception from any step lands here. E_GEN_INITIALIZE is not a driver code, so
                // ConvertErrorCode leaves this message in place. The driver is not exited on this
                // path.
                HandlePendingError(E_GEN_INITIALIZE, "Exception at Initialize(): " + e.Message);
                WscEvents.InitEvent(this, false, "Exception at Initialize(): " + e.Message);

                isInitializing = false;
            }
        }

        /// <summary>
        /// Only reports the values cached by GetScannerNumber during Initialize and does not query
        /// the device again. The catch branch substitutes "N/A" for all six fields.
        /// </summary>
        public override void GetScanInfo()
        {
            try
            {
                WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.",
                    makeString, modelString, snString, apiVerString, releaseString, osVerString);
            }
            catch (Exception e)
            {
                HandlePendingError(E_GEN_GET_SCAN_INFO, "Failed to retrieve scanner info: " + e.Message);
                WscEvents.ScanInfoEvent(this, false,
                    "Failed to retrieve scanner info: " + e.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        /// <summary>
        /// Starts infinite loop to feed documents continuously until Stop
        /// is called.
        /// </summary>
        public override void StartScan()
        {
            try
            {
                int nResult = 0;
                // Setting CFG_FEED_LOOP to 1 before the thread starts puts the driver in
                // continuous feed mode. StopScan sets the same parameter back to 0.
                nResult = DCCAPI.BUICSetParam(CFG_FEED_LOOP, 1);
                if (nResult < 0)
                {
                    HandlePendingError(nResult, "BUICSetParam failed: nResult=" + nResult.ToString());
                    WscEvents.StartScanEvent(this, false, "BUICSetParam failed: nResult=" + nResult.ToString());
                }
                else
                {
                    // FeedLoop runs on this dedicated thread so the caller of StartScan returns at
                    // once. Only one reference is kept, so a second StartScan while feeding would
                    // overwrite it.
                    ThreadStart startFeedLoopThread = new ThreadStart(FeedLoop);
                    feedLoopThread = new Thread(startFeedLoopThread);
                    feedLoopThread.Name = "TellerScanFeedLoop";

                    // isFeeding is set before Start so that a StopScan or Shutdown arriving right
                    // after this call already sees feeding in progress and defers to the thread.
                    isFeeding = true;
                    feedLoopThread.Start();


                    // Success here means only that the thread was started. The first poll happens
                    // after FeedLoop's initial delay, and any later feed error is reported by
                    // FeedLoop through ErrorEvent.
                    WscEvents.StartScanEvent(this, true, "Start Scan routine completed successfully.");
                }
            }
            catch (Exception e)
            {
                HandlePendingError(E_GEN_START_FEED, "Start Scan routine failed: " + e.Message);
                WscEvents.StartScanEvent(this, false, "Start Scan routine failed: " + e.Message);
            }
        }

        /// <summary>
        /// Behaves differently depending on isFeeding. While feeding, it asks the driver to leave
        /// feed mode and raises stopScanCalled, and FeedLoop later sends the StopScanEvent. When
        /// idle, it replies at once. The same flag is read on the feed thread without locking.
        /// </summary>
        public override void StopScan()
        {
            try
            {
                if (isFeeding)
                {
                    int nResult = 0;
                    // Turning CFG_FEED_LOOP off first tells the driver to stop feeding. The flag
                    // set afterwards makes FeedLoop leave its loops at the next check.
                    nResult = DCCAPI.BUICSetParam(CFG_FEED_LOOP, 0);
                    if (nResult < 0)
                    {
                        HandlePendingError(nResult, "BUICSetParam failed: nResult=" + nResult.ToString());
                        WscEvents.StopScanEvent(this, false,
                            "BUICSetParam failed: nResult=" + nResult.ToString());
                    }
                    else
                    {
                        //No need to send a stop response message in this case,
                        //because the feed thread will detect the
                        //stop call and send the response when the feeding process
                        //has finished its feed.
                        WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while feeding. resetting 'stopScanCalled' and allowing FeedLoop to terminate.");
                        // FeedLoop tests this flag at the top of both loops and clears it when it
                        // exits, so the flag is live only between this call and the end of the
                        // feed thread.
                        stopScanCalled = true;
                    }
                }
                else
                {
                    //The feed process has already stopped, so return
                    //immediately with the StopScanComplete Response message.
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while NOT feeding. Returning StopScanComplete message.");
                    // Cleared here so a stale request cannot end the next StartScan's loop as soon
                    // as it begins.
                    stopScanCalled = false;
                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                }
            }
            catch (Exception e)
            {
                HandlePendingError(E_GEN_STOP_FEED, "Exception at StopScan(): " + e.Message);

                WscEvents.StopScanEvent(this, false, "Exception at StopScan(): " + e.Message);

                stopScanCalled = false;
            }
        }

        /// <summary>
        /// When called during feeding it does not exit the driver itself. It sets sdWhileFeeding
        /// and stops the feed, and FeedLoop calls Shutdown again once it has finished. On that
        /// second call isFeeding is false, so the else branch runs BUICExit and sends the
        /// ShutdownEvent. A shutdown during feeding therefore produces a single ShutdownEvent,
        /// raised from the feed thread.
        /// </summary>
        public override void Shutdown()
        {
            try
            {
                isShuttingDown = true;
                if (isFeeding)
                {
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Detected shutdown call during feeding.  Stopping feed before returning to shutdown procedure.");
                    // This must be set before StopScan. FeedLoop reads it both to suppress its own
                    // StopScanEvent and to decide whether to call Shutdown.
                    sdWhileFeeding = true;
                    // If StopScan fails to set CFG_FEED_LOOP, it reports a StopScanEvent failure
                    // but leaves stopScanCalled false. The feed thread then only ends through a
                    // driver error, and the deferred Shutdown waits for that.
                    StopScan();
                }
                else
                {
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Received shutdown call.  Calling BUICExit.");
                    // Closes the driver opened by BUICInit. A negative result goes through
                    // HandlePendingError, where ConvertErrorCode may replace the message with its
                    // table text.
                    int result = DCCAPI.BUICExit();
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "BUICExit returned.  result=" + result.ToString());

                    if (result < 0)
                    {
                        HandlePendingError(result, "Failed to shutdown scanner: fnBUICExit() result=" + result.ToString());
                        WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: fnBUICExit() result=" + result.ToString());
                    }
                    else
                    {
                        WscEvents.ShutdownEvent(this, true, "Shutdown routine completed successfully.");
                    }
                    // isShuttingDown is only reset on the paths that finish the shutdown here. The
                    // deferring branch above leaves it set until the re-entrant call from FeedLoop
                    // completes.
                    isShuttingDown = false;
                }
            }
            catch (Exception e)
            {
                HandlePendingError(E_GEN_SHUTDOWN, "Failed to shutdown scanner: " + e.Message);

                WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: " + e.Message);

                sdWhileFeeding = false;
                isShuttingDown = false;
            }
        }

        /// <summary>
        /// Runs on feedLoopThread. It polls BUICStatus until the feeder reports items, then calls
        /// DCCScan repeatedly, sending each good item to the host. A -212 (E_END_LOOP) result drops
        /// it back to polling. A stop request or any other negative result ends it. Afterwards it
        /// sends the deferred StopScanEvent or Shutdown and clears isFeeding. Exceptions clear the
        /// flags without sending a stop reply.
        /// </summary>
        private void FeedLoop()
        {
            try
            {
                // Waits 1.5 seconds before the first poll. A StopScan that arrives during this
                // wait is caught by the stopScanCalled check at the top of the loop.
                Thread.Sleep(1500);

                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Feed loop started...");

                int result = 0;

                // The loop keeps going on non-negative results and on E_END_LOOP (-212, empty
                // feeder). Example: the inner loop ends with -212, so the condition holds and
                // polling resumes. If it ends with -220, the block after the inner loop reports
                // the error and this condition then ends the loop.
                while (result >= 0 || result == E_END_LOOP)
                {
                    // This check is the only exit while the feeder stays empty. BUICStatus
                    // returning 0 loops straight back here without any sleep.
                    if (stopScanCalled)
                    {
                        WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Outer Feed Loop detected a stop call.");
                        break;
                    }

                    result = DCCAPI.BUICStatus();
                    // A 0 status means nothing is waiting. `continue` re-tests the while condition
                    // with result 0, which holds, so polling repeats immediately.
                    if (result == 0)
                    {
                        continue;
                    }
                    else if (result < 0)
                    {
                        // A status error is reported with the page's own E_GEN_FEEDING code, not
                        // the driver value, so the message text stays as written.
                        // HandlePendingError also tries to eject a document because isFeeding is
                        // still true.
                        HandlePendingError(E_GEN_FEEDING, "BUICStatus encountered an error.");
                        break;
                    }
                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "BUICStatus detected items.  Processing items in feeder.");

                    //Entered inner loop of DCCScanLoop
                    do
                    {

                        // Checked before every DCCScan so a stop request takes effect between
                        // items. When this break runs, result still holds the last non-negative
                        // value, so the error block after the loop is skipped and the outer check
                        // then exits.
                        if (stopScanCalled)
                        {
                            WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Inner Feed Loop detected a stop call.");
                            break;
                        }

                        WscEvents.WriteLog(this, LogCategory.FeedSequence, "Setting up DCCScan parameters.");

                        #region SETUP SCAN
                        int frontHandle = 0;
                        // Four image memory blocks are fetched fresh for each item: front, back
                        // and the two UV/UVF blocks. Their integer handles are used both as
                        // DCCScan targets and later as the addresses the pixel data is copied
                        // from.
                        DCCAPI.MemoryGet(ref DCCAPI.imgmemhwndFront, ref frontHandle);
                        int backHandle = 0;
                        DCCAPI.MemoryGet(ref DCCAPI.imgmemhwndBack, ref backHandle);
                        int frontUVHandle = 0;
                        DCCAPI.MemoryGet(ref DCCAPI.imgmemhwndUV, ref frontUVHandle);
                        int backUVHandle = 0;
                        DCCAPI.MemoryGet(ref DCCAPI.imgmemhwndUVF, ref backUVHandle);

                        // MICR
                        System.Text.StringBuilder sMICR = new System.Text.StringBuilder(MICRLINE_MAX);

                        int pdLengthMicr = 0;
                        int nImagesScanned = 0;
                        // pdocStatus, pdLengthMicr and nImagesScanned are passed by reference for
                        // DCCScan to fill. The code below does not read them and relies only on
                        // sMICR and the image handles.
                        DCCAPI.typDocStatus pdocStatus = DCCAPI.typDocStatus.CreateInstance();
                        #endregion

                        WscEvents.WriteLog(this, LogCategory.FeedSequence, "DCCScan parameters set. Calling DCCScan");

                        // Each handle is passed as text prefixed with "MD:". The images DCCScan
                        // captures are then read back from those same handles. The result decides
                        // both item handling and whether the inner loop goes on.
                        result = DCCAPI.DCCScan("MD:" + frontHandle.ToString(), "MD:" + backHandle.ToString(),
                                                "MD:" + frontUVHandle.ToString(), "MD:" + backUVHandle.ToString(),
                                                sMICR, ref pdLengthMicr, ref nImagesScanned, ref pdocStatus);

                        WscEvents.WriteLog(this, LogCategory.FeedSequence, "DCCScan returned. result=" + result.ToString());
                        // Only non-negative results produce an item. A negative result ends the
                        // do-while; E_END_LOOP means the feeder ran out, and anything else is
                        // handled after the loop.
                        if (result >= 0)
                        {
                            // itemNumber counts items, including failed ones as the block after
                            // the loop shows. docNumber grows by the sequence increment. Example:
                            // with m_seqStart 1000 and increment 1, the first item is sent as 1001
                            // and the second as 1002.
                            itemNumber++;
                            docNumber += (int)initMsg.m_nSequenceIncrement;

                            string micr = sMICR.ToString();
                            // Rewrites the MICR symbol characters returned by the driver into the
                            // characters sent to the host: ':'→'d', '<'→'c', ';'→'b', '='→'-' and
                            // '@'→'!'. Digits and other characters pass through unchanged.
                            micr = micr.Replace(':', 'd');
                            micr = micr.Replace('<', 'c');
                            micr = micr.Replace(';', 'b');
                            micr = micr.Replace('=', '-');
                            micr = micr.Replace('@', '!');

                            // The page sizes are read for all four handles, even though the UV
                            // sizes are only used when grayscale is on. Each size is the byte
                            // count copied from its handle below.
                            int frontBufSize = DCCAPI.DCCGetSinglePageSize(frontHandle);
                            int backBufSize = DCCAPI.DCCGetSinglePageSize(backHandle);
                            int frontUVBufSize = DCCAPI.DCCGetSinglePageSize(frontUVHandle);
                            int backUVBufSize = DCCAPI.DCCGetSinglePageSize(backUVHandle);

                            byte[] bFront = new byte[frontBufSize];
                            // The integer handle is cast to IntPtr and read as an unmanaged
                            // address, copying exactly frontBufSize bytes into managed memory. The
                            // host receives a managed array, not the driver's memory block.
                            Marshal.Copy((IntPtr)frontHandle, bFront, 0, frontBufSize);

                            byte[] bBack = new byte[backBufSize];
                            Marshal.Copy((IntPtr)backHandle, bBack, 0, backBufSize);

                            byte[] bFrontUV;
                            byte[] bBackUV;

                            // The UV/UVF images are copied only when the init message asks for
                            // grayscale. Otherwise the event carries null for both, and the host
                            // has to accept null there.
                            if (initMsg.m_bUseGrayscale)
                            {
                                bFrontUV = new byte[frontUVBufSize];
                                Marshal.Copy((IntPtr)frontUVHandle, bFrontUV, 0, frontUVBufSize);

                                bBackUV = new byte[backUVBufSize];
                                Marshal.Copy((IntPtr)backUVHandle, bBackUV, 0, backUVBufSize);
                            }
                            else
                            {
                                bFrontUV = null;
                                bBackUV = null;
                            }

                            // The host receives the running item count, the absolute sequence
                            // number (m_seqStart plus docNumber), the converted MICR text and up
                            // to four image arrays.
                            WscEvents.ItemCapturedEvent(this, itemNumber, initMsg.m_seqStart + docNumber, micr,
                                                        bFront, bBack, bFrontUV, bBackUV);
                        }       
                    } while (result >= 0);


                    // A failure other than an empty feeder is reported with the raw driver code,
                    // so ConvertErrorCode's table text replaces the generic message.
                    // HandlePendingError also tries to eject the document, since isFeeding is
                    // still true.
                    if (result < 0 && result != E_END_LOOP)
                    {
                        HandlePendingError(result, "Error occurred while feeding.");
                        
                        // The failed document still uses up an item number and a sequence step.
                        // Example: after three good items, itemNumber is 4 and docNumber is 4 ×
                        // the increment, so the next good item follows the skipped number.
                        itemNumber++;
                        docNumber += (int)initMsg.m_nSequenceIncrement;
                        // The printer's sequence is reloaded to match the counters.
                        // SetEndorsementText uses itemNumber + 1, so with m_seqStart 1000,
                        // increment 1 and itemNumber 4, the printer restarts at 1005, which is the
                        // number the next good item will get.
                        if (initMsg.m_endorsementText.Trim().Length > 0)
                            SetEndorsementText();
                    }
                }

                // The stop reply is sent only when a stop request ended the loop. A loop ended by
                // a driver error sends no StopScanEvent, only the earlier ErrorEvent.
                if (stopScanCalled)
                {
                    stopScanCalled = false;
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Reset stopScanCalled to 'false'");
                    // When Shutdown triggered the stop, the host expects a ShutdownEvent instead,
                    // so the stop reply is suppressed and the Shutdown call below sends that
                    // event.
                    if (!sdWhileFeeding)
                    {
                        WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                    }
                }


                // This has to be cleared before the Shutdown call below. Otherwise Shutdown would
                // take its feeding branch again and call StopScan instead of BUICExit.
                isFeeding = false;

                // This is the second half of a shutdown requested during feeding. It runs whether
                // the loop ended through the stop request or through an error.
                if (sdWhileFeeding)
                {
                    sdWhileFeeding = false;

                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Detected StopFeed call by Shutdown.  Sending Shutdown call.");
                    // Runs on the feed thread, so the final ShutdownEvent comes from this thread
                    // and not from the thread that first called Shutdown.
                    Shutdown();
                }
                //End loop

                feedLoopThread = null;

            }
            catch (Exception e)
            {
                // An exception resets the feeding flags so StopScan and Shutdown treat the page as
                // idle afterwards. No StopScanEvent is sent, and a pending sdWhileFeeding is not
                // acted on here.
                HandlePendingError(E_GEN_FEEDING, "Exception while feeding: " + e.Message);
                stopScanCalled = false;
                isFeeding = false;
                feedLoopThread = null;
            }
        }

        /// <summary>
        /// Decides where the driver finds its configuration files and which firmware file it loads.
        /// The values are stored in initMsg.m_configFilesDir and firmwareName for
        /// SetBuicParamStrings. The directory always ends with a backslash, so file names can be
        /// appended directly.
        /// </summary>
        private void SetConfigDir()
        {
            string szStartupPath = Application.StartupPath;
            // Adds a trailing backslash so that file names such as "dccfirmware.bin" can be
            // concatenated to the path directly.
            if (szStartupPath[szStartupPath.Length - 1] != '\\')
            {
                szStartupPath += "\\";
            }

            try
            {
                // An explicit directory in the init message wins. The DigitalCheckSorterParams
                // setting is used only when the message leaves it blank.
                if (initMsg.m_configFilesDir.Trim().Length == 0
                    && DigitalCheckSorterParams.ConfigFilesDir.Trim().Length > 0)
                {
                    initMsg.m_configFilesDir = DigitalCheckSorterParams.ConfigFilesDir;
                }

                if (initMsg.m_configFilesDir.Trim().Length > 0)
                {
                    // Normalised the same way as the startup path, because SetBuicParamStrings
                    // appends "BUICSCAN.INI" directly to this value.
                    if (initMsg.m_configFilesDir[initMsg.m_configFilesDir.Length - 1] != '\\')
                    {
                        initMsg.m_configFilesDir += "\\";
                    }

                    // The firmware files are looked up in the startup directory, not the
                    // configuration directory, in a fixed order, and the first one found is used.
                    // When none exists, the default name is still chosen, so firmwareName is never
                    // left empty.
                    if (File.Exists(szStartupPath + "dccfirmware.bin"))
                    {
                        firmwareName = "dccfirmware.bin";
                    }
                    else if (File.Exists(szStartupPath + "ts220firmware.bin"))
                    {
                        firmwareName = "ts220firmware.bin";
                    }
                    else if (File.Exists(szStartupPath + "ts230firmware.bin"))
                    {
                        firmwareName = "ts230firmware.bin";
                    }
                    else if (File.Exists(szStartupPath + "ts440firmware.bin"))
                    {
                        firmwareName = "ts440firmware.bin";
                    }
                    else
                    {
                        firmwareName = "dccfirmware.bin";
                    }
                }
                else
                {
                    // With no configuration directory anywhere, the startup directory serves as
                    // both config and firmware location, and the file probe above is skipped.
                    initMsg.m_configFilesDir = szStartupPath;
                    firmwareName = "dccfirmware.bin";
                }
            }
            catch (Exception)
            {
                // Any exception (for example from file access) falls back to the same defaults as
                // the no-directory case, so Initialize can continue.
                initMsg.m_configFilesDir = szStartupPath;
                firmwareName = "dccfirmware.bin";
            }
        }

        /// <summary>
        /// Sends the five path and type strings to the driver in order and stops at the first
        /// failure. Each failure raises its own ErrorEvent and failed InitEvent, then returns the
        /// driver's negative code. An exception returns -E_GEN_INITIALIZE (-200). Any negative
        /// return tells Initialize to stop without reporting again.
        /// </summary>
        private int SetBuicParamStrings()
        {
            int nResult = 0;

            try
            {
                string szStartupPath = Application.StartupPath;
                // The startup path is computed again here, with the same trailing-backslash rule
                // as SetConfigDir, for the DLL and firmware parameters.
                if (szStartupPath[szStartupPath.Length - 1] != '\\')
                    szStartupPath += "\\";

                // The INI file is expected inside the configuration directory chosen by
                // SetConfigDir. The directory's trailing backslash is what makes this plain
                // concatenation a valid path.
                nResult = DCCAPI.BUICSetParamString(CFG_INIFILEPATH, initMsg.m_configFilesDir + "BUICSCAN.INI");
                if (nResult < 0)
                {
                    HandlePendingError(nResult, "Error setting CFG_INIPATH param.");

                    WscEvents.InitEvent(this, false, "Error setting CFG_INIPATH param.");
                    return nResult;
                }

                nResult = DCCAPI.BUICSetParamString(CFG_CFGPATH, initMsg.m_configFilesDir);
                if (nResult < 0)
                {
                    HandlePendingError(nResult, "Error setting CFG_CFGPATH param.");

                    WscEvents.InitEvent(this, false, "Error setting CFG_CFGPATH param.");
                    return nResult;
                }

                // The driver's DLL path and firmware path both point at the startup directory,
                // matching where SetConfigDir looked for the firmware files.
                nResult = DCCAPI.BUICSetParamString(CFG_DLLPATH, szStartupPath);
                if (nResult < 0)
                {
                    HandlePendingError(nResult, "Error setting CFG_DLLPATH param.");

                    WscEvents.InitEvent(this, false, "Error setting CFG_DLLPATH param.");
                    return nResult;
                }

                // firmwareName must already be set by SetConfigDir. Otherwise this would pass the
                // bare startup directory as the firmware file.
                nResult = DCCAPI.BUICSetParamString(CFG_FIRMWAREPATH, szStartupPath + firmwareName);
                if (nResult < 0)
                {
                    HandlePendingError(nResult, "Error setting CFG_FIRMWAREPATH param.");

                    WscEvents.InitEvent(this, false, "Error setting CFG_FIRMWAREPATH param.");
                    return nResult;
                }

                // The scanner type is always sent as the fixed string "200", whatever model is
                // later detected.
                nResult = DCCAPI.BUICSetParamString(CFG_SCANNERTYPE, "200");
                if (nResult < 0)
                {
                    HandlePendingError(nResult, "Error setting CFG_SCANNERTYPE param.");

                    WscEvents.InitEvent(this, false, "Error setting CFG_SCANNERTYPE param.");
                    return nResult;
                }
            }
            catch (Exception e)
            {
                HandlePendingError(E_GEN_INITIALIZE, "Error setting BUIC Parameters: " + e.Message);
                WscEvents.InitEvent(this, false, "Error setting BUIC Parameters: " + e.Message);

                // The value is negated so that Initialize's `< 0` test treats the exception like a
                // driver failure.
                nResult = -E_GEN_INITIALIZE;
            }

            return nResult;
        }

        /// <summary>
        /// Identifies the attached scanner and fills the strings GetScanInfo reports. The model
        /// text from BUICGetScannerInfo is upper-cased and matched by substring in a fixed order,
        /// and the first match sets both nSCN and modelString. Every failure reports through
        /// HandlePendingError and InitEvent and returns a negative value. A scanner that matches
        /// nothing falls back to B1000.
        /// </summary>
        private int GetScannerNumber()
        {
            try
            {
                int result = 0;
                int nSCN = -1;
                byte scannerModel = 0;
                byte firmwareVer = 0;
                System.Text.StringBuilder szMake = new System.Text.StringBuilder(MAX_SIZE);
                System.Text.StringBuilder szModel = new System.Text.StringBuilder(MAX_SIZE);
                System.Text.StringBuilder szRelease = new System.Text.StringBuilder(MAX_SIZE);

                // The last argument 0 and the two byte outputs are passed as is; only szMake's
                // sibling buffers szModel and szRelease are read afterwards.
                result = DCCAPI.BUICGetScannerInfo(ref scannerModel, ref firmwareVer, szMake, szModel, szRelease, 0);
                if (result < 0)
                {
                    HandlePendingError(result, "Could Not Get Scanner Info.");
                    WscEvents.InitEvent(this, false, "Could Not Get Scanner Info.");
                    return result;
                }

                // The make is a fixed string; szMake from the driver is not used.
                makeString = "TellerScan";

                // Upper-casing makes the substring tests case-insensitive. Because IndexOf
                // searches for substrings, the order of the tests decides ties: a model text
                // containing "TS300" matches the TS300 test before the read-only type check below
                // is ever reached.
                string szTempModel = szModel.ToString().ToUpper();
                if (szTempModel.IndexOf("B1000") != -1)
                {
                    nSCN = BUIC_B1000;
                    modelString = "B1000";
                }
                else if (szTempModel.IndexOf("B1500") != -1)
                {
                    nSCN = BUIC_B1500;
                    modelString = "B1500";
                }
                else if (szTempModel.IndexOf("TS400") != -1)
                {
                    nSCN = BUIC_TS400;
                    modelString = "TS400";
                }
                else if (szTempModel.IndexOf("TS410") != -1)
                {
                    // These model names share a scanner number with another model. TS410 and TS300
                    // map to BUIC_TS400, and TS205 maps to BUIC_TS200, so they receive the same
                    // InitializeParameters treatment while reporting their own modelString.
                    nSCN = BUIC_TS400;
                    modelString = "TS410";
                }
                else if (szTempModel.IndexOf("TS300") != -1)
                {
                    nSCN = BUIC_TS400;
                    modelString = "TS300";
                }
                else if (szTempModel.IndexOf("TS200") != -1)
                {
                    nSCN = BUIC_TS200;
                    modelString = "TS200";
                }
                else if (szTempModel.IndexOf("TS205") != -1)
                {
                    nSCN = BUIC_TS200;
                    modelString = "TS205";
                }
                else if (szTempModel.IndexOf("TS220") != -1)
                {
                    nSCN = BUIC_TS220;
                    modelString = "TS220";
                }
                else if (szTempModel.IndexOf("TS230") != -1)
                {
                    nSCN = BUIC_TS230;
                    modelString = "TS230";
                }
                else if (szTempModel.IndexOf("TS440") != -1)
                {
                    nSCN = BUIC_TS440;
                    modelString = "TS440";
                }
                else if (szTempModel.IndexOf("CX 30") != -1)
                {
                    nSCN = BUIC_CX30;
                    modelString = "CX30";
                }
                else if (szTempModel.IndexOf("TS240") != -1)
                {
                    nSCN = BUIC_TS240;
                    modelString = "TS240";
                }
                else if (szTempModel.IndexOf("BX7200") != -1)
                {
                    nSCN = BUIC_BX7200;
                    modelString = "BX7200";
                }
                else if (szTempModel.IndexOf("TS500") != -1)
                {
                    nSCN = BUIC_TS500;
                    modelString = "TS500";
                }
                else if (DCCAPI.BUICGetParam(CFG_RO_SCANNERTYPE) == TS300_EBS)
                {
                    // This branch is reached only when no model substring matched. It is the one
                    // case decided by a read-only driver parameter instead of the model text.
                    nSCN = BUIC_TS300EBS;
                    modelString = "TS300EBS";
                }

                // An unrecognised model is not an error. It is treated as B1000, and modelString
                // says so.
                if (nSCN == -1)
                {
                    nSCN = BUIC_B1000;
                    modelString = "B1000";
                }

                System.Text.StringBuilder szSerial = new System.Text.StringBuilder(SERIAL_NUMBER_MAX);
                int nStrLen = 0;
                int nBufLen = 0;
                // A serial-number failure aborts Initialize even though the model was identified.
                result = DCCAPI.BUICGetScannerSerialNumber(szSerial, ref nStrLen, ref nBufLen);
                if (result < 0)
                {
                    HandlePendingError(result, "Could Not Get Serial Number.");
                    WscEvents.InitEvent(this, false, "Could Not Get Serial Number.");
                    return result;
                }

                snString = szSerial.ToString();

                StringBuilder strSN = new StringBuilder("");
                for (int i = 0; i < snString.Length; i++)
                {
                    // Keeps only the characters '0' to '9' (codes 48 to 57). Example: a driver
                    // string "SN-12A34" becomes "1234", and a string without digits becomes empty.
                    int n = (int)snString[i];
                    if (n > 47 && n < 58)
                        strSN.Append(snString[i].ToString());
                }
                snString = strSN.ToString();

                // The API version is reported as the plain integer the driver returns. The release
                // text comes from the earlier BUICGetScannerInfo call, and the OS version from
                // .NET.
                int nAPIVersion = DCCAPI.DCCAPIVersion();
                apiVerString = nAPIVersion.ToString();
                releaseString = szRelease.ToString();

                osVerString = Environment.OSVersion.ToString();

                return nSCN;
            }
            catch (Exception e)
            {
                HandlePendingError(E_GEN_INITIALIZE, "GetScannerNumber error: " + e.Message);
                WscEvents.InitEvent(this, false, "GetScannerNumber error: " + e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Applies per-model and per-message settings after BUICInit: endorsement offset, printing
        /// on or off, MICR CRC, OCR/MICR merge and franking. It changes initMsg in place, and
        /// SetEndorsementText later reads those fields. It returns a negative value, after
        /// reporting, when printing setup fails, when the final checked call fails, or on an
        /// exception.
        /// </summary>
        private int InitializeParameters(int scannerNum)
        {
            try
            {
                int nResult = 0;
                // The offset is rewritten in initMsg itself. Every later SetEndorsementText call,
                // including those after feed errors, uses the adjusted value.
                switch (scannerNum)
                {
                    case BUIC_TS200:
                    case BUIC_TS220:
                    case BUIC_TS230:
                    case BUIC_TS240:
                        // For these four models the offset is measured from the other end.
                        // Example: a requested offset of 300 becomes 1200 − 300 = 900.
                        initMsg.m_endorseOffset = 1200 - initMsg.m_endorseOffset;
                        break;
                    default:
                        // Every other model just shifts the requested offset. Example: 300 becomes
                        // 100 + 300 = 400.
                        initMsg.m_endorseOffset = 100 + initMsg.m_endorseOffset;
                        break;
                }

                // For this scanner type the endorsement text is cleared, which sends the branch
                // below down the no-printing path. SetEndorsementText also returns early for the
                // same type.
                if (initMsg.m_scannerType == (int)CaptureNET.ScannerType.ST_TS_5_Series)
                {
                    initMsg.m_endorsementText = "";
                }

                // A text that is empty or only whitespace sets PRINT_OFF to 0. Otherwise PRINT_OFF
                // is set to 1 and the text is loaded. Only the SetEndorsementText result is
                // checked here.
                if (initMsg.m_endorsementText.Trim().Length == 0)
                    nResult = DCCAPI.BUICSetParam(PRINT_OFF, 0);    // prints off
                else
                {
                    //printing on
                    nResult = DCCAPI.BUICSetParam(PRINT_OFF, 1);
                    // Loads the text with the starting sequence. With itemNumber still 0, the
                    // first printed number is m_seqStart + increment, the same number FeedLoop
                    // gives the first item.
                    nResult = SetEndorsementText();
                    if (nResult < 0)
                    {
                        HandlePendingError(E_GEN_INITIALIZE, "InitializeParameters error: Could not set endorsement text.");

                        WscEvents.InitEvent(this, false, "InitializeParameters error: Could not set endorsement text.");
                        return nResult;
                    }
                }

                // Scanner numbers 5 to 11 (BUIC_TS220 and later) get MICR CRC set to 1; numbers 0
                // to 4 get 0.
                if (scannerNum > BUIC_TS300EBS)
                {
                    nResult = DCCAPI.BUICSetParam(CFG_MICR_CRC, 1);
                }
                else
                {
                    nResult = DCCAPI.BUICSetParam(CFG_MICR_CRC, 0);
                }

                // The merge flag picks value 4 or 0 for CFG_US_OCR_MICR.
                if (initMsg.m_bMicrOcrMerge)
                {
                    nResult = DCCAPI.BUICSetParam(CFG_US_OCR_MICR, 4);
                }
                else
                {
                    nResult = DCCAPI.BUICSetParam(CFG_US_OCR_MICR, 0);
                }

                //franker
                if (initMsg.m_bEnableFranking)
                {
                    // The franker-installed value is only logged. Franking mode is set to batch
                    // either way.
                    nResult = DCCAPI.BUICGetParam(CFG_RO_FRANKER_INSTALLED);
                    WscEvents.WriteLog(this, LogCategory.InitSequence, "CFG_RO_FRANKER_INSTALLED=" + nResult.ToString());

                    nResult = DCCAPI.BUICSetParam(DCCAPI.CFG_FRANK_MODE, FRANK_BATCH);
                }
                // The check sees only nResult from the most recent call: the frank-mode set when
                // franking is enabled, otherwise the CFG_US_OCR_MICR set.
                if (nResult < 0)
                {
                    HandlePendingError(nResult, "InitializeParameters error: nResult=" + nResult.ToString());
                    WscEvents.InitEvent(this, false, "InitializeParameters error: nResult=" + nResult.ToString());
                }
                return nResult;
            }
            catch (Exception e)
            {
                HandlePendingError(E_GEN_INITIALIZE, "InitializeParameters error: " + e.Message);
                WscEvents.InitEvent(this, false, "InitializeParameters error: Could not set endorsement text." + e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Loads the endorsement string and the next sequence number into the driver's printer.
        /// InitializeParameters calls it at start-up, and FeedLoop calls it again after a failed
        /// item so the printed numbers stay in step with docNumber. It returns 0 or -1; the
        /// driver's own error code is not passed on, and this method raises no event.
        /// </summary>
        private int SetEndorsementText()
        {
            try
            {
                // For this scanner type nothing is printed, and it reports success so neither
                // caller treats it as an error.
                if (initMsg.m_scannerType == (int)CaptureNET.ScannerType.ST_TS_5_Series)
                {
                    return 0;
                }

                String endorsementText = initMsg.m_endorsementText;
                // With an empty character array, TrimEnd removes trailing whitespace.
                endorsementText = endorsementText.TrimEnd(new char[] { });
                // "<C>" marks where the counter goes. It is replaced with a printf-style field: a
                // zero-fill length of 6 gives "%06d", so 42 prints as 000042. Zero or less gives a
                // plain "%d".
                if (endorsementText.IndexOf("<C>") > -1)
                {
                    if (initMsg.m_nZeroFillLength > 0)
                    {
                        endorsementText = endorsementText.Replace("<C>", "%0" + initMsg.m_nZeroFillLength + "d");
                    }
                    else
                    {
                        endorsementText = endorsementText.Replace("<C>", "%d");
                    }
                }

                // This is the sequence number of the next item. Example: m_seqStart 1000,
                // increment 2 and itemNumber 3 give 1000 + 4 × 2 = 1008. The sum is computed in 64
                // bits and then cast to int for the call.
                Int64 docSeq = (Int64)initMsg.m_seqStart + (itemNumber + 1) * (Int64)initMsg.m_nSequenceIncrement;

                // The increment is passed along with the start value, so the driver advances the
                // printed number for each item in batch mode without further calls from this page.
                int nResult = DCCAPI.DCCBatchPrintBMP(endorsementText, (int)initMsg.m_endorseOffset, FORWARD,
                                                     (int)docSeq, (int)initMsg.m_nSequenceIncrement, PRINT_E13B,
                                                     0, 0, 1, 1, "Arial");
                if (nResult < 0)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// The single error path for the page. It raises one ErrorEvent and, while feeding, tries
        /// to eject the document in the track. It can be called from the caller's thread or from
        /// the feed thread.
        /// </summary>
        private void HandlePendingError(int nErr, string strErr)
        {
            errorString = strErr;
            // The argument list is evaluated left to right, so ConvertErrorCode runs before
            // errorString is read. For the page's own E_GEN codes the caller's message is kept. A
            // known driver code replaces it with the table text. An unknown code sends "Unknown
            // Error.", and codes -521, -522 and -644 send an empty string.
            WscEvents.ErrorEvent(this, (int)ConvertErrorCode(nErr), errorString);
            // The field is cleared so the next call starts with no leftover text from
            // ConvertErrorCode.
            errorString = "";
            // The eject runs only while isFeeding is true: errors from FeedLoop and from a stop
            // that fails during feeding, not errors raised during Initialize.
            if (isFeeding)
            {
                //Ejects Document in Bezel
                try
                {
                    int nResult = -1;
                    int nAttempts = 0;

                    // Up to three attempts, stopping at the first non-negative result. The eject
                    // result is never reported, and exceptions are swallowed so error reporting
                    // itself cannot throw.
                    while (nResult < 0 && nAttempts < 3)
                    {
                        nResult = DCCAPI.BUICEjectDocument();
                        nAttempts++;
                    }
                    nAttempts = 0;
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Maps a code to the host's WSErrorTypes value and, as a side effect, replaces errorString
        /// for the driver codes it knows. The page's own positive codes map to the ET_GEN values
        /// and leave errorString untouched. Any code not listed maps to ET_NULL with the text
        /// "Unknown Error.".
        /// </summary>
        private WSErrorTypes ConvertErrorCode(int nErr)
        {
            // This initial value is always overwritten, because the default case assigns ET_NULL
            // as well.
            WSErrorTypes error = WSErrorTypes.ET_NULL;
            switch (nErr)
            {
                // The E_GEN cases set no text, so HandlePendingError sends the caller's message
                // for them.
                case E_GEN_INITIALIZE:
                    error = WSErrorTypes.ET_GEN_INITIALIZE;
                    break;
                case E_GEN_GET_SCAN_INFO:
                    error = WSErrorTypes.ET_GEN_GET_SCAN_INFO;
                    break;
                case E_GEN_START_FEED:
                    error = WSErrorTypes.ET_GEN_START_FEED;
                    break;
                case E_GEN_STOP_FEED:
                    error = WSErrorTypes.ET_GEN_STOP_FEED;
                    break;
                case E_GEN_SHUTDOWN:
                    error = WSErrorTypes.ET_GEN_SHUTDOWN;
                    break;
                case E_GEN_ENDORSE:
                    error = WSErrorTypes.ET_GEN_ENDORSE;
                    break;
                case E_GEN_FEEDING:
                    error = WSErrorTypes.ET_GEN_FEEDING;
                    break;
                // From here on the cases are negative driver result codes. Each one sets both the
                // error type and the replacement message.
                case -1:
                    error = WSErrorTypes.ET_BUIC_ERROR;
                    errorString = "Error while initializing ASPI unable to find a scanner (DCC Supported Scanner) when scanning SCSI bus.";
                    break;
                case -2:
                    error = WSErrorTypes.ET_BUIC_ERROR_NODEVICE;
                    errorString = "No scanner was found while querying the SCSI bus.";
                    break;
                case -3:
                    error = WSErrorTypes.ET_BUIC_ERROR_OLDMANAGER;
                    errorString = "Old version of ASPI installed.  Install latest version of ASPI before continuing or ASPI was installed properly in the operating system configuration.";
                    break;
                case -4:
                    error = WSErrorTypes.ET_BUIC_ERROR_ILLEGALMODE;
                    errorString = "Illegal mode for ASPI.  ";
                    break;
                case -5:
                    error = WSErrorTypes.ET_BUIC_ERROR_NOMANAGER;
                    errorString = "No ASPI manager found.";
                    break;
                case -100:
                    error = WSErrorTypes.ET_BUIC_ERROR_NOINIT;
                    errorString = "ASPI SCSI inquiry command was issued before ASPI SCSI was initialized.";
                    break;
                case -101:
                    error = WSErrorTypes.ET_BUIC_ERROR_BADJOB;
                    errorString = "Job type not in range 0 to 7 for a BUICScan call.";
                    break;
                case -102:
                    error = WSErrorTypes.ET_BUIC_ERROR_BADPARAM;
                    errorString = "Parameter passed in a function call is bad.";
                    break;
                case -103:
                    error = WSErrorTypes.ET_BUIC_ERROR_BADFILENAME;
                    errorString = "Filename passed is invalid.";
                    break;
                case -104:
                    error = WSErrorTypes.ET_BUIC_ERROR_IMAGE_TYPE;
                    errorString = "Mismatch between scanning and compression.  Separate routines for bitonal and gray scale.";
                    break;
                case -105:
                    error = WSErrorTypes.ET_BUIC_ERROR_FILE_OPEN;
                    errorString = "Unable to open file for compression.";
                    break;
                case -106:
                    error = WSErrorTypes.ET_BUIC_ERROR_MEMORY_ALLOC;
                    errorString = "Unable to allocate memory. ";
                    break;
                case -107:
                    error = WSErrorTypes.ET_BUIC_ERROR_FILE_IO;
                    errorString = "Error while reading/writing file ";
                    break;
                case -108:
                    error = WSErrorTypes.ET_BUIC_INV_WINDOW;
                    errorString = "Invalid window specification (1 or 2 ONLY).";
                    break;
                case -109:
                    error = WSErrorTypes.ET_BUIC_OPEN_WINDOW;
                    errorString = "Error opening window.";
                    break;
                case -110:
                    error = WSErrorTypes.ET_BUIC_CREATE_WINDOW;
                    errorString = "Error creating window.";
                    break;
                case -111:
                    error = WSErrorTypes.ET_BUIC_CLOSE_WINDOW;
                    errorString = "Error closing window.";
                    break;
                case -112:
                    error = WSErrorTypes.ET_BUIC_DISPLAY_IMAGE;
                    errorString = "Error displaying image.";
                    break;
                case -113:
                    error = WSErrorTypes.ET_BUIC_ERROR_MEMORY_DEALLOC;
                    errorString = "Unable to de-allocate memory.";
                    break;
                case -120:
                    error = WSErrorTypes.ET_E_OPEN_BMP_FILE;
                    errorString = "Error while trying to open a BMP file.";
                    break;
                case -123:
                    error = WSErrorTypes.ET_E_TS400_NO_INIT;
                    errorString = "TS400 was not initialized before calling a scan.";
                    break;
                case -124:
                    error = WSErrorTypes.ET_BUIC_NOT_INIT;
                    errorString = "Scanner not initialized.";
                    break;
                case -125:
                    error = WSErrorTypes.ET_E_NO_SCANNER;
                    errorString = "While scanning the SCSI bus with an inquiry command no DCC Supported Scanner was found.";
                    break;
                case -126:
                    error = WSErrorTypes.ET_E_NO_DCC_SCANNER;
                    errorString = "Serial number or identification does not match DCC scanners.";
                    break;
                case -202:
                    error = WSErrorTypes.ET_B1000_START_ACQ;
                    errorString = "Error during SCSI communication.  This problem seems to be more prevalent when running 16-bit applications.  It appears to be a communication problem between ASPI and the operating system on fast machines with low power.";
                    break;
                case -203:
                    error = WSErrorTypes.ET_B1000_CLR_ERR;
                    errorString = "Error while calling scanner to clear errors.  Clear errors is called after a scanner error and to clear the scanner before issuing certain commands to the scanner.";
                    break;
                case -204:
                    error = WSErrorTypes.ET_B1000_BADGE;
                    errorString = "Badge reader support has not been added at the current time.";
                    break;
                case -205:
                    error = WSErrorTypes.ET_B1000_GET_DOC;
                    errorString = "Error when calling get document.  This function starts the scan by requesting the scanner to input a document.   An error here is a SCSI communication error and not a scanner malfunction.";
                    break;
                case -206:
                    error = WSErrorTypes.ET_B1000_SCSI_ACQ;
                    errorString = "Error while retrieving the scanned data.";
                    break;
                case -207:
                    error = WSErrorTypes.ET_B1000_TIME_OUT;
                    errorString = "Time out during a SCSI command.";
                    break;
                case -208:
                    error = WSErrorTypes.ET_B1000_DMA_TRANSFER;
                    errorString = "Time out or error during DMA transfer";
                    break;
                case -209:
                    error = WSErrorTypes.ET_B1000_MAGN_READER;
                    errorString = "Error from Magnetic reader while reading magnetic code (MICR).";
                    break;
                case -211:
                    error = WSErrorTypes.ET_B1000_SEND_CONFIG;
                    errorString = "Error while sending configuration or *.INI parameters to scanner.";
                    break;
                // This is E_END_LOOP's value. FeedLoop treats it as an empty feeder and does not
                // report it, so this entry is reached only when another path passes -212 to
                // HandlePendingError.
                case -212:
                    error = WSErrorTypes.ET_B1000_NO_CHEQUES;
                    errorString = "No checks in the feeder.  Check that checks are past the feed sensor in the input feeder.";
                    break;
                case -215:
                    error = WSErrorTypes.ET_B1000_NO_LOOP;
                    errorString = "Loop not terminated.  Document did not completely clear end sensor.  Remove document from scan path.";
                    break;
                case -216:
                    error = WSErrorTypes.ET_B1000_NO_FEED;
                    errorString = "No feeding.  Unable to load document.";
                    break;
                case -217:
                    error = WSErrorTypes.ET_B1000_DOUBLE_FEED;
                    errorString = "Two or more documents in the check path.  Double feed problem. ";
                    break;
                case -218:
                    error = WSErrorTypes.ET_B1000_TMPFILE_ERR;
                    errorString = "Error creating temp file.";
                    break;
                case -219:
                    error = WSErrorTypes.ET_B1000_DANGEROUS;
                    errorString = "The cover is up on the scanner.";
                    break;
                case -220:
                    error = WSErrorTypes.ET_B1000_PAPER_JAM;
                    errorString = "Document is jammed in track.";
                    break;
                case -222:
                    error = WSErrorTypes.ET_B1000_DISK_READ;
                    errorString = "Disk read/write error.";
                    break;
                case -223:
                    error = WSErrorTypes.ET_B1000_MEM_ALLOC;
                    errorString = "Unable to allocate memory. ";
                    break;
                case -224:
                    error = WSErrorTypes.ET_B1000_MEM_NOT_AVAILABLE;
                    errorString = "Unable to allocate memory or memory was not allocated previously as expected.";
                    break;
                case -227:
                    error = WSErrorTypes.ET_MICR_PARSE_ERROR;
                    errorString = "If the user enabled the CFG_REPORT_MICR_PARSE_ERROR then Magnetic MICR lines are tested for multiple routing and amount fields.  ";
                    break;
                case -230:
                    error = WSErrorTypes.ET_B1000_GRAYFILE;
                    errorString = "Scan to file with gray not supported ";
                    break;
                case -231:
                    error = WSErrorTypes.ET_B1000_ROTATE;
                    errorString = "Problem with rotation of file";
                    break;
                case -232:
                    error = WSErrorTypes.ET_B1000_USI_COMPRESS;
                    errorString = "Problem with UniSoft Imaging compression";
                    break;
                case -233:
                    error = WSErrorTypes.ET_B1000_DISK_WRITE;
                    errorString = "Error while writing to file.";
                    break;
                case -234:
                    error = WSErrorTypes.ET_B1000_USI_ROTATE;
                    errorString = "Problem with UniSoft Imaging rotation";
                    break;
                case -315:
                    error = WSErrorTypes.ET_BUIC_ERROR_GET_MICR;
                    errorString = "TIFF magnetic code TAG not found.";
                    break;
                case -316:
                    error = WSErrorTypes.ET_BUIC_ERROR_IMAGETYPE;
                    errorString = "Not a TIFF file.";
                    break;
                case -317:
                    error = WSErrorTypes.ET_BUIC_ERROR_SETTING_MICR_TAG;
                    errorString = "Error setting magnetic code TAG.";
                    break;
                case -318:
                    error = WSErrorTypes.ET_BUIC_ERROR_SAME_FILENAME;
                    errorString = "Cannot copy file to itself.";
                    break;
                case -319:
                    error = WSErrorTypes.ET_BUIC_ERROR_SET_MICR;
                    errorString = "Error setting TIFF magnetic code TAG.";
                    break;
                case -510:
                    error = WSErrorTypes.ET_SCAN_GET_DOC;
                    errorString = "Problem with low level SCSI command Get Document  to scanner.";
                    break;
                case -516:
                    error = WSErrorTypes.ET_FAIL_PMEC;
                    errorString = "Failure of SCSI command to set mechanical configuration parameters.  Scanner was busy or parameters were invalid.";
                    break;
                case -517:
                    error = WSErrorTypes.ET_SCSICMD_ERR;
                    errorString = "Failure of SCSI command.";
                    break;
                case -518:
                    error = WSErrorTypes.ET_ERR_LIGHTCAL;
                    errorString = "Error with light calibration.";
                    break;
                case -519:
                    error = WSErrorTypes.ET_ERR_BLACKLEVCAL;
                    errorString = "Error with black level calibration.";
                    break;
                case -520:
                    error = WSErrorTypes.ET_ERR_WHITELEVCAL;
                    errorString = "Error with white level calibration.";
                    break;
                case -521:
                    error = WSErrorTypes.ET_MICRRD_ERR;
                    // This code, like -522 and -644, maps to a type with empty text, so the
                    // ErrorEvent carries no message.
                    errorString = "";
                    break;
                case -522:
                    error = WSErrorTypes.ET_BADINSERT_ERR;
                    errorString = "";
                    break;
                case -524:
                    error = WSErrorTypes.ET_SCAN_ERRFLASH;
                    errorString = "Scanner cover is open or not correctly latched.";
                    break;
                case -525:
                    error = WSErrorTypes.ET_BAD_MICR;
                    errorString = "Magnetic code had an unreadable character or was not found.";
                    break;
                case -526:
                    error = WSErrorTypes.ET_CLEARPRT_ERR;
                    errorString = "Error while clearing printer of previous BMP file.";
                    break;
                case -527:
                    error = WSErrorTypes.ET_LOADPRT_ERR;
                    errorString = "Error while loading printer with BMP file or print string.";
                    break;
                case -528:
                    error = WSErrorTypes.ET_EEREAD_ERR;
                    errorString = "Error reading EEPROM’s.";
                    break;
                case -529:
                    error = WSErrorTypes.ET_EEUPDATE_ERR;
                    errorString = "Error updating EEPROM’s on scanner.";
                    break;
                case -530:
                    error = WSErrorTypes.ET_GETDOC_ERR;
                    errorString = "Error getting a document.  Error with Get document SCSI command.";
                    break;
                case -540:
                    error = WSErrorTypes.ET_ENDDOC_ERR;
                    errorString = "Error with end document SCSI command.";
                    break;
                case -541:
                    error = WSErrorTypes.ET_SETDOCPOS_ERR;
                    errorString = "Error with set document position.";
                    break;
                case -542:
                    error = WSErrorTypes.ET_EJECT_ERR;
                    errorString = "Error while ejecting a document.";
                    break;
                case -543:
                    error = WSErrorTypes.ET_FAIL_TMPCFG;
                    errorString = "Failure of temporary configuration command.";
                    break;
                case -544:
                    error = WSErrorTypes.ET_TMPCFG_REJECTED;
                    errorString = "Temporary configuration rejected.";
                    break;
                case -545:
                    error = WSErrorTypes.ET_FAIL_ACQPAR;
                    errorString = "Configuration failed.";
                    break;
                case -546:
                    error = WSErrorTypes.ET_ACQPAR_REJECT;
                    errorString = "Configuration rejected.";
                    break;
                case -547:
                    error = WSErrorTypes.ET_PMEC_REJECTED;
                    errorString = "Mechanical configuration rejected.";
                    break;
                case -548:
                    error = WSErrorTypes.ET_GETSTATUS_ERR;
                    errorString = "Error getting status.";
                    break;
                case -549:
                    error = WSErrorTypes.ET_CLRERR_ERR;
                    errorString = "Error clearing errors.";
                    break;
                case -550:
                    error = WSErrorTypes.ET_ACQTIME_OUT;
                    errorString = "Acquisition time out error.";
                    break;
                case -551:
                    error = WSErrorTypes.ET_MICRTIME_OUT;
                    errorString = "MICR has timed out.";
                    break;
                case -552:
                    error = WSErrorTypes.ET_BAD_PARAM_ERR;
                    errorString = "Invalid parameter or parameter setting.";
                    break;
                case -553:
                    error = WSErrorTypes.ET_E_NO_PRINT_HEAD;
                    errorString = "No printer cartridge detected.  Verify printer cartridge is present and properly seated OR turn off printer option (in configuration or *.INI file).";
                    break;
                case -554:
                    error = WSErrorTypes.ET_E_NO_DPI100_BW;
                    errorString = "100 DPI Black/white images not currently supported.";
                    break;
                case -555:
                    error = WSErrorTypes.ET_E_BITS_PER_PIXEL;
                    errorString = "Requested bits per pixel are invalid. ";
                    break;
                case -556:
                    error = WSErrorTypes.ET_E_EXCEEDS_MAX;
                    errorString = "Maximum of 3600 lines is exceeded.";
                    break;
                case -557:
                    error = WSErrorTypes.ET_E_INIFILEPATH;
                    errorString = "Invalid Configuration File";
                    break;
                case -558:
                    error = WSErrorTypes.ET_E_CFGFILEPATH;
                    errorString = "Usually unable to create configuration file used to communicate to low level DLL’s";
                    break;
                case -600:
                    error = WSErrorTypes.ET_E_OPEN_FONT_FILE;
                    errorString = "Error opening the font file for print string.";
                    break;
                case -601:
                    error = WSErrorTypes.ET_FONTFILE_ERR;
                    errorString = "Error reading the font file for print string.";
                    break;
                case -602:
                    error = WSErrorTypes.ET_ERR_DESTSELECT;
                    errorString = "Maxtime waiting for host sorting was exceeded.  During a Hold and View session TS400SetPocket was not called within 10 seconds of the completion of a scan.";
                    break;
                case -603:
                    error = WSErrorTypes.ET_E_ERR_FLASH;
                    errorString = "Error downloading to flash memory.  Application should not be downloading to flash memory.  Please notify technical support if this error is seen.";
                    break;
                case -604:
                    error = WSErrorTypes.ET_E_HOSTSORT_TIMEOUT;
                    errorString = "Application did not notify scanner of pocket selection before timeout.  Application should send pocket information more quickly.";
                    break;
                case -605:
                    error = WSErrorTypes.ET_NOT_SUPPORTED;
                    errorString = "Function or option no longer supported by this DLL.  See if more recent function is available or if option no longer supported by scanner.";
                    break;
                case -606:
                    error = WSErrorTypes.ET_ERR_CFGCREATION;
                    errorString = "Error creating configuration.  Is disk write protected or does the BUICScan.ini file have invalid parameters.";
                    break;
                case -607:
                    error = WSErrorTypes.ET_IMAGE_TOO_LONG;
                    errorString = "Image was too long.";
                    break;
                case -608:
                    error = WSErrorTypes.ET_TS2_CALLBACK_FULL;
                    errorString = "User has been setting too many call back functions and overloaded call back storage area.";
                    break;
                case -609:
                    error = WSErrorTypes.ET_FORMAT_ERR;
                    errorString = "Format error.  TIFF images are bitonal (black/white) while JPEG and BMP are gray scale images.";
                    break;
                case -610:
                    error = WSErrorTypes.ET_NO_DATA_AVAIL;
                    errorString = "Scanner did not save any data when document was scanned.  Is at least one of these options set: front back or MICR.";
                    break;
                case -614:
                    error = WSErrorTypes.ET_E_POST;
                    errorString = "Unable to post a message.  Windows error.";
                    break;
                case -615:
                    error = WSErrorTypes.ET_TS2_ERR_GENERIC;
                    errorString = "Generic error on TS200.";
                    break;
                case -616:
                    error = WSErrorTypes.ET_TS2_ERR_DEVID_NOTVALID;
                    errorString = "Was TS200 connected and initialized.";
                    break;
                case -617:
                    error = WSErrorTypes.ET_TS2_ERR_NOPORTAVAILABLE;
                    errorString = "No USB port available.";
                    break;
                case -618:
                    error = WSErrorTypes.ET_TS2_ERR_OPENDEVICE;
                    errorString = "Open port Error.";
                    break;
                case -619:
                    error = WSErrorTypes.ET_TS2_ERR_NOCONNECTION;
                    errorString = "Device not connected.";
                    break;
                case -620:
                    error = WSErrorTypes.ET_TS2_ERR_INVALID_FUNCTION;
                    errorString = "Incorrect function.  Windows error.";
                    break;
                case -621:
                    error = WSErrorTypes.ET_TS2_ERR_FILE_NOT_FOUND;
                    errorString = "The system cannot find the file specified.  Windows error.";
                    break;
                case -622:
                    error = WSErrorTypes.ET_TS2_ERR_ACCESS_DENIED;
                    errorString = "The access is denied.  Windows error. Or Command Order Error.";
                    break;
                case -623:
                    error = WSErrorTypes.ET_TS2_ERR_INVALID_HANDLE;
                    errorString = "The handle is invalid.  Windows error.";
                    break;
                case -624:
                    error = WSErrorTypes.ET_TS2_NOT_ENOUGH_MEMORY;
                    errorString = "Not enough storage is available to process this command.  Windows error.";
                    break;
                case -625:
                    error = WSErrorTypes.ET_TS2_ERR_INVALID_ACCESS;
                    errorString = "The access code is invalid.  Windows error.";
                    break;
                case -626:
                    error = WSErrorTypes.ET_TS2_ERR_INVALID_DATA;
                    errorString = "The data is invalid.  Windows error.";
                    break;
                case -627:
                    error = WSErrorTypes.ET_TS2_ERR_BAD_UNIT;
                    errorString = "The system cannot find the device specified.  Windows error.";
                    break;
                case -628:
                    error = WSErrorTypes.ET_TS2_ERR_NOT_READY;
                    errorString = "The device is not ready.  Windows error.  Check USB cable and allow a few seconds to reset.";
                    break;
                case -629:
                    error = WSErrorTypes.ET_TS2_ERR_BAD_COMMAND;
                    errorString = "The device does not recognize the command.  Windows error.";
                    break;
                case -630:
                    error = WSErrorTypes.ET_TS2_ERR_BAD_LENGTH;
                    errorString = "The program issued a command but the command length is incorrect.";
                    break;
                case -631:
                    error = WSErrorTypes.ET_TS2_ERR_WRITE_FAULT;
                    errorString = "The system cannot write to the specified device.  Windows error.";
                    break;
                case -632:
                    error = WSErrorTypes.ET_TS2_ERR_READ_FAULT;
                    errorString = "The system cannot read from the specified device.  Windows error.";
                    break;
                case -633:
                    error = WSErrorTypes.ET_TS2_ERR_GEN_FAILURE;
                    errorString = "A device attached to the system is not functioning.  Windows error.";
                    break;
                case -634:
                    error = WSErrorTypes.ET_TS2_ERR_INVALID_PARAMETER;
                    errorString = "The parameter is incorrect.";
                    break;
                case -636:
                    error = WSErrorTypes.ET_TS2_ERR_IO_DEVICE;
                    errorString = "The request could not be performed because of an I/O device error.  Windows error.";
                    break;
                case -637:
                    error = WSErrorTypes.ET_TS2_ERR_INVALID_DLL;
                    errorString = "One of the library files needed to run this application is damaged.";
                    break;
                case -638:
                    error = WSErrorTypes.ET_TS2_ERR_DLL_NOT_FOUND;
                    errorString = "One of the library files needed to run this application cannot be found.  Windows error.";
                    break;
                case -639:
                    error = WSErrorTypes.ET_TS2_ERR_DEVICE_REINITIALIZATION_NEEDED;
                    errorString = "The indicated device requires re-initialization due to hardware errors.";
                    break;
                case -640:
                    error = WSErrorTypes.ET_TS2_ERR_DEVICE_NOT_CONNECTED;
                    errorString = "The device is not connected.  Windows error.";
                    break;
                case -641:
                    error = WSErrorTypes.ET_TS2_ERR_DEVICE_REINITIALIZATION_NEEDED;
                    errorString = "An attempt was made to perform initialization when initialization was already completed.";
                    break;
                case -642:
                    error = WSErrorTypes.ET_TS2_ERR_NO_MORE_DEVICES;
                    errorString = "No more local devices.  Windows error.";
                    break;
                case -643:
                    error = WSErrorTypes.ET_TS4_UNABLE_TO_LOAD_TS4DLL;
                    errorString = "Unable to load TS4 DLL.";
                    break;
                case -644:
                    error = WSErrorTypes.ET_TS2_ERR_FRANKER;
                    errorString = "";
                    break;
                case -645:
                    error = WSErrorTypes.ET_DP_UNABLE_TO_LOAD_DOCPDLL;
                    errorString = "Error Loading DocketPort Librarys";
                    break;
                case -646:
                    error = WSErrorTypes.ET_USER_HALTED;
                    errorString = "User Halted Button Pressed on BX7200 Keyboard.";
                    break;
                case -647:
                    error = WSErrorTypes.ET_TS2_ERR_POCKETFULL;
                    errorString = "Pocket Full on BX7200 – Scanning Stopped";
                    break;
                case -648:
                    error = WSErrorTypes.ET_TS2_ERR_OTHER;
                    errorString = "BX7200 Pocket Selection Error";
                    break;
                case -649:
                    error = WSErrorTypes.ET_TS5_VOLTAGE_FAULT;
                    errorString = "Bad power or power supply.";
                    break;
                case -650:
                    error = WSErrorTypes.ET_TS5_SENSORBLOCKED;
                    errorString = "Unexpected blockage in track.  Could be a dirty sensor.";
                    break;
                case -651:
                    error = WSErrorTypes.ET_TS5_UNABLE_TO_LOAD_TS5DLL;
                    errorString = "TS5DLL.DLL is missing";
                    break;
                case -652:
                    error = WSErrorTypes.ET_TS5_AUTOALIGNMENT_FAULT;
                    errorString = "Auto-Alignment Hardware Error";
                    break;
                case -701:
                    error = WSErrorTypes.ET_CHECKENDORSEMENT_PARAM_ERROR;
                    errorString = "Bad parameter passed to check endorsement functions.";
                    break;
                case -702:
                    error = WSErrorTypes.ET_CHECKENDORSEMENT_MEMORY_ERROR;
                    errorString = "Unable to allocate enough memory for check endorsement functions.";
                    break;
                case -703:
                    error = WSErrorTypes.ET_CHECKENDORSEMENT_ROTATE_ERROR;
                    errorString = "Error rotating in check endorsement functions.";
                    break;
                case -704:
                    error = WSErrorTypes.ET_CHECKENDORSEMENT_BMP_FILE_ERROR;
                    errorString = "BMP File writing error in check endorsement functions.";
                    break;
                case -705:
                    error = WSErrorTypes.ET_CHECKENDORSEMENT_MIRROR_ERROR;
                    errorString = "Error while mirroring BMP in check endorsement functions.";
                    break;
                case -706:
                    error = WSErrorTypes.ET_CHECKENDORSEMENT_TEXT_CONVERT_ERROR;
                    errorString = "Error while converting text to a BitMap image in check endorsement functions.";
                    break;
                case -707:
                    error = WSErrorTypes.ET_E_OPEN_STAT_FILE;
                    errorString = "Could not open a statistics file for the given scanner in system directory.";
                    break;
                case -708:
                    error = WSErrorTypes.ET_E_READ_STAT_FILE;
                    errorString = "Could not read statistics from statistics file for given scanner in system directory.";
                    break;
                case -709:
                    error = WSErrorTypes.ET_E_WRITE_STAT_FILE;
                    errorString = "Could not write statistics from statistics file for given scanner in system directory.";
                    break;
                // Any code not listed, including positive driver results that somehow arrive here,
                // is reported as ET_NULL with "Unknown Error.".
                default:
                    error = WSErrorTypes.ET_NULL;
                    errorString = "Unknown Error.";
                    break;
            }

            return error;
        }

        /// <summary>
        /// Empty; the constructor calls it and then sets the page's Text itself.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
