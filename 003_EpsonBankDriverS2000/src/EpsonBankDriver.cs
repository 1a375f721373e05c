/*
 * Drives a check scanner through the Epson bank-device library. It opens and configures the
 * device, runs a continuous feed, and reports results through static events instead of return
 * values. A caller runs Initialize, then StartScan, and later StopScan and Shutdown. During a feed
 * the library calls MFDevice_MicrStatusCallback, which sends data-ready notices to
 * DataReceiveDoneCallback (MICR text and four images per item), completion notices to
 * FunctionDoneCallback (re-arming the feed) and errors to ErrorCallback. Failures go through
 * HandlePendingError, which maps library codes with ConvertErrorCode. The settings message kept by
 * Initialize is shared state that the callbacks read for sequence numbers, franking and
 * endorsement text.
 */
using WSErrorTypes = EpsonBankDriverS1000.WSErrorTypes;
using com.epson.bank.driver;
using System;
using System.IO;

namespace EpsonBankDriverS2000
{
    /// <summary>
    /// One instance owns one device connection through mfDev, its flags and its saved settings
    /// message. The events it raises are static, so they are shared with every other instance.
    /// Public calls and library callbacks both read and write the same fields.
    /// </summary>
    public class EpsonBankDriver
    {
        #region PublicMembers

        public string statusString { get; set; }
        /// <summary>
        /// The identity strings start as N/A in the constructor and are overwritten by
        /// InitializeParameters from device capability replies. GetScanInfo only reports these
        /// cached values and never queries the device itself.
        /// </summary>
        public string makeString { get; set; }
        public string modelString { get; set; }
        public string snString { get; set; }
        public string apiVerString { get; set; }
        public string releaseString { get; set; }
        /// <summary>
        /// Filled from Environment.OSVersion of the host running this code, not from the device,
        /// and only once InitializeParameters reaches that step.
        /// </summary>
        public string osVerString { get; set; }

        #endregion

        #region CustomEvents

        /// <summary>
        /// These events are static, so every instance raises them to the same subscribers. The fire
        /// methods invoke them without a null check, except the error event, so a handler must be
        /// attached to each other event before calling any public method.
        /// </summary>
        public static event EventHandler<EpsonInitializeEventArgs> InitializeCompleteEvent;
        public static event EventHandler<EpsonScannerInfoEventArgs> ScannerInfoReadyEvent;
        public static event EventHandler<EpsonStartScanEventArgs> StartScanCompleteEvent;
        public static event EventHandler<EpsonStopScanEventArgs> StopScanCompleteEvent;
        public static event EventHandler<EpsonShutdownEventArgs> ShutdownCompleteEvent;
        /// <summary>
        /// Raised once per item, and only when every image fetch succeeds. A failed step raises
        /// ScanErrorEvent instead, and that item produces no ScanItemReadyEvent.
        /// </summary>
        public static event EventHandler<EpsonScanItemReadyEventArgs> ScanItemReadyEvent;
        public static event EventHandler<EpsonScanErrorEventArgs> ScanErrorEvent;
        public static event EventHandler<EpsonWriteLogEventArgs> WriteLogEvent;

        #endregion

        #region PrivateMembers

        /// <summary>
        /// Scratch text shared by HandlePendingError and ConvertErrorCode. The first sets it to the
        /// caller's message, the second may overwrite it with a mapped library message, and it is
        /// emptied again once the error event has been raised.
        /// </summary>
        private string errorString;
        /// <summary>
        /// Saved by Initialize and read later by InitializeParameters, DataReceiveDoneCallback and
        /// SetEndorsementText, so it must be set before any feed starts. Calling Initialize again
        /// with a new message changes the sequence numbers, franking and endorsement text of items
        /// captured after that call.
        /// </summary>
        private EpsonInitMsg initMsg;

        //semaphores
        private bool isInitializing;
        /// <summary>
        /// Cleared where the feed ends (a stop, a device error stop, a failed feed start or re-arm);
        /// an error on one item or its endorsement leaves it set, as the device still feeds.
        /// </summary>
        private bool isFeeding;
        private bool isShuttingDown;
        /// <summary>
        /// Set when Shutdown is called during a feed. After a successful cancel, StopScan then
        /// calls Shutdown again instead of raising its own stop event. That second Shutdown sees
        /// isFeeding false and closes the device.
        /// </summary>
        private bool sdWhileFeeding;
        #endregion

        #region EPSONClasses

        /// <summary>
        /// mfScanFront and mfScanBack serve twice: InitializeParameters fills and sends them as
        /// front and back scan settings, and DataReceiveDoneCallback passes them to GetScanImage to
        /// receive image data. mfBase, mfMicr and mfProcess hold the base, MICR and process
        /// parameter blocks.
        /// </summary>
        private MFDevice mfDev;
        private MFBase mfBase;
        private MFScan mfScanFront;
        private MFScan mfScanBack;
        private MFMicr mfMicr;
        private MFProcess mfProcess;

        #endregion

        #region EPSONCallBacks

        //MFDevice
        //SCNMICRStatus
        //StartEndorsementStatus

        //Not used: NetworkInterruptStatus, SelectedNetworkIntStatus, ReleasedNetworkIntStatus,
        //MSRPullOutStatus, SecurityDetectionStatus, RelayStatus, JPWatchStatus, MonPrnStatus

        public EpsonBankDriver()
        {
            // Initialize private members
            errorString = "";
            isInitializing = false;
            isFeeding = false;
            isShuttingDown = false;
            sdWhileFeeding = false;

            // Create instances of EPSON driver classes
            mfDev = new MFDevice();
            mfBase = new MFBase();
            mfScanFront = new MFScan();
            mfScanBack = new MFScan();
            mfMicr = new MFMicr();
            mfProcess = new MFProcess();

            //Connect to callback methods
            mfDev.SCNMICRStatusCallback += new MFDevice.SCNMICRStatusCallbackHandler(MFDevice_MicrStatusCallback);
            // Both handlers are attached once, in the constructor. StartScan and
            // FunctionDoneCallback only repeat the SetStatusBack calls, so the handlers are in
            // place before any feed starts.
            mfDev.StartEndorsementStatusCallback += new MFDevice.StartEndorsementStatusCallbackHandler(MFDevice_EndorsementStatusCallBack);

            // Initialize infostrings to N/A
            makeString = "N/A";
            modelString = "N/A";
            snString = "N/A";
            apiVerString = "N/A";
            releaseString = "N/A";
            osVerString = "N/A";
        }

        /// <summary>
        /// Opens the device named by the scanner type and then applies InitializeParameters. The
        /// outcome is reported only through InitializeCompleteEvent, which follows a ScanErrorEvent
        /// on failure. Only types 8 and 10 are accepted, each passing its own device-name list to
        /// OpenMonPrinter; any other type raises internal error 200 without touching the device.
        /// msg is stored before anything else because InitializeParameters and every later callback
        /// read it.
        /// </summary>
        public void Initialize(EpsonInitMsg msg)
        {
            try
            {
                //Set semaphores, save msg
                isInitializing = true;
                initMsg = msg;

                //Set config dir if necessary
                SetConfigDir();

                //Attempt to open the scanner
                int result = 0;
                if (initMsg.m_scannerType == 8)
                {
                    result = (int)mfDev.OpenMonPrinter(OpenType.IT_PRINT_STATION, "TM-S9000U,TM-S2000U");
                }
                else if (initMsg.m_scannerType == 10)
                {
                    result = (int)mfDev.OpenMonPrinter(OpenType.IT_PRINT_STATION, "TM-S1000U");
                }
                else
                {
                    // 200 is an internal code, not a library result, so ConvertErrorCode maps it
                    // to ET_GEN_INITIALIZE and keeps this message text unchanged in the error
                    // event.
                    HandlePendingError(200, "There was an error initializing the scanner: scannerType '" + initMsg.m_scannerType + "' is not a supported Epson scanner type.");
                    isInitializing = false;
                    InitEvent(this, false, "Exception at Initialize(): scannerType '" + initMsg.m_scannerType + "' is not a supported Epson scanner type.");
                    return;
                }                
                if (result != 0)
                {
                    // A failed open passes the library's own code through. The error event
                    // therefore carries the mapped library message, for example -20 becomes
                    // "Already opened", and that replaces the text given here.
                    HandlePendingError(result, "There was an error initializing the scanner.");
                    isInitializing = false;
                    InitEvent(this, false, "There was an error initializing the scanner.");
                    return;
                }

                //Initialize hardware parameters to recommended defaults
                result = InitializeParameters();
                if (result != 0)
                {
                    // InitializeParameters has already raised its own error event, so here the
                    // opened device is only closed. The close result is overwritten and not
                    // reported, and the init event names InitializeParameters as the failing step.
                    result = (int)mfDev.CloseMonPrinter();
                    isInitializing = false;
                    InitEvent(this, false, "Error at InitializeParameters().");
                    return;
                }

                //All good, return success!
                isInitializing = false;
                InitEvent(this, true, "Epson API Initialized.");
            }
            catch (Exception ex)
            {
                // Exceptions are reported with internal code 200. ConvertErrorCode keeps the text
                // for that code, so subscribers see the exception message itself.
                HandlePendingError(200, "Exception at Initialize(): " + ex.Message);
                isInitializing = false;
                InitEvent(this, false, "Exception at Initialize(): " + ex.Message);
            }
        }

        /// <summary>
        /// Does not query the device. It raises ScannerInfoReadyEvent with the strings cached by
        /// InitializeParameters, which are still N/A if that method has not run. The OS version is
        /// N/A too at that point, since it is also read there.
        /// </summary>
        public void GetScanInfo()
        {
            try
            {
                ScanInfoEvent(this, true, "Scanner Info retrieved successfully.", makeString, modelString, snString, apiVerString, releaseString, osVerString);
            }
            catch (Exception ex)
            {
                HandlePendingError(201, "Failed to retrieve scanner info: " + ex.Message);
                // On failure every field of the event is N/A instead of the cached strings.
                ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + ex.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        public void StartScan()
        {
            try
            {
                // Each assignment to result replaces the previous one, so only the START_FEED
                // result decides success. The results of the two SetStatusBack calls are not
                // inspected.
                ErrorCode result = ErrorCode.ESUCCESS;

                //Set ready for read
                result = mfDev.SCNMICRSetStatusBack();

                //Set ready for endorsement
                result = mfDev.StartEndorsementSetStatusBack();

                //Set ready for feeding
                result = mfDev.SCNMICRFunctionContinuously(FunctionType.START_FEED);

                //Check result and respond
                if (result == ErrorCode.ESUCCESS)
                {
                    // From here, items arrive through MFDevice_MicrStatusCallback until StopScan,
                    // ErrorCallback or a failed re-arm in FunctionDoneCallback clears the flag.
                    isFeeding = true;
                    StartScanEvent(this, true, "Start Scan routine complete.  Feed starting...");
                }
                else
                {
                    // The raw library code is passed on, so a mapped code replaces "Feed Error"
                    // with its own text. Internal code 202 is used only when an exception is
                    // thrown.
                    HandlePendingError((int)result, "Feed Error");
                    isFeeding = false;
                    StartScanEvent(this, false, "Start Scan failed to start.  StartFeeding() failed.");
                }
            }
            catch (Exception ex)
            {
                HandlePendingError(202, "Start Scan routine failed: " + ex.Message);
                isFeeding = false;
                StartScanEvent(this, false, "Start Scan routine failed: " + ex.Message);
            }
        }

        /// <summary>
        /// When no feed is running it reports success without calling the device. Otherwise it
        /// stops status callbacks and cancels the feed with a reset-eject, clearing isFeeding only
        /// when the cancel succeeds. A failed cancel leaves isFeeding set, so a later StopScan, or
        /// a Shutdown routed through StopScan, attempts the cancel again.
        /// </summary>
        public void StopScan()
        {
            try
            {
                if (isFeeding)
                {
                    //Cancel callbacks
                    var result = mfDev.SCNMICRCancelStatusBack();

                    //Stop feeding
                    result = mfDev.SCNMICRCancelFunction(MfEjectType.P_MF_TYPE_RESET_EJECT);
                    if (result == ErrorCode.ESUCCESS)
                    {
                        isFeeding = false;
                        // During a shutdown the stop event is not raised. The nested Shutdown call
                        // raises ShutdownCompleteEvent instead, so a caller that invoked Shutdown
                        // while feeding gets only the shutdown event.
                        if (sdWhileFeeding)
                        {
                            sdWhileFeeding = false;
                            Shutdown();
                        }
                        else
                        {
                            StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                        }
                    }
                    else
                    {
                        // An empty message is passed, so the error event's text is the mapped
                        // library text, or empty for codes that ConvertErrorCode does not map.
                        HandlePendingError((int)result, "");
                        StopScanEvent(this, false, "Could not stop feeding - Stop Scan routine failed.");
                    }
                }
                else
                {
                    StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                }
            }
            catch (Exception ex)
            {
                HandlePendingError(203, "Exception at StopScan(): " + ex.Message);
                StopScanEvent(this, false, "Exception at StopScan(): " + ex.Message);
            }
        }

        /// <summary>
        /// Closes the device connection, first stopping any running feed. With a feed running it
        /// defers: it sets sdWhileFeeding and calls StopScan, which calls Shutdown again on a
        /// successful cancel. The second pass finds isFeeding false and performs the close. The
        /// CloseMonPrinter result decides the success flag of ShutdownCompleteEvent.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                //Set semaphores
                isShuttingDown = true;

                if (isFeeding)
                {
                    sdWhileFeeding = true;
                    StopScan();
                }
                else
                {
                    //Close Printer connection
                    ErrorCode result = mfDev.CloseMonPrinter();
                    if (result != 0)
                    {
                        // The library code is mapped by ConvertErrorCode; for mapped codes the
                        // event text is the library message, not this string with the result
                        // appended.
                        HandlePendingError((int)result, "Failed to shutdown scanner: CloseMonPrinter() result=" + result);
                        isShuttingDown = false;
                        ShutdownEvent(this, false, "Failed to shutdown scanner: CloseMonPrinter() result=" + result);
                    }
                    else
                    {
                        isShuttingDown = false;
                        ShutdownEvent(this, true, "Shutdown routine completed successfully.");
                    }
                }
            }
            catch (Exception ex)
            {
                HandlePendingError(204, "Failed to shutdown scanner: " + ex.Message);
                sdWhileFeeding = false;
                isShuttingDown = false;

                ShutdownEvent(this, false, "Failed to shutdown scanner: " + ex.Message);
            }
        }

        /// <summary>
        /// Entry point for library status notices during a feed. A non-success substatus is handled
        /// as an error before the main status is examined, so no data is read for that notice.
        /// Otherwise the main status is compared as an integer against each known value in turn,
        /// and statuses not listed here are ignored.
        /// </summary>
        public void MFDevice_MicrStatusCallback(int dwTransactionNumber, MainStatus wMainStatus, ErrorCode wSubStatus, string pPortName)
        {
            //Check for error
            if (wSubStatus != ErrorCode.ESUCCESS)
            {
                // An error notice ends the whole feed, not just this item, because ErrorCallback
                // cancels the function and clears isFeeding.
                ErrorCallback(dwTransactionNumber, wSubStatus);
                return;
            }

            if ((Int32)wMainStatus == (Int32)MainStatus.P_MF_CALLBACK_TYPE_CHECK_PAPER_PROCESS_START)
            {
                CheckPaperProcessStartCallback(dwTransactionNumber);
            }

            // Data-ready is the notice that produces an item: MICR text and images are fetched for
            // this transaction number inside that call.
            if ((Int32)wMainStatus == (Int32)MainStatus.P_MF_CALLBACK_TYPE_DATA_RECEIVE_DONE)
            {
                DataReceiveDoneCallback(dwTransactionNumber);
            }

            if ((Int32)wMainStatus == (Int32)MainStatus.P_MF_CALLBACK_TYPE_CHECK_PAPER_PROCESS_DONE)
            {
                CheckPaperProcessDoneCallback(dwTransactionNumber);
            }

            // Function-done re-arms the device so the continuous feed goes on; without this step
            // no further items would be requested.
            if ((Int32)wMainStatus == (Int32)MainStatus.P_MF_CALLBACK_TYPE_FUNCTION_DONE)
            {
                FunctionDoneCallback(dwTransactionNumber);
            }

            if ((Int32)wMainStatus == (Int32)MainStatus.P_MF_CALLBACK_TYPE_ERROR_STOP)
            {
                ErrorCallback(dwTransactionNumber, wSubStatus);
            }
        }

        private void CheckPaperProcessStartCallback(int dwTransactionNumber)
        {
            //Not used
        }

        /// <summary>
        /// Collects one item: it builds the sequence number, reads MICR text, optionally sets
        /// franking, then fetches four images and raises ScanItemReadyEvent. The fetch order is
        /// front 1-bit BMP, front 8-bit gray JPEG, back 1-bit BMP, back gray JPEG, and each fetch
        /// is preceded by its own face, depth and format calls. Any failure after the MICR read
        /// raises an error and returns with no item event, while isFeeding stays set.
        /// </summary>
        private void DataReceiveDoneCallback(int dwTransactionNumber)
        {
            //Create seq no
            long transNum = (long)dwTransactionNumber;
            // Example: m_seqStart 1000, m_nSequenceIncrement 5 and transaction 3 give 1000 + 3 * 5
            // = 1015. The transaction number is widened to long first, so the product is not
            // computed in int.
            long seqNum = initMsg.m_seqStart + (transNum * initMsg.m_nSequenceIncrement);

            //Read the MICR
            var result = ErrorCode.ESUCCESS;
            // A failed MICR read does not stop the item: the line is sent as an empty string and
            // the images are still fetched.
            result = mfDev.GetMicrText(dwTransactionNumber, mfMicr);
            string strMicrLine;
            if (result == ErrorCode.ESUCCESS)
            {
                strMicrLine = mfMicr.MicrStr;
                // Rewrites three letters in the library's MICR text on every occurrence: t becomes
                // d, o becomes c and a becomes b, so "t123o" turns into "d123c". Trailing NUL
                // characters are trimmed afterwards.
                strMicrLine = strMicrLine.Replace('t', 'd');
                strMicrLine = strMicrLine.Replace('o', 'c');
                strMicrLine = strMicrLine.Replace('a', 'b');
                strMicrLine = strMicrLine.TrimEnd('\0');
            }
            else
            {
                strMicrLine = "";
            }

            //Set Franking
            if (initMsg.m_scannerType == 10 && initMsg.m_bEnableFranking)
            {
                result = mfDev.SetBehaviorToScnResult(MfEject.P_MF_EJECT_OUT, MfStamp.P_MF_STAMP_STAMP, MfProcessContinue.P_MF_PROCESS_CONTINUE);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Scan Error");
                    return;
                }
            }

            #region Get Front BW Image
            //Set the scan face
            result = mfDev.SCNSelectScanFace(ScanSide.P_SCAN_SIDE_FACE);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Scan Error");
                return;
            }

            //Set the image color depth
            result = mfDev.SCNSetImageQuality(ColorDepth.P_IMAGE_QUALITY_1BIT, 0.0, Color.P_IMAGE_COLOR, ExOption.P_EX_OPTION_ALLPATTERN);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Could not set SCNSetImageQuality() parameter.");
                return;
            }

            //Set the image format
            result = mfDev.SCNSetImageFormat(Format.P_FORMAT_BMP);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Could not set SetImageFormat() parameter.");
                return;
            }

            //Get front image
            result = mfDev.GetScanImage(dwTransactionNumber, mfScanFront);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Scan Error");
                return;
            }

            // The data is copied into an array sized by its Length, so this buffer stays intact
            // when the next GetScanImage refills mfScanFront.
            byte[] pBWFrontImgBuf = new byte[mfScanFront.Data.Length];
            mfScanFront.Data.Read(pBWFrontImgBuf, 0, pBWFrontImgBuf.Length);
            #endregion

            #region Get Front Gray Image
            // The face is still front from the BW fetch, so only depth and format change for the
            // gray front image.
            result = mfDev.SCNSetImageQuality(ColorDepth.P_IMAGE_QUALITY_8BIT_GRAY, 0.0, Color.P_IMAGE_COLOR, ExOption.P_EX_OPTION_ALLPATTERN);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Could not set SCNSetImageQuality() parameter.");
                return;
            }

            result = mfDev.SCNSetImageFormat(Format.P_FORMAT_JPEG);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Could not set SetImageFormat() parameter.");
                return;
            }

            result = mfDev.GetScanImage(dwTransactionNumber, mfScanFront);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Scan Error");
                return;
            }

            byte[] pGrayFrontImgBuf = new byte[mfScanFront.Data.Length];
            mfScanFront.Data.Read(pGrayFrontImgBuf, 0, pGrayFrontImgBuf.Length);

            #endregion

            #region Get Back BW Image
            // Switching to the back face makes the next two fetches return back images, which
            // mfScanBack receives. It also leaves the back face selected, which is why each item
            // starts by selecting the front face again.
            result = mfDev.SCNSelectScanFace(ScanSide.P_SCAN_SIDE_BACK);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Scan Error");
                return;
            }

            result = mfDev.SCNSetImageQuality(ColorDepth.P_IMAGE_QUALITY_1BIT, 0.0, Color.P_IMAGE_COLOR, ExOption.P_EX_OPTION_ALLPATTERN);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Could not set SCNSetImageQuality() parameter.");
                return;
            }

            result = mfDev.SCNSetImageFormat(Format.P_FORMAT_BMP);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Could not set SetImageFormat() parameter.");
                return;
            }

            result = mfDev.GetScanImage(dwTransactionNumber, mfScanBack);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Scan Error");
                return;
            }

            // Copied for the same reason as the front buffers: the gray back fetch reuses
            // mfScanBack.
            byte[] pBWBackImgBuf = new byte[mfScanBack.Data.Length];
            mfScanBack.Data.Read(pBWBackImgBuf, 0, pBWBackImgBuf.Length);
            #endregion

            #region Get Back Gray Image
            result = mfDev.SCNSetImageQuality(ColorDepth.P_IMAGE_QUALITY_8BIT_GRAY, 0.0, Color.P_IMAGE_COLOR, ExOption.P_EX_OPTION_ALLPATTERN);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Could not set SCNSetImageQuality() parameter.");
                return;
            }
            result = mfDev.SCNSetImageFormat(Format.P_FORMAT_JPEG);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Could not set SetImageFormat() parameter.");
                return;
            }

            result = mfDev.GetScanImage(dwTransactionNumber, mfScanBack);
            if (result != ErrorCode.ESUCCESS)
            {
                HandlePendingError((int)result, "Scan Error");
                return;
            }

            // The last fetch of an item. Only after it succeeds is the item event raised.
            byte[] pGrayBackImgBuf = new byte[mfScanBack.Data.Length];
            mfScanBack.Data.Read(pGrayBackImgBuf, 0, pGrayBackImgBuf.Length);
            #endregion

            //raise the event
            ItemCapturedEvent(this, transNum, seqNum, strMicrLine, pBWFrontImgBuf, pBWBackImgBuf, pGrayFrontImgBuf, pGrayBackImgBuf);
        }

        private void CheckPaperProcessDoneCallback(int dwTransactionNumber)
        {
            //Not used
        }

        /// <summary>
        /// Re-arms the device after a function completes, repeating StartScan's three calls so
        /// feeding continues with the next item. Only the feed-start result is checked. If it
        /// fails, the feed is treated as ended and isFeeding is cleared, and only the error event
        /// is raised, with no start or stop event.
        /// </summary>
        private void FunctionDoneCallback(int dwTransactionNumber)
        {
            var result = ErrorCode.ESUCCESS;

            //Set ready for read
            result = mfDev.SCNMICRSetStatusBack();

            //Set ready for endorsement
            result = mfDev.StartEndorsementSetStatusBack();

            //Set ready for feeding
            result = mfDev.SCNMICRFunctionContinuously(FunctionType.START_FEED);
            if (result != ErrorCode.ESUCCESS)
            {
                isFeeding = false;
                HandlePendingError((int)result, "Feed Error");
            }
        }

        /// <summary>
        /// Ends the feed after a device error. It stops status notices, cancels the function with
        /// reset-eject, clears isFeeding and reports the substatus. The results of the two cancel
        /// calls are not inspected, and isFeeding is cleared regardless, so a later StopScan
        /// reports success without calling the device.
        /// </summary>
        private void ErrorCallback(int dwTransactionNumber, ErrorCode wSubStatus)
        {
            mfDev.SCNMICRCancelStatusBack();
            mfDev.SCNMICRCancelFunction(MfEjectType.P_MF_TYPE_RESET_EJECT);
            isFeeding = false;
            HandlePendingError((int)wSubStatus, "Scan Error");

            return;
        }

        /// <summary>
        /// Called by the library for the endorsement step of a transaction and prints the
        /// endorsement for that transaction number. The bool from SetEndorsementText is discarded,
        /// so a failure shows only as the error event that method raises.
        /// </summary>
        public void MFDevice_EndorsementStatusCallBack(int ulTransactionNumber, string lpcPortName)
        {
            //Call this method to ensure endorsement is synchronized with the parameters
            SetEndorsementText(ulTransactionNumber);

            return;
        }

        #endregion

        #region fire events

        //***   Initialize, Get Scanner Info, Start Scan, and Stop Scan Events   ***
        private void InitEvent(object sender, bool m_bSuccess, string m_strInitReqStat)
        {
            // Each fire method builds a new args object from its parameters and invokes the
            // matching static event with the given sender; the methods below follow the same
            // pattern.
            EpsonInitializeEventArgs args = new EpsonInitializeEventArgs();
            args.m_bSuccess = m_bSuccess;
            args.m_strInitReqStat = m_strInitReqStat;

            InitializeCompleteEvent(sender, args);
        }

        private void ScanInfoEvent(object sender, bool m_bSuccess, string m_strScanInfoReqStat, string m_strMake, string m_nModelNum, string m_strSerialNum, string m_strApiVersion, string m_strRelease, string m_strOsVersion)
        {
            EpsonScannerInfoEventArgs args = new EpsonScannerInfoEventArgs();
            args.m_bSuccess = m_bSuccess;
            args.m_strScanInfoReqStat = m_strScanInfoReqStat;
            args.m_strMake = m_strMake;
            // The model string from modelString is stored in m_nModelNum, which takes a string
            // here despite its name.
            args.m_nModelNum = m_nModelNum;
            args.m_strSerialNum = m_strSerialNum;
            args.m_strApiVersion = m_strApiVersion;
            args.m_strRelease = m_strRelease;
            args.m_strOsVersion = m_strOsVersion;

            ScannerInfoReadyEvent(sender, args);
        }

        private void StartScanEvent(object sender, bool m_bSuccess, string m_strStartFeedInitStat)
        {
            EpsonStartScanEventArgs args = new EpsonStartScanEventArgs();
            args.m_bSuccess = m_bSuccess;
            args.m_strStartFeedInitStat = m_strStartFeedInitStat;

            StartScanCompleteEvent(sender, args);
        }

        private void StopScanEvent(object sender, bool m_bSuccess, string m_strTrkStopStat)
        {
            EpsonStopScanEventArgs args = new EpsonStopScanEventArgs();
            args.m_bSuccess = m_bSuccess;
            args.m_strTrkStopStat = m_strTrkStopStat;

            StopScanCompleteEvent(sender, args);
        }

        private void ShutdownEvent(object sender, bool m_bSuccess, string m_strShutDownStat)
        {
            EpsonShutdownEventArgs args = new EpsonShutdownEventArgs();
            args.m_bSuccess = m_bSuccess;
            args.m_strShutDownStat = m_strShutDownStat;

            ShutdownCompleteEvent(sender, args);
        }

        /// <summary>
        /// The image arrays are reference types, so subscribers receive the same arrays that
        /// DataReceiveDoneCallback filled, with no further copy.
        /// </summary>
        private void ItemCapturedEvent(object sender, long m_nItemNum, long m_nSequenceNum, string m_strMicrLine, byte[] m_pBWFrontImgBuf, byte[] m_pBWBackImgBuf, byte[] m_pGrayFrontImgBuf, byte[] m_pGrayBackImgBuf)
        {
            EpsonScanItemReadyEventArgs args = new EpsonScanItemReadyEventArgs();
            args.m_nItemNum = m_nItemNum;
            args.m_nSequenceNum = m_nSequenceNum;
            args.m_strMicrLine = m_strMicrLine;
            args.m_pBWFrontImgBuf = m_pBWFrontImgBuf;
            args.m_pBWBackImgBuf = m_pBWBackImgBuf;
            args.m_pGrayFrontImgBuf = m_pGrayFrontImgBuf;
            args.m_pGrayBackImgBuf = m_pGrayBackImgBuf;

            ScanItemReadyEvent(sender, args);
        }

        private void ErrorEvent(object sender, long m_nErr, string m_strError)
        {
            // m_nErr arrives already converted to a WSErrorTypes value and widened to long by
            // HandlePendingError, not as the raw library code.
            EpsonScanErrorEventArgs args = new EpsonScanErrorEventArgs();
            args.m_nErr = m_nErr;
            args.m_strError = m_strError;
            ScanErrorEvent?.Invoke(sender, args);
        }

        //***   WriteLog Event   ***
        private void WriteLog(object sender, int m_nCat, string m_strMsg)
        {
            EpsonWriteLogEventArgs args = new EpsonWriteLogEventArgs();
            args.m_nCode = m_nCat;
            args.m_strMsg = m_strMsg;

            WriteLogEvent(sender, args);
        }

        #endregion

        #region private methods

        private void SetConfigDir()
        {
            return;
        }

        /// <summary>
        /// Reads device identity into the info strings, then configures scan unit, base, front and
        /// back scan, MICR, process and print settings in a fixed order, stopping at the first
        /// failure. Each failing step raises its own error and returns that library code, which
        /// Initialize treats as failure. Success returns the last checked result, which is
        /// ESUCCESS. An exception is reported as code 200 and returns -1.
        /// </summary>
        private int InitializeParameters()
        {
            try
            {
                //Retrieve Scanner Information
                ErrorCode result = ErrorCode.ESUCCESS;
                byte[] ary = null;

                result = mfDev.GetPrnCapability(PrinterCapability.INFO_MANUFACTURE, out ary);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not get INFO_MANUFACTURE capability.");
                    return (int)result;
                }
                // The last byte of each capability reply is dropped before decoding with the
                // system default encoding, so a 10-byte reply yields at most 9 characters. An
                // empty reply makes the count -1, which throws and ends in the catch with -1.
                makeString = System.Text.Encoding.Default.GetString(ary, 0, ary.Length - 1);

                ary = null;
                result = mfDev.GetPrnCapability(PrinterCapability.INFO_DEVICE_NAME, out ary);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not get INFO_DEVICE_NAME capability.");
                    return (int)result;
                }
                modelString = System.Text.Encoding.Default.GetString(ary, 0, ary.Length - 1);

                ary = null;
                result = mfDev.GetPrnCapability(PrinterCapability.INFO_SERIAL_NUMBER, out ary);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not get INFO_SERIAL_NUMBER capability.");
                    return (int)result;
                }
                snString = System.Text.Encoding.Default.GetString(ary, 0, ary.Length - 1);

                ary = null;
                result = mfDev.GetPrnCapability(PrinterCapability.INFO_FIRM_VERSION, out ary);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not get INFO_FIRM_VERSION capability.");
                    return (int)result;
                }
                // The firmware version is stored in apiVerString, and releaseString is reset to
                // N/A, so GetScanInfo reports firmware under the API version field.
                apiVerString = System.Text.Encoding.Default.GetString(ary, 0, ary.Length - 1);

                ary = null;
                releaseString = "N/A";
                osVerString = System.Environment.OSVersion.ToString();

                //Initialize Hardware Parameters to Default
                //Select Scan Unit
                result = mfDev.SCNSelectScanUnit(ScanUnit.SCN_ALL);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set ScanUnit parameter.");
                    return (int)result;
                }
                //MF Base: get defaults
                result = mfDev.SCNMICRFunctionContinuously(mfBase, FunctionType.DEFAULT_BASE);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_GET_BASE_DEFAULT parameter.");
                    return (int)result;
                }
                // Error eject is switched off and all three buzzer counts are set to off before
                // the base block is sent.
                mfBase.ErrorEject = MfEjectType.P_MF_MODE_ERROR_EJECT_OFF;
                mfBase.BuzzerCount[MfBuzzerType.P_MF_BUZ_SUCCESS] = MfBuzzerCount.P_MF_BUZ_COUNT_OFF;
                mfBase.BuzzerCount[MfBuzzerType.P_MF_BUZ_ERROR] = MfBuzzerCount.P_MF_BUZ_COUNT_OFF;
                mfBase.BuzzerCount[MfBuzzerType.P_MF_BUZ_ALARM] = MfBuzzerCount.P_MF_BUZ_COUNT_OFF;
                //Set Base Parameters
                result = mfDev.SCNMICRFunctionContinuously(mfBase, FunctionType.SET_BASE_PARAM);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_SET_BASE_PARAM parameter.");
                    return (int)result;
                }
                //********* MF Scan Front *********
                //Get Scan Front Default
                result = mfDev.SCNMICRFunctionContinuously(mfScanFront, FunctionType.DEFAULT_SCAN_FRONT);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_GET_SCAN_FRONT_DEFAULT parameter.");
                    return (int)result;
                }
                //Set scan resolution
                mfScanFront.Resolution = MfScanDpi.P_MF_SCN_DPI_200;
                //Set Scan Front Parameters
                result = mfDev.SCNMICRFunctionContinuously(mfScanFront, FunctionType.SET_SCAN_FRONT_PARAM);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_SET_SCAN_FRONT_PARAM parameter.");
                    return (int)result;
                }
                //Select face to front
                result = mfDev.SCNSelectScanFace(ScanSide.P_SCAN_SIDE_FACE);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set SCNSelectScanFace[MF_SCAN_FACE_FRONT] parameter.");
                    return (int)result;
                }

                // Only type 8 gets the grayscale option and POST image selection. These are
                // applied per face right after that face is selected, which is why this block
                // appears once after the front selection and again after the back one.
                if (initMsg.m_scannerType == 8)
                {
                    result = mfDev.SCNSetImageTypeOption(ImageTypeOption.EPS_BI_SCN_OPTION_GRAYSCALE);
                    if (result != ErrorCode.ESUCCESS)
                    {
                        HandlePendingError((int)result, "Could not set SCNSetImageTypeOption[EPS_BI_SCN_OPTION_GRAYSCALE] parameter.");
                        return (int)result;
                    }
                    result = mfDev.SCNSelectScanImage(ImageType.EPS_BI_SCN_POST);
                    if (result != ErrorCode.ESUCCESS)
                    {
                        HandlePendingError((int)result, "Could not set SelectScanImage().");
                        return (int)result;
                    }
                }

                //Back side setting
                //Get the Scan Back Default
                result = mfDev.SCNMICRFunctionContinuously(mfScanBack, FunctionType.DEFAULT_SCAN_BACK);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_GET_SCAN_BACK_DEFAULT parameter.");
                    return (int)result;
                }
                //Set scan resolution
                mfScanBack.Resolution = MfScanDpi.P_MF_SCN_DPI_200;

                //Set Scan Back Parameters
                result = mfDev.SCNMICRFunctionContinuously(mfScanBack, FunctionType.SET_SCAN_BACK_PARAM);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_SET_SCAN_BACK_PARAM parameter.");
                    return (int)result;
                }
                //Select face to back
                result = mfDev.SCNSelectScanFace(ScanSide.P_SCAN_SIDE_BACK);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set SCNSelectScanFace[MF_SCAN_FACE_BACK] parameter.");
                    return (int)result;
                }
                if (initMsg.m_scannerType == 8) //EPS_BI_SCN_MODEL_TMS9000_SERIES
                {
                    result = mfDev.SCNSetImageTypeOption(ImageTypeOption.EPS_BI_SCN_OPTION_GRAYSCALE);
                    if (result != ErrorCode.ESUCCESS)
                    {
                        HandlePendingError((int)result, "Could not set SCNSetImageTypeOption[EPS_BI_SCN_OPTION_GRAYSCALE] parameter.");
                        return (int)result;
                    }
                    result = mfDev.SCNSelectScanImage(ImageType.EPS_BI_SCN_POST);
                    if (result != ErrorCode.ESUCCESS)
                    {
                        HandlePendingError((int)result, "Could not set SelectScanImage().");
                        return (int)result;
                    }
                }

                //Set MICR parameters
                result = mfDev.SCNMICRFunctionContinuously(mfMicr, FunctionType.DEFAULT_MICR);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_GET_MICR_DEFAULT parameter.");
                    return (int)result;
                }
                // m_bMicrOcrMerge chooses between reading MICR combined with OCR (TYPE_BOTH) and
                // MICR only. The font is fixed to E13B, and parsing is on.
                mfMicr.MicrOcrSelect = initMsg.m_bMicrOcrMerge ? MfMicrType.P_MF_MICR_TYPE_BOTH : MfMicrType.P_MF_MICR_TYPE_MICR;

                mfMicr.Font = MfMicrFont.P_MF_MICR_FONT_E13B;
                mfMicr.Parsing = true;

                result = mfDev.SCNMICRFunctionContinuously(mfMicr, FunctionType.SET_MICR_PARAM);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_SET_MICR_PARAM parameter.");
                    return (int)result;
                }

                // Clearing spaces is disabled, so the MICR text keeps its spacing before the
                // letter rewriting in DataReceiveDoneCallback.
                result = mfDev.MICRClearSpaces(RemoveSpace.P_MF_CLEAR_SPACE_DISABLE);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MICRClearSpaces[CLEAR_SPACE_DISABLE] parameter.");
                    return (int)result;
                }

                //Set Process parameters
                result = mfDev.SCNMICRFunctionContinuously(mfProcess, FunctionType.DEFAULT_PROCESS);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_GET_PROCESS_DEFAULT parameter.");
                    return (int)result;
                }

                // Type 8 always uses barcode combo. Type 10, the only other type that reaches this
                // method, uses printer combo when franking is enabled and barcode combo otherwise.
                if (initMsg.m_scannerType == 8)
                {
                    mfProcess.ActivationMode = MfActivateMode.P_MF_BARCODE_COMBO;
                }
                else
                {
                    if (initMsg.m_bEnableFranking)
                    {
                        mfProcess.ActivationMode = MfActivateMode.P_MF_PRINTER_COMBO;
                    }
                    else
                    {
                        mfProcess.ActivationMode = MfActivateMode.P_MF_BARCODE_COMBO;
                    }
                }
                mfProcess.PaperType = MfPaperType.P_MF_CHECK;
                mfProcess.StartWaitTime = 100;
                mfProcess.SuccessStamp = MfStamp.P_MF_STAMP_NO_STAMP;

                // Mis-insertion, noise, bad-data and no-data checks are disabled, although their
                // eject, stamp and cancel fields are still filled in before the block is sent.
                mfProcess.PaperMisInsertionErrorSelect = MfErrorSelect.P_MF_DISABLE_SELECT;
                mfProcess.PaperMisInsertionErrorEject = MfEject.P_MF_EJECT_OUT;
                mfProcess.PaperMisInsertionStamp = MfStamp.P_MF_STAMP_NO_STAMP;
                mfProcess.PaperMisInsertionCancel = MfCancel.P_MF_CANCEL_RESET;
                mfProcess.NoiseErrorSelect = MfErrorSelect.P_MF_DISABLE_SELECT;
                mfProcess.NoiseErrorEject = MfEject.P_MF_EJECT_OUT;
                mfProcess.NoiseStamp = MfStamp.P_MF_STAMP_NO_STAMP;
                mfProcess.NoiseCancel = MfCancel.P_MF_CANCEL_RESET;
                // Double-feed detection is the only check here switched by a setting. When it is
                // on, the paper is ejected without a stamp and the process resets.
                if (initMsg.m_bEnableDoubleFeed)
                {
                    mfProcess.DoubleFeedErrorSelect = MfErrorSelect.P_MF_ERROR_SELECT;
                    mfProcess.DoubleFeedErrorEject = MfEject.P_MF_EJECT_OUT;
                    mfProcess.DoubleFeedStamp = MfStamp.P_MF_STAMP_NO_STAMP;
                    mfProcess.DoubleFeedCancel = MfCancel.P_MF_CANCEL_RESET;
                } else {
                    mfProcess.DoubleFeedErrorSelect = MfErrorSelect.P_MF_DISABLE_SELECT;
                }
                mfProcess.BaddataErrorSelect = MfErrorSelect.P_MF_DISABLE_SELECT;
                mfProcess.BaddataCount = 0;
                mfProcess.BaddataErrorEject = MfEject.P_MF_EJECT_OUT;
                mfProcess.BaddataStamp = MfStamp.P_MF_STAMP_NO_STAMP;
                mfProcess.BaddataCancel = MfCancel.P_MF_CANCEL_RESET;
                mfProcess.NodataErrorSelect = MfErrorSelect.P_MF_DISABLE_SELECT;
                mfProcess.NodataErrorEject = MfEject.P_MF_EJECT_OUT;
                mfProcess.NodataStamp = MfStamp.P_MF_STAMP_NO_STAMP;
                mfProcess.NodataCancel = MfCancel.P_MF_CANCEL_RESET;
                mfProcess.NearFullSelect = MfNearFullSelect.P_MF_NEAR_FULL_SELECT_AND_CONTINUE;
                mfProcess.ResultPartialData = MfResult.P_MF_RESULT_MSGBYTE1;
                mfProcess.EndorsePrintMode = MfEndorsePrintMode.P_MF_ENDORSE_PRINT_TIME_OFF;
                mfProcess.PrnDataLenExceedErrorEject = MfEject.P_MF_EJECT_OUT;
                mfProcess.PrnDataLenExceedCancel = MfCancel.P_MF_CANCEL_RESET;
                mfProcess.PrnDataUnreceiveErrorEject = MfEject.P_MF_EJECT_OUT;
                mfProcess.PrnDataUnreceiveCancel = MfCancel.P_MF_CANCEL_RESET;
                // Sends the whole edited process block at once, so every field set above takes
                // effect together or, on failure, none is reported as applied.
                result = mfDev.SCNMICRFunctionContinuously(mfProcess, FunctionType.SET_PROCESS_PARAM);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set MF_SET_PROCESS_PARAM parameter.");
                    return (int)result;
                }

                //Set the Print Station
                if (initMsg.m_scannerType == 8)
                {
                    result = mfDev.SetPrintStation(PrintingStation.P_MF_ST_PHYSICAL_ENDORSEMENT);
                    if (result != ErrorCode.ESUCCESS)
                    {
                        HandlePendingError((int)result, "Could not set SetPrintStation[MF_ST_PHYSICAL_ENDORSEMENT] parameter.");
                        return (int)result;
                    }
                }
                else
                {
                    result = mfDev.SetPrintStation(PrintingStation.P_MF_ST_EPS808);
                    if (result != ErrorCode.ESUCCESS)
                    {
                        HandlePendingError((int)result, "Could not set SetPrintStation[MF_ST_PHYSICAL_ENDORSEMENT] parameter.");
                        return (int)result;
                    }
                }

                //Set the Print position
                result = mfDev.SetPrintPosition((int)initMsg.m_endorseOffset, 20);
                if (result != ErrorCode.ESUCCESS)
                {
                    HandlePendingError((int)result, "Could not set SetPrintPosition().");
                    return (int)result;
                }

                // Left alignment is set only for type 8; other types keep the device's current
                // alignment.
                if (initMsg.m_scannerType == 8)
                {
                    result = mfDev.SetPrintAlignment(Alignment.P_MF_PRINT_ALIGNMENT_LEFT);
                    if (result != ErrorCode.ESUCCESS)
                    {
                        HandlePendingError((int)result, "Could not set SetPrintAlignment[MF_PRINT_ALIGNMENT_LEFT] parameter.");
                        return (int)result;
                    }
                }

                // Every earlier failure returned early, so reaching here means the last result was
                // ESUCCESS.
                return (int)result;
            }
            catch (Exception ex)
            {
                // errorString is set here and set again by HandlePendingError, which raises it
                // with code 200 and then clears it.
                errorString = "InitializeParameters error: " + ex.Message;
                HandlePendingError(200, errorString);
                return -1;
            }
        }

        /// <summary>
        /// Prints the endorsement for one transaction in 9-point Arial. A &lt;C&gt; token in the
        /// configured text is replaced on every occurrence by the transaction's sequence number,
        /// computed as in DataReceiveDoneCallback. Empty or whitespace-only text is sent as a
        /// single space, so a print call is still made. A null text throws inside the try. On a
        /// failed print or any exception it raises error 205 and returns false.
        /// </summary>
        private bool SetEndorsementText(int ulTransactionNumber)
        {
            try
            {
                MFTrueType objTT = new MFTrueType();
                System.Drawing.Font objfn = new System.Drawing.Font("Arial", 9);
                objTT.Font = objfn;

                //Endorsement
                string strText = initMsg.m_endorsementText;
                ErrorCode result;
                if (strText.Trim().Length > 0)
                {
                    // Only trailing whitespace is removed from non-blank text; leading spaces are
                    // kept and printed.
                    strText = strText.TrimEnd();
                    if (strText.IndexOf("<C>") > -1)
                    {
                        // Example: m_seqStart 1000, increment 5 and transaction 3 give 1015. With
                        // m_nZeroFillLength 6 the format is D6 and <C> becomes 001015; with 0 it
                        // becomes 1015. If the sum exceeds the int range, the unchecked cast wraps
                        // it.
                        int strInit = (int)(initMsg.m_seqStart + (ulTransactionNumber * initMsg.m_nSequenceIncrement));
                        if (initMsg.m_nZeroFillLength > 0)
                        {
                            string strformat = "D" + initMsg.m_nZeroFillLength.ToString();
                            strText = strText.Replace("<C>", strInit.ToString(strformat));
                        }
                        else
                        {
                            strText = strText.Replace("<C>", strInit.ToString());
                        }
                    }
                    // The transaction number is cast to uint for the print call; the same number
                    // identifies the transaction the library reported.
                    result = mfDev.SCNPrintText((uint)ulTransactionNumber, strText, objTT);
                }
                else
                {
                    result = mfDev.SCNPrintText((uint)ulTransactionNumber, " ", objTT);
                }

                if (result != ErrorCode.ESUCCESS)
                {
                    // The library result appears only in the message text. Code 205 is what
                    // ConvertErrorCode maps, so the event type is ET_GEN_ENDORSE and the caller's
                    // text is kept.
                    HandlePendingError(205, "Failed to set endorsement text: nResult=" + result);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                HandlePendingError(205, "Failed to set endorsement text: " + ex.Message);
                return false;
            }
        }

        private byte[] BmpToByteArray(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    image.Save(ms, format);
                    byte[] imgByte = ms.ToArray();
                    return imgByte;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Raises the error event, then clears errorString; isFeeding is left to the callers. The
        /// caller's text is used only when ConvertErrorCode leaves errorString alone.
        /// </summary>
        private void HandlePendingError(int nErr, string strErr)
        {
            //ErrorEvent with error code and string
            errorString = strErr;
            // C# evaluates arguments left to right, so ConvertErrorCode runs and may overwrite
            // errorString before errorString is read as the third argument. For example, code -70
            // with "Scan Error" is raised as ET_ERR_TIMEOUT with text "Time out", while code 202
            // keeps the caller's text.
            ErrorEvent(this, (Int64)ConvertErrorCode(nErr), errorString);

            //Reset error string
            errorString = "";
        }

        /// <summary>
        /// Maps an int code to WSErrorTypes and, as a side effect, may set errorString. Negative
        /// codes are library results, each with a fixed message. Codes 200 to 206 are this class's
        /// own codes and leave errorString unchanged. Any other value maps to ET_NULL and also
        /// leaves the text alone.
        /// </summary>
        private WSErrorTypes ConvertErrorCode(int nErr)
        {
            var result = WSErrorTypes.ET_NULL;
            switch (nErr)
            {
                // Every library case sets a fixed message that replaces whatever text the caller
                // gave HandlePendingError.
                case -9999:
                    //_EPS_BI_FAIL
                    result = WSErrorTypes.ET_ERR_UNKNOWN;
                    errorString = "UnknownError";
                    break;
                case -10:
                    //_EPS_BI_ERR_TYPE 
                    result = WSErrorTypes.ET_ERR_TYPE;
                    errorString = "nType error";
                    break;
                case -20:
                    //_EPS_BI_ERR_OPENED
                    result = WSErrorTypes.ET_ERR_OPENED;
                    errorString = "Already opened";
                    break;
                case -30:
                    //_EPS_BI_ERR_NO_PRINTER
                    result = WSErrorTypes.ET_ERR_NO_PRINTER;
                    errorString = "There is not printer driver";
                    break;
                case -40:
                    //_EPS_BI_ERR_NO_TARGET
                    result = WSErrorTypes.ET_ERR_NO_TARGET;
                    errorString = "Printer out of object";
                    break;
                case -50:
                    //_EPS_BI_ERR_NO_MEMORY
                    result = WSErrorTypes.ET_ERR_NO_MEMORY;
                    errorString = "No memory";
                    break;
                case -60:
                    //_EPS_BI_ERR_HANDLE
                    result = WSErrorTypes.ET_ERR_HANDLE;
                    errorString = "Invalid handle";
                    break;
                case -70:
                    //_EPS_BI_ERR_TIMEOUT 
                    result = WSErrorTypes.ET_ERR_TIMEOUT;
                    errorString = "Time out";
                    break;
                case -80:
                    //_EPS_BI_ERR_ACCESS
                    result = WSErrorTypes.ET_ERR_ACCESS;
                    errorString = "cannot read/write";
                    break;
                case -90:
                    //_EPS_BI_ERR_PARAM
                    result = WSErrorTypes.ET_ERR_PARAM;
                    errorString = "parameter";
                    break;
                case -100:
                    //_EPS_BI_ERR_NOT_SUPPORT
                    result = WSErrorTypes.ET_ERR_NOT_SUPPORT;
                    errorString = "not support";
                    break;
                case -110:
                    //_EPS_BI_ERR_OFFLINE
                    result = WSErrorTypes.ET_ERR_OFFLINE;
                    errorString = "off-line";
                    break;
                case -120:
                    //_EPS_BI_ERR_NOT_EPSON
                    result = WSErrorTypes.ET_ERR_NOT_EPSON;
                    errorString = "not epson printer";
                    break;
                case -130:
                    //_EPS_BI_ERR_WITHOUT_CB 
                    result = WSErrorTypes.ET_ERR_WITHOUT_CB;
                    errorString = "without callback function";
                    break;
                case -140:
                    //_EPS_BI_ERR_BUFFER_OVER_FLOW
                    result = WSErrorTypes.ET_ERR_BUFFER_OVER_FLOW;
                    errorString = "Read buffer overflow";
                    break;
                case -150:
                    //_EPS_BI_ERR_REGISTRY 
                    result = WSErrorTypes.ET_ERR_REGISTRY;
                    errorString = "Registry error";
                    break;
                case -160:
                    //_EPS_BI_ERR_ENABLE
                    result = WSErrorTypes.ET_ERR_ENABLE;
                    errorString = "BiOpenMonPrinter()is already called";
                    break;
                case -170:
                    //_EPS_BI_ERR_DISK_FULL
                    result = WSErrorTypes.ET_ERR_DISK_FULL;
                    errorString = "Capacity of a disk is insufficient";
                    break;
                case -180:
                    //_EPS_BI_ERR_NO_IMAGE
                    result = WSErrorTypes.ET_ERR_NO_IMAGE;
                    errorString = "No image data";
                    break;
                case -190:
                    //_EPS_BI_ERR_ENTRY_OVER
                    result = WSErrorTypes.ET_ERR_ENTRY_OVER;
                    errorString = "Registration number-of-cases over";
                    break;
                case -200:
                    //_EPS_BI_ERR_CROPAREAID
                    result = WSErrorTypes.ET_ERR_CROPAREAID;
                    errorString = "No specific CropAreaID";
                    break;
                case -210:
                    //_EPS_BI_ERR_EXIST
                    result = WSErrorTypes.ET_ERR_EXIST;
                    errorString = "Already the same thing";
                    break;
                case -220:
                    //_EPS_BI_ERR_NOT_FOUND
                    result = WSErrorTypes.ET_ERR_NOT_FOUND;
                    errorString = "Not found";
                    break;
                case -230:
                    //_EPS_BI_ERR_IMAGE_FILEOPEN
                    result = WSErrorTypes.ET_ERR_IMAGE_FILEOPEN;
                    errorString = "Open failure";
                    break;
                case -240:
                    //_EPS_BI_ERR_IMAGE_UNKNOWNFORMAT
                    result = WSErrorTypes.ET_ERR_IMAGE_UNKNOWNFORMAT;
                    errorString = "Unknown format";
                    break;
                case -250:
                    //_EPS_BI_ERR_IMAGE_FAILED
                    result = WSErrorTypes.ET_ERR_IMAGE_FAILED;
                    errorString = "Image creation failure";
                    break;
                case -260:
                    //_EPS_BI_ERR_WORKAREA_NO_MEMORY
                    result = WSErrorTypes.ET_ERR_WORKAREA_NO_MEMORY;
                    errorString = "No memory for WORKAREA";
                    break;
                case -270:
                    //_EPS_BI_ERR_WORKAREA_UNKNOWNFORMAT 
                    result = WSErrorTypes.ET_ERR_WORKAREA_UNKNOWNFORMAT;
                    errorString = "Image creation failure because of format injustice";
                    break;
                case -280:
                    //_EPS_BI_ERR_WORKAREA_FAILED
                    result = WSErrorTypes.ET_ERR_WORKAREA_FAILED;
                    errorString = "WORKAREA creation failure";
                    break;
                case -290:
                    //_EPS_BI_ERR_IMAGE_FILEREAD
                    result = WSErrorTypes.ET_ERR_IMAGE_FILEREAD;
                    errorString = "Image file read error";
                    break;
                case -300:
                    //_EPS_BI_ERR_PAPERINSERT_TIMEOUT
                    result = WSErrorTypes.ET_ERR_PAPERINSERT_TIMEOUT;
                    errorString = "Image paper insert error of timeout";
                    break;
                case -310:
                    //_EPS_BI_ERR_EXEC_FUNCTION
                    result = WSErrorTypes.ET_ERR_EXEC_FUNCTION;
                    errorString = "Other API is running";
                    break;
                case -320:
                    //_EPS_BI_ERR_EXEC_MICR 
                    result = WSErrorTypes.ET_ERR_EXEC_MICR;
                    errorString = "Now reading MICR";
                    break;
                case -330:
                    //_EPS_BI_ERR_EXEC_SCAN
                    result = WSErrorTypes.ET_ERR_EXEC_SCAN;
                    errorString = "Now scanning image";
                    break;
                case -340:
                    //_EPS_BI_ERR_SS_NOT_EXIST
                    result = WSErrorTypes.ET_ERR_SS_NOT_EXIST;
                    errorString = "Status service not started";
                    break;
                case -350:
                    //_EPS_BI_ERR_SPL_NOT_EXIST
                    result = WSErrorTypes.ET_ERR_SPL_NOT_EXIST;
                    errorString = "Spooler service not started";
                    break;
                case -370:
                    //_EPS_BI_ERR_SPL_PAUSED
                    result = WSErrorTypes.ET_ERR_SPL_PAUSED;
                    errorString = "Spooler service paused";
                    break;
                case -400:
                    //_EPS_BI_ERR_RESET 
                    result = WSErrorTypes.ET_ERR_RESET;
                    errorString = "Now printer is resetting";
                    break;
                case -420:
                    //_EPS_BI_ERR_THREAD
                    result = WSErrorTypes.ET_ERR_THREAD;
                    errorString = "Failure to the start of Thread";
                    break;
                case -430:
                    //_EPS_BI_ERR_ABORT
                    result = WSErrorTypes.ET_ERR_ABORT;
                    errorString = "Because BiSCNMICRCancelFunction was called, processing was stopped";
                    break;
                case -440:
                    //_EPS_BI_ERR_MICR
                    result = WSErrorTypes.ET_ERR_MICR;
                    errorString = "Error occurred during MICR processing";
                    break;
                case -450:
                    //_EPS_BI_ERR_SCAN 
                    result = WSErrorTypes.ET_ERR_SCAN;
                    errorString = "Error occurred during the image scan";
                    break;
                case -460:
                    //_EPS_BI_ERR_LINE_OVERFLOW
                    result = WSErrorTypes.ET_ERR_LINE_OVERFLOW;
                    errorString = "A line overflow has occurred during transaction printing";
                    break;
                case -470:
                    //_EPS_BI_ERR_NOT_EXEC 
                    result = WSErrorTypes.ET_ERR_NOT_EXEC;
                    errorString = "Processing is not executed";
                    break;
                // -480, like -1110 below, maps to a type but sets errorString to empty. The error
                // event for these codes therefore carries no text, whatever the caller passed.
                case -480:
                    result = WSErrorTypes.ET_ERR_DATA_INVALID;
                    errorString = "";
                    break;
                case -1000:
                    //_EPS_BI_ERR_SIZE 
                    result = WSErrorTypes.ET_ERR_SIZE;
                    errorString = "Size excess error";
                    break;
                case -1010:
                    //_EPS_BI_ERR_PAPER_PILED
                    result = WSErrorTypes.ET_ERR_PAPER_PILED;
                    errorString = "Paper piling error";
                    break;
                case -1020:
                    //_EPS_BI_ERR_PAPER_JAM
                    result = WSErrorTypes.ET_ERR_PAPER_JAM;
                    errorString = "Paper jam has occurred";
                    break;
                case -1030:
                    //_EPS_BI_ERR_COVER_OPEN	
                    result = WSErrorTypes.ET_ERR_COVER_OPEN;
                    errorString = "Cover open error";
                    break;
                case -1040:
                    //_EPS_BI_ERR_MICR_NODATA
                    result = WSErrorTypes.ET_ERR_MICR_NODATA;
                    errorString = "MICR data is not existing";
                    break;
                case -1050:
                    //_EPS_BI_ERR_MICR_BADDATA
                    result = WSErrorTypes.ET_ERR_MICR_BADDATA;
                    errorString = "MICR data is not able to recognize";
                    break;
                case -1060:
                    //_EPS_BI_ERR_MICR_PARSE
                    result = WSErrorTypes.ET_ERR_MICR_PARSE;
                    errorString = "MICR data cannot be parsed";
                    break;
                case -1070:
                    //_EPS_BI_ERR_MICR_NOISE
                    result = WSErrorTypes.ET_ERR_MICR_NOISE;
                    errorString = "Noise error has occurred during MICR reading";
                    break;
                case -1080:
                    //_EPS_BI_ERR_SCN_COMPRESS
                    result = WSErrorTypes.ET_ERR_SCN_COMPRESS;
                    errorString = "Scan image data compressing error";
                    break;
                case -1090:
                    //_EPS_BI_ERR_PAPER_EXIST 
                    result = WSErrorTypes.ET_ERR_PAPER_EXIST;
                    errorString = "Because there is a paper on the path, API cannot be executed";
                    break;
                case -1100:
                    //_EPS_BI_ERR_PAPER_INSERT
                    result = WSErrorTypes.ET_ERR_PAPER_INSERT;
                    errorString = "Paper insertion error";
                    break;
                case -1110:
                    //_EPS_BI_ERR_LESS_CHECKS
                    result = WSErrorTypes.ET_ERR_LESS_CHECKS;
                    errorString = "";
                    break;
                case -1120:
                    //_EPS_BI_ERR_SCN_IQA 
                    result = WSErrorTypes.ET_ERR_SCN_IQA;
                    errorString = "IQA not pass";
                    break;
                case -1130:
                    //_EPS_BI_ERR_BARCODE_NODATA
                    result = WSErrorTypes.ET_ERR_BARCODE_NODATA;
                    errorString = "Barcode data is not existing";
                    break;
                case -1140:
                    //_EPS_BI_ERR_UNLOCKED
                    result = WSErrorTypes.ET_ERR_UNLOCKED;
                    errorString = "Port Unlocked";
                    break;
                case -1150:
                    //_EPS_BI_ERR_NET_CONNECTED
                    result = WSErrorTypes.ET_ERR_NET_CONNECTED;
                    errorString = "Network connection fails";
                    break;
                case -1160:
                    //_EPS_BI_ERR_MSRW_NODATA 
                    result = WSErrorTypes.ET_ERR_MSRW_NODATA;
                    errorString = "MSR data is not existing";
                    break;
                case -1170:
                    //_EPS_BI_ERR_IMAGE_FILEREMOVE
                    result = WSErrorTypes.ET_ERR_IMAGE_FILEREMOVE;
                    errorString = "Remove failure";
                    break;
                case -1180:
                    //_EPS_BI_ERR_PRINT_DATA_LENGTH_EXCEED 
                    result = WSErrorTypes.ET_ERR_PRINT_DATA_LENGTH_EXCEED;
                    errorString = "Printing data length exceeds the paper size";
                    break;
                case -1190:
                    //_EPS_BI_ERR_PRINT_DATA_UNRECEIVE
                    result = WSErrorTypes.ET_ERR_PRINT_DATA_UNRECEIVE;
                    errorString = "Printing data is not received";
                    break;
                case -1200:
                    //_EPS_BI_ERR_INK_STATUS
                    result = WSErrorTypes.ET_ERR_INK_STATUS;
                    errorString = "Ink error";
                    break;
                case -2000:
                    //_EPS_BI_ERR_EXEC_SCAN_CHECK_CONTINUOUS 
                    result = WSErrorTypes.ET_ERR_EXEC_SCAN_CHECK_CONTINUOUS;
                    errorString = "Now scanning check continuous mode";
                    break;
                case -2010:
                    //_EPS_BI_ERR_EXEC_SCAN_CHECK_ONEBYONE
                    result = WSErrorTypes.ET_ERR_EXEC_SCAN_CHECK_ONEBYONE;
                    errorString = "Now scanning check one by one mode";
                    break;
                case -2020:
                    //_EPS_BI_ERR_EXEC_SCAN_IDCARD 
                    result = WSErrorTypes.ET_ERR_EXEC_SCAN_IDCARD;
                    errorString = "Now scanning ID card";
                    break;
                case -2030:
                    //_EPS_BI_ERR_EXEC_PRINT_ROLLPAPER 
                    result = WSErrorTypes.ET_ERR_EXEC_PRINT_ROLLPAPER;
                    errorString = "Now scanning image or barcode on roll paper";
                    break;
                case -2040:
                    //_EPS_BI_ERR_EXEC_PRINT_VALIDATION
                    result = WSErrorTypes.ET_ERR_EXEC_PRINT_VALIDATION;
                    errorString = "Now scanning image or barcode on validation";
                    break;

                // These internal codes set only the type. The message raised is the caller's text,
                // such as an exception message from a catch block.
                case 200:
                    //errInit
                    result = WSErrorTypes.ET_GEN_INITIALIZE;
                    break;
                case 201:
                    //errInfo
                    result = WSErrorTypes.ET_GEN_GET_SCAN_INFO;
                    break;
                case 202:
                    //errStart
                    result = WSErrorTypes.ET_GEN_START_FEED;
                    break;
                case 203:
                    //errStop
                    result = WSErrorTypes.ET_GEN_STOP_FEED;
                    break;
                case 204:
                    //errSd
                    result = WSErrorTypes.ET_GEN_SHUTDOWN;
                    break;
                case 205:
                    //errEnd
                    result = WSErrorTypes.ET_GEN_ENDORSE;
                    break;
                case 206:
                    //errFeed
                    result = WSErrorTypes.ET_GEN_FEEDING;
                    break;
                // Unlisted codes, for example -5, fall back to ET_NULL and keep the caller's text.
                default:
                    result = WSErrorTypes.ET_NULL;
                    break;
            }
            return result;
        }

        #endregion
    }
}
