/*
 * Adapts the S1000 bank driver to the BaseSorterPage contract. The five public overrides forward
 * commands to a driver instance, and the private handlers pass the driver's completion, item,
 * error and log events on to WscEvents. The overrides return nothing, so each command's outcome
 * reaches listeners only as an event. When a command or handler throws, it raises an ErrorEvent
 * with a fixed code (200 to 204, or 206 for items) and, where a matching completion event exists,
 * that event with success false, so a caller waiting on it still gets an answer. The driver events
 * are static, so Initialize, a successful shutdown and form closing each add or remove the shared
 * subscriptions.
 */
using System;
using System.Windows.Forms;
using EpsonBankDriverS1000;

namespace CaptureNET.SorterPages
{
    /// <summary>
    /// Initialize has to come before the other commands. Until then epsonBankDriver is null, and
    /// each other override reports a failure instead of reaching the driver.
    /// </summary>
    class EpsonS1000SorterPage : BaseSorterPage
    {
        /// <summary>
        /// Driver the commands forward to. It is null until Initialize runs, and it is set back to
        /// null each time the form-closing cleanup runs, including at the start of every
        /// Initialize.
        /// </summary>
        EpsonBankDriver epsonBankDriver;

        #region Constructors
        public EpsonS1000SorterPage()
        {
            // Attaches the form-closing cleanup, so closing the page detaches the driver events
            // and releases the driver.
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
                EpsonS1000SorterPage_FormClosing(this, null);
                // A new driver is created on every Initialize after the cleanup call above has
                // released the old one. If this constructor throws, no handlers have been attached
                // yet and the field stays null.
                epsonBankDriver = new EpsonBankDriver();

                // These events are reached through the type name, so they are static and shared by
                // all driver instances. The subscriptions outlive any one driver until they are
                // explicitly removed.
                EpsonBankDriver.InitializeCompleteEvent += new EventHandler<EpsonInitializeEventArgs>(EpsonBankDriver_InitializeCompleteEvent);
                EpsonBankDriver.ScannerInfoReadyEvent += new EventHandler<EpsonScannerInfoEventArgs>(EpsonBankDriver_ScannerInfoReadyEvent);
                EpsonBankDriver.StartScanCompleteEvent += new EventHandler<EpsonStartScanEventArgs>(EpsonBankDriver_StartScanCompleteEvent);
                EpsonBankDriver.StopScanCompleteEvent += new EventHandler<EpsonStopScanEventArgs>(EpsonBankDriver_StopScanCompleteEvent);
                EpsonBankDriver.ShutdownCompleteEvent += new EventHandler<EpsonShutdownEventArgs>(EpsonBankDriver_ShutdownCompleteEvent);
                EpsonBankDriver.ScanItemReadyEvent += new EventHandler<EpsonScanItemReadyEventArgs>(EpsonBankDriver_ScanItemReadyEvent);
                EpsonBankDriver.ScanErrorEvent += new EventHandler<EpsonScanErrorEventArgs>(EpsonBankDriver_ScanErrorEvent);
                EpsonBankDriver.WriteLogEvent += new EventHandler<EpsonWriteLogEventArgs>(EpsonBankDriver_WriteLogEvent);

                // The request is copied field by field into the driver's own message type, so a
                // setting added to InitReqMessage reaches the driver only if it is also copied
                // here.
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
                // No result comes back from this call. The outcome reaches WscEvents through the
                // InitializeCompleteEvent handler attached above.
                epsonBankDriver.Initialize(initMsg);
            }
            catch (Exception exception)
            {
                // Code 200 marks Initialize failures, and the InitEvent with false answers a
                // caller waiting for the init result. If the driver's Initialize was what threw,
                // the handlers above stay attached until the next Initialize or until the form
                // closes.
                WscEvents.ErrorEvent(this, 200, "Exception at Initialize(): " + exception.Message);
                WscEvents.InitEvent(this, false, "Exception at Initialize(): " + exception.Message);
            }
        }

        public override void GetScanInfo()
        {
            try
            {
                // If Initialize never ran or the form has closed, epsonBankDriver is null, and the
                // NullReferenceException lands in the catch below.
                epsonBankDriver.GetScanInfo();
            }
            catch (Exception exception)
            {
                WscEvents.ErrorEvent(this, 201, "Failed to retrieve scanner info: " + exception.Message);
                // Example: calling GetScanInfo before Initialize gives ErrorEvent code 201 and a
                // ScanInfoEvent with success false and "N/A" for all six scanner detail fields.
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
                // Codes 202, 203 and 204 do the same job for start, stop and shutdown that 201
                // does for scanner info: an error event followed by a failed completion event.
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
        /// Cleanup shared by form closing and Initialize. It never reads its arguments, which is
        /// why Initialize can pass null. Removing a handler that is not attached does nothing, so
        /// repeated calls raise no error.
        /// </summary>
        private void EpsonS1000SorterPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each new delegate compares equal to the one added in Initialize because delegate
            // equality compares the target object and the method, so this removes this page's
            // subscription.
            EpsonBankDriver.InitializeCompleteEvent -= new EventHandler<EpsonInitializeEventArgs>(EpsonBankDriver_InitializeCompleteEvent);
            EpsonBankDriver.ScannerInfoReadyEvent -= new EventHandler<EpsonScannerInfoEventArgs>(EpsonBankDriver_ScannerInfoReadyEvent);
            EpsonBankDriver.StartScanCompleteEvent -= new EventHandler<EpsonStartScanEventArgs>(EpsonBankDriver_StartScanCompleteEvent);
            EpsonBankDriver.StopScanCompleteEvent -= new EventHandler<EpsonStopScanEventArgs>(EpsonBankDriver_StopScanCompleteEvent);
            EpsonBankDriver.ShutdownCompleteEvent -= new EventHandler<EpsonShutdownEventArgs>(EpsonBankDriver_ShutdownCompleteEvent);
            EpsonBankDriver.ScanItemReadyEvent -= new EventHandler<EpsonScanItemReadyEventArgs>(EpsonBankDriver_ScanItemReadyEvent);
            EpsonBankDriver.ScanErrorEvent -= new EventHandler<EpsonScanErrorEventArgs>(EpsonBankDriver_ScanErrorEvent);
            EpsonBankDriver.WriteLogEvent -= new EventHandler<EpsonWriteLogEventArgs>(EpsonBankDriver_WriteLogEvent);

            // Dropping the reference makes the old driver unreachable from this page, and the
            // forced collection runs straight away instead of waiting for the runtime to schedule
            // one.
            epsonBankDriver = null;
            GC.Collect();
        }

        private void EpsonBankDriver_InitializeCompleteEvent(object sender, EpsonInitializeEventArgs e)
        {
            try
            {
                // The driver's own sender is passed through, while the catch paths report with
                // this page as sender.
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
                // Only a successful shutdown detaches the handlers. After a failure they stay
                // attached, so the completion of a later shutdown attempt is still relayed. Unlike
                // the form-closing cleanup, this keeps the driver reference.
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
                // This is raised for both outcomes and after the removal, so listeners learn the
                // result even though, on success, no further driver events reach this page.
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
                // The item number, sequence number, MICR line and the four image buffers
                // (black-and-white and grayscale, front and back) are forwarded as received.
                WscEvents.ItemCapturedEvent(sender, e.m_nItemNum, e.m_nSequenceNum, e.m_strMicrLine, e.m_pBWFrontImgBuf, e.m_pBWBackImgBuf, e.m_pGrayFrontImgBuf, e.m_pGrayBackImgBuf);
            }
            catch (Exception exception)
            {
                // Code 206 is raised on its own. No substitute item event follows.
                WscEvents.ErrorEvent(this, 206, "Exception at ScanItemReadyEvent(): " + exception.Message);
            }
        }

        private void EpsonBankDriver_ScanErrorEvent(object sender, EpsonScanErrorEventArgs e)
        {
            try
            {
                // The driver's own error number and text are passed on, so the code here comes
                // from the driver and not from this page's fixed codes.
                WscEvents.ErrorEvent(sender, e.m_nErr, e.m_strError);
            }
            catch (Exception exception)
            {
                // Falls back to the log, because ErrorEvent is the call that failed.
                WscEvents.WriteLog(this, LogCategory.Error, "Exception at ScanErrorEvent(): " + exception.Message);
            }
        }

        private void EpsonBankDriver_WriteLogEvent(object sender, EpsonWriteLogEventArgs e)
        {
            // Any exception while logging is discarded, so a log failure does not propagate to the
            // code that raised the event.
            try
            {
                // Casting an integer to an enum does not check the value, so a code with no
                // matching LogCategory member passes through as an unnamed enum value.
                WscEvents.WriteLog(sender, (LogCategory)e.m_nCode, e.m_strMsg);
            }
            catch (Exception)
            {

            }
        }
        #endregion Functions
        private void InitializeComponent()
        {
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EpsonS1000SorterPage_FormClosing);
        }
    }
}
