/*
 * Wraps a check scanner's device library behind a set of static .NET events, so callers issue
 * Initialize, StartScan, StopScan and Shutdown and learn the outcomes through events rather than
 * return values. Initialize opens the device and pushes base, scan, MICR and process settings.
 * StartScan begins continuous feeding, after which the device's status callback drives each item
 * through MICR reading, four image captures and encoding into an item event, and then restarts the
 * feed. The flags isFeeding and sdWhileFeeding tie StopScan and Shutdown together, and failures
 * are reported through HandlePendingError as the error event with a mapped code.
 */
using com.epson.bank.driver;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Color = com.epson.bank.driver.Color;

namespace EpsonBankDriverS1000
{
    /// <summary>
    /// Each instance owns one device object and the five parameter objects that configure it. Calls
    /// are meant to follow the order Initialize, then StartScan, then StopScan or Shutdown, and no
    /// flag here enforces that order.
    /// </summary>
    public class EpsonBankDriver
    {
        // general delegates & events interface
        public static event EventHandler<EpsonInitializeEventArgs> InitializeCompleteEvent;
        public static event EventHandler<EpsonScannerInfoEventArgs> ScannerInfoReadyEvent;
        public static event EventHandler<EpsonStartScanEventArgs> StartScanCompleteEvent;
        public static event EventHandler<EpsonStopScanEventArgs> StopScanCompleteEvent;
        public static event EventHandler<EpsonShutdownEventArgs> ShutdownCompleteEvent;
        /// <summary>
        /// Fires from inside DataReceiveDoneCallback, during the device's status callback, once for
        /// each fully captured and encoded item. It carries the MICR text, two TIFF buffers and two
        /// PNG buffers that may be null.
        /// </summary>
        public static event EventHandler<EpsonScanItemReadyEventArgs> ScanItemReadyEvent;
        public static event EventHandler<EpsonScanErrorEventArgs> ScanErrorEvent;
        /// <summary>
        /// Raised only by WriteLog.
        /// </summary>
        public static event EventHandler<EpsonWriteLogEventArgs> WriteLogEvent;

        // public .NET control properties
        public string statusString { get; set; }
        /// <summary>
        /// Filled by InitializeParameters from device capability queries. Fields that a failed
        /// Initialize has not reached yet keep the N/A set in the constructor.
        /// </summary>
        public string makeString { get; set; }
        public string modelString { get; set; }
        public string snString { get; set; }
        public string apiVerString { get; set; }
        public string releaseString { get; set; }
        public string osVerString { get; set; }

        // private variables
        private string errorString;
        /// <summary>
        /// Set by Initialize before InitializeParameters runs. Every item reads it again to compute
        /// its sequence number and to decide on franking and grayscale output, so it applies until
        /// the next Initialize replaces it.
        /// </summary>
        private EpsonInitMsg initMsg;
        private bool isInitializing;
        /// <summary>
        /// True only between a successful feed start and the moment a cancel, an error callback or
        /// a failed feed restart ends the feed. StopScan and Shutdown both branch on it.
        /// </summary>
        private bool isFeeding;
        private bool isShuttingDown;
        /// <summary>
        /// Set when Shutdown arrives while feeding. After a successful cancel, StopScan reads it
        /// and hands control back to Shutdown instead of raising its own stop event.
        /// </summary>
        private bool sdWhileFeeding;

        // Epson driver variables
        private MFDevice mfDev;
        /// <summary>
        /// Base settings. They are fetched as device defaults, edited and written back once in
        /// InitializeParameters.
        /// </summary>
        private MFBase mfBase;
        /// <summary>
        /// Front and back scan parameter objects. GetScanImage also writes each captured image into
        /// them, so DataReceiveDoneCallback clones every image before the next capture on the same
        /// side replaces it.
        /// </summary>
        private MFScan mfScanFront;
        private MFScan mfScanBack;
        /// <summary>
        /// Holds the MICR settings during initialization and receives the MICR text for each item
        /// in DataReceiveDoneCallback.
        /// </summary>
        private MFMicr mfMicr;
        private MFProcess mfProcess;

        /// <summary>
        /// Creates the parameter objects and subscribes to the device status callback once per
        /// instance. No device I/O happens until Initialize is called.
        /// </summary>
        public EpsonBankDriver()
        {
            errorString = "";
            isInitializing = false;
            isFeeding = false;
            isShuttingDown = false;
            sdWhileFeeding = false;
            mfDev = new MFDevice();
            mfBase = new MFBase();
            mfScanFront = new MFScan();
            mfScanBack = new MFScan();
            mfMicr = new MFMicr();
            mfProcess = new MFProcess();
            // Every device status that this class acts on, including item data, function
            // completion and errors, arrives through this subscription.
            this.mfDev.SCNMICRStatusCallback += new MFDevice.SCNMICRStatusCallbackHandler(MFDevice_MicrStatusCallback);

            makeString = "N/A";
            modelString = "N/A";
            snString = "N/A";
            apiVerString = "N/A";
            releaseString = "N/A";
            osVerString = "N/A";
        }

        /// <summary>
        /// Reports its outcome only through InitializeCompleteEvent. On each path shown it clears
        /// isInitializing before raising that event.
        /// </summary>
        public void Initialize(EpsonInitMsg msg)
        {
            try
            {
                this.isInitializing = true;
                // Stored before the device is touched because InitializeParameters reads the MICR,
                // franking, double feed and endorse settings from it, and the item callbacks read
                // it later.
                this.initMsg = msg;

                this.SetConfigDir();

                int nErr = 0;

                // open printer port
                nErr = (int)this.mfDev.OpenMonPrinter(OpenType.MF_OPEN_SECURITY, "TM-S1000U");
                // This path returns without calling CloseMonPrinter, unlike the parameter failure
                // below.
                if (nErr != 0)
                {
                    this.HandlePendingError(nErr, "There was an error initializing the scanner.");
                    this.isInitializing = false;
                    this.InitEvent(this, false, "There was an error initializing the scanner.");
                    return;
                }

                // initialize MFBase, MFScan, MFMicr and MFProcess parameters
                nErr = this.InitializeParameters();
                // InitializeParameters has already raised the error event naming the step that
                // failed. Here the opened device is closed, its close result is discarded, and
                // only the generic failure event follows.
                if (nErr != 0)
                {
                    nErr = (int)this.mfDev.CloseMonPrinter();
                    this.isInitializing = false;
                    this.InitEvent(this, false, "Error at InitializeParameters().");
                    return;
                }

                this.isInitializing = false;
                this.InitEvent(this, true, "Epson API Initialized.");
                return;
            }
            catch(Exception ex)
            {
                // 200 is this class's general code for initialization, and ConvertErrorCode maps
                // it to ET_GEN_INITIALIZE.
                this.HandlePendingError(200, "Exception at Initialize(): " + ex.Message);
                this.isInitializing = false;
                this.InitEvent(this, false, "Exception at Initialize(): " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Makes no device call and only reports the strings cached by InitializeParameters. Before
        /// any Initialize every value is N/A.
        /// </summary>
        public void GetScanInfo()
        {
            try
            {
                this.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.", this.makeString, this.modelString, this.snString, this.apiVerString, this.releaseString, this.osVerString);
                return;
            }
            catch(Exception ex)
            {
                // Reports code 201 and sends N/A for every field instead of the cached values.
                this.HandlePendingError(201, "Failed to retrieve scanner info: " + ex.Message);
                this.ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + ex.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
                return;
            }
        }

        /// <summary>
        /// Success means only that continuous feeding has started. Items then arrive through the
        /// status callback, and FunctionDoneCallback restarts the feed each time a function
        /// completes.
        /// </summary>
        public void StartScan()
        {
            try
            {
                ErrorCode nErr = 0;

                // set status call back
                nErr = this.mfDev.SCNMICRSetStatusBack();

                // start feed
                nErr = this.mfDev.SCNMICRFunctionContinuously(FunctionType.MF_FUNC_NORMAL);
                // The status-back result is overwritten without being tested, so only the feed
                // start decides isFeeding and the event.
                if (nErr == ErrorCode.ESMIC_SUCCESS)
                {
                    this.isFeeding = true;
                    this.StartScanEvent(this, true, "Start Scan routine complete.  Feed starting...");
                }
                else
                {
                    this.HandlePendingError((int)nErr, "Feed Error");
                    this.isFeeding = false;
                    this.StartScanEvent(this, false, "Start Scan failed to start.  StartFeeding() failed.");
                }
            }
            catch(Exception ex)
            {
                this.HandlePendingError(202, "Start Scan routine failed: " + ex.Message);
                this.isFeeding = false;
                this.StartScanEvent(this, false, "Start Scan routine failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Cancels status callbacks and the running function. It then either raises
        /// StopScanCompleteEvent or, when a shutdown is pending, continues into Shutdown, which
        /// raises ShutdownCompleteEvent instead.
        /// </summary>
        public void StopScan()
        {
            // send back cancel command
            try
            {
                // When not feeding, no device call is made and success is reported. This is also
                // the path taken after an error that ended the feed has cleared isFeeding.
                if (this.isFeeding)
                {
                    // This result is replaced by the next call, so only the function cancel
                    // decides success.
                    ErrorCode nErr = this.mfDev.SCNMICRCancelStatusBack();

                    nErr = this.mfDev.SCNMICRCancelFunction(MfEjectType.MF_EJECT_OLD);
                    if (nErr == ErrorCode.ESMIC_SUCCESS)
                    {
                        // Must be cleared before calling Shutdown. Otherwise Shutdown would still
                        // see isFeeding, set sdWhileFeeding and call StopScan again, and the two
                        // methods would recurse without end.
                        this.isFeeding = false;

                        if (this.sdWhileFeeding)
                        {
                            // Cleared before Shutdown runs, so a later StopScan does not chain
                            // into a second shutdown.
                            this.sdWhileFeeding = false;
                            this.Shutdown();
                        }
                        else
                        {
                            this.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                        }
                    }
                    else
                    {
                        // On a failed cancel, isFeeding stays true and any pending sdWhileFeeding
                        // stays set, so a later successful StopScan still completes the shutdown.
                        // No ShutdownCompleteEvent fires on this path.
                        this.HandlePendingError((int)nErr, "");
                        this.StopScanEvent(this, false, "Could not stop feeding - Stop Scan routine failed.");
                    }
                }
                else
                {
                    this.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                }
            }
            catch(Exception ex)
            {
                // 203 maps to ET_GEN_STOP_FEED.
                this.HandlePendingError(203, "Exception at StopScan(): " + ex.Message);
                this.StopScanEvent(this, false, "Exception at StopScan(): " + ex.Message);
            }            
        }

        /// <summary>
        /// Takes one of two paths. While feeding, it defers to StopScan, which calls back into this
        /// method once the feed is cancelled; otherwise it closes the device and raises
        /// ShutdownCompleteEvent.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                this.isShuttingDown = true;

                if (this.isFeeding)
                {
                    // Trace: Shutdown sets this flag and calls StopScan. StopScan cancels the
                    // feed, clears isFeeding and this flag, then re-enters Shutdown, which now
                    // takes the close branch below.
                    this.sdWhileFeeding = true;
                    this.StopScan();
                }
                else
                {
                    // Closing leaves the parameter objects, the stored init message and the cached
                    // info strings in place on this instance.
                    ErrorCode nErr = this.mfDev.CloseMonPrinter();
                    if (nErr != ErrorCode.ESMIC_SUCCESS)
                    {
                        this.HandlePendingError((int)nErr, "Failed to shutdown scanner: CloseMonPrinter() result=" + nErr.ToString());
                        this.isShuttingDown = false;
                        this.ShutdownEvent(this, false, "Failed to shutdown scanner: CloseMonPrinter() result=" + nErr.ToString());
                    }
                    else
                    {
                        this.isShuttingDown = false;
                        this.ShutdownEvent(this, true, "Shutdown routine completed successfully.");
                    }
                }
            }
            catch(Exception ex)
            {
                this.HandlePendingError(204, "Failed to shutdown scanner: " + ex.Message);
                // Both shutdown flags are cleared, so the next Shutdown call starts with no
                // deferred shutdown recorded.
                this.sdWhileFeeding = false;
                this.isShuttingDown = false;
                this.ShutdownEvent(this, false, "Failed to shutdown scanner: " + ex.Message);
            }
        }

        /// <summary>
        /// A non-success sub-status always goes to ErrorCallback and stops there. Otherwise the
        /// main status selects at most one handler, because the tested values are all distinct, and
        /// any other main status is ignored.
        /// </summary>
        public void MFDevice_MicrStatusCallback(int dwTransactionNumber, MainStatus wMainStatus, ErrorCode wSubStatus, string pPortName)
        {
            // check for hw error
            if (wSubStatus != ErrorCode.ESMIC_SUCCESS)
            {
                this.ErrorCallback(dwTransactionNumber, wSubStatus);
                return;
            }

            // check for paper insertion
            if ((int)wMainStatus == 0xC9)
            {
                // Runs an empty handler, so this status has no effect.
                this.CheckPaperProcessStartCallback(dwTransactionNumber);
            }

            // check for data read
            if ((int)wMainStatus == 0xCB)
            {
                // The whole capture and encode for the item runs synchronously inside this
                // callback, before the callback returns to the device library.
                this.DataReceiveDoneCallback(dwTransactionNumber);
            }

            // check for check removal
            if ((int)wMainStatus == 0xCC)
            {
                this.CheckPaperProcessDoneCallback(dwTransactionNumber);
            }

            // check for function complete
            if ((int)wMainStatus == 0xCD)
            {
                // The feed is restarted only from here, so continuous scanning depends on this
                // status arriving after each function.
                this.FunctionDoneCallback(dwTransactionNumber);
            }

            // check for multi-fault error
            if ((int)wMainStatus == 0x12B)
            {
                // Only a success sub-status reaches this test, so ErrorCallback receives the
                // success code as its sub-status. This status still ends feeding through
                // ErrorCallback.
                this.ErrorCallback(dwTransactionNumber, wSubStatus);
            }
        }

        private void CheckPaperProcessStartCallback(int dwTransactionNumber)
        {
            // not implemented in C# API
        }

        /// <summary>
        /// Builds one item: its sequence number, cleaned MICR text, optional franking behaviour,
        /// then each face captured twice, as a bi-level BMP and a grayscale PNG. It then encodes
        /// the images and raises ScanItemReadyEvent. A device failure from franking onward is
        /// reported through the error event and returns, so that item gets no item event; a failed
        /// MICR read alone does not stop the item.
        /// </summary>
        private void DataReceiveDoneCallback(int dwTransactionNumber)
        {
            // get item number/sequence number
            long nItemNum = dwTransactionNumber;
            // The item number is the transaction number itself. Example: m_seqStart 1000,
            // increment 5 and transaction 3 give 1000 + 3 * 5 = 1015.
            long nSequenceNum = this.initMsg.m_seqStart + (nItemNum * this.initMsg.m_nSequenceIncrement);

            // get MICR line
            ErrorCode nErr = 0;
            nErr = this.mfDev.GetMicrText(dwTransactionNumber, this.mfMicr);
            string strMicr;
            if (nErr == ErrorCode.ESMIC_SUCCESS)
            {
                strMicr = this.mfMicr.MicrStr;
                // Each call rewrites every occurrence of one lower-case letter, so "t12o3a"
                // becomes "d12c3b". The source letters and the target letters do not overlap, so
                // the order of the three calls does not change the result.
                strMicr = strMicr.Replace('t', 'd');
                strMicr = strMicr.Replace('o', 'c');
                strMicr = strMicr.Replace('a', 'b');
                // NUL characters are removed from both ends. A failed read leaves an empty string
                // and does not stop the item.
                strMicr = strMicr.Trim('\0');
            }
            else
            {
                strMicr = "";
            }

            // franking behavior for this item
            if (initMsg.m_bEnableFranking)
            {
                // Sent only when franking is enabled. Otherwise nothing is sent here, and the
                // SuccessStamp chosen in InitializeParameters stands for the item.
                nErr = this.mfDev.SetBehaviorToScnResult(MfEject.MF_EJECT_OLDEST, MfStamp.MF_STAMP_ENABLE, MfProcessContinue.MF_PROCESS_CONTINUE);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Scan Error");
                    return;
                }
            }

            // get bw front image
            nErr = this.mfDev.SCNSelectScanFace(ScanSide.MF_SCAN_FACE_FRONT);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Scan Error");
                return;
            }

            // GetScanImage takes no face, depth or format argument. The settings made just before
            // each capture therefore decide what it returns, which is why every capture re-sends
            // all three.
            nErr = this.mfDev.SCNSetImageQuality(ColorDepth.MF_DEPTH_BI_LEVEL, 0.0, Color.MF_COLOR_MONO, ExOption.MF_EXCHANGE_OFF);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Could not set SCNSetImageQuality() parameter.");
                return;
            }

            nErr = this.mfDev.SCNSetImageFormat(Format.MF_FORMAT_BITMAP);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Could not set SetImageFormat() parameter.");
                return;
            }

            // Fills mfScanFront.Image, which the grayscale capture below replaces.
            nErr = this.mfDev.GetScanImage(dwTransactionNumber, this.mfScanFront);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Scan Error");
                return;
            }
            // Cloned to 1 bit per pixel because the TIFF encoder below uses CCITT Group 4
            // compression, which GDI+ accepts only for bi-level images. The clone also keeps this
            // image after mfScanFront is refilled by the grayscale capture.
            var tempImage = this.mfScanFront.Image.Clone(new System.Drawing.Rectangle(0, 0, this.mfScanFront.Image.Width, this.mfScanFront.Image.Height), PixelFormat.Format1bppIndexed);
            // 200 dpi matches the MF_SCAN_200 resolution set for both faces in
            // InitializeParameters, so the encoded files carry the density at which the item was
            // scanned.
            tempImage.SetResolution(200.0f, 200.0f);

            // get gray front image
            nErr = this.mfDev.SCNSetImageQuality(ColorDepth.MF_DEPTH_GRAY_SCALE, 0.0, Color.MF_COLOR_MONO, ExOption.MF_EXCHANGE_OFF);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Could not set SCNSetImageQuality() parameter.");
                return;
            }

            nErr = this.mfDev.SCNSetImageFormat(Format.MF_FORMAT_PNG);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Could not set SetImageFormat() parameter.");
                return;
            }

            nErr = this.mfDev.GetScanImage(dwTransactionNumber, this.mfScanFront);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Scan Error");
                return;
            }
            // A copy of the grayscale front is kept so the PNG does not depend on the parameter
            // object's image. The cast expects the library to return a Bitmap.
            var tempImage3 = (Bitmap)this.mfScanFront.Image.Clone();
            tempImage3.SetResolution(200.0f, 200.0f);

            // get bw back image
            nErr = this.mfDev.SCNSelectScanFace(ScanSide.MF_SCAN_FACE_BACK);
            // Switches every following setting and capture to the back face. The front face is
            // selected again at the start of the next item.
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Scan Error");
                return;
            }

            nErr = this.mfDev.SCNSetImageQuality(ColorDepth.MF_DEPTH_BI_LEVEL, 0.0, Color.MF_COLOR_MONO, ExOption.MF_EXCHANGE_OFF);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Could not set SCNSetImageQuality() parameter.");
                return;
            }

            nErr = this.mfDev.SCNSetImageFormat(Format.MF_FORMAT_BITMAP);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Could not set SetImageFormat() parameter.");
                return;
            }

            nErr = this.mfDev.GetScanImage(dwTransactionNumber, this.mfScanBack);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Scan Error");
                return;
            }
            // The same 1 bpp clone as the front, which the CCITT4 encoder below requires.
            var tempImage2 = this.mfScanBack.Image.Clone(new System.Drawing.Rectangle(0, 0, this.mfScanBack.Image.Width, this.mfScanBack.Image.Height), PixelFormat.Format1bppIndexed);
            tempImage2.SetResolution(200.0f, 200.0f);

            // get gray back image
            nErr = this.mfDev.SCNSetImageQuality(ColorDepth.MF_DEPTH_GRAY_SCALE, 0.0, Color.MF_COLOR_MONO, ExOption.MF_EXCHANGE_OFF);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Could not set SCNSetImageQuality() parameter.");
                return;
            }

            nErr = this.mfDev.SCNSetImageFormat(Format.MF_FORMAT_PNG);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Could not set SetImageFormat() parameter.");
                return;
            }

            nErr = this.mfDev.GetScanImage(dwTransactionNumber, this.mfScanBack);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.HandlePendingError((int)nErr, "Scan Error");
                return;
            }
            // The grayscale back is copied as the front was. The grayscale pair is captured even
            // when it will not be encoded.
            var tempImage4 = (Bitmap)this.mfScanBack.Image.Clone();
            tempImage4.SetResolution(200.0f, 200.0f);

            // Searches the installed GDI+ encoders by MIME type and keeps the first TIFF encoder
            // found.
            ImageCodecInfo myImageCodecInfo = null;
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == "image/tiff")
                {
                    myImageCodecInfo = encoders[j];
                    break;
                }
            }
            System.Drawing.Imaging.Encoder
                  myEncoder = System.Drawing.Imaging.Encoder.Compression;
            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            // A single encoder parameter selecting Group 4 compression. It is applied to both
            // bi-level TIFF saves, while the PNG saves use the PNG format's default encoder
            // without parameters.
            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.CompressionCCITT4);

            myEncoderParameters.Param[0] = myEncoderParameter;

            byte[] tiffFront, tiffBack, pngFront, pngBack;

            // Four separate streams, so each byte array is a complete file on its own. ToArray
            // copies each buffer out before the streams are disposed.
            using (System.IO.MemoryStream strmFront = new System.IO.MemoryStream())
            using (System.IO.MemoryStream strmFront2 = new System.IO.MemoryStream())
            using (System.IO.MemoryStream strmBack = new System.IO.MemoryStream())
            using (System.IO.MemoryStream strmBack2 = new System.IO.MemoryStream())
            {
                tempImage.Save(strmFront, myImageCodecInfo, myEncoderParameters);
                tiffFront = strmFront.ToArray();

                tempImage2.Save(strmBack, myImageCodecInfo, myEncoderParameters);
                tiffBack = strmBack.ToArray();

                // The grayscale images were captured either way, but they are encoded only when
                // the init message asks for grayscale. Otherwise both PNG buffers are null.
                if (initMsg.m_bUseGrayscale)
                {
                    tempImage3.Save(strmFront2, ImageFormat.Png);
                    pngFront = strmFront2.ToArray();

                    tempImage4.Save(strmBack2, ImageFormat.Png);
                    pngBack = strmBack2.ToArray();
                }
                else
                {
                    pngFront = null;
                    pngBack = null;
                }
            }

            // Only the four clones are disposed here, after encoding. The images inside
            // mfScanFront and mfScanBack stay until the next capture replaces them.
            tempImage.Dispose();
            tempImage = null;
            tempImage3.Dispose();
            tempImage3 = null;
            tempImage2.Dispose();
            tempImage2 = null;
            tempImage4.Dispose();
            tempImage4 = null;
            // Forces a full collection once per item, after Dispose has released the GDI+ memory
            // behind the four bitmaps.
            GC.Collect();

            // Raised last, so a subscriber only sees items whose two TIFF buffers are filled. The
            // PNG buffers are either both filled or both null.
            this.ItemCapturedEvent(this, nItemNum, nSequenceNum, strMicr, tiffFront, tiffBack, pngFront, pngBack);
            return;
        }

        private void CheckPaperProcessDoneCallback(int dwTransactionNumber)
        {
            // not implemented in C# API
        }

        /// <summary>
        /// Re-arms status callbacks and starts the next continuous function. If the restart fails,
        /// the feed ends and only the error event reports it, with no stop event.
        /// </summary>
        private void FunctionDoneCallback(int dwTransactionNumber)
        {
            // start next feed
            ErrorCode nErr = 0;
            // This result is overwritten, so only the feed start below is checked.
            nErr = this.mfDev.SCNMICRSetStatusBack();
            nErr = this.mfDev.SCNMICRFunctionContinuously(FunctionType.MF_FUNC_NORMAL);
            if (nErr != ErrorCode.ESMIC_SUCCESS)
            {
                this.isFeeding = false;
                this.HandlePendingError((int)nErr, "Feed Error");
            }
            return;
        }

        /// <summary>
        /// Clears the device error and marks the feed as stopped. After this, StopScan reports
        /// success without a device call, and Shutdown closes the device directly instead of going
        /// through StopScan.
        /// </summary>
        private void ErrorCallback(int dwTransactionNumber, ErrorCode wSubStatus)
        {
            this.mfDev.CancelError();              // cancel callback
            this.isFeeding = false;
            this.HandlePendingError((int)wSubStatus, "Scan Error");
            return;
        }

        /// <summary>
        /// The raise helpers below invoke the static events directly; the error event may have no
        /// subscriber. Subscribers are shared by all instances, since the events are static.
        /// </summary>
        private void InitEvent(object sender, bool m_bSuccess, string m_strInitReqStat)
        {
            EpsonInitializeEventArgs args = new EpsonInitializeEventArgs();
            args.m_bSuccess = m_bSuccess;
            args.m_strInitReqStat = m_strInitReqStat;

            InitializeCompleteEvent(sender, args);
        }

        /// <summary>
        /// Copies the given strings into the args object. The parameter named m_nModelNum carries
        /// the model name as a string.
        /// </summary>
        private void ScanInfoEvent(object sender, bool m_bSuccess, string m_strScanInfoReqStat, string m_strMake, string m_nModelNum, string m_strSerialNum, string m_strApiVersion, string m_strRelease, string m_strOsVersion)
        {
            EpsonScannerInfoEventArgs args = new EpsonScannerInfoEventArgs();
            args.m_bSuccess = m_bSuccess;
            args.m_strScanInfoReqStat = m_strScanInfoReqStat;
            args.m_strMake = m_strMake;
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
        /// The BW buffers receive the TIFFs and the Gray buffers the PNGs, in the order
        /// DataReceiveDoneCallback passes them.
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

        /// <summary>
        /// The code argument is the mapped WSErrorTypes value widened to long, not the device's raw
        /// code.
        /// </summary>
        private void ErrorEvent(object sender, long m_nErr, string m_strError)
        {
            EpsonScanErrorEventArgs args = new EpsonScanErrorEventArgs();
            args.m_nErr = m_nErr;
            args.m_strError = m_strError;

            ScanErrorEvent?.Invoke(sender, args);
        }

        /// <summary>
        /// The category argument is stored in the args' m_nCode field.
        /// </summary>
        private void WriteLog(object sender, int m_nCat, string m_strMsg)
        {
            EpsonWriteLogEventArgs args = new EpsonWriteLogEventArgs();
            args.m_nCode = m_nCat;
            args.m_strMsg = m_strMsg;

            WriteLogEvent(sender, args);
        }

        /// <summary>
        /// Called first in Initialize and does nothing, so all settings come from the init message
        /// and the fixed values in InitializeParameters.
        /// </summary>
        private void SetConfigDir()
        {
            // not implemented in C# version of driver.
        }

        /// <summary>
        /// Runs a fixed sequence on the opened device. It reads four identity strings and selects
        /// the scan unit, then fetches the defaults for base, front scan, back scan, MICR and
        /// process settings, edits chosen fields and writes each structure back. Finally it sets
        /// the endorsement print station and position. It stops at the first failing step, reports
        /// it through the error event and returns that step's code.
        /// </summary>
        private int InitializeParameters()
        {
            try
            {
                ErrorCode nErr = 0;
                byte[] MakeModelName = null;

                // get scanner information

                // set capability flags for GetPrnCapability() function arguments.
                nErr = this.mfDev.GetPrnCapability((byte)MFPrnCharacteristic.MF_PRN_CHARACTERISTIC_INFO_MANUFACTURE, out MakeModelName);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not get INFO_MANUFACTURE capability.");
                    return (int)nErr;
                }
                // The last byte of the buffer is left out of the string. An empty buffer makes the
                // count -1, which throws ArgumentOutOfRangeException and ends in the catch below
                // with -1. Encoding.Default is the system ANSI code page on .NET Framework and
                // UTF-8 on .NET Core and later.
                this.makeString = Encoding.Default.GetString(MakeModelName, 0, MakeModelName.Length - 1);

                MakeModelName = null;
                nErr = this.mfDev.GetPrnCapability((byte)MFPrnCharacteristic.MF_PRN_CHARACTERISTIC_INFO_DEVICE_NAME, out MakeModelName);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not get INFO_DEVICE_NAME capability.");
                    return (int)nErr;
                }
                // Same decoding as the make string.
                this.modelString = Encoding.Default.GetString(MakeModelName, 0, MakeModelName.Length - 1);

                MakeModelName = null;
                nErr = this.mfDev.GetPrnCapability((byte)MFPrnCharacteristic.MF_PRN_CHARACTERISTIC_INFO_SERIAL_NUMBER, out MakeModelName);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not get INFO_SERIAL_NUMBER capability.");
                    return (int)nErr;
                }
                this.snString = Encoding.Default.GetString(MakeModelName, 0, MakeModelName.Length - 1);

                MakeModelName = null;
                nErr = this.mfDev.GetPrnCapability((byte)MFPrnCharacteristic.MF_PRN_CHARACTERISTIC_INFO_FIRM_VERSION, out MakeModelName);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not get INFO_FIRM_VERSION capability.");
                    return (int)nErr;
                }
                // The firmware version query fills apiVerString, which GetScanInfo reports as the
                // API version.
                this.apiVerString = Encoding.Default.GetString(MakeModelName, 0, MakeModelName.Length - 1);

                MakeModelName = null;

                // No release value is queried, so it stays N/A.
                this.releaseString = "N/A";

                // Taken from the host operating system, not from the device.
                this.osVerString = Environment.OSVersion.ToString();

                // set scan unit side
                nErr = this.mfDev.SCNSelectScanUnit(ScanUnit.MF_SCAN_WITHOUT_FLIPPER);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set ScanUnit parameter.");
                    return (int)nErr;
                }

                // get mfBase parameter from printer - initialize structure data.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfBase, FunctionType.MF_GET_BASE_DEFAULT);
                // Fetching the defaults first means that each later SET writes back a complete
                // structure in which only the fields edited here differ from the device defaults.
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_GET_BASE_DEFAULT parameter.");
                    return (int)nErr;
                }

                // set Epson driver parameters
                this.mfBase.ErrorEject = MfEjectType.MF_EJECT_OLD;  // always pull checks out of printer when error occurs
                this.mfBase.BuzzerCount[MfBuzzerType.MF_BUZ_SUCCESS] = MfBuzzerCount.MF_BUZ_COUNT_1;    // buzz once on success
                this.mfBase.BuzzerCount[MfBuzzerType.MF_BUZ_ERROR] = MfBuzzerCount.MF_BUZ_COUNT_1;      // buzz once on error
                this.mfBase.BuzzerCount[MfBuzzerType.MF_BUZ_STAMP_FULL] = MfBuzzerCount.MF_BUZ_COUNT_1;  // buzz once on stamp full

                // set mfBase parameter to printer - send back parameter.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfBase, FunctionType.MF_SET_BASE_PARAM);
                // Any base field not edited above keeps the default fetched before.
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_SET_BASE_PARAM parameter.");
                    return (int)nErr;
                }

                // get mfScan parameter from printer - initialize structure data.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfScanFront, FunctionType.MF_GET_SCAN_FRONT_DEFAULT);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_GET_SCAN_FRONT_DEFAULT parameter.");
                    return (int)nErr;
                }

                // set Epson driver parameters
                this.mfScanFront.Resolution = MfScanDpi.MF_SCAN_200;

                // set mfScan parameter to printer - send back parameter.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfScanFront, FunctionType.MF_SET_SCAN_FRONT_PARAM);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_SET_SCAN_FRONT_PARAM parameter.");
                    return (int)nErr;
                }

                // This face selection does not carry into scanning, because
                // DataReceiveDoneCallback selects each face itself before capturing.
                nErr = this.mfDev.SCNSelectScanFace(ScanSide.MF_SCAN_FACE_FRONT);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set SCNSelectScanFace[MF_SCAN_FACE_FRONT] parameter.");
                    return (int)nErr;
                }

                // get mfScan parameter from printer - initialize structure data.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfScanBack, FunctionType.MF_GET_SCAN_BACK_DEFAULT);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_GET_SCAN_BACK_DEFAULT parameter.");
                    return (int)nErr;
                }

                // set Epson driver parameters
                this.mfScanBack.Resolution = MfScanDpi.MF_SCAN_200;

                // set mfScan parameter to printer - send back parameter.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfScanBack, FunctionType.MF_SET_SCAN_BACK_PARAM);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_SET_SCAN_BACK_PARAM parameter.");
                    return (int)nErr;
                }

                // The back face is the last one selected during initialization, which item capture
                // does not rely on.
                nErr = this.mfDev.SCNSelectScanFace(ScanSide.MF_SCAN_FACE_BACK);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set SCNSelectScanFace[MF_SCAN_FACE_BACK] parameter.");
                    return (int)nErr;
                }

                // get mfMicr parameter from printer - initialize structure data.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfMicr, FunctionType.MF_GET_MICR_DEFAULT);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_GET_MICR_DEFAULT parameter.");
                    return (int)nErr;
                }

                // set Epson driver parameters
                this.mfMicr.MicrOcrSelect = this.initMsg.m_bMicrOcrMerge ? MfMicrType.MF_MICR_OCR : MfMicrType.MF_MICR_MICR;
                this.mfMicr.Font = MfMicrFont.MF_MICR_FONT_E13B;
                // Parsing is off, so the unparsed MICR string is returned and cleaned for each
                // item in DataReceiveDoneCallback.
                this.mfMicr.Parsing = false;

                // set mfMicr parameter to printer - send back parameter.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfMicr, FunctionType.MF_SET_MICR_PARAM);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_SET_MICR_PARAM parameter.");
                    return (int)nErr;
                }

                // Spaces are kept in the MICR text. Later, only the letter mapping and the NUL
                // trim change it.
                nErr = this.mfDev.MICRClearSpaces(RemoveSpace.CLEAR_SPACE_DISABLE);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MICRClearSpaces[CLEAR_SPACE_DISABLE] parameter.");
                    return (int)nErr;
                }

                // get mfProcess parameter from printer - initialize structure data.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfProcess, FunctionType.MF_GET_PROCESS_DEFAULT);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_GET_PROCESS_DEFAULT parameter.");
                    return (int)nErr;
                }

                // set Epson driver parameters
                this.mfProcess.ActivationMode = MfActivateMode.MF_ACTIVATE_MANUAL_STANDBY;
                this.mfProcess.PaperType = MfPaperType.MF_PAPER_TYPE_NORMAL;
                this.mfProcess.StartWaitTime = 100;

                // handle franking setting
                if (this.initMsg.m_bEnableFranking)
                {
                    this.mfProcess.SuccessStamp = MfStamp.MF_STAMP_ENABLE;  // stamp on success
                }
                else
                {
                    this.mfProcess.SuccessStamp = MfStamp.MF_STAMP_DISABLE;  // do not stamp on success
                }

                // Mis-insertion, noise, bad data and no data all use the same pattern: report the
                // error, eject the oldest check, do not stamp, and cancel the next transaction.
                this.mfProcess.PaperMisInsertionErrorSelect = MfErrorSelect.MF_USE_ERROR;   // stop scan
                this.mfProcess.PaperMisInsertionErrorEject = MfEject.MF_EJECT_OLDEST;  // eject oldest check
                this.mfProcess.PaperMisInsertionStamp = MfStamp.MF_STAMP_DISABLE;    // do not frank checks
                this.mfProcess.PaperMisInsertionCancel = MfCancel.MF_EXE_CANCEL;     // cancel next transaction
                this.mfProcess.NoiseErrorSelect = MfErrorSelect.MF_USE_ERROR;   // stop scan
                this.mfProcess.NoiseErrorEject = MfEject.MF_EJECT_OLDEST;  // eject oldest check
                this.mfProcess.NoiseStamp = MfStamp.MF_STAMP_DISABLE;    // do not frank checks
                this.mfProcess.NoiseCancel = MfCancel.MF_EXE_CANCEL;     // cancel next transaction

                // handle double feed setting
                if (this.initMsg.m_bEnableDoubleFeed)
                {
                    // With double feed enabled, the error is ignored and the eject, stamp and
                    // cancel fields are filled. With it disabled, only the select field is set, so
                    // the other three keep the fetched defaults.
                    this.mfProcess.DoubleFeedErrorSelect = MfErrorSelect.MF_IGNORE_ERROR; // continue scan on double feed
                    this.mfProcess.DoubleFeedErrorEject = MfEject.MF_EJECT_OLD; // eject old - only matters when printer is cancelled?
                    this.mfProcess.DoubleFeedStamp = MfStamp.MF_STAMP_DISABLE; // don't stamp
                    this.mfProcess.DoubleFeedCancel = MfCancel.MF_EXE_CANCEL;  // cancel transaction
                }
                else
                {
                    this.mfProcess.DoubleFeedErrorSelect = MfErrorSelect.MF_USE_ERROR;    // stop scan
                }

                this.mfProcess.BaddataErrorSelect = MfErrorSelect.MF_USE_ERROR;   // stop scan
                this.mfProcess.BaddataCount = 0;   // call BaddataErrorSelect instantly on error (set to 1 on current epson sample code)
                this.mfProcess.BaddataErrorEject = MfEject.MF_EJECT_OLDEST; // eject oldest check
                this.mfProcess.BaddataStamp = MfStamp.MF_STAMP_DISABLE;   // don't stamp
                this.mfProcess.BaddataCancel = MfCancel.MF_EXE_CANCEL;    // cancel transaction

                this.mfProcess.NodataErrorSelect = MfErrorSelect.MF_USE_ERROR;    // stop scan
                this.mfProcess.NodataErrorEject = MfEject.MF_EJECT_OLDEST;  // eject oldest check
                this.mfProcess.NodataStamp = MfStamp.MF_STAMP_DISABLE;    // don't stamp
                this.mfProcess.NodataCancel = MfCancel.MF_EXE_CANCEL;     // cancel transaction

                // Passed to the device as given, with no alternative chosen from the init message.
                this.mfProcess.NearFullSelect = MfNearFullSelect.MF_NEAR_FULL_PAPER_IN;
                this.mfProcess.ResultPartialData = MfResult.MF_RESULT_ERROR;  // error if either MICR or scan fails

                // set mfProcess parameter to printer - send back parameter.
                nErr = this.mfDev.SCNMICRFunctionContinuously(this.mfProcess, FunctionType.MF_SET_PROCESS_PARAM);
                // This single SET writes every process field chosen above, so an edit made above
                // takes effect only if this call succeeds.
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set MF_SET_PROCESS_PARAM parameter.");
                    return (int)nErr;
                }

                // set MICR print station parameters
                nErr = this.mfDev.SetPrintStation(PrintingStation.MF_ST_PHYSICAL_ENDORSEMENT);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set SetPrintStation[MF_ST_PHYSICAL_ENDORSEMENT] parameter.");
                    return (int)nErr;
                }

                // The endorse offset is converted to int by the cast, and the second coordinate is
                // fixed at 20.
                nErr = this.mfDev.SetPrintPosition((int)this.initMsg.m_endorseOffset, 20);
                if (nErr != ErrorCode.ESMIC_SUCCESS)
                {
                    this.HandlePendingError((int)nErr, "Could not set SetPrintPosition().");
                    return (int)nErr;
                }

                // Reaching this line means every step succeeded, so it returns SetPrintPosition's
                // success code, which Initialize compares with zero.
                return (int)nErr;
            }
            catch (Exception ex)
            {
                // An exception here, such as one from a short capability buffer, returns -1.
                // Initialize treats that as a parameter failure and closes the device.
                this.errorString = "InitializeParameters error: " + ex.Message;
                this.HandlePendingError(200, this.errorString);
                return -1;
            }
        }

        /// <summary>
        /// Encodes an image into a new byte array in the given format. Any failure yields null
        /// instead of an exception, so a caller has to test for null.
        /// </summary>
        private byte[] BmpToByteArray(Image image, ImageFormat format)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    image.Save(ms, format);
                    byte[] byteImage = ms.ToArray();
                    return byteImage;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /**
         * HandlePendingError()
         *
         * Raises the scan error event for the given error code and clears the error state
         * @access    private
         */
        private void HandlePendingError(int nErr, string strErr)
        {
            this.errorString = strErr;
            // C# evaluates arguments left to right, so ConvertErrorCode runs before errorString is
            // read. For a device code that has a case, its fixed text replaces strErr, and
            // ESMIC_ERR_LESS_CHECKS gives an empty message. For 200 to 206 and unknown codes, the
            // caller's text is sent.
            this.ErrorEvent(this, (int)this.ConvertErrorCode(nErr), this.errorString);
            // Cleared after raising, so the text does not carry into the next report.
            this.errorString = "";
            // isFeeding is left alone: an error on one item leaves the device feeding, so a later
            // StopScan still cancels it. The callers where the feed has ended clear it themselves.
        }

        /// <summary>
        /// Maps a device or class error code to WSErrorTypes. As a side effect, it writes a fixed
        /// description into errorString for device codes; codes without a case return ET_NULL and
        /// leave errorString unchanged.
        /// </summary>
        private WSErrorTypes ConvertErrorCode(int nErr)
        {
            WSErrorTypes retVal = WSErrorTypes.ET_NULL;
            // C# requires distinct case labels, so no device code listed here can equal 200 to
            // 206, and each value reaches at most one branch.
            switch (nErr)
            {
                case (int)ErrorCode.ESMIC_ERR_TYPE:
                    retVal = WSErrorTypes.ET_ERR_TYPE;
                    this.errorString = "nType error";
                    break;
                case (int)ErrorCode.ESMIC_ERR_OPENED:
                    retVal = WSErrorTypes.ET_ERR_OPENED;
                    this.errorString = "Already opened";
                    break;
                case (int)ErrorCode.ESMIC_ERR_NO_PRINTER:
                    retVal = WSErrorTypes.ET_ERR_NO_PRINTER;
                    this.errorString = "There is not printer driver";
                    break;
                case (int)ErrorCode.ESMIC_ERR_NO_TARGET:
                    retVal = WSErrorTypes.ET_ERR_NO_TARGET;
                    this.errorString = "Printer out of object";
                    break;
                case (int)ErrorCode.ESMIC_ERR_NO_MEMORY:
                    retVal = WSErrorTypes.ET_ERR_NO_MEMORY;
                    this.errorString = "No memory";
                    break;
                case (int)ErrorCode.ESMIC_ERR_HANDLE:
                    retVal = WSErrorTypes.ET_ERR_HANDLE;
                    this.errorString = "Invalid handle";
                    break;
                case (int)ErrorCode.ESMIC_ERR_TIMEOUT:
                    retVal = WSErrorTypes.ET_ERR_TIMEOUT;
                    this.errorString = "Time out";
                    break;
                case (int)ErrorCode.ESMIC_ERR_ACCESS:
                    retVal = WSErrorTypes.ET_ERR_ACCESS;
                    this.errorString = "cannot read/write";
                    break;
                case (int)ErrorCode.ESMIC_ERR_PARAM:
                    retVal = WSErrorTypes.ET_ERR_PARAM;
                    this.errorString = "parameter";
                    break;
                case (int)ErrorCode.ESMIC_ERR_NOT_SUPPORT:
                    retVal = WSErrorTypes.ET_ERR_NOT_SUPPORT;
                    this.errorString = "not support";
                    break;
                case (int)ErrorCode.ESMIC_ERR_OFFLINE:
                    retVal = WSErrorTypes.ET_ERR_OFFLINE;
                    this.errorString = "off-line";
                    break;
                case (int)ErrorCode.ESMIC_ERR_NOT_EPSON:
                    retVal = WSErrorTypes.ET_ERR_NOT_EPSON;
                    this.errorString = "not epson printer";
                    break;
                case (int)ErrorCode.ESMIC_ERR_WITHOUT_CB:
                    retVal = WSErrorTypes.ET_ERR_WITHOUT_CB;
                    this.errorString = "without callback function";
                    break;
                case (int)ErrorCode.ESMIC_ERR_BUFFER_OVER_FLOW:
                    retVal = WSErrorTypes.ET_ERR_BUFFER_OVER_FLOW;
                    this.errorString = "Read buffer overflow";
                    break;
                case (int)ErrorCode.ESMIC_ERR_REGISTRY:
                    retVal = WSErrorTypes.ET_ERR_REGISTRY;
                    this.errorString = "Registry error";
                    break;
                case (int)ErrorCode.ESMIC_ERR_ENABLE:
                    retVal = WSErrorTypes.ET_ERR_ENABLE;
                    this.errorString = "BiOpenMonPrinter()is already called";
                    break;
                case (int)ErrorCode.ESMIC_ERR_DISK_FULL:
                    retVal = WSErrorTypes.ET_ERR_DISK_FULL;
                    this.errorString = "Capacity of a disk is insufficient";
                    break;
                case (int)ErrorCode.ESMIC_ERR_NO_IMAGE:
                    retVal = WSErrorTypes.ET_ERR_NO_IMAGE;
                    this.errorString = "No image data";
                    break;
                case (int)ErrorCode.ESMIC_ERR_ENTRY_OVER:
                    retVal = WSErrorTypes.ET_ERR_ENTRY_OVER;
                    this.errorString = "Registration number-of-cases over";
                    break;
                case (int)ErrorCode.ESMIC_ERR_CROPAREAID:
                    retVal = WSErrorTypes.ET_ERR_CROPAREAID;
                    this.errorString = "No specific CropAreaID";
                    break;
                case (int)ErrorCode.ESMIC_ERR_EXIST:
                    retVal = WSErrorTypes.ET_ERR_EXIST;
                    this.errorString = "Already the same thing";
                    break;
                case (int)ErrorCode.ESMIC_ERR_NOT_FOUND:
                    retVal = WSErrorTypes.ET_ERR_NOT_FOUND;
                    this.errorString = "Not found";
                    break;
                case (int)ErrorCode.ESMIC_ERR_IMAGE_FILEOPEN:
                    retVal = WSErrorTypes.ET_ERR_IMAGE_FILEOPEN;
                    this.errorString = "Open failure";
                    break;
                case (int)ErrorCode.ESMIC_ERR_IMAGE_UNKNOWNFORMAT:
                    retVal = WSErrorTypes.ET_ERR_IMAGE_UNKNOWNFORMAT;
                    this.errorString = "Unknown format";
                    break;
                case (int)ErrorCode.ESMIC_ERR_IMAGE_FAILED:
                    retVal = WSErrorTypes.ET_ERR_IMAGE_FAILED;
                    this.errorString = "Image creation failure";
                    break;
                case (int)ErrorCode.ESMIC_ERR_WORKAREA_NO_MEMORY:
                    retVal = WSErrorTypes.ET_ERR_WORKAREA_NO_MEMORY;
                    this.errorString = "No memory for WORKAREA";
                    break;
                case (int)ErrorCode.ESMIC_ERR_WORKAREA_UNKNOWNFORMAT:
                    retVal = WSErrorTypes.ET_ERR_WORKAREA_UNKNOWNFORMAT;
                    this.errorString = "Image creation failure because of format injustice";
                    break;
                case (int)ErrorCode.ESMIC_ERR_WORKAREA_FAILED:
                    retVal = WSErrorTypes.ET_ERR_WORKAREA_FAILED;
                    this.errorString = "WORKAREA creation failure";
                    break;
                case (int)ErrorCode.ESMIC_ERR_IMAGE_FILEREAD:
                    retVal = WSErrorTypes.ET_ERR_IMAGE_FILEREAD;
                    this.errorString = "Image file read error";
                    break;
                case (int)ErrorCode.ESMIC_ERR_PAPERINSERT_TIMEOUT:
                    retVal = WSErrorTypes.ET_ERR_PAPERINSERT_TIMEOUT;
                    this.errorString = "Image paper insert error of timeout";
                    break;
                case (int)ErrorCode.ESMIC_ERR_EXEC_FUNCTION:
                    retVal = WSErrorTypes.ET_ERR_EXEC_FUNCTION;
                    this.errorString = "Other API is running";
                    break;
                case (int)ErrorCode.ESMIC_ERR_EXEC_MICR:
                    retVal = WSErrorTypes.ET_ERR_EXEC_MICR;
                    this.errorString = "Now reading MICR";
                    break;
                case (int)ErrorCode.ESMIC_ERR_EXEC_SCAN:
                    retVal = WSErrorTypes.ET_ERR_EXEC_SCAN;
                    this.errorString = "Now scanning image";
                    break;
                case (int)ErrorCode.ESMIC_ERR_SS_NOT_EXIST:
                    retVal = WSErrorTypes.ET_ERR_SS_NOT_EXIST;
                    this.errorString = "Status service not started";
                    break;
                case (int)ErrorCode.ESMIC_ERR_SPL_NOT_EXIST:
                    retVal = WSErrorTypes.ET_ERR_SPL_NOT_EXIST;
                    this.errorString = "Spooler service not started";
                    break;
                case (int)ErrorCode.ESMIC_ERR_SPL_PAUSED:
                    retVal = WSErrorTypes.ET_ERR_SPL_PAUSED;
                    this.errorString = "Spooler service paused";
                    break;
                case (int)ErrorCode.ESMIC_ERR_RESET:
                    retVal = WSErrorTypes.ET_ERR_RESET;
                    this.errorString = "Now printer is resetting";
                    break;
                case (int)ErrorCode.ESMIC_ERR_THREAD:
                    retVal = WSErrorTypes.ET_ERR_THREAD;
                    this.errorString = "Failure to the start of Thread";
                    break;
                case (int)ErrorCode.ESMIC_ERR_ABORT:
                    retVal = WSErrorTypes.ET_ERR_ABORT;
                    this.errorString = "Because BiSCNMICRCancelFunction was called, processing was stopped";
                    break;
                case (int)ErrorCode.ESMIC_ERR_MICR:
                    retVal = WSErrorTypes.ET_ERR_MICR;
                    this.errorString = "Error occurred during MICR processing";
                    break;
                case (int)ErrorCode.ESMIC_ERR_SCAN:
                    retVal = WSErrorTypes.ET_ERR_SCAN;
                    this.errorString = "Error occurred during the image scan";
                    break;
                case (int)ErrorCode.ESMIC_ERR_LINE_OVERFLOW:
                    retVal = WSErrorTypes.ET_ERR_LINE_OVERFLOW;
                    this.errorString = "A line overflow has occurred during transaction printing";
                    break;
                case (int)ErrorCode.ESMIC_ERR_NOT_EXEC:
                    retVal = WSErrorTypes.ET_ERR_NOT_EXEC;
                    this.errorString = "Processing is not executed";
                    break;
                case (int)ErrorCode.ESMIC_ERR_SIZE:
                    retVal = WSErrorTypes.ET_ERR_SIZE;
                    this.errorString = "Size excess error";
                    break;
                case (int)ErrorCode.ESMIC_ERR_PAPER_PILED:
                    retVal = WSErrorTypes.ET_ERR_PAPER_PILED;
                    this.errorString = "Paper piling error";
                    break;
                case (int)ErrorCode.ESMIC_ERR_PAPER_JAM:
                    retVal = WSErrorTypes.ET_ERR_PAPER_JAM;
                    this.errorString = "Paper jam has occurred";
                    break;
                case (int)ErrorCode.ESMIC_ERR_COVER_OPEN:
                    retVal = WSErrorTypes.ET_ERR_COVER_OPEN;
                    this.errorString = "Cover open error";
                    break;
                case (int)ErrorCode.ESMIC_ERR_MICR_NODATA:
                    retVal = WSErrorTypes.ET_ERR_MICR_NODATA;
                    this.errorString = "MICR data is not existing";
                    break;
                case (int)ErrorCode.ESMIC_ERR_MICR_BADDATA:
                    retVal = WSErrorTypes.ET_ERR_MICR_BADDATA;
                    this.errorString = "MICR data is not able to recognize";
                    break;
                case (int)ErrorCode.ESMIC_ERR_MICR_PARSE:
                    retVal = WSErrorTypes.ET_ERR_MICR_PARSE;
                    this.errorString = "MICR data cannot be parsed";
                    break;
                case (int)ErrorCode.ESMIC_ERR_MICR_NOISE:
                    retVal = WSErrorTypes.ET_ERR_MICR_NOISE;
                    this.errorString = "Noise error has occurred during MICR reading";
                    break;
                case (int)ErrorCode.ESMIC_ERR_SCN_COMPRESS:
                    retVal = WSErrorTypes.ET_ERR_SCN_COMPRESS;
                    this.errorString = "Scan image data compressing error";
                    break;
                case (int)ErrorCode.ESMIC_ERR_PAPER_EXIST:
                    retVal = WSErrorTypes.ET_ERR_PAPER_EXIST;
                    this.errorString = "Because there is a paper on the path, API cannot be executed";
                    break;
                case (int)ErrorCode.ESMIC_ERR_PAPER_INSERT:
                    retVal = WSErrorTypes.ET_ERR_PAPER_INSERT;
                    this.errorString = "Paper insertion error";
                    break;
                case (int)ErrorCode.ESMIC_ERR_LESS_CHECKS:
                    retVal = WSErrorTypes.ET_ERR_LESS_CHECKS;
                    // This code is mapped but given an empty description, so its error event
                    // carries an empty message.
                    this.errorString = "";
                    break;
                case (int)ErrorCode.ESMIC_ERR_SCN_IQA:
                    retVal = WSErrorTypes.ET_ERR_SCN_IQA;
                    this.errorString = "IQA not pass";
                    break;
                case (int)ErrorCode.ESMIC_ERR_BARCODE_NODATA:
                    retVal = WSErrorTypes.ET_ERR_BARCODE_NODATA;
                    this.errorString = "Barcode data is not existing";
                    break;
                case (int)ErrorCode.ESMIC_ERR_EXEC_SCAN_CHECK_CONTINUOUS:
                    retVal = WSErrorTypes.ET_ERR_EXEC_SCAN_CHECK_CONTINUOUS;
                    this.errorString = "Now scanning check continuous mode";
                    break;
                case (int)ErrorCode.ESMIC_ERR_EXEC_SCAN_CHECK_ONEBYONE:
                    retVal = WSErrorTypes.ET_ERR_EXEC_SCAN_CHECK_ONEBYONE;
                    this.errorString = "Now scanning check one by one mode";
                    break;
                case (int)ErrorCode.ESMIC_ERR_EXEC_SCAN_IDCARD:
                    retVal = WSErrorTypes.ET_ERR_EXEC_SCAN_IDCARD;
                    this.errorString = "Now scanning ID card";
                    break;
                case (int)ErrorCode.ESMIC_ERR_EXEC_PRINT_ROLLPAPER:
                    retVal = WSErrorTypes.ET_ERR_EXEC_PRINT_ROLLPAPER;
                    this.errorString = "Now scanning image or barcode on roll paper";
                    break;
                case (int)ErrorCode.ESMIC_ERR_EXEC_PRINT_VALIDATION:
                    retVal = WSErrorTypes.ET_ERR_EXEC_PRINT_VALIDATION;
                    this.errorString = "Now scanning image or barcode on validation";
                    break;
                // Codes 200 to 206 belong to this class. The catch blocks pass 200 to 204, and
                // these cases set no description, so the caller's own message is kept.
                case 200:
                    retVal = WSErrorTypes.ET_GEN_INITIALIZE;
                    break;
                case 201:
                    retVal = WSErrorTypes.ET_GEN_GET_SCAN_INFO;
                    break;
                case 202:
                    retVal = WSErrorTypes.ET_GEN_START_FEED;
                    break;
                case 203:
                    retVal = WSErrorTypes.ET_GEN_STOP_FEED;
                    break;
                case 204:
                    retVal = WSErrorTypes.ET_GEN_SHUTDOWN;
                    break;
                case 205:
                    retVal = WSErrorTypes.ET_GEN_ENDORSE;
                    break;
                case 206:
                    retVal = WSErrorTypes.ET_GEN_FEEDING;
                    break;
            }
            // A code with no case falls through with ET_NULL.
            return retVal;
        }
    }
}
