/*
 * Drives a Panini scanner through the VisionAPI wrapper from a Windows Forms page. The public
 * Initialize, StartScan, StopScan and Shutdown calls issue API requests, and the API's answers
 * come back as WM_PANINI window messages that DefWndProc passes to OnPaniniAPIMsg and on to the
 * XEvent handlers. Initialize only selects the device and calls StartUp; the successful InitEvent
 * is raised later by XEventSorterConnected, once InitializeParameters has configured the device.
 * During a feed, each document is tracked by its ID in itemArgsList: the new-document callback
 * creates the entry, the MICR and images callbacks fill it, and the document-completed callback
 * raises ItemCapturedEvent and removes it. The flags isInitializing, isFeeding, isShuttingDown and
 * sdWhileFeeding are shared between the public calls and the callbacks, and they decide which
 * result event a later notification or error reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace CaptureNET.SorterPages
{
    /// <summary>
    /// The page is also the target window for API notifications. Initialize passes this.Handle and
    /// WM_PANINI to StartUp, and every XEvent handler runs from DefWndProc on the thread that
    /// processes this form's messages.
    /// </summary>
    internal class PaniniSorterPage : BaseSorterPage
    {
        //string objects for status dump functionality.
        public string statusString { get; set; }
        /// <summary>
        /// These strings are the values GetScanInfo reports. They hold "N/A" from the constructor
        /// until InitializeParameters fills them after the sorter connects.
        /// </summary>
        public string makeString { get; set; }
        public string modelString { get; set; }
        public string snString { get; set; }
        public string apiVerString { get; set; }
        public string releaseString { get; set; }
        public string osVerString { get; set; }

        /// <summary>
        /// Holds the text that XEventSorterDisconnected raises through InitEvent when a disconnect
        /// arrives during initialization. InitializeParameters and XEventSorterConnected set it
        /// when they fail.
        /// </summary>
        string errorString;
        /// <summary>
        /// Kept from Initialize for the callbacks. They read its sequence start and increment,
        /// grayscale, franking, MICR font, endorsement text, zero-fill and offset settings.
        /// </summary>
        InitReqMessage initMsg;
        /// <summary>
        /// isInitializing and isShuttingDown tell XEventSorterDisconnected and
        /// XEventSorterException which result event to raise. isFeeding marks a running feed that
        /// StopScan must stop and HandlePendingError tries to free. sdWhileFeeding records that
        /// Shutdown was requested during a feed, so StopScan continues into Shutdown once the feed
        /// stops.
        /// </summary>
        bool isInitializing, isFeeding, isShuttingDown, sdWhileFeeding;

        /// <summary>
        /// Window message ID handed to VisionAPI.StartUp. DefWndProc picks out messages with this
        /// ID and passes their WParam and LParam to OnPaniniAPIMsg.
        /// </summary>
        public const int WM_PANINI = 32778;

        /// <summary>
        /// Handle returned by VisionAPI.StartUp and passed to the device calls. It stays 0 when
        /// StartUp fails, and HandlePendingError skips FreeTrack while it is 0.
        /// </summary>
        private UInt32 m_lVisionID;
        /// <summary>
        /// Type of the first listed device, set by SelectDevice. A value of 2 skips endorsement,
        /// values 2 and 3 allow franking, and InitializeParameters compares it with the
        /// DEVTYPE_SCAN_VISIONPLUS_200 and _300 enum values.
        /// </summary>
        private int deviceType;
        /// <summary>
        /// Set from the printer-presence feature in XEventSorterConnected. When true,
        /// InitializeParameters leaves bPrintEnable at its default and SetEndorsementText sends
        /// empty text.
        /// </summary>
        private bool printDisabled;

        /// <summary>
        /// Documents of the current feed, matched by the API document ID stored in m_nItemNum.
        /// StartScan creates the list, so the document callbacks rely on StartScan having run.
        /// </summary>
        private List<ScanItemReadyEventArgs> itemArgsList;

        /// <summary>
        /// Font for the endorsement text. It is built in InitializeParameters and passed with every
        /// SendPrinterData call.
        /// </summary>
        private VisionAPI.LogFont m_lfEndorse;
        /// <summary>
        /// Counts endorsed items; SetEndorsementText prints sequence start plus increment times
        /// (endorseCount + 1). XEventSorterSetItemOutput and XEventSorterException raise it, and
        /// only the constructor sets it to zero, so numbering carries on across feeds.
        /// </summary>
        private int endorseCount;

        public PaniniSorterPage()
        {
            InitializeComponent();

            this.Text = "Panini Sorter Page";

            // All flags start cleared and the handle starts at 0, which is the state the public
            // calls expect before Initialize.
            errorString = "";
            isInitializing = false;
            isFeeding = false;
            isShuttingDown = false;
            sdWhileFeeding = false;

            m_lVisionID = 0;
            deviceType = 0;
            printDisabled = false;
            endorseCount = 0;

            // Defaults that GetScanInfo reports if it is called before the device has connected.
            makeString = "N/A";
            modelString = "N/A";
            snString = "N/A";
            apiVerString = "N/A";
            releaseString = "N/A";
            osVerString = "N/A";

        }

        #region Public Methods.

        public override void Initialize(InitReqMessage msg)
        {
            // If this method returns without raising an InitEvent, StartUp succeeded. The outcome
            // then arrives through WM_PANINI, as XEventSorterConnected, XEventSorterException or
            // XEventSorterDisconnected.
            try
            {
                WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing Panini VisionAPI...");
                isInitializing = true;

                // Stored before any API call, because the connect callback that follows StartUp
                // reads it in InitializeParameters.
                initMsg = msg;

                SetConfigDir();

                if (SelectDevice())
                {
                    WscEvents.WriteLog(this, LogCategory.InitSequence, "Device selected.  Starting up.");
                    // Registers this form's handle and WM_PANINI, so the API's later notifications
                    // reach DefWndProc.
                    m_lVisionID = VisionAPI.StartUp(this.Handle, WM_PANINI);
                    if (m_lVisionID == 0)
                    {
                        // HandleAPIError reads the API's last error and raises it as an ErrorEvent
                        // before the failed InitEvent is sent.
                        HandleAPIError();
                        WscEvents.InitEvent(this, false, "Exception at Initialize(): m_lVisionID=" + m_lVisionID.ToString());
                        isInitializing = false;
                        return;
                    }
                }
                else
                {
                    // SelectDevice handles its own error reporting, so only the failed InitEvent
                    // is raised here.
                    WscEvents.InitEvent(this, false, "Exception at Initialize(): SelectDevice failed.");
                    isInitializing = false;
                }
            }
            catch (Exception exp)
            {
                // -200 is mapped to ET_GEN_INITIALIZE by ConvertErrorCode inside
                // HandlePendingError.
                HandlePendingError(-200, "Exception at Initialize(): " + exp.Message);
                isInitializing = false;
                WscEvents.InitEvent(this, false, "Exception at Initialize(): " + exp.Message);
            }
        }

        public override void GetScanInfo()
        {
            try
            {
                // Reports the cached strings without calling the device. Before the sorter has
                // connected they are still "N/A", and the catch only covers failures inside the
                // event call.
                WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.",
                                        makeString, modelString, snString, apiVerString, releaseString, osVerString);
            }
            catch (Exception exp)
            {
                HandlePendingError(-201, "Failed to retrieve scanner info: " + exp.Message);
                WscEvents.ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + exp.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        public override void StartScan()
        {
            try
            {
                //Create the new itemArgs list.
                itemArgsList = new List<ScanItemReadyEventArgs>();
                // endorsementSuccess starts true so that device type 2, which skips endorsement,
                // goes straight to StartFeeding. The list above replaces any entries left from an
                // earlier feed, so IDs from the new feed cannot match stale ones.
                bool endorsementSuccess = true;

                //If VisionX model, set endorsement text.
                if (deviceType != 2)
                {
                    // The first text printed uses endorseCount + 1. With m_seqStart 1000,
                    // increment 1 and endorseCount 0, "<C>" becomes 1001.
                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Setting physical endorsement.");
                    endorsementSuccess = SetEndorsementText();
                }

                if (endorsementSuccess)
                {
                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Starting feed.");
                    // StartFeeding counts as successful only when it returns 1. A success event
                    // here means the request was accepted, and documents then arrive through the
                    // XEvent callbacks.
                    int lRetVal = VisionAPI.StartFeeding(m_lVisionID);
                    if (lRetVal == 1)
                    {
                        // isFeeding must be set before documents arrive, because StopScan,
                        // Shutdown and HandlePendingError all branch on it.
                        isFeeding = true;
                        WscEvents.StartScanEvent(this, true, "Start Scan routine complete.  Feed starting...");
                    }
                    else
                    {
                        isFeeding = false;
                        HandleAPIError();
                        WscEvents.StartScanEvent(this, false, "Start Scan failed to start.  StartFeeding() failed.");
                    }
                }
                else
                {
                    isFeeding = false;
                    WscEvents.StartScanEvent(this, false, "Start Scan failed to start.  Could not set Endorsement Text.");
                }
            }
            catch (Exception exp)
            {
                HandlePendingError(-202, "Start Scan routine failed: " + exp.Message);
                isFeeding = false;
                WscEvents.StartScanEvent(this, false, "Start Scan routine failed: " + exp.Message);
            }
        }

        public override void StopScan()
        {
            try
            {
                // Besides the client's stop, this is also the path Shutdown takes during a feed.
                // With sdWhileFeeding set, a successful stop goes on to Shutdown, and a failed
                // stop raises ShutdownEvent instead of StopScanEvent.
                if (isFeeding)
                {
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while feeding. Calling StopFeed().");
                    int lRetVal = VisionAPI.StopFeeding(m_lVisionID);
                    if (lRetVal == 1)
                    {
                        // Cleared before Shutdown is called; otherwise Shutdown would still see a
                        // running feed and call StopScan again.
                        isFeeding = false;
                        if (sdWhileFeeding)
                        {
                            // Reset first so that a later StopScan is not treated as part of this
                            // shutdown.
                            sdWhileFeeding = false;
                            Shutdown();
                        }
                        else
                        {
                            WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                        }
                    }
                    else
                    {
                        // If the stop fails, a pending shutdown fails with it.
                        HandleAPIError();
                        if (sdWhileFeeding)
                        {
                            sdWhileFeeding = false;
                            WscEvents.ShutdownEvent(this, false, "Shutdown routine failed.  Could not stop feeding.");
                        }
                        else
                        {
                            WscEvents.StopScanEvent(this, false, "Could not stop feeding - Stop Scan routine failed.");
                        }
                    }
                }
                else
                {
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while NOT feeding. Returning StopScanComplete message.");
                    // With no feed running there is nothing to stop, so success is reported at
                    // once.
                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                }
            }
            catch (Exception exp)
            {
                // If a feed is running, HandlePendingError tries to free the track and clears
                // isFeeding.
                HandlePendingError(-203, "Exception at StopScan(): " + exp.Message);
                WscEvents.StopScanEvent(this, false, "Exception at StopScan(): " + exp.Message);
            }
        }

        public override void Shutdown()
        {
            // Success is not reported here. The only successful ShutdownEvent is raised by
            // XEventSorterDisconnected, and this method raises one only on failure.
            try
            {
                if (isFeeding)
                {
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Detected shutdown call during feeding.  Stopping feed before returning to shutdown procedure.");
                    // StopScan calls back into Shutdown after a successful stop. isFeeding is
                    // false by then, so that second pass takes the else branch.
                    sdWhileFeeding = true;
                    StopScan();
                }
                else
                {
                    // Lets XEventSorterException raise a failed ShutdownEvent if a sorter
                    // exception arrives after this point.
                    isShuttingDown = true;

                    int loopCount = 0;
                    UInt32 devState = 99;

                    VisionAPI.GetDeviceState(m_lVisionID, ref devState);

                    // Polls the device state every 100 ms while it reports busy, for at most 150
                    // polls (about 15 seconds). ShutDown is called afterwards even if the device
                    // is still busy.
                    while (devState == (uint)VisionAPI.DevStateEnum.DEVSTATE_BUSY && loopCount < 150)
                    {
                        Thread.Sleep(100);
                        VisionAPI.GetDeviceState(m_lVisionID, ref devState);
                        loopCount++;
                    }

                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Received shutdown call.  Calling ShutDown().");

                    int lRetVal = VisionAPI.ShutDown(m_lVisionID);
                    if (lRetVal != 1)
                    {
                        HandleAPIError();
                        // Cleared on failure so that a later sorter exception is not reported as a
                        // shutdown failure.
                        isShuttingDown = false;
                        WscEvents.ShutdownEvent(this, false, "Shutdown routine failed.  ShutDown() failed.");
                    }
                }

            }
            catch (Exception exp)
            {
                HandlePendingError(-204, "Failed to shutdown scanner: " + exp.Message);
                WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: " + exp.Message);
                // Both flags are cleared so that a later StopScan or sorter exception is not tied
                // to this failed shutdown.
                sdWhileFeeding = false;
                isShuttingDown = false;
            }
        }

        #endregion Public Methods.

        #region Panini API event handling functions.

        //Call back for when the sorter has been connected and parameters are initialized.
        public void XEventSorterConnected()
        {
            // Runs on WMPAR_SORTER_CONNECTED after StartUp. It finishes the initialization that
            // Initialize started and raises its result.
            try
            {
                WscEvents.WriteLog(this, LogCategory.InitSequence, "Sorter connected.");

                // The printer presence must be read before InitializeParameters, which decides
                // bPrintEnable from printDisabled.
                IntPtr FWV = (IntPtr)0;
                VisionAPI.GetDeviceFeature(m_lVisionID, (uint)VisionAPI.DevFeatureEnum.DFI_PRINTER_PRESENCE, ref FWV, 4);
                // The feature value is written into the pointer-sized FWV. Zero marks no printer,
                // after which SetEndorsementText sends empty text.
                if ((int)FWV == 0)
                {
                    printDisabled = true;
                }
                else
                {
                    printDisabled = false;
                }

                if (InitializeParameters())
                {
                    WscEvents.WriteLog(this, LogCategory.InitSequence, "Parameters set.");
                    WscEvents.InitEvent(this, true, "Panini API Initialized.");
                    // Cleared after the success event, so a later disconnect is reported as a
                    // completed shutdown.
                    isInitializing = false;
                }
                else
                {
                    WscEvents.WriteLog(this, LogCategory.InitSequence, "Parameters not set.  Shutting down...");
                    // The error is reported using the errorString value that InitializeParameters
                    // sets on some of its failures, or the text below where it set none.
                    // errorString is then overwritten; XEventSorterDisconnected raises that new
                    // text through InitEvent after ShutDown.
                    HandlePendingError(-200, errorString.Length > 0 ? errorString : "Initialization failed: Could not set parameters.");
                    errorString = "Initialization failed: Could not set parameters.";
                    // The device is shut down after a failed setup. A failed ShutDown is only
                    // logged.
                    int lRetVal = VisionAPI.ShutDown(m_lVisionID);
                    if (lRetVal != 1)
                    {
                        WscEvents.WriteLog(this, LogCategory.Error, "Scanner failed to shut down.");
                    }
                    isInitializing = false;
                }
            }
            catch (Exception exp)
            {
                // Reports the error, keeps its text for the disconnect and shuts the device down.
                // isInitializing is not cleared here, so an XEventSorterDisconnected that runs
                // while it is still set raises this text through InitEvent.
                HandlePendingError(-200, "Initialization failed - Exception at Sorter Connected Callback: " + exp.Message);
                errorString = "Initialization failed - Exception at Sorter Connected Callback: " + exp.Message;
                VisionAPI.ShutDown(m_lVisionID);
            }
        }

        public void XEventSorterNewDocument(Int64 ID)
        {
            try
            {
                // Creates the entry, keyed by the document ID carried in lParam, that the MICR and
                // images callbacks fill and XEventDocCompleted reports.
                ScanItemReadyEventArgs item = new ScanItemReadyEventArgs();
                item.m_nItemNum = ID;
                // The sequence number is start plus ID times increment. With m_seqStart 1000,
                // increment 2 and ID 3, it is 1000 + 3 * 2 = 1006.
                item.m_nSequenceNum = (initMsg.m_seqStart + (item.m_nItemNum * (initMsg.m_nSequenceIncrement)));

                itemArgsList.Add(item);
            }
            catch (Exception exp)
            {
                // Any failure in a document callback is raised as -206 (ET_GEN_FEEDING).
                // HandlePendingError runs first, while isFeeding is still true, so it tries
                // FreeTrack before StopFeeding is called.
                HandlePendingError(-206, "\"WMPAR_SORTER_NEW_DOCUMENT\" error: " + exp.Message);
                VisionAPI.StopFeeding(m_lVisionID);
                isFeeding = false;
            }
        }

        public void XEventSorterMicrAvailable(Int64 ID)
        {
            try
            {
                string micrString;

                // The buffer holds up to 255 characters, and the size passed to the API matches
                // the StringBuilder capacity.
                UInt32 size = 255;
                StringBuilder buf = new StringBuilder((int)size);

                int lRetVal = VisionAPI.GetMICRCodeline(m_lVisionID, buf, size);

                if (lRetVal != 1)
                {
                    // A failed read leaves the item's MICR line empty rather than failing the
                    // document.
                    micrString = "";
                }
                else
                {
                    micrString = buf.ToString();

                    // Maps five symbol characters from the API into the stored notation: ':' to
                    // 'd', '<' to 'c', ';' to 'b', '=' to '-' and '@' to '!'. For example, ":123<"
                    // becomes "d123c".
                    micrString = micrString.Replace(':', 'd');
                    micrString = micrString.Replace('<', 'c');
                    micrString = micrString.Replace(';', 'b');
                    micrString = micrString.Replace('=', '-');
                    micrString = micrString.Replace('@', '!');
                }

                // Only the first entry with this ID is updated. If none matches, the MICR line is
                // dropped.
                foreach (ScanItemReadyEventArgs item in itemArgsList)
                {
                    if (ID == item.m_nItemNum)
                    {
                        item.m_strMicrLine = micrString;
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                HandlePendingError(-206, "\"WMPAR_SORTER_MICR_AVAILABLE\" error: " + exp.Message);
                VisionAPI.StopFeeding(m_lVisionID);
                isFeeding = false;
            }
        }

        public void XEventSetDownstreamOptions(Int64 ID)
        {
            try
            {
                // Franking is requested only for device types 2 and 3, and only when the init
                // message enables it; otherwise this notification does nothing.
                if (deviceType == 2 || deviceType == 3)
                {
                    if (initMsg.m_bEnableFranking)
                    {
                        int lRetVal = VisionAPI.EnableFranking(m_lVisionID, 1, 30);
                        if (lRetVal != 1)
                        {
                            // A franking failure is raised as an error but does not stop the feed.
                            HandleAPIError();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                HandlePendingError(-206, "\"WMPAR_SET_DOWNSTREAM_OPTIONS\" error: " + exp.Message);
                VisionAPI.StopFeeding(m_lVisionID);
                isFeeding = false;
            }
        }

        public void XEventSorterSetItemOutput(Int64 ID)
        {
            try
            {
                // endorseCount is raised before the text is set, so each item output prepares the
                // text with the next number. The result of SetEndorsementText is not checked on
                // this path.
                if (deviceType != 2)
                {
                    endorseCount++;
                    //Set the next endorsement text.
                    SetEndorsementText();
                }
                // Every document is sent to pocket 1. The document ID is narrowed to UInt32 and
                // the pocket number to a byte for the API call.
                int binNum = 1;
                int result = VisionAPI.SetPocket(m_lVisionID, (UInt32)ID, (byte)binNum);
                if (result != 1)
                {
                    HandleAPIError();
                }
            }
            catch (Exception exp)
            {
                HandlePendingError(-206, "\"WMPAR_SORTER_SET_ITEM_OUTPUT\" error: " + exp.Message);
                VisionAPI.StopFeeding(m_lVisionID);
                isFeeding = false;
            }
        }

        public void XEventImagesReady(Int64 ImageStruct)
        {
            try
            {
                // lParam holds a pointer to an ImagesStruct in unmanaged memory. It is copied into
                // a managed struct, and that struct is passed back to FreeImagesBuffer at the end.
                VisionAPI.ImagesStruct imagesStruct = (VisionAPI.ImagesStruct)Marshal.PtrToStructure((IntPtr)ImageStruct, typeof(VisionAPI.ImagesStruct));

                int ID = (int)imagesStruct.DocNumber;

                // Each image is copied into a new Bitmap before FreeImagesBuffer is called, so
                // that nothing still refers to the native buffers. The order is 0 front BW, 1
                // front gray, 2 back BW, 3 back gray. The decoded images and the copies are
                // disposed once they are encoded.
                Bitmap front, frontGray, back, backGray;
                using (Bitmap image = imagesStruct.GetImage(0)) front = new Bitmap(image);
                // SetResolution only changes the stored DPI metadata to 200, matching the
                // PIM_200DPI resolution set in InitializeParameters.
                front.SetResolution(200, 200);

                using (Bitmap image = imagesStruct.GetImage(1)) frontGray = new Bitmap(image);
                frontGray.SetResolution(200, 200);

                using (Bitmap image = imagesStruct.GetImage(2)) back = new Bitmap(image);
                back.SetResolution(200, 200);

                using (Bitmap image = imagesStruct.GetImage(3)) backGray = new Bitmap(image);
                backGray.SetResolution(200, 200);

                //set image parameters
                ImageCodecInfo ImageCodecInfoObj = null;
                // Looks up the TIFF encoder by MIME type, because Save with encoder parameters
                // takes an ImageCodecInfo rather than an ImageFormat.
                ImageCodecInfo[] ImageEncoders = ImageCodecInfo.GetImageEncoders();
                for (int i = 0; i < ImageEncoders.Length; i++)
                {
                    if (ImageEncoders[i].MimeType == "image/tiff")
                    {
                        ImageCodecInfoObj = ImageEncoders[i];
                        break;
                    }
                }

                System.Drawing.Imaging.Encoder myEncoder;
                EncoderParameter myEncoderParameter;
                EncoderParameters myEncoderParameters;

                // Create an Encoder object based on the GUID for the Compression parameter category.
                myEncoder = System.Drawing.Imaging.Encoder.Compression;

                // Create an EncoderParameters object.
                myEncoderParameters = new EncoderParameters(1);

                // Save the bitmap as a TIFF file with CCITT4 encoding.
                myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.CompressionCCITT4);
                // A single parameter, CCITT Group 4 compression, is shared by both black-and-white
                // sides.
                myEncoderParameters.Param[0] = myEncoderParameter;

                byte[] _bwFront, _bwBack, _grayFront, _grayBack;

                using (MemoryStream bwFrontStream = new MemoryStream())
                {
                    using (MemoryStream grayFrontStream = new MemoryStream())
                    {
                        using (MemoryStream bwBackStream = new MemoryStream())
                        {
                            using (MemoryStream grayBackStream = new MemoryStream())
                            {
                                // The front and back black-and-white images are saved as CCITT4
                                // TIFF and the two gray images as PNG. ToArray copies each stream,
                                // so the byte arrays outlive the streams.
                                front.Save(bwFrontStream, ImageCodecInfoObj, myEncoderParameters);

                                _bwFront = bwFrontStream.ToArray();

                                frontGray.Save(grayFrontStream, ImageFormat.Png);

                                _grayFront = grayFrontStream.ToArray();

                                back.Save(bwBackStream, ImageCodecInfoObj, myEncoderParameters);

                                _bwBack = bwBackStream.ToArray();

                                backGray.Save(grayBackStream, ImageFormat.Png);

                                _grayBack = grayBackStream.ToArray();
                            }
                        }
                    }
                }
                front.Dispose();
                frontGray.Dispose();
                back.Dispose();
                backGray.Dispose();

                // The gray images are encoded on every call but attached to the item only when
                // m_bUseGrayscale is set; otherwise the item's gray buffers are set to null. If no
                // entry has this ID, the encoded images are dropped.
                foreach (ScanItemReadyEventArgs item in itemArgsList)
                {
                    if (ID == item.m_nItemNum)
                    {
                        item.m_pBWFrontImgBuf = _bwFront;
                        item.m_pBWBackImgBuf = _bwBack;
                        if (initMsg.m_bUseGrayscale)
                        {
                            item.m_pGrayFrontImgBuf = _grayFront;
                            item.m_pGrayBackImgBuf = _grayBack;
                        }
                        else
                        {
                            item.m_pGrayFrontImgBuf = null;
                            item.m_pGrayBackImgBuf = null;
                        }
                        break;
                    }
                }

                // Releases the API's image buffers once all four images have been copied into
                // managed Bitmaps and encoded.
                VisionAPI.FreeImagesBuffer(ref imagesStruct);
            }
            catch (Exception exp)
            {
                HandlePendingError(-206, "\"WMPAR_IMAGES_READY\" error: " + exp.Message);
                VisionAPI.StopFeeding(m_lVisionID);
                isFeeding = false;
            }
        }

        public void XEventSnippetReady(Int64 ImageStruct)
        {
        }

        public void XEventDocCompleted(Int64 ID)
        {
            try
            {
                // Raises ItemCapturedEvent with whatever the MICR and images callbacks stored; a
                // field they never filled keeps its default. If no entry matches the ID, nothing
                // is raised.
                foreach (ScanItemReadyEventArgs item in itemArgsList)
                {
                    if (ID == item.m_nItemNum)
                    {
                        WscEvents.ItemCapturedEvent(this, item.m_nItemNum, item.m_nSequenceNum, item.m_strMicrLine,
                                                    item.m_pBWFrontImgBuf, item.m_pBWBackImgBuf, item.m_pGrayFrontImgBuf,
                                                    item.m_pGrayBackImgBuf);
                        // The break right after Remove is required, because continuing a foreach
                        // over a List<T> after it has been modified throws
                        // InvalidOperationException.
                        itemArgsList.Remove(item);
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                HandlePendingError(-206, "\"WMPAR_DOC_COMPLETED\" error: " + exp.Message);
                VisionAPI.StopFeeding(m_lVisionID);
                isFeeding = false;
            }
        }

        public void XEventSorterDisconnected()
        {
            try
            {
                // During initialization a disconnect means setup failed, so errorString is
                // reported through InitEvent. Otherwise the disconnect is taken as the completion
                // of Shutdown.
                if (isInitializing)
                {
                    WscEvents.InitEvent(this, false, errorString);
                    isInitializing = false;
                }
                else
                {
                    WscEvents.ShutdownEvent(this, true, "Shutdown routine complete.");
                }
            }
            catch (Exception exp)
            {
                WscEvents.ShutdownEvent(this, false, "Shutdown routine failed - " + exp.Message);
            }
        }

        public void XEventSorterException(Int64 Excp)
        {
            // Counts the item hit by the exception so that the next endorsement number moves past
            // it, the same step XEventSorterSetItemOutput takes.
            if (isFeeding && deviceType != 2)
            {
                endorseCount++;
            }

            // The exception detail is read from the device's error state and raised through
            // HandlePendingError, which also tries to free the track if a feed is running.
            HandleDeviceError();

            //If the exception is fatal, shutdown as well.
            if (Excp == (int)VisionAPI.excpErrCodeEnum.SORTER_EXCP_FATAL_CAM_CALIBRATION)
            {
                // Only SORTER_EXCP_FATAL_CAM_CALIBRATION leads to ShutDown here; other exceptions
                // leave the device started.
                VisionAPI.ShutDown(m_lVisionID);
            }

            // A sorter exception during initialization or shutdown ends that operation with a
            // failed event. The flag is then cleared so the failure is reported once.
            if (isInitializing)
            {
                WscEvents.InitEvent(this, false, "Initialization failed: Sorter Exception.");
                isInitializing = false;
            }
            if (isShuttingDown)
            {
                WscEvents.ShutdownEvent(this, false, "Shutdown failed: Sorter Exception.");
                isShuttingDown = false;
            }
        }

        #endregion Panini API event handling functions.

        #region Private Methods.

        private void SetConfigDir()
        {
        }

        private bool SelectDevice()
        {
            // ptr starts as IntPtr.Zero so the finally block can always call FreeHGlobal, which
            // does nothing for IntPtr.Zero.
            IntPtr ptr = IntPtr.Zero;
            try
            {
                VisionAPI.NativeDeviceListStruct deviceInfoList = new VisionAPI.NativeDeviceListStruct();
                // The unmanaged buffer allocated here is released when this method returns.
                ptr = Marshal.AllocHGlobal(Marshal.SizeOf(deviceInfoList));
                // Copies the empty list struct into the unmanaged buffer that VApiGetDeviceList
                // fills.
                Marshal.StructureToPtr(deviceInfoList, ptr, true);

                uint pSize = 0;
                int i = 0;
                // Polls the device list every 200 ms for at most 150 tries (about 30 seconds). The
                // loop ends as soon as pSize is non-zero.
                while (pSize == 0 && i < 150)
                {
                    // When the entry point is missing, true is returned with no device selected
                    // and deviceType left unchanged.
                    int result;
                    try
                    {
                        WscEvents.WriteLog(this, LogCategory.InitSequence, "Getting VAPI Device List");
                        result = VisionAPI.VApiGetDeviceList(ptr, (uint)VisionAPI.DeviceClassEnum.TWAIN_X, ref pSize);
                    }
                    catch (EntryPointNotFoundException)
                    {
                        //Old Core DLL Version..Just continue on.
                        return true;
                    }
                    // For this call a non-zero result is treated as failure, unlike the calls
                    // elsewhere that return 1 on success.
                    if (result != 0)//if get device list failed
                    {
                        HandleAPIError();
                        return false;
                    }
                    if (pSize == 0)//if there is no device, sleep 200ms and retry
                    {
                        System.Threading.Thread.Sleep(200);
                        i++;
                        continue;
                    }
                    // The code treats a non-zero pSize as a filled list. Only the first listed
                    // device is selected, and its type is stored in deviceType.
                    deviceInfoList = (VisionAPI.NativeDeviceListStruct)Marshal.PtrToStructure(ptr, typeof(VisionAPI.NativeDeviceListStruct));

                    WscEvents.WriteLog(this, LogCategory.InitSequence, "VAPI Device found.  Selecting device.");
                    VisionAPI.VApiSelectDevice(deviceInfoList.devices[0].DeviceSerialNumber.ToCharArray(), (uint)deviceInfoList.devices[0].DeviceType);
                    deviceType = (int)deviceInfoList.devices[0].DeviceType;
                    i++;
                }
                // pSize is still zero after all tries when no device appeared; this is raised as
                // code 2299.
                if (pSize == 0)
                {
                    HandlePendingError(2299, "No VisionX scanner is connected.");
                    return false;
                }
                return true;
            }
            catch (Exception exc)
            {
                HandlePendingError(-200, exc.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        private bool InitializeParameters()
        {
            try
            {
                // Called from XEventSorterConnected. It fills the scan-info strings, applies
                // sorter parameters on types other than the two Vision+ values, sets the device
                // parameters and brings the device online, and it returns false at the first
                // failure.
                WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing parameters.");

                int lRetVal = 1;

                // makeString and modelString are set before any API call, so they change even if a
                // later step fails.
                makeString = "Panini";

                if (deviceType == (int)VisionAPI.DeviceTypeEnum.DEVTYPE_SCAN_VISIONPLUS_200)
                {
                    modelString = "I:Deal";
                }
                else if (deviceType == (int)VisionAPI.DeviceTypeEnum.DEVTYPE_SCAN_VISIONPLUS_300)
                {
                    modelString = "wI:Deal";
                }
                else
                {
                    modelString = "VisionX";
                }

                // Each read uses a StringBuilder whose capacity matches the size passed to the
                // API. A failed read returns false with errorString set and no API error raised.
                StringBuilder serialNumber = new StringBuilder(16);
                lRetVal = VisionAPI.GetSerialNumber(m_lVisionID, serialNumber, 16);
                if (lRetVal == 1)
                {
                    snString = serialNumber.ToString();
                }
                else
                {
                    errorString = "Error at Initialize Parameters: Could not get scanner serial number.";
                    return false;
                }

                StringBuilder apiVersion = new StringBuilder(250);
                lRetVal = VisionAPI.GetFwVersion(m_lVisionID, apiVersion, 250);
                if (lRetVal == 1)
                {
                    apiVerString = apiVersion.ToString();
                }
                else
                {
                    errorString = "Error at Initialize Parameters: Could not get scanner API version.";
                    return false;
                }

                StringBuilder driverVersion = new StringBuilder(250);
                lRetVal = VisionAPI.GetDriverRelease(driverVersion, 250);
                if (lRetVal == 1)
                {
                    releaseString = driverVersion.ToString();
                }
                else
                {
                    errorString = "Error at Initialize Parameters: Could not get driver release version.";
                    return false;
                }

                // The OS version comes from the .NET runtime, not from the device.
                osVerString = Environment.OSVersion.ToString();

                VisionAPI.DeviceParameters devParams;
                //alow this parameter configuration for VisionX only, i.e. Vision+ treats sorter parameters differently.
                if (deviceType != (int)VisionAPI.DeviceTypeEnum.DEVTYPE_SCAN_VISIONPLUS_200 
                    && deviceType != (int)VisionAPI.DeviceTypeEnum.DEVTYPE_SCAN_VISIONPLUS_300)
                {
                    // The values come from PaniniSorterParams. Each one is checked against a range
                    // and replaced by a fixed value when it falls outside.
                    UInt32 DoubleFeedEnable     = (uint)global::CaptureNET.SorterParams.PaniniSorterParams.DoubleFeedEnable;
                    UInt32 DoubleFeedPower      = (uint)global::CaptureNET.SorterParams.PaniniSorterParams.DoubleFeedPower;
                    UInt32 DoubleFeedDelay      = (uint)global::CaptureNET.SorterParams.PaniniSorterParams.DoubleFeedDelay;
                    UInt32 DoubleFeedConfidence = (uint)global::CaptureNET.SorterParams.PaniniSorterParams.DoubleFeedConfidence;
                    UInt32 HoleFilter           = (uint)global::CaptureNET.SorterParams.PaniniSorterParams.HoleFilter;
                    UInt32 EndorseDelay         = (uint)global::CaptureNET.SorterParams.PaniniSorterParams.EndorseDelay;
                    UInt32 MaxSymbolsMicr       = (uint)global::CaptureNET.SorterParams.PaniniSorterParams.MaxSymbolsMicr;
                    UInt32 MinLength            = (uint)global::CaptureNET.SorterParams.PaniniSorterParams.MinLength;
                    UInt32 MaxLength            = (uint)global::CaptureNET.SorterParams.PaniniSorterParams.MaxLength;

                    // Each SetSorterParameter call runs only if the previous one returned 1, so
                    // the rest are skipped after the first failure. The check after the chain
                    // raises the API error when the last result is 0.
                    if (lRetVal == 1)
                    {
                        // A value outside OFF..ON sends OFF.
                        if (DoubleFeedEnable < (uint)VisionAPI.OnOffEnum.OFF || DoubleFeedEnable > (uint)VisionAPI.OnOffEnum.ON)
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_DF_ENABLE, (uint)VisionAPI.OnOffEnum.OFF);
                        }
                        else
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_DF_ENABLE, DoubleFeedEnable);
                        }
                    }
                    if (lRetVal == 1)
                    {
                        // Power below 2 sends 5; there is no upper limit.
                        if (DoubleFeedPower < 2)
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_DF_POWER, 5);
                        }
                        else
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_DF_POWER, DoubleFeedPower);
                        }
                    }
                    if (lRetVal == 1)
                    {
                        // A delay outside 10..150 sends 50; for example, 5 and 200 both become 50.
                        if (DoubleFeedDelay < 10 || DoubleFeedDelay > 150)
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_DF_DELAY, 50);
                        }
                        else
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_DF_DELAY, DoubleFeedDelay);
                        }
                    }
                    if (lRetVal == 1)
                    {
                        // Confidence outside 2..10 sends 7.
                        if (DoubleFeedConfidence < 2 || DoubleFeedConfidence > 10)
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_DF_CONFIDENCE, 7);
                        }
                        else
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_DF_CONFIDENCE, DoubleFeedConfidence);
                        }
                    }
                    if (lRetVal == 1)
                    {
                        // A hole filter outside 5..10 sends 5.
                        if (HoleFilter < 5 || HoleFilter > 10)
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_HOLE_FILTER, 5);
                        }
                        else
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_HOLE_FILTER, HoleFilter);
                        }
                    }
                    if (lRetVal == 1)
                    {
                        // An endorse delay above 220 sends 0.
                        if (EndorseDelay < 0 || EndorseDelay > 220)
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_ENDORSE_DELAY, 0);
                        }
                        else
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_ENDORSE_DELAY, EndorseDelay);
                        }
                    }
                    if (lRetVal == 1)
                    {
                        // A MICR symbol limit outside 10..80 sends 80.
                        if (MaxSymbolsMicr < 10 || MaxSymbolsMicr > 80)
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_MAXIT, 80);
                        }
                        else
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_MAXIT, MaxSymbolsMicr);
                        }
                    }
                    if (lRetVal == 1)
                    {
                        // A minimum length outside 80..240 sends 80; a maximum length outside the
                        // same range sends 240.
                        if (MinLength < 80 || MinLength > 240)
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_MIN_LENGTH, 80);
                        }
                        else
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_MIN_LENGTH, MinLength);
                        }
                    }
                    if (lRetVal == 1)
                    {
                        if (MaxLength < 80 || MaxLength > 240)
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_MAX_LENGTH, 240);
                        }
                        else
                        {
                            lRetVal = VisionAPI.SetSorterParameter(m_lVisionID, (uint)VisionAPI.SorterParameterEnum.SPI_MAX_LENGTH, MaxLength);
                        }
                    }
                    if (lRetVal == 0)
                    {
                        HandleAPIError();
                        return false;
                    }
                } //if VisionX model

                // These device parameters are applied for every device type, unlike the sorter
                // parameters above.
                devParams = new VisionAPI.DeviceParameters();

                // Magnetic Reader
                devParams.bMICREnable = (byte)1; // TRUE;

                // Magnetic Font
                if (initMsg.m_bMicrOcrMerge)
                {
                    devParams.nMICRFont = (uint)VisionAPI.MicrFontEnum.MICR_OCR;
                }
                else
                {
                    devParams.nMICRFont = (uint)VisionAPI.MicrFontEnum.MICR_CMC7_E13B;
                }

                // MICR Save Mode
                devParams.bMICRSaveSamples = 0;

                // Space Between Symbols
                devParams.nMICRSpaces = 1;

                // Reject Symbol
                devParams.nRejectSymbol = '!';

                // reserved settings
                devParams.nReserved = 0;
                devParams.bReserved = 0;

                // configure Front1 (BW)
                uint bwThreshold = 3;
                uint grayThreshold = 75;

                devParams.Front1 = new VisionAPI.ImageProperties
                {
                    Format = (uint)VisionAPI.FormatEnum.PIM_1,
                    Paging = (uint)VisionAPI.PagingEnum.MULTIPAGE,
                    Resolution = (uint)VisionAPI.ResolutionEnum.PIM_200DPI,
                    ColorDepth = (uint)VisionAPI.ColorDepthEnum.PIM_256COL,
                    Threshold = bwThreshold
                };

                // configure Front2 (GRAY)
                devParams.Front2 = new VisionAPI.ImageProperties
                {
                    Format = (uint)VisionAPI.FormatEnum.PIM_1_5,
                    Paging = (uint)VisionAPI.PagingEnum.MULTIPAGE,
                    Resolution = (uint)VisionAPI.ResolutionEnum.PIM_200DPI,
                    ColorDepth = (uint)VisionAPI.ColorDepthEnum.PIM_256COL,
                    Threshold = grayThreshold
                };

                // Rear BW
                devParams.Rear1 = new VisionAPI.ImageProperties
                {
                    Format = (uint)VisionAPI.FormatEnum.PIM_1,
                    Paging = (uint)VisionAPI.PagingEnum.MULTIPAGE,
                    Resolution = (uint)VisionAPI.ResolutionEnum.PIM_200DPI,
                    ColorDepth = (uint)VisionAPI.ColorDepthEnum.PIM_256COL,
                    Threshold = bwThreshold
                };

                // Rear GRAY
                devParams.Rear2 = new VisionAPI.ImageProperties
                {
                    Format = (uint)VisionAPI.FormatEnum.PIM_1_5,
                    Paging = (uint)VisionAPI.PagingEnum.MULTIPAGE,
                    Resolution = (uint)VisionAPI.ResolutionEnum.PIM_200DPI,
                    ColorDepth = (uint)VisionAPI.ColorDepthEnum.PIM_256COL,
                    Threshold = grayThreshold
                };

                // Every one of the MAX_SNIPPETS slots is switched off.
                devParams.Snippets = new VisionAPI.SnippetProperties[(int)VisionAPI.SnippetEnum.MAX_SNIPPETS];
                for (int snippetIndex = 0; snippetIndex < (int)VisionAPI.SnippetEnum.MAX_SNIPPETS; ++snippetIndex)
                {
                    devParams.Snippets[snippetIndex].Enable = (int)VisionAPI.OnOffEnum.OFF;
                }

                // bPrintEnable is set only when a printer was found; otherwise it keeps its
                // default from the new struct.
                if (!printDisabled)
                {
                    devParams.bPrintEnable = (byte)1;
                }

                devParams.bOneDoc = 0;

                devParams.nFeedingMode = (uint)VisionAPI.FeedingModeEnum.AUTOMATIC;

                // Configure Endorsement
                m_lfEndorse = new VisionAPI.LogFont();

                // Under the Windows LOGFONT rules, a negative height asks for a character height
                // of 13 logical units, and a width of 0 lets the font mapper choose.
                m_lfEndorse.height = -13;
                m_lfEndorse.width = 0;
                m_lfEndorse.escapement = 0;
                m_lfEndorse.orientation = 0;
                m_lfEndorse.weight = (int)VisionAPI.FontWeightEnum.FW_HEAVY;
                m_lfEndorse.italic = 0;
                m_lfEndorse.underline = 0;
                m_lfEndorse.strikeOut = 0;
                m_lfEndorse.charSet = (int)VisionAPI.CharacterSetEnum.ANSI_CHARSET;
                m_lfEndorse.outPrecision = (int)VisionAPI.PrecisionEnum.OUT_STROKE_PRECIS;
                m_lfEndorse.clipPrecision = (int)VisionAPI.PrecisionEnum.CLIP_STROKE_PRECIS;
                m_lfEndorse.quality = (int)VisionAPI.QualityEnum.DRAFT_QUALITY;
                m_lfEndorse.pitchAndFamily = (int)VisionAPI.PitchFamilyEnum.FIXED_PITCH | (int)VisionAPI.PitchFamilyEnum.FF_MODERN;

                // faceName is a fixed 32-character array. The unset slots stay '\0', which ends
                // the name after "Arial".
                char[] faceName = new char[32];
                faceName[0] = 'A';
                faceName[1] = 'r';
                faceName[2] = 'i';
                faceName[3] = 'a';
                faceName[4] = 'l';
                m_lfEndorse.faceName = faceName; // "Arial";

                // The parameters are applied before OnLine. If either call fails, the API error is
                // raised and false is returned without setting errorString, so the caller uses its
                // own message.
                lRetVal = VisionAPI.SetDeviceParameters(m_lVisionID, devParams);
                if (lRetVal != 1)
                {
                    HandleAPIError();
                    return false;
                }

                lRetVal = VisionAPI.OnLine(m_lVisionID);
                if (lRetVal != 1)
                {
                    HandleAPIError();
                    return false;
                }

                return true;
            }
            catch (Exception exp)
            {
                // Exceptions are returned as false, with the message kept in errorString instead
                // of being raised here.
                errorString = "Error at Initialize Parameters: " + exp.Message;
                return false;
            }
        }

        private bool SetEndorsementText()
        {
            try
            {
                // Called before the feed starts and after each item output. It prints the
                // endorsement text with any "<C>" marker replaced by the next sequence number.
                string endorsementToPrint = initMsg.m_endorsementText;

                // With printing disabled or a blank text, an empty text is sent instead, and true
                // is returned without checking the result.
                if (!printDisabled && endorsementToPrint.Trim().Length > 0)
                {
                    // Trailing whitespace is removed before the text is sent.
                    endorsementToPrint = endorsementToPrint.TrimEnd(new char[0]);

                    if (endorsementToPrint.IndexOf("<C>") > -1)
                    {
                        // The number is sequence start plus increment times (endorseCount + 1).
                        // With m_seqStart 1000, increment 1 and endorseCount 0, it is 1001.
                        int newSeq = (int)(initMsg.m_seqStart + (initMsg.m_nSequenceIncrement * (endorseCount + 1)));
                        string sFmt;
                        if (initMsg.m_nZeroFillLength > 0)
                        {
                            // A positive zero-fill length pads through the "D" format; a length of
                            // 8 turns 1001 into "00001001".
                            sFmt = "D" + initMsg.m_nZeroFillLength.ToString();
                            // Replace swaps every "<C>" in the text, not only the first.
                            endorsementToPrint = endorsementToPrint.Replace("<C>", newSeq.ToString(sFmt));
                        }
                        else
                        {
                            endorsementToPrint = endorsementToPrint.Replace("<C>", newSeq.ToString());
                        }
                    }

                    StringBuilder sb = new StringBuilder(endorsementToPrint);

                    // The text is sent with the font from InitializeParameters and
                    // initMsg.m_endorseOffset as the offset argument.
                    int result = VisionAPI.SendPrinterData(m_lVisionID, (uint)VisionAPI.PrinterParameterType.PPD_TEXT, m_lfEndorse, sb, (uint)initMsg.m_endorseOffset, (IntPtr)0, 0, 0);
                    if (result != 1)
                    {
                        HandleAPIError();
                        return false;
                    }

                    return true;
                }
                else
                {
                    StringBuilder sb = new StringBuilder("");
                    VisionAPI.SendPrinterData(m_lVisionID, (uint)VisionAPI.PrinterParameterType.PPD_TEXT, m_lfEndorse, sb, 0, (IntPtr)0, 0, 0);

                    return true;
                }
            }
            catch (Exception exp)
            {
                HandlePendingError(-205, "Failed to set endorsement text: " + exp.Message);
                return false;
            }
        }

        private void HandleAPIError()
        {
            // Reads the API's last error and routes it. No error does nothing, device and USB
            // errors go to their own handlers, and any other error is raised with the API's text
            // and a converted code.
            uint apiErrID = 0;

            int apiRetVal = VisionAPI.GetApiError(ref apiErrID);
            // Returns early only when the read succeeds and reports 0. A failed read falls through
            // with whatever apiErrID holds.
            if (apiRetVal == 1 && apiErrID == 0)
            {
                return;
            }

            if (apiErrID == (uint)VisionAPI.VisionApiErrIdEnum.VSAPIERR_DEVICE)
            {
                HandleDeviceError();
                return;
            }

            if (apiErrID == (uint)VisionAPI.VisionApiErrIdEnum.VSAPIERR_USB)
            {
                HandleUsbError();
                return;
            }

            StringBuilder errStr = new StringBuilder(256);
            VisionAPI.GetApiErrorString(errStr, 256);

            string pendingError = errStr.ToString();

            int atsError = ConvertApiErrorCode((int)apiErrID);

            HandlePendingError(atsError, pendingError);
        }

        private int ConvertApiErrorCode(int oldErr)
        {
            // For example, ID 5 becomes 2105. IDs of 0, of 28 and above, or negative ones pass
            // through unchanged.
            int newErr = 0;

            //API error IDs 1-27 map onto the 2101-2127 range.
            if (oldErr >= 1 && oldErr <= 27)
            {
                newErr = 2100 + oldErr;
            }
            else
            {
                newErr = oldErr;
            }
            return newErr;
        }


        private void HandleDeviceError()
        {

            // Also called directly by XEventSorterException, so a sorter exception is reported
            // with the device's own error text and a converted code.
            uint deviceErrID = 0;
            //Get the specific error.
            int apiRetVal = VisionAPI.GetDeviceError(m_lVisionID, ref deviceErrID);
            //If it succeeds AND the returned device error ID is 0 (no device error), return.
            if (apiRetVal == 1 && deviceErrID == 0)
            {
                return;
            }
            //If the device error code is a USB error, Handle that type of error.
            if (deviceErrID == (uint)VisionAPI.DeviceErrIdEnum.DEVERR_USB)
            {
                HandleUsbError();
                return;
            }

            //Generic device error.
            StringBuilder errStr = new StringBuilder(256);
            VisionAPI.GetDeviceErrorString(m_lVisionID, errStr, 256);

            string pendingError = errStr.ToString();

            int atsError = ConvertDeviceErrorCode((int)deviceErrID);

            HandlePendingError(atsError, pendingError);
        }

        private int ConvertDeviceErrorCode(int oldErr)
        {
            // IDs 45 and 46 fall in neither range and pass through. 47 becomes 2198 + 47 = 2245,
            // so the two mapped ranges join without a gap.
            int newErr = 0;

            //Device error IDs 1-44 map onto 2201-2244, IDs 47-54 onto 2245-2252.
            if (oldErr >= 1 && oldErr <= 44)
            {
                newErr = 2200 + oldErr;
            }
            else if (oldErr >= 47 && oldErr <= 54)
            {
                newErr = 2198 + oldErr;
            }
            else
            {
                newErr = oldErr;
            }
            return newErr;
        }

        private void HandleUsbError()
        {
            // Reached from HandleAPIError or HandleDeviceError when their error is a USB error. It
            // reports the USB error text with a code from ConvertUsbErrorCode.
            uint usbErrID = 0;
            //Get the specific error.
            int apiRetVal = VisionAPI.GetUsbError(m_lVisionID, ref usbErrID);
            //If it succeeds AND the returned USB error ID is 0 (no USB error), return.
            if (apiRetVal == 1 && usbErrID == 0)
            {
                return;
            }

            //Generic USB error.
            StringBuilder errStr = new StringBuilder(256);
            VisionAPI.GetUsbErrorString(m_lVisionID, errStr, 256);

            string pendingError = errStr.ToString();

            int atsError = ConvertUsbErrorCode((int)usbErrID);
            HandlePendingError(atsError, pendingError);
        }

        private int ConvertUsbErrorCode(int oldErr)
        {
            // For example, ID 32 becomes 2332 and ID 33 stays 33.
            int newErr = 0;

            //USB error IDs 1-32 map onto the 2301-2332 range.
            if (oldErr >= 1 && oldErr <= 32)
            {
                newErr = 2300 + oldErr;
            }
            else
            {
                newErr = oldErr;
            }

            return newErr;
        }

        private void HandleSorterError()
        {
        }

        /// <summary>
        /// The local generic codes (-200..-206) are mapped through ConvertErrorCode. Any other
        /// code, such as a device, API or USB code, passes through unchanged.
        /// </summary>
        private void HandlePendingError(int nErr, string strErr)
        {
            if (nErr >= -206 && nErr <= -200)
            {
                // The converted value is the integer value of the WSErrorTypes member, which
                // replaces the local negative code in the ErrorEvent.
                nErr = (int)ConvertErrorCode(nErr);
            }

            //If feeding, free the track.
            if (isFeeding)
            {
                // The try covers only FreeTrack, so a failure there still lets isFeeding be
                // cleared and the error be raised.
                try
                {
                    if (m_lVisionID != 0)
                    {
                        int lRetVal = 1;

                        int ctr = 0;
                        // FreeTrack is called up to three times. The loop stops early once it
                        // returns 0 and sleeps 250 ms after each non-zero return, so the wait is
                        // at most 750 ms.
                        while (lRetVal != 0 && ctr < 3)
                        {
                            lRetVal = VisionAPI.FreeTrack(m_lVisionID, 1);
                            if (lRetVal != 0)
                            {
                                Thread.Sleep(250);
                            }
                            ctr = ctr + 1;
                        }
                    }
                }
                catch (Exception)
                {
                    //Exception trap allows Free Track to fail silently.
                }

                // Cleared whether or not FreeTrack succeeded, so a StopScan afterwards reports
                // success without calling StopFeeding.
                isFeeding = false;
            }

            // Raised last, once the feed state is settled.
            WscEvents.ErrorEvent(this, nErr, strErr);
        }

        private WSErrorTypes ConvertErrorCode(int nErr)
        {
            // HandlePendingError calls this only for -206..-200, so each of its calls returns one
            // of the seven listed members. ET_NULL is the fallback for any other value.
            WSErrorTypes newErr = WSErrorTypes.ET_NULL;

            switch (nErr)
            {
                case -200:
                    newErr = WSErrorTypes.ET_GEN_INITIALIZE;
                    break;
                case -201:
                    newErr = WSErrorTypes.ET_GEN_GET_SCAN_INFO;
                    break;
                case -202:
                    newErr = WSErrorTypes.ET_GEN_START_FEED;
                    break;
                case -203:
                    newErr = WSErrorTypes.ET_GEN_STOP_FEED;
                    break;
                case -204:
                    newErr = WSErrorTypes.ET_GEN_SHUTDOWN;
                    break;
                case -205:
                    newErr = WSErrorTypes.ET_GEN_ENDORSE;
                    break;
                case -206:
                    newErr = WSErrorTypes.ET_GEN_FEEDING;
                    break;
                default:
                    newErr = WSErrorTypes.ET_NULL;
                    break;
            }

            return newErr;
        }

        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            // Overriding DefWndProc picks up WM_PANINI and leaves the form's other messages to the
            // base implementation.
            switch (m.Msg)
            {
                case WM_PANINI:
                    // LParam is passed on whole, so a pointer argument, such as the images
                    // structure for WMPAR_IMAGES_READY, keeps all its bits in a 64-bit process.
                    OnPaniniAPIMsg((int)m.WParam, m.LParam.ToInt64());
                    break;
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        private void OnPaniniAPIMsg(int wParam, Int64 lParam)
        {
            // WParam names the notification and lParam carries its argument: the ID passed to the
            // document handlers, the code for WMPAR_SORTER_EXCEPTION, or the struct pointer for
            // WMPAR_IMAGES_READY. Notifications with no case here are ignored.
            switch (wParam)
            {
                case (int)VisionAPI.WmParUNotificationEnum.WMPAR_SORTER_CONNECTED:
                    XEventSorterConnected();
                    break;
                case (int)VisionAPI.WmParUNotificationEnum.WMPAR_SORTER_DISCONNECTED:
                    XEventSorterDisconnected();
                    break;
                case (int)VisionAPI.WmParUNotificationEnum.WMPAR_SORTER_NEW_DOCUMENT:
                    XEventSorterNewDocument(lParam);
                    break;
                case (int)VisionAPI.WmParUNotificationEnum.WMPAR_SORTER_MICR_AVAILABLE:
                    XEventSorterMicrAvailable(lParam);
                    break;
                case (int)VisionAPI.WmParUNotificationEnum.WMPAR_SORTER_SET_ITEM_OUTPUT:
                    XEventSorterSetItemOutput(lParam);
                    break;
                case (int)VisionAPI.WmParUNotificationEnum.WMPAR_SORTER_EXCEPTION:
                    XEventSorterException(lParam);
                    break;
                case (int)VisionAPI.WmParUNotificationEnum.WMPAR_IMAGES_READY:
                    XEventImagesReady(lParam);
                    break;
                case (int)VisionAPI.WmParUNotificationEnum.WMPAR_DOC_COMPLETED:
                    XEventDocCompleted(lParam);
                    break;
                case (int)VisionAPI.WmParUNotificationEnum.WMPAR_SET_DOWNSTREAM_OPTIONS:
                    XEventSetDownstreamOptions(lParam);
                    break;
                default:
                    break;
            }
        }

        #endregion Private Methods.

        #region Form Specific Methods.

        private void InitializeComponent()
        {
        }
        #endregion Form Specific Methods.

    }
}
