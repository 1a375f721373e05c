/*
 * Connects the S2000 bank driver to the BaseSorterPage contract. Initialize, GetScanInfo,
 * StartScan, StopScan and Shutdown are forwarded to one driver instance, and the driver's static
 * events are relayed to WscEvents by private handlers. Outcomes come back only as events, and
 * every command and handler catches exceptions, raising a fixed-code ErrorEvent and, where one
 * exists, a failed completion event. Unlike a plain relay, this page drops its driver when
 * initialisation fails, so the scanner must be initialised again before any other command can
 * reach it. The subscriptions are shared state that Initialize, a successful shutdown and form
 * closing each add or remove.
 */
using System;
using System.Windows.Forms;

using EpsonBankDriverS2000;

namespace CaptureNET.SorterPages
{
    /// <summary>
    /// Commands other than Initialize need epsonBankDriver to be set. That is true only after
    /// Initialize has created a driver and before a failed initialisation or the closing cleanup
    /// releases it.
    /// </summary>
    class EpsonS2000SorterPage : BaseSorterPage
    {
        /// <summary>
        /// Driver the commands forward to. It is null before the first Initialize, after the
        /// closing cleanup, and after any failed initialisation.
        /// </summary>
        EpsonBankDriver epsonBankDriver;

        #region Constructors
        public EpsonS2000SorterPage()
        {
            // Hooks the closing cleanup to the form, so closing the page detaches every driver
            // event and releases the driver.
            InitializeComponent();

            Text = "Epson Sorter Page";
        }
        #endregion Constructors

        #region Functions
        public override void Initialize(InitReqMessage msg)
        {
            try
            {
                // Handlers left attached by an earlier Initialize without a successful shutdown
                // are removed first, so each driver event is relayed once.
                EpsonS2000SorterPage_FormClosing(this, null);
                // Created only after the cleanup above has released any earlier driver. If
                // construction throws, the subscriptions below have not been made and the field
                // remains null.
                epsonBankDriver = new EpsonBankDriver();

                // Access through the type name means these are static events shared across driver
                // instances. They stay subscribed until a removal below or in the cleanup runs.
                EpsonBankDriver.InitializeCompleteEvent += new EventHandler<EpsonInitializeEventArgs>(EpsonBankDriver_InitializeCompleteEvent);
                EpsonBankDriver.ScannerInfoReadyEvent += new EventHandler<EpsonScannerInfoEventArgs>(EpsonBankDriver_ScannerInfoReadyEvent);
                EpsonBankDriver.StartScanCompleteEvent += new EventHandler<EpsonStartScanEventArgs>(EpsonBankDriver_StartScanCompleteEvent);
                EpsonBankDriver.StopScanCompleteEvent += new EventHandler<EpsonStopScanEventArgs>(EpsonBankDriver_StopScanCompleteEvent);
                EpsonBankDriver.ShutdownCompleteEvent += new EventHandler<EpsonShutdownEventArgs>(EpsonBankDriver_ShutdownCompleteEvent);
                EpsonBankDriver.ScanItemReadyEvent += new EventHandler<EpsonScanItemReadyEventArgs>(EpsonBankDriver_ScanItemReadyEvent);
                EpsonBankDriver.ScanErrorEvent += new EventHandler<EpsonScanErrorEventArgs>(EpsonBankDriver_ScanErrorEvent);
                EpsonBankDriver.WriteLogEvent += new EventHandler<EpsonWriteLogEventArgs>(EpsonBankDriver_WriteLogEvent);

                // Each setting of the request is copied one by one into the driver's message, so a
                // new InitReqMessage setting reaches the driver only once it is also copied here.
                EpsonInitMsg initMsg = new EpsonInitMsg();
                initMsg.m_scannerType = msg.m_scannerType;
                initMsg.m_seqStart = msg.m_seqStart;
                initMsg.m_endorsementText = msg.m_endorsementText;
                initMsg.m_endorseOffset = msg.m_endorseOffset;
                initMsg.m_reformatBool = msg.m_reformatBool;
                initMsg.m_configFilesDir = msg.m_configFilesDir;
                initMsg.m_bEnableFranking = msg.m_bEnableFranking;
                initMsg.m_nZeroFillLength = msg.m_nZeroFillLength;
                initMsg.m_nSequenceIncrement = msg.m_nSequenceIncrement;
                initMsg.m_strURL = msg.m_strURL;
                initMsg.m_bMicrOcrMerge = msg.m_bMicrOcrMerge;
                initMsg.m_bUseGrayscale = msg.m_bUseGrayscale;
                // This returns no status. Success or failure arrives through the
                // InitializeCompleteEvent handler, which can also release the driver.
                epsonBankDriver.Initialize(initMsg);
            }
            catch (Exception exception)
            {
                // Code 200 identifies Initialize failures, and the paired InitEvent with false
                // gives a waiting caller its init result. Subscriptions made before the throw
                // remain until the next Initialize or until closing.
                WscEvents.ErrorEvent(this,200, "Exception at Initialize(): " + exception.Message);
                WscEvents.InitEvent(this, false, "Exception at Initialize(): " + exception.Message);
            }
        }

        public override void GetScanInfo()
        {
            try
            {
                // A null driver, from no Initialize, a failed one or a closed form, throws
                // NullReferenceException here, which the catch reports.
                epsonBankDriver.GetScanInfo();
            }
            catch (Exception exception)
            {
                WscEvents.ErrorEvent(this, 201, "Failed to retrieve scanner info: " + exception.Message);
                // Example: after a failed initialisation, GetScanInfo raises ErrorEvent code 201
                // and a ScanInfoEvent with success false and "N/A" in each of the six detail
                // fields.
                WscEvents.ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + exception.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        public override void StartScan()
        {
            try
            {
                epsonBankDriver.StartScan();
            }
            catch (Exception exception)
            {
                // Codes 202, 203 and 204 mirror 201 for start, stop and shutdown, each paired with
                // its completion event carrying false.
                WscEvents.ErrorEvent(this, 202, "Start Scan routine failed: " + exception.Message);
                WscEvents.StartScanEvent(this, false, "Start Scan routine failed: " + exception.Message);
            }
        }

        public override void StopScan()
        {
            try
            {
                epsonBankDriver.StopScan();
            }
            catch (Exception exception)
            {
                WscEvents.ErrorEvent(this, 203, "Exception at StopScan(): " + exception.Message);
                WscEvents.StopScanEvent(this, false, "Exception at StopScan(): " + exception.Message);
            }
        }

        public override void Shutdown()
        {
            try
            {
                epsonBankDriver.Shutdown();
            }
            catch (Exception exception)
            {
                WscEvents.ErrorEvent(this, 204, "Failed to shutdown scanner: " + exception.Message);
                WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: " + exception.Message);
            }
        }

        /// <summary>
        /// Cleanup used both when the form closes and at the start of Initialize. Its arguments are
        /// never read, so Initialize passes null. Removing a handler that is not attached has no
        /// effect, so repeated calls cause no error.
        /// </summary>
        private void EpsonS2000SorterPage_FormClosing(object sender, FormClosingEventArgs e)
        {

            // The new delegate equals the one added earlier because delegates compare by target
            // object and method, so this removes this page's handler.
            EpsonBankDriver.InitializeCompleteEvent -= new EventHandler<EpsonInitializeEventArgs>(EpsonBankDriver_InitializeCompleteEvent);
            EpsonBankDriver.ScannerInfoReadyEvent -= new EventHandler<EpsonScannerInfoEventArgs>(EpsonBankDriver_ScannerInfoReadyEvent);
            EpsonBankDriver.StartScanCompleteEvent -= new EventHandler<EpsonStartScanEventArgs>(EpsonBankDriver_StartScanCompleteEvent);
            EpsonBankDriver.StopScanCompleteEvent -= new EventHandler<EpsonStopScanEventArgs>(EpsonBankDriver_StopScanCompleteEvent);
            EpsonBankDriver.ShutdownCompleteEvent -= new EventHandler<EpsonShutdownEventArgs>(EpsonBankDriver_ShutdownCompleteEvent);
            EpsonBankDriver.ScanItemReadyEvent -= new EventHandler<EpsonScanItemReadyEventArgs>(EpsonBankDriver_ScanItemReadyEvent);
            EpsonBankDriver.ScanErrorEvent -= new EventHandler<EpsonScanErrorEventArgs>(EpsonBankDriver_ScanErrorEvent);
            EpsonBankDriver.WriteLogEvent -= new EventHandler<EpsonWriteLogEventArgs>(EpsonBankDriver_WriteLogEvent);

            // Clears the driver reference and forces a collection pass at once rather than leaving
            // the timing to the runtime.
            epsonBankDriver = null;
            GC.Collect();
        }

        private void EpsonBankDriver_InitializeCompleteEvent(object sender, EpsonInitializeEventArgs e)
        {
            try
            {
                // After a failed initialisation the driver is released. Later GetScanInfo,
                // StartScan, StopScan or Shutdown calls then raise and report failure with codes
                // 201 to 204. The event handlers stay attached until the next Initialize call,
                // which removes them before adding them again.
                if (!e.m_bSuccess)
                {
                    epsonBankDriver = null;
                    GC.Collect();
                }
                // InitEvent is raised after the release. A listener that calls Initialize again
                // from within this event therefore keeps its new driver, which releasing
                // afterwards would discard.
                WscEvents.InitEvent(sender, e.m_bSuccess, e.m_strInitReqStat);
            }
            catch (Exception exception)
            {
                WscEvents.ErrorEvent(this, 200, "Exception at InitializeCompleteEvent(): " + exception.Message);
                WscEvents.InitEvent(this, false, "Exception at InitializeCompleteEvent(): " + exception.Message);
            }
        }

        private void EpsonBankDriver_ScannerInfoReadyEvent(object sender, EpsonScannerInfoEventArgs e)
        {
            try
            {
                // The driver's sender is passed through unchanged, while failures in this page
                // report with this page as sender.
                WscEvents.ScanInfoEvent(sender, e.m_bSuccess, e.m_strScanInfoReqStat, e.m_strMake, e.m_nModelNum, e.m_strSerialNum, e.m_strApiVersion, e.m_strRelease, e.m_strOsVersion);
            }
            catch (Exception exception)
            {
                WscEvents.ErrorEvent(this, 201, "Exception at ScannerInfoReadyEvent(): " + exception.Message);
                WscEvents.ScanInfoEvent(this, false, "Exception at ScannerInfoReadyEvent(): " + exception.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        private void EpsonBankDriver_StartScanCompleteEvent(object sender, EpsonStartScanEventArgs e)
        {
            try
            {
                WscEvents.StartScanEvent(sender, e.m_bSuccess, e.m_strStartFeedInitStat);
            }
            catch (Exception exception)
            {
                WscEvents.ErrorEvent(this, 202, "Exception at StartScanCompleteEvent(): " + exception.Message);
                WscEvents.StartScanEvent(this, false, "Exception at StartScanCompleteEvent(): " + exception.Message);
            }
        }

        private void EpsonBankDriver_StopScanCompleteEvent(object sender, EpsonStopScanEventArgs e)
        {
            try
            {
                WscEvents.StopScanEvent(sender, e.m_bSuccess, e.m_strTrkStopStat);
            }
            catch (Exception exception)
            {
                WscEvents.ErrorEvent(this, 203, "Exception at StopScanCompleteEvent(): " + exception.Message);
                WscEvents.StopScanEvent(this, false, "Exception at StopScanCompleteEvent(): " + exception.Message);
            }
        }

        private void EpsonBankDriver_ShutdownCompleteEvent(object sender, EpsonShutdownEventArgs e)
        {
            try
            {
                // Handlers are removed only when shutdown succeeded. After a failed shutdown they
                // stay attached, so a retried shutdown's completion still arrives, and the driver
                // reference is left in place.
                if (e.m_bSuccess)
                {
                    EpsonBankDriver.InitializeCompleteEvent -= new EventHandler<EpsonInitializeEventArgs>(EpsonBankDriver_InitializeCompleteEvent);
                    EpsonBankDriver.ScannerInfoReadyEvent -= new EventHandler<EpsonScannerInfoEventArgs>(EpsonBankDriver_ScannerInfoReadyEvent);
                    EpsonBankDriver.StartScanCompleteEvent -= new EventHandler<EpsonStartScanEventArgs>(EpsonBankDriver_StartScanCompleteEvent);
                    EpsonBankDriver.StopScanCompleteEvent -= new EventHandler<EpsonStopScanEventArgs>(EpsonBankDriver_StopScanCompleteEvent);
                    EpsonBankDriver.ShutdownCompleteEvent -= new EventHandler<EpsonShutdownEventArgs>(EpsonBankDriver_ShutdownCompleteEvent);
                    EpsonBankDriver.ScanItemReadyEvent -= new EventHandler<EpsonScanItemReadyEventArgs>(EpsonBankDriver_ScanItemReadyEvent);
                    EpsonBankDriver.ScanErrorEvent -= new EventHandler<EpsonScanErrorEventArgs>(EpsonBankDriver_ScanErrorEvent);
                    EpsonBankDriver.WriteLogEvent -= new EventHandler<EpsonWriteLogEventArgs>(EpsonBankDriver_WriteLogEvent);
                }
                // Raised for both outcomes and after the removal, so listeners hear the result
                // even though, on success, later driver events no longer reach this page.
                WscEvents.ShutdownEvent(sender, e.m_bSuccess, e.m_strShutDownStat);
            }
            catch (Exception exception)
            {
                WscEvents.ErrorEvent(this, 204, "Exception at ShutdownCompleteEvent(): " + exception.Message);
                WscEvents.ShutdownEvent(this, false, "Exception at ShutdownCompleteEvent(): " + exception.Message);
            }
        }

        private void EpsonBankDriver_ScanItemReadyEvent(object sender, EpsonScanItemReadyEventArgs e)
        {
            try
            {
                // Passes the item and sequence numbers, the MICR line and the four image buffers
                // (black-and-white and grayscale, front and back) on as received.
                WscEvents.ItemCapturedEvent(sender, e.m_nItemNum, e.m_nSequenceNum, e.m_strMicrLine, e.m_pBWFrontImgBuf, e.m_pBWBackImgBuf, e.m_pGrayFrontImgBuf, e.m_pGrayBackImgBuf);
            }
            catch (Exception exception)
            {
                // Only code 206 is raised here. No replacement item event follows.
                WscEvents.ErrorEvent(this, 206, "Exception at ScanItemReadyEvent(): " + exception.Message);
            }
        }

        private void EpsonBankDriver_ScanErrorEvent(object sender, EpsonScanErrorEventArgs e)
        {
            try
            {
                // The error number and text come from the driver, not from this page's fixed
                // codes.
                WscEvents.ErrorEvent(sender, e.m_nErr, e.m_strError);
            }
            catch (Exception exception)
            {
                // Uses the log instead, because ErrorEvent is the call that threw.
                WscEvents.WriteLog(this, LogCategory.Error, "Exception at ScanErrorEvent(): " + exception.Message);
            }
        }

        private void EpsonBankDriver_WriteLogEvent(object sender, EpsonWriteLogEventArgs e)
        {
            // Exceptions while logging are discarded, so a log failure does not propagate to the
            // code that raised the event.
            try
            {
                // An integer-to-enum cast does not validate the value, so a code outside
                // LogCategory's members passes through as an unnamed value.
                WscEvents.WriteLog(sender, (LogCategory)e.m_nCode, e.m_strMsg);
            }
            catch (Exception)
            {

            }
        }
        #endregion Functions
        private void InitializeComponent()
        {
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EpsonS2000SorterPage_FormClosing);
        }
    }
}
