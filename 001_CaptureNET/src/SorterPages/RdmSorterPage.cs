/*
 * Drives a check scanner through the CRdmSci interface for the sorter page framework. Initialize
 * claims the device and reads its capabilities, StartScan runs one of two feed loops on a worker
 * thread, and StopScan and Shutdown end feeding by setting flags that the loop polls. The feed
 * loops build start and complete requests as XML strings and wait on GetResponseXml. They parse
 * each ResponseData document and pass MICR text and base64-decoded images to consumers through
 * WscEvents.OnScanItemReady. The caller's thread and the feed thread coordinate through the
 * isFeeding, stopScanCalled and sdWhileFeeding flags, with feedLock ordering the shutdown
 * hand-off. StartScan depends on a prior successful Initialize, because the loops use the claimed
 * interface object, sciUserID and initMsg.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Xml;

using CaptureNET.SorterParams;
using RDM.Sci;

namespace CaptureNET.SorterPages
{
    /// <summary>
    /// Each public override reports its outcome by raising a matching WscEvents event, not by a
    /// return value or a thrown exception. Each of them catches its own exceptions and turns them
    /// into an error event followed by a failed completion event.
    /// </summary>
    class RdmSorterPage : BaseSorterPage
    {
        /// RDM Scan I/F reference
        //This is the reference  to the RDM Sequential Capture I/F to process checks.
        private CRdmSci m_hSciDll = null;

        /// <summary>
        /// SciUserID is the claim identifier used throughout the use of the RDMSci I/F object.
        /// </summary>
        private string sciUserID = "";

        /// <summary>
        /// itemNumber is a running count of items fed since successful claim.
        /// The ScanReadyEventArgs contains an element populated with itemNumber.
        /// </summary>
        private long itemNumber = 0;

        /// <summary>
        /// docNumber is a running count of items fed since successful claim.
        ///   It is incremented by the specified value.
        /// The ScanReadyEventArgs contains an element populated with "seqStart" + docNumber.
        /// </summary>
        private long docNumber = 0;

        /// <summary>
        /// isFeeding is a flag used to signal consumers as to whether or not to process 
        /// requests such as StopScan().  It is also used internally to avoid calling 
        /// CompleteOperation at the end of the FeedLoop if another operation, such as Shutdown() has 
        /// already called it.
        /// </summary>
        private bool isFeeding;

        /// <summary>
        /// This field is used to store the error message received internally to pass along with the error event.
        /// </summary>
        private string errorString;

        /// <summary>
        /// stopScanCalled is used to signal to the FeedLoop that Stop has been called by the user and 
        ///    the FeedLoop needs to exit.
        /// </summary>
        private bool stopScanCalled;

        /// <summary>
        /// initMsg contains the message passed in the Initialize() call via the InitReqMessage argument.
        /// </summary>
        private InitReqMessage initMsg;

        /// <summary>
        /// isInitializing is used to avoid the StartScan() call while InitializeParameters() processing
        /// is ongoing.
        /// </summary>
        private bool isInitializing;

        /// <summary>
        /// sdWhileFeeding is used to identify a call Shutdown() while feeding.  The FeedLoop, when calling
        /// Stop(), examines this flag to see if it should also call Shutdown() to complete the operation 
        /// after Stop() has been called and completed successfully.
        /// </summary>
        private bool sdWhileFeeding;

        /// <summary>
        /// Held while Shutdown tests isFeeding and sets sdWhileFeeding, and while a feed loop
        /// ends, so a loop that ends at that moment still sees the deferred shutdown.
        /// </summary>
        private readonly object feedLock = new object();

        /// <summary>
        /// isShuttingDown is used to avoid the Initialize() call while shutdown is in progress.
        /// </summary>
        private bool isShuttingDown;

        /// <summary>
        /// feedLoopThread is the thread used as the FeedLoop
        /// </summary>
        Thread feedLoopThread = null;

        /// <summary>
        /// dfBool is used to indicate that a DF error was detected in StartOpertaion.  
        /// This should reset StopOnDoubleFeed in the next startOperation call.
        /// </summary>
        private bool dfBool;

        /// <summary>
        /// dfSensitivity is the sensitivity level user specified for DF
        /// </summary>
        private int dfSensitivity;

        #region CONSTRUCTORS
        /// <summary>
        /// Default constructor (public)
        /// </summary>
        public RdmSorterPage()
            : base()
        {
            InitializeComponent();

            Text = "RDM Sorter Page";

            //class members to be initialized
            m_hSciDll = null;

            isFeeding = false;

            sdWhileFeeding = false;

            sciUserID = "";

            itemNumber = 0;

            docNumber = 0;

            stopScanCalled = false;

            // Double-feed detection starts enabled with a sensitivity of 100. InitializeParameters
            // later replaces both values from configuration and from the capability the scanner
            // reports. GetStartOpXML reads them each time an operation is started.
            dfBool = true;
            dfSensitivity = 100;

            // The scanner details default to "N/A", so GetScanInfo, which only reports these
            // stored strings, has something to send before InitializeParameters fills in make,
            // model, serial number and API version. Release and OS version are not assigned again
            // in this class, so they stay "N/A" unless set through their public setters.
            makeString = "N/A";
            modelString = "N/A";
            snString = "N/A";
            apiVerString = "N/A";
            releaseString = "N/A";
            osVerString = "N/A";

        }
        #endregion

        #region public members
        public string statusString { get; set; }
        /// <summary>
        /// Filled by InitializeParameters from the ScannerDetail XML. modelString also decides
        /// which feed loop StartScan uses.
        /// </summary>
        public string makeString { get; set; }
        public string modelString { get; set; }
        public string snString { get; set; }
        public string apiVerString { get; set; }
        public string releaseString { get; set; }
        public string osVerString { get; set; }
        #endregion

        #region Sorter API Implementation

        /// <summary>
        /// Refer to description in BaseSorterPage
        /// </summary>
        /// <param name="msg"></param>
        public override void Initialize(InitReqMessage msg)
        {
            // Each path through Initialize raises exactly one InitEvent, and it reports true only
            // when both the claim and InitializeParameters succeed. Failures also raise an
            // ErrorEvent through HandlePendingError. The exception is a failed
            // InitializeParameters, which has already reported its own error before returning
            // false.
            try
            {
                // The message is kept for the feed loops and the XML builders. They read sequence
                // start, increment, zero-fill length, endorsement text, endorsement offset and
                // franking from it. InitializeParameters may clear the endorsement text and the
                // franking flag on this same object.
                this.initMsg = msg;

                // A new interface object is created on each call and is used by every later
                // scanner call in this class.
                m_hSciDll = new CRdmSci();

                // The same fixed user identifier is passed to every claim, release, start,
                // complete and response call, so all of them act on the claim made here.
                this.sciUserID = "WebScan";

                // ClaimScanner's result is trimmed and upper-cased before the comparison, so "
                // Success " and "success" both count as a successful claim. Any other text,
                // including an error message, takes the failure branch.
                if (this.m_hSciDll.ClaimScanner(this.sciUserID, ScannerType.AnyScanner).Trim().ToUpper() == "SUCCESS")
                {
                    // Item and sequence numbers count from each successful claim.
                    itemNumber = 0;
                    docNumber = 0;
                    //need to make sure that input parameters are valid.

                    if (InitializeParameters())
                    {
                        isInitializing = false;
                        WscEvents.InitEvent(this, true, "RDMSCI Initialized.");
                    }
                    else
                    {
                        // When reading the capabilities fails, the claim just made is released so
                        // the scanner does not stay claimed after a failed Initialize. A failed
                        // release is only logged, and InitEvent still reports failure.
                        WscEvents.WriteLog(this, LogCategory.InitSequence, "Initialize parameters failed.  Calling ReleaseScanner().");

                        string release_result = m_hSciDll.ReleaseScanner(sciUserID);
                        if (release_result.ToUpper() != "SUCCESS")
                        {
                            WscEvents.WriteLog(this, LogCategory.InitSequence, "ReleaseScanner() failed: releaseString=" + release_result);
                        }

                        isInitializing = false;
                        WscEvents.InitEvent(this, false, "Error at InitializeParameters().");
                    }
                }
                else
                {
                    // The claim failure is reported with the literal code 200. ConvertErrorCode
                    // translates it like any other code.
                    HandlePendingError(200, "Error at ClaimScanner().");
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Error at ClaimScanner().");
                }
            }
            catch (Exception e)
            {
                // Any exception is reported under GEN_INITIALIZE, including one from constructing
                // the interface object, claiming or releasing. InitializeParameters catches its
                // own exceptions, so those do not arrive here.
                HandlePendingError(ErrorCodes.GEN_INITIALIZE, "Exception at Initialize(): " + e.Message);
                isInitializing = false;
                WscEvents.InitEvent(this, false, "Exception at Initialize(): " + e.Message);
            }
        }

        /// <summary>
        /// Refer to description in BaseSorterPage
        /// </summary>
        public override void GetScanInfo()
        {
            try
            {
                // Only the stored strings are reported and no scanner call is made. The values are
                // whatever was last stored in the properties, which is the constructor's "N/A"
                // until InitializeParameters succeeds.
                WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.", makeString, modelString, snString, apiVerString, releaseString, osVerString);
            }
            catch (Exception e)
            {
                HandlePendingError(ErrorCodes.GEN_GET_SCAN_INFO, "Failed to retrieve scanner info: " + e.Message);
                // If raising the success event throws, the failure event is sent with "N/A" in
                // every detail field.
                WscEvents.ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + e.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        /// <summary>
        /// Refer to description in BaseSorterPage
        /// </summary>
        public override void StartScan()
        {
            try
            {
                //initialize related fields
                //start the feed in a separate thread
                System.Threading.ThreadStart ts;

                //if Epson S1000 and batch mode without endorsing/franking
                if (modelString.IndexOf("EC9") > -1 )
                {
                    // For a model string containing "EC9", batch mode is chosen only when franking
                    // is off and the endorsement text is blank. The batch loop never sends
                    // GetCompleteOpXML, which is where endorsement and franking are requested. Any
                    // other model uses the decision loop, including "N/A" before a successful
                    // InitializeParameters.
                    if (!initMsg.m_bEnableFranking && initMsg.m_endorsementText.Trim().Length == 0)
                    {
                        ts = new System.Threading.ThreadStart(ScanBatchFeedLoop);
                    }
                    else
                    {
                        ts = new System.Threading.ThreadStart(ScanDecisionFeedLoop);
                    }
                }
                else
                {
                    ts = new System.Threading.ThreadStart(ScanDecisionFeedLoop);
                }

                // The loop runs on its own named thread. The loop itself sets feedLoopThread back
                // to null when it exits.
                feedLoopThread = new Thread(ts);
                feedLoopThread.Name = "RdmFeedLoop";
                // isFeeding is raised before the thread starts. A StopScan or Shutdown that
                // arrives right after StartScan therefore already sees feeding in progress and
                // signals the loop, instead of reporting completion at once.
                isFeeding = true;
                feedLoopThread.Start();

                // Success here means only that the thread was started. If StartOperation fails
                // inside the loop, that is reported later through an ErrorEvent raised from the
                // feed thread.
                WscEvents.StartScanEvent(this, true, "Start Scan routine completed successfully.");
            }
            catch (Exception e)
            {
                // If creating or starting the thread fails, isFeeding is cleared here, because no
                // loop will run to clear it.
                HandlePendingError(ErrorCodes.GEN_START_FEED, "Start Scan routine failed: " + e.Message);
                isFeeding = false;
                WscEvents.StartScanEvent(this, false, "Start Scan routine failed: " + e.Message);
            }
        }

        /// <summary>
        /// Refer to description in BaseSorterPage
        /// </summary>
        public override void StopScan()
        {
            try
            {

                // StopScan does not call the scanner itself. While feeding it only sets
                // stopScanCalled, which the loop checks at the top of each pass. The stop
                // therefore takes effect after the current blocking GetResponseXml returns. The
                // loop raises the StopScanEvent once CompleteOperation with Cancel succeeds.
                if (isFeeding)
                {
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while feeding. resetting 'stopScanCalled' and allowing FeedLoop to terminate.");
                    stopScanCalled = true;
                }
                else
                {
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while NOT feeding. Returning StopScanComplete message.");
                    //If not already feeding,  return the Stop complete message
                    stopScanCalled = false;
                    // Outside feeding, the stop completes at once. Clearing stopScanCalled keeps
                    // an earlier request from stopping the next loop that starts.
                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                }
            }
            catch (Exception e)
            {
                HandlePendingError(ErrorCodes.GEN_STOP_FEED, "Exception at StopScan(): " + e.Message);
                WscEvents.StopScanEvent(this, false, "Exception at StopScan(): " + e.Message);
            }
        }

        /// <summary>
        /// Refer to description in BaseSorterPage
        /// </summary>
        public override void Shutdown()
        {
            try
            {
                // isShuttingDown stays set until a shutdown outcome is reported. When shutdown is
                // handed to the feed loop, it stays true across the hand-off and is cleared by the
                // second Shutdown call.
                isShuttingDown = true;

                // The lock covers both the isFeeding test and the sdWhileFeeding assignment. Each
                // feed loop clears isFeeding under the same lock before reading sdWhileFeeding. So
                // either this call sees feeding and the loop then sees the deferred shutdown, or
                // this call sees the loop finished and releases the scanner itself.
                lock (feedLock)
                if (isFeeding)
                {
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Detected shutdown call during feeding.  Stopping feed before returning to shutdown procedure.");
                    // On the deferred path no ShutdownEvent is raised here. The loop cancels the
                    // operation and skips its StopScanEvent because sdWhileFeeding is set. On exit
                    // it clears the flag and calls Shutdown again, which then takes the release
                    // branch on the feed thread.
                    sdWhileFeeding = true;
                    StopScan();
                }
                else
                {
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Received shutdown call.  Calling ReleaseScanner().");

                    // Releasing the claim is all that a shutdown outside feeding does. sciUserID
                    // must match the identifier that was passed to ClaimScanner.
                    string release_result = m_hSciDll.ReleaseScanner(sciUserID);

                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "ReleaseScanner() returned.  result=" + release_result);

                    //The API does not return a true valid , so check for Success anywhere in the resulting string
                    if (release_result.IndexOf("Success") > -1)
                    {
                        // The test is case-sensitive and matches "Success" anywhere in the
                        // returned text; for example "Release Success" counts as success.
                        isShuttingDown = false;
                        WscEvents.ShutdownEvent(this, true, "Shutdown routine completed successfully.");
                    }
                    else
                    {
                        HandlePendingError(ErrorCodes.GEN_SHUTDOWN, "Failed to shutdown scanner: Csd.Terminate() result=" + release_result);
                        isShuttingDown = false;
                        WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: Csd.Terminate() result=" + release_result);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception also clears sdWhileFeeding, so a feed loop that exits later does
                // not call Shutdown again after this failure has been reported.
                HandlePendingError(ErrorCodes.GEN_SHUTDOWN, "Failed to shutdown scanner: " + e.Message);
                sdWhileFeeding = false;
                isShuttingDown = false;
                WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: " + e.Message);
            }
        }

        #endregion

        #region private implementation
        /// <summary>
        /// FeedLoop() is the method called in the FeedLoop thread that waits for Response events from the scanner.
        ///   This method acknowledges the scan, gets the item info from the associated events, 
        ///   notifies the consumer that an item is ready, and acquires and posts the images.
        /// </summary>
        private void ScanBatchFeedLoop()
        {
            // In batch mode a single StartOperation of type StartBatch feeds items continuously,
            // and each response carries one finished item. The operation is restarted only after a
            // timeout warning or a HopperEmpty notification. No CompleteOperation is sent per
            // item. Cancel is sent only to stop or after an error response.
            try
            {
                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Feed loop started...");

                bool loop = true;
                string result = "";

                // The start request is rebuilt from GetStartOpXML each time, so every start uses
                // the current dfBool and dfSensitivity.
                result = m_hSciDll.StartOperation(sciUserID, StartType.StartBatch, GetStartOpXML());

                // Only an exact, case-sensitive "Success" enters the loop. Any other result is
                // classified by the substring checks in the else branch and the loop is skipped.
                // The shared epilogue after the try then clears isFeeding.
                if (result == "Success")
                {
                    //the field isFeeding stays true this whole loop and wait for response events from the scanner
                    while (loop)
                    {
                        //check here for stop called, or hardware stop from a double feed.
                        if (stopScanCalled == true)
                        {
                            // A stop is handled before any wait, so a stop requested during the
                            // previous pass is acted on without waiting for another response.
                            WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Feed Loop detected a stop call.");
                            //Double Feed may occur, need to call to stop when a DF occurs
                            result = m_hSciDll.CompleteOperation(sciUserID, CompleteType.Cancel, string.Empty);
                            // After a successful cancel the loop ends. StopScanEvent is raised
                            // only for a user stop; during a shutdown, the deferred Shutdown call
                            // after the loop reports the outcome instead.
                            if (result == "Success")
                            {
                                loop = false;
                                isFeeding = false;
                                stopScanCalled = false;

                                if (sdWhileFeeding == false)
                                {
                                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                                }
                                break;
                            }
                            else
                            {
                                // Failure text is classified by substring in the order below, so a
                                // result containing both "No Service" and "Failed" is reported as
                                // RDM_NO_SERVICE. "Invalid UserId", "Not Claimed" and "Failed" all
                                // map to RDM_INVALID_USER_ID and differ only in their message.
                                if (result.IndexOf("No Service") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_NO_SERVICE, "The RDM Scanner Service is not responding.");
                                }
                                else if (result.IndexOf("Invalid UserId") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The UserId provided must not be empty.");
                                }
                                else if (result.IndexOf("Not Claimed") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The RDM Scanner Service must be successfully claimed.");
                                }
                                else if (result.IndexOf("Failed") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "CompleteOperation failed.");
                                }
                                else
                                {
                                    HandlePendingError(ErrorCodes.RDM_GEN, "Unknown error.");
                                }

                                // After a failed cancel the stop request is dropped, and continue
                                // returns to the top of the loop. stopScanCalled is now false
                                // there, so feeding carries on, and another StopScan is needed to
                                // try again.
                                WscEvents.StopScanEvent(this, false, "Stop Scan routine failed: " + result);
                                stopScanCalled = false;
                                continue;
                            }
                        }

                        //check here for RDM service running
                        System.ServiceProcess.ServiceController[] services = Environment.OSVersion.Platform != PlatformID.Win32NT
                            ? new System.ServiceProcess.ServiceController[0] : System.ServiceProcess.ServiceController.GetServices();
                        // The service check runs on every pass. On a non-NT platform the list is
                        // empty, and if no service with that display name is found, rdmSvcStatus
                        // stays true. Only a service that is found and whose status is not Running
                        // stops the loop.
                        bool rdmSvcStatus = true;
                        for (int i = 0; i < services.Length; ++i)
                        {
                            if (services[i].DisplayName.ToUpper() == "RDM SCANNER SERVICE")
                            {
                                if (services[i].Status == System.ServiceProcess.ServiceControllerStatus.Running)
                                {
                                    //everything is right with the RDM service
                                }
                                else
                                {
                                    rdmSvcStatus = false;
                                }
                                //once the RDM service is found, break out of loop
                                break;
                            }
                        }

                        // A service that is not running ends feeding without sending Cancel. The
                        // epilogue after the loop still runs, including any deferred shutdown.
                        if (!rdmSvcStatus)
                        {
                            HandlePendingError(ErrorCodes.RDM_NO_SERVICE, "RDM Feed Loop detected a problem with the RDM Scanner Service.");
                            loop = false;
                            isFeeding = false;
                            stopScanCalled = false;
                            break;
                        }

                        // wait for scanner response (blocking)
                        result = m_hSciDll.GetResponseXml(sciUserID, false);

                        // if no timeout occurred then process response data
                        if (result.Trim().Length > 0)
                        {
                            //Check for Warning/Timeout
                            XmlDocument xd = new XmlDocument();
                            // An empty or whitespace response skips all parsing, and the loop
                            // starts its next pass, checking the stop flag and the service again.
                            // A non-empty response must be well-formed XML with a ResponseData
                            // root. A parse failure or a missing node throws and is caught outside
                            // the loop as RDM_GEN.
                            xd.LoadXml(result);
                            XmlNode docnode = xd.SelectSingleNode("ResponseData");

                            // A response with an Exception element is an error report, not an
                            // item. Its Level, Code, Description and Action children must all be
                            // present, or the node access throws.
                            if (docnode.SelectSingleNode("Exception") != null)
                            {
                                XmlNode exceptionNode = docnode.SelectSingleNode("Exception").SelectSingleNode("ExceptionData");
                                string strLevel = exceptionNode.SelectSingleNode("Level").InnerText;
                                string strCode = exceptionNode.SelectSingleNode("Code").InnerText;
                                string strDesc = exceptionNode.SelectSingleNode("Description").InnerText;
                                string strAction = exceptionNode.SelectSingleNode("Action").InnerText;

                                // A timeout at warning level is not treated as an error. The batch
                                // is started again with a fresh start request and feeding
                                // continues; the start result is only logged.
                                if (strLevel.IndexOf("[Warning]") > -1 && strCode.IndexOf("[Timeout]") > -1)
                                {
                                    string startResult = m_hSciDll.StartOperation(sciUserID, StartType.StartBatch, GetStartOpXML());
                                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Operation complete.  StartOperation() res=" + startResult);
                                }
                                else
                                {
                                    //parse exception
                                    int errNum = ErrorCodes.RDM_GEN;

                                    // Each code is matched exactly, brackets included, and the
                                    // codes are distinct, so at most one check assigns errNum. For
                                    // example "[MicrFault]" gives RDM_MICR_FAULT, and an
                                    // unrecognised code stays RDM_GEN. "[Timeout]" only reaches
                                    // here with a level other than warning, and then gives
                                    // RDM_TIMEOUT.
                                    if (strCode == "[Unable]")
                                    {
                                        errNum = ErrorCodes.RDM_UNABLE;

                                        //double feed is the only "unable" for which we will try to retry w/o DF
                                        if (strDesc.IndexOf("DoubleFeedDetection is unavailable") > -1)
                                        {
                                            // Clearing dfBool makes every later GetStartOpXML send
                                            // double-feed detection disabled with sensitivity 100,
                                            // until InitializeParameters runs again. This loop
                                            // still ends, so the change takes effect from the next
                                            // StartScan.
                                            dfBool = false;
                                        }

                                    }
                                    if (strCode == "[Exception]")
                                    {
                                        errNum = ErrorCodes.RDM_EXCEPTION;
                                    }
                                    if (strCode == "[ScannerFault]")
                                    {
                                        errNum = ErrorCodes.RDM_SCANNER_FAULT;
                                    }
                                    if (strCode == "[TrackFault]")
                                    {
                                        errNum = ErrorCodes.RDM_TRACK_FAULT;
                                    }
                                    if (strCode == "[MicrFault]")
                                    {
                                        errNum = ErrorCodes.RDM_MICR_FAULT;
                                    }
                                    if (strCode == "[ImageFault]")
                                    {
                                        errNum = ErrorCodes.RDM_IMAGE_FAULT;
                                    }
                                    if (strCode == "[DeviceFault]")
                                    {
                                        errNum = ErrorCodes.RDM_DEVICE_FAULT;
                                    }
                                    if (strCode == "[MsrFault]")
                                    {
                                        errNum = ErrorCodes.RDM_MSR_FAULT;
                                    }
                                    if (strCode == "[Timeout]")
                                    {
                                        errNum = ErrorCodes.RDM_TIMEOUT;
                                    }

                                    // The four fields are joined into one message such as "Level:
                                    // [Error] == Code: [TrackFault] == Description: ... == Action:
                                    // ...". That message becomes the error event text.
                                    string exceptString = "Level: " + strLevel + " == Code: " + strCode + " == Description: " + strDesc + " == Action: " + strAction;

                                    HandlePendingError(errNum, exceptString);

                                    // After any exception that is not a timeout warning, the
                                    // operation is cancelled and the loop ends. The cancel result
                                    // is not checked.
                                    result = m_hSciDll.CompleteOperation(sciUserID, CompleteType.Cancel, "");

                                    loop = false;
                                }
                            }
                            else
                            {
                                // In batch mode, any response without an Exception element is
                                // treated as a scanned item, whatever its notifications say.
                                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Scan item received.  Processing...");

                                // Both counters carry on across StartScan calls and are reset by
                                // each successful claim in Initialize.
                                itemNumber += 1;
                                // The counters advance before the event is filled. The first item
                                // after a claim therefore has itemNumber 1. With m_seqStart 1000
                                // and an increment of 5, its sequence number is 1005, then 1010,
                                // and so on.
                                docNumber += (long)(initMsg.m_nSequenceIncrement);

                                // MICR characters are mapped one by one: T to d, O to c, A to b
                                // and D to a dash. For example "T123T 456O" becomes "d123d 456c".
                                // The replacements produce only lowercase letters and dashes, so a
                                // later replacement never changes the result of an earlier one.
                                string strMicr = docnode.SelectSingleNode("Micr").SelectSingleNode("MicrLine").InnerText;
                                strMicr = strMicr.Replace('T', 'd');
                                strMicr = strMicr.Replace('O', 'c');
                                strMicr = strMicr.Replace('A', 'b');
                                strMicr = strMicr.Replace('D', '-');

                                // Fill an item ready event
                                ScanItemReadyEventArgs ir = new ScanItemReadyEventArgs();
                                ir.m_nItemNum = itemNumber;
                                ir.m_nSequenceNum = (initMsg.m_seqStart + docNumber);
                                ir.m_strMicrLine = strMicr;

                                //acquire the images from memory
                                byte[] frontImageData = System.Convert.FromBase64String(docnode.SelectSingleNode("ImageFront").SelectSingleNode("Base64Data").InnerText);
                                // Both image nodes must be present and hold valid base64 text; a
                                // bad string throws FormatException and ends feeding through the
                                // outer catch. The decoded bytes go into the bilevel buffers,
                                // matching the Bilevel colour in the start request, and the gray
                                // buffers are set to null.
                                byte[] rearImageData = System.Convert.FromBase64String(docnode.SelectSingleNode("ImageBack").SelectSingleNode("Base64Data").InnerText);

                                ir.m_pBWFrontImgBuf = frontImageData;
                                ir.m_pBWBackImgBuf = rearImageData;
                                ir.m_pGrayFrontImgBuf = null;
                                ir.m_pGrayBackImgBuf = null;

                                // The item event is raised before the hopper check, so the last
                                // item before an empty hopper is still delivered.
                                WscEvents.OnScanItemReady(this, ir);

                                //need to check for notification of empty hopper
                                if (docnode.SelectSingleNode("Notifications").InnerText.Trim().Length > 0)
                                {
                                    // A HopperEmpty notification starts a new batch operation with
                                    // a fresh start request. If that restart fails, it is reported
                                    // as RDM_TRACK_FAULT and break leaves the loop for the
                                    // epilogue.
                                    if (docnode.SelectSingleNode("Notifications").InnerText.IndexOf("[HopperEmpty]") > -1)
                                    {
                                        result = m_hSciDll.StartOperation(sciUserID, StartType.StartBatch, GetStartOpXML());
                                        if (result.ToUpper() != "SUCCESS")
                                        {
                                            HandlePendingError(ErrorCodes.RDM_TRACK_FAULT, "\"CompleteOperation\" Error:" + result);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (result.IndexOf("No Service") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_NO_SERVICE, "The RDM Scanner Service is not responding.");
                    }
                    else if (result.IndexOf("Invalid UserId") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The UserId provided must not be empty.");
                    }
                    else if (result.IndexOf("Not Claimed") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The RDM Scanner Service must be successfully claimed.");
                    }
                    else if (result.IndexOf("Failed") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "StartOperation failed.");
                    }
                    else
                    {
                        HandlePendingError(ErrorCodes.RDM_GEN, "Unknown error.");
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from XML parsing, missing nodes, base64 decoding or the interface are
                // all reported as RDM_GEN. The epilogue below sits outside the try, so it runs
                // after a normal exit, a break or an exception alike.
                HandlePendingError(ErrorCodes.RDM_GEN, "Feed Loop Exception: " + e.Message);
            }

            // isFeeding is cleared under feedLock before sdWhileFeeding is read, which pairs with
            // the lock in Shutdown. The deferred Shutdown runs on this feed thread, so its
            // ShutdownEvent is raised from here.
            lock (feedLock) isFeeding = false;
            if (sdWhileFeeding == true)
            {
                sdWhileFeeding = false;
                Shutdown();
            }
            // stopScanCalled is cleared so that a stop arriving after the loop ended does not
            // cancel the next feed.
            stopScanCalled = false;
            //need to kill the feed loop here
            feedLoopThread = null;
        }

        /// <summary>
        /// FeedLoop() is the method called in the FeedLoop thread that waits for Response events from the scanner.
        ///   This method acknowledges the scan, gets the item info from the associated events, 
        ///   notifies the consumer that an item is ready, and acquires and posts the images.
        /// </summary>
        private void ScanDecisionFeedLoop()
        {
            // Decision mode handles one item per operation. StartScanDecisionItem feeds an item,
            // and a [Hold] response delivers it and is answered with CompleteOperation Accept,
            // which carries the endorsement and franking settings. An [Accepted] response then
            // triggers the next StartOperation. Stop handling, service checks, error responses and
            // the epilogue work as in the batch loop.
            try
            {
                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Feed loop started...");

                bool loop = true;
                string result = "";

                // As in the batch loop, only an exact "Success" enters the loop.
                result = m_hSciDll.StartOperation(sciUserID, StartType.StartScanDecisionItem, GetStartOpXML());

                if (result == "Success")
                {
                    //the field isFeeding stays true this whole loop and wait for response events from the scanner
                    while (loop)
                    {
                        //check here for stop called, or hardware stop from a double feed.
                        if (stopScanCalled == true)
                        {
                            WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Feed Loop detected a stop call.");
                            //Double Feed may occur, need to call to stop when a DF occurs
                            result = m_hSciDll.CompleteOperation(sciUserID, CompleteType.Cancel, string.Empty);
                            if (result == "Success")
                            {
                                loop = false;
                                isFeeding = false;
                                stopScanCalled = false;

                                if (sdWhileFeeding == false)
                                {
                                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                                }
                                break;
                            }
                            else
                            {
                                if (result.IndexOf("No Service") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_NO_SERVICE, "The RDM Scanner Service is not responding.");
                                }
                                else if (result.IndexOf("Invalid UserId") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The UserId provided must not be empty.");
                                }
                                else if (result.IndexOf("Not Claimed") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The RDM Scanner Service must be successfully claimed.");
                                }
                                else if (result.IndexOf("Failed") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "CompleteOperation failed.");
                                }
                                else
                                {
                                    HandlePendingError(ErrorCodes.RDM_GEN, "Unknown error.");
                                }

                                WscEvents.StopScanEvent(this, false, "Stop Scan routine failed: " + result);
                                // Unlike the batch loop there is no continue here. After a failed
                                // cancel, this pass goes on to the service check and waits for the
                                // next response, with the stop request dropped.
                                stopScanCalled = false;
                            }
                        }

                        //check here for RDM service running
                        System.ServiceProcess.ServiceController[] services = Environment.OSVersion.Platform != PlatformID.Win32NT
                            ? new System.ServiceProcess.ServiceController[0] : System.ServiceProcess.ServiceController.GetServices();
                        bool rdmSvcStatus = true;
                        for (int i = 0; i < services.Length; ++i)
                        {
                            if (services[i].DisplayName.ToUpper() == "RDM SCANNER SERVICE")
                            {
                                if (services[i].Status == System.ServiceProcess.ServiceControllerStatus.Running)
                                {
                                    //everything is right with the RDM service
                                }
                                else
                                {
                                    rdmSvcStatus = false;
                                }
                                //once the RDM service is found, break out of loop
                                break;
                            }
                        }

                        if (!rdmSvcStatus)
                        {
                            HandlePendingError(ErrorCodes.RDM_NO_SERVICE, "RDM Feed Loop detected a problem with the RDM Scanner Service.");
                            loop = false;
                            isFeeding = false;
                            stopScanCalled = false;
                            break;
                        }

                        // wait for scanner response (blocking)
                        result = m_hSciDll.GetResponseXml(sciUserID, false);

                        // if no timeout occurred then process response data
                        if (result.Trim().Length > 0)
                        {
                            //Check for Warning/Timeout
                            XmlDocument xd = new XmlDocument();
                            // The order of the checks matters: an Exception element is tested
                            // first, then the Notifications text for [Hold], then for [Accepted].
                            // A response without an Exception element must have a Notifications
                            // element, and any other notification is treated as a fault.
                            xd.LoadXml(result);
                            XmlNode docnode = xd.SelectSingleNode("ResponseData");

                            if (docnode.SelectSingleNode("Exception") != null)
                            {
                                XmlNode exceptionNode = docnode.SelectSingleNode("Exception").SelectSingleNode("ExceptionData");
                                string strLevel = exceptionNode.SelectSingleNode("Level").InnerText;
                                string strCode = exceptionNode.SelectSingleNode("Code").InnerText;
                                string strDesc = exceptionNode.SelectSingleNode("Description").InnerText;
                                string strAction = exceptionNode.SelectSingleNode("Action").InnerText;

                                if (strLevel.IndexOf("[Warning]") > -1 && strCode.IndexOf("[Timeout]") > -1)
                                {
                                    // A timeout warning starts a new decision item. The result of
                                    // this StartOperation is not examined.
                                    m_hSciDll.StartOperation(sciUserID, StartType.StartScanDecisionItem, GetStartOpXML());
                                }
                                else
                                {
                                    //parse exception
                                    int errNum = ErrorCodes.RDM_GEN;

                                    if (strCode == "[Unable]")
                                    {
                                        errNum = ErrorCodes.RDM_UNABLE;

                                        //double feed is the only "unable" for which we will try to retry w/o DF
                                        if (strDesc.IndexOf("DoubleFeedDetection is unavailable") > -1)
                                        {
                                            dfBool = false;
                                        }

                                    }
                                    if (strCode == "[Exception]")
                                    {
                                        errNum = ErrorCodes.RDM_EXCEPTION;
                                    }
                                    if (strCode == "[ScannerFault]")
                                    {
                                        errNum = ErrorCodes.RDM_SCANNER_FAULT;
                                    }
                                    if (strCode == "[TrackFault]")
                                    {
                                        errNum = ErrorCodes.RDM_TRACK_FAULT;
                                    }
                                    if (strCode == "[MicrFault]")
                                    {
                                        errNum = ErrorCodes.RDM_MICR_FAULT;
                                    }
                                    if (strCode == "[ImageFault]")
                                    {
                                        errNum = ErrorCodes.RDM_IMAGE_FAULT;
                                    }
                                    if (strCode == "[DeviceFault]")
                                    {
                                        errNum = ErrorCodes.RDM_DEVICE_FAULT;
                                    }
                                    if (strCode == "[MsrFault]")
                                    {
                                        errNum = ErrorCodes.RDM_MSR_FAULT;
                                    }
                                    if (strCode == "[Timeout]")
                                    {
                                        errNum = ErrorCodes.RDM_TIMEOUT;
                                    }

                                    string exceptString = "Level: " + strLevel + " == Code: " + strCode + " == Description: " + strDesc + " == Action: " + strAction;

                                    HandlePendingError(errNum, exceptString);

                                    result = m_hSciDll.CompleteOperation(sciUserID, CompleteType.Cancel, "");

                                    loop = false;
                                }
                            }
                            else if (docnode.SelectSingleNode("Notifications").InnerText.IndexOf("[Hold]") > -1)
                            {

                                // A [Hold] notification means the scanner holds the item until
                                // CompleteOperation is called. The counters, MICR mapping and
                                // image decoding are the same as in the batch loop.
                                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Scan item received.  Processing...");

                                itemNumber += 1;
                                docNumber += (long)(initMsg.m_nSequenceIncrement);

                                string strMicr = docnode.SelectSingleNode("Micr").SelectSingleNode("MicrLine").InnerText;
                                strMicr = strMicr.Replace('T', 'd');
                                strMicr = strMicr.Replace('O', 'c');
                                strMicr = strMicr.Replace('A', 'b');
                                strMicr = strMicr.Replace('D', '-');

                                // Fill an item ready event
                                ScanItemReadyEventArgs ir = new ScanItemReadyEventArgs();
                                ir.m_nItemNum = itemNumber;
                                ir.m_nSequenceNum = (initMsg.m_seqStart + docNumber);
                                ir.m_strMicrLine = strMicr;

                                //acquire the images from memory
                                byte[] frontImageData = System.Convert.FromBase64String(docnode.SelectSingleNode("ImageFront").SelectSingleNode("Base64Data").InnerText);
                                byte[] rearImageData = System.Convert.FromBase64String(docnode.SelectSingleNode("ImageBack").SelectSingleNode("Base64Data").InnerText);

                                ir.m_pBWFrontImgBuf = frontImageData;
                                ir.m_pBWBackImgBuf = rearImageData;
                                ir.m_pGrayFrontImgBuf = null;
                                ir.m_pGrayBackImgBuf = null;

                                WscEvents.OnScanItemReady(this, ir);
                                
                                // release current scanner hold
                                CompleteType ctx = CompleteType.Accept;

                                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Item processed.  Calling CompleteOperation().");

                                // When m_nZeroFillLength is positive, the sequence number is
                                // formatted with the standard "D" specifier, which pads with
                                // leading zeros; for example length 8 and sequence 1005 give
                                // "00001005". Otherwise it is written unpadded. The resulting text
                                // replaces <C> in the endorsement.
                                if (initMsg.m_nZeroFillLength > 0)
                                {
                                    string fill = "D" + initMsg.m_nZeroFillLength.ToString();
                                    // The Accept result is not examined. The loop next waits for
                                    // the [Accepted] response.
                                    m_hSciDll.CompleteOperation(sciUserID, ctx, GetCompleteOpXML(ir.m_nSequenceNum.ToString(fill)));
                                }
                                else
                                {
                                    m_hSciDll.CompleteOperation(sciUserID, ctx, GetCompleteOpXML(ir.m_nSequenceNum.ToString()));
                                }
                            }
                            else if (docnode.SelectSingleNode("Notifications").InnerText.IndexOf("[Accepted]") > -1)
                            {
                                // [Accepted] confirms that the previous item was completed, so the
                                // next item is requested with a freshly built start request.
                                m_hSciDll.StartOperation(sciUserID, StartType.StartScanDecisionItem, GetStartOpXML());
                            }
                            else
                            {
                                // Any other notification cancels the operation and stops feeding
                                // with RDM_TRACK_FAULT.
                                HandlePendingError(ErrorCodes.RDM_TRACK_FAULT, "Error during scanning operation");
                                m_hSciDll.CompleteOperation(sciUserID, CompleteType.Cancel, string.Empty);
                                loop = false;
                            }
                        }
                    }
                }
                else
                {
                    if (result.IndexOf("No Service") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_NO_SERVICE, "The RDM Scanner Service is not responding.");
                    }
                    else if (result.IndexOf("Invalid UserId") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The UserId provided must not be empty.");
                    }
                    else if (result.IndexOf("Not Claimed") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The RDM Scanner Service must be successfully claimed.");
                    }
                    else if (result.IndexOf("Failed") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "StartOperation failed.");
                    }
                    else
                    {
                        HandlePendingError(ErrorCodes.RDM_GEN, "Unknown error.");
                    }
                }
            }
            catch (Exception e)
            {
                HandlePendingError(ErrorCodes.RDM_GEN, "Feed Loop Exception: " + e.Message);
            }

            // This is the same epilogue as in the batch loop: a locked clear of isFeeding, then
            // any deferred shutdown, then the flag and thread resets.
            lock (feedLock) isFeeding = false;
            if (sdWhileFeeding == true)
            {
                sdWhileFeeding = false;
                Shutdown();
            }
            stopScanCalled = false;
            //need to kill the feed loop here
            feedLoopThread = null;
        }

        private void FeedLoop()
        {
            //this method only works for Decision mode

            WscEvents.WriteLog(this, LogCategory.FeedSequence, "Feed loop started...");

            bool loop = true;

            try
            {
                string result = m_hSciDll.StartOperation(sciUserID, StartType.StartScanDecisionItem, GetStartOpXML());

                if (result == "Success")
                {
                    //the field isFeeding stays true this whole loop and wait for response events from the scanner
                    while (loop == true)
                    {
                        //check here for stop called, or hardware stop from a double feed.
                        if (stopScanCalled == true)
                        {
                            WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Feed Loop detected a stop call.");
                            //Double Feed may occur, need to call to stop when a DF occurs
                            result = m_hSciDll.CompleteOperation(sciUserID, CompleteType.Cancel, string.Empty);
                            if (result == "Success")
                            {
                                loop = false;
                                isFeeding = false;
                                stopScanCalled = false;

                                if (sdWhileFeeding == false)
                                {
                                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                                }
                                break;
                            }
                            else
                            {
                                if (result.IndexOf("No Service") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_NO_SERVICE, "The RDM Scanner Service is not responding.");
                                }
                                else if (result.IndexOf("Invalid UserId") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The UserId provided must not be empty.");
                                }
                                else if (result.IndexOf("Not Claimed") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The RDM Scanner Service must be successfully claimed.");
                                }
                                else if (result.IndexOf("Failed") > -1)
                                {
                                    HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "CompleteOperation failed.");
                                }
                                else
                                {
                                    HandlePendingError(ErrorCodes.RDM_GEN, "Unknown error.");
                                }

                                WscEvents.StopScanEvent(this, false, "Stop Scan routine failed: " + result);
                                stopScanCalled = false;
                            }
                        }

                        //check here for RDM service running
                        System.ServiceProcess.ServiceController[] services = Environment.OSVersion.Platform != PlatformID.Win32NT
                            ? new System.ServiceProcess.ServiceController[0] : System.ServiceProcess.ServiceController.GetServices();
                        bool rdmSvcStatus = true;
                        for (int i = 0; i < services.Length; ++i)
                        {
                            if (services[i].DisplayName.ToUpper() == "RDM SCANNER SERVICE")
                            {
                                if (services[i].Status == System.ServiceProcess.ServiceControllerStatus.Running)
                                {
                                    //everything is right with the RDM service
                                }
                                else
                                {
                                    rdmSvcStatus = false;
                                }
                                //once the RDM service is found, break out of loop
                                break;
                            }
                        }

                        if (!rdmSvcStatus)
                        {
                            HandlePendingError(ErrorCodes.RDM_NO_SERVICE, "RDM Feed Loop detected a problem with the RDM Scanner Service.");
                            loop = false;
                            isFeeding = false;
                            stopScanCalled = false;
                            break;
                        }

                        // wait for scanner response (blocking)
                        result = m_hSciDll.GetResponseXml(sciUserID, false);

                        // if no timeout occurred then process response data
                        if (result.Trim().Length > 0)
                        {
                            //Check for Warning/Timeout
                            XmlDocument xd = new XmlDocument();
                            xd.LoadXml(result);
                            XmlNode docnode = xd.SelectSingleNode("ResponseData");

                            if (docnode.SelectSingleNode("Exception") != null)
                            {
                                XmlNode exceptionNode = docnode.SelectSingleNode("Exception").SelectSingleNode("ExceptionData");
                                string strLevel = exceptionNode.SelectSingleNode("Level").InnerText;
                                string strCode = exceptionNode.SelectSingleNode("Code").InnerText;
                                string strDesc = exceptionNode.SelectSingleNode("Description").InnerText;
                                string strAction = exceptionNode.SelectSingleNode("Action").InnerText;

                                if (strLevel.IndexOf("[Warning]") > -1 && strCode.IndexOf("[Timeout]") > -1)
                                {
                                    string startResult = m_hSciDll.StartOperation(sciUserID, StartType.StartScanDecisionItem, GetStartOpXML());
                                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Operation complete.  StartOperation() res=" + startResult);
                                }
                                else
                                {
                                    //parse exception
                                    int errNum = ErrorCodes.RDM_GEN;

                                    if (strCode == "[Unable]")
                                    {
                                        errNum = ErrorCodes.RDM_UNABLE;

                                        //double feed is the only "unable" for which we will try to retry w/o DF
                                        if (strDesc.IndexOf("DoubleFeedDetection is unavailable") > -1)
                                        {
                                            dfBool = false;
                                        }

                                    }
                                    if (strCode == "[Exception]")
                                    {
                                        errNum = ErrorCodes.RDM_EXCEPTION;
                                    }
                                    if (strCode == "[ScannerFault]")
                                    {
                                        errNum = ErrorCodes.RDM_SCANNER_FAULT;
                                    }
                                    if (strCode == "[TrackFault]")
                                    {
                                        errNum = ErrorCodes.RDM_TRACK_FAULT;
                                    }
                                    if (strCode == "[MicrFault]")
                                    {
                                        errNum = ErrorCodes.RDM_MICR_FAULT;
                                    }
                                    if (strCode == "[ImageFault]")
                                    {
                                        errNum = ErrorCodes.RDM_IMAGE_FAULT;
                                    }
                                    if (strCode == "[DeviceFault]")
                                    {
                                        errNum = ErrorCodes.RDM_DEVICE_FAULT;
                                    }
                                    if (strCode == "[MsrFault]")
                                    {
                                        errNum = ErrorCodes.RDM_MSR_FAULT;
                                    }
                                    if (strCode == "[Timeout]")
                                    {
                                        errNum = ErrorCodes.RDM_TIMEOUT;
                                    }

                                    string exceptString = "Level: " + strLevel + " == Code: " + strCode + " == Description: " + strDesc + " == Action: " + strAction;

                                    HandlePendingError(errNum, exceptString);

                                    result = m_hSciDll.CompleteOperation(sciUserID, CompleteType.Cancel, "");

                                    loop = false;
                                }
                            }
                            else if (docnode.SelectSingleNode("Notifications").InnerText.IndexOf("[Hold]") > -1)
                            {
                                
                                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Scan item received.  Processing...");

                                itemNumber += 1;
                                docNumber += (long) (initMsg.m_nSequenceIncrement);

                                string strMicr = docnode.SelectSingleNode("Micr").SelectSingleNode("MicrLine").InnerText;
                                strMicr = strMicr.Replace('T', 'd');
                                strMicr = strMicr.Replace('O', 'c');
                                strMicr = strMicr.Replace('A', 'b');
                                strMicr = strMicr.Replace('D', '-');

                                // Fill an item ready event
                                ScanItemReadyEventArgs ir = new ScanItemReadyEventArgs();
                                ir.m_nItemNum = itemNumber;
                                ir.m_nSequenceNum = (initMsg.m_seqStart + docNumber);
                                ir.m_strMicrLine = strMicr;

                                //acquire the images from memory
                                byte[] frontImageData = System.Convert.FromBase64String(docnode.SelectSingleNode("ImageFront").SelectSingleNode("Base64Data").InnerText);
                                byte[] rearImageData = System.Convert.FromBase64String(docnode.SelectSingleNode("ImageBack").SelectSingleNode("Base64Data").InnerText);

                                ir.m_pBWFrontImgBuf = frontImageData;
                                ir.m_pBWBackImgBuf = rearImageData;

                                WscEvents.OnScanItemReady(this, ir);

                                // release current scanner hold
                                CompleteType ctx = CompleteType.Accept;

                                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Item processed.  Calling CompleteOperation().");

                                if (initMsg.m_nZeroFillLength > 0)
                                {
                                    string fill = "D" + initMsg.m_nZeroFillLength.ToString();
                                    m_hSciDll.CompleteOperation(sciUserID, ctx, GetCompleteOpXML(ir.m_nSequenceNum.ToString(fill)));
                                }
                                else
                                {
                                    m_hSciDll.CompleteOperation(sciUserID, ctx, GetCompleteOpXML(ir.m_nSequenceNum.ToString()));
                                }
                            }
                            else if (docnode.SelectSingleNode("Notifications").InnerText.IndexOf("[Accepted]") > -1)
                            {
                                string startResult = m_hSciDll.StartOperation(sciUserID, StartType.StartScanDecisionItem, GetStartOpXML());
                                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Operation complete.  StartOperation() res=" + startResult);
                            }
                            else
                            {
                                HandlePendingError(ErrorCodes.RDM_TRACK_FAULT, "Error during scanning operation");
                                m_hSciDll.CompleteOperation(sciUserID, CompleteType.Cancel, string.Empty);
                                loop = false;
                            }

                        }
                    }
                }
                else
                {
                    if (result.IndexOf("No Service") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_NO_SERVICE, "The RDM Scanner Service is not responding.");
                    }
                    else if (result.IndexOf("Invalid UserId") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The UserId provided must not be empty.");
                    }
                    else if (result.IndexOf("Not Claimed") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "The RDM Scanner Service must be successfully claimed.");
                    }
                    else if (result.IndexOf("Failed") > -1)
                    {
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, "StartOperation failed.");
                    }
                    else
                    {
                        HandlePendingError(ErrorCodes.RDM_GEN, "Unknown error.");
                    }
                }
            }
            catch (Exception e)
            {
                HandlePendingError(ErrorCodes.RDM_GEN , "Feed Loop Exception: " + e.Message);
            }

            lock (feedLock) isFeeding = false;
            if (sdWhileFeeding == true)
            {
                sdWhileFeeding = false;
                Shutdown();
            }
            stopScanCalled = false;
            //need to kill the feed loop here
            feedLoopThread = null;
        }

        /******************************************************************************
        * Method:  InitializeParameters
        *
        * Description:  Initializes parameters provided or gathers defaults where possible.
        ******************************************************************************/
        private bool InitializeParameters()
        {
            // Reads the scanner's capability document once per Initialize and derives the detail
            // strings, the double-feed settings and the endorsement and franking permissions from
            // it. Every failure raises an error event before returning false, so Initialize only
            // needs to release the claim and raise InitEvent.
            string result;
            string strErr;
            try
            {

                result = m_hSciDll.GetScannerXml(this.sciUserID);
                // The result is either XML or a status message. Only the three messages tested
                // here are handled as errors at this point; any other non-XML text fails later in
                // LoadXml and is reported as GEN_INITIALIZE by the catch.
                if (result.IndexOf ("No Service") > -1 || 
                    result.IndexOf("Invalid UserId") > -1 ||
                    result.IndexOf ("Not Claimed") > -1 )
                {

                    // Unlike the feed loops, this method reports "Not Claimed" as RDM_NOT_CLAIMED.
                    if (result.IndexOf ("No Service") > -1 )
                    {
                        strErr = "The RDM Scanner Service is not responding." ;
                        HandlePendingError(ErrorCodes.RDM_NO_SERVICE, strErr);
                    }
                    else if (result.IndexOf("Invalid UserId") > -1)
                    {
                        strErr = "The UserId provided must not be empty.";
                        HandlePendingError(ErrorCodes.RDM_INVALID_USER_ID, strErr);
                    }
                    else
                    {
                        strErr = "The RDM Scanner Service must be successfully claimed.";
                        HandlePendingError(ErrorCodes.RDM_NOT_CLAIMED, strErr);
                    }

                    return false;
                }
                else
                {

                    //parse the xml response
                    XmlDocument xd = new XmlDocument();
                    xd.LoadXml(result);

                    // The ScannerDetail root and each child read below must exist. A missing node
                    // makes the InnerText access throw, and the method returns false through the
                    // catch.
                    XmlNode scannerDetailNode = xd.SelectSingleNode("ScannerDetail");

                    XmlNode metaScannerTypeNode = scannerDetailNode.SelectSingleNode("MetaScannerType");
                    XmlNode metaSerialNumberNode = scannerDetailNode.SelectSingleNode("MetaSerialNumber");
                    XmlNode versionSvcNode = scannerDetailNode.SelectSingleNode("VersionSvc");

                    // The make is fixed. Model, serial number and service version come from the
                    // XML, and the model later decides which loop StartScan chooses.
                    makeString = "RDM";
                    modelString = metaScannerTypeNode.InnerText;
                    snString = metaSerialNumberNode.InnerText;
                    apiVerString = versionSvcNode.InnerText;


                    //use configuration params if enabled else set defaults
                    if (RdmSorterParams.DoubleFeedEnable)
                    {
                        // Configuration sets the starting double-feed values. When enabled, the
                        // configured sensitivity is used; when disabled, 100 is used, which is
                        // also what GetStartOpXML sends whenever detection is off.
                        dfBool = true;
                        dfSensitivity = RdmSorterParams.DoubleFeedSensitivity;
                    }
                    else
                    {
                        //zero means off, any value other than 0 implies DF is on.
                        dfBool = false;
                        dfSensitivity = 100;
                    }

                    //Double feed check
                    if (dfBool && scannerDetailNode.SelectSingleNode("CapDoubleFeedDetection").SelectSingleNode("Available").InnerText.ToUpper() == "FALSE")
                    {
                        // Capability can only narrow what configuration asks for. If the scanner
                        // reports double-feed detection as unavailable ("FALSE" in any letter
                        // case), detection is turned off even when configured on. Because of the
                        // && short-circuit, the capability node is read only when dfBool is true.
                        dfBool = false;
                    }

                    if (scannerDetailNode.SelectSingleNode("CapEndorser").SelectSingleNode("Available").InnerText.ToUpper() == "FALSE")
                    {
                        // A missing endorser or franker capability overwrites the caller's
                        // InitReqMessage. GetCompleteOpXML then sends that feature disabled, and
                        // StartScan's batch-mode test sees it as off.
                        initMsg.m_endorsementText = "";
                    }

                    if (scannerDetailNode.SelectSingleNode("CapFranker").SelectSingleNode("Available").InnerText.ToUpper() == "FALSE")
                    {
                        // Any capability text other than "FALSE" leaves the caller's franking
                        // choice unchanged.
                        initMsg.m_bEnableFranking = false;
                    }

                    return true;
                }

            }
            catch (Exception e)
            {
                // Exceptions from GetScannerXml, XML parsing or missing nodes are reported as
                // GEN_INITIALIZE. By that point the detail strings may already be partly updated.
                HandlePendingError(ErrorCodes.GEN_INITIALIZE, "InitializeParameters failed: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds the start request by joining strings. Only the double-feed section varies, taking
        /// dfBool and dfSensitivity as they are at the moment of the call; every other element is
        /// fixed.
        /// </summary>
        private string GetStartOpXML()
        {
            string useDF = "false";
            string updateDF = "false";
            string dfSensitivityString = "";
            // With detection on, Enabled and Update are both "true" and the configured sensitivity
            // is sent; for example 70 gives <Sensitivity>70</Sensitivity>. With detection off,
            // both are "false" and the sensitivity is fixed at 100.
            if (dfBool)
            {
                useDF = "true";
                updateDF = "true";
                dfSensitivityString = dfSensitivity.ToString();
            }
            else
            {
                useDF = "false";
                updateDF = "false";
                dfSensitivityString = "100";
            }

            string strRtn = "";
            strRtn += @"<?xml version=""1.0""?>";
            strRtn += @"<StartOperationDetail xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">";
            strRtn += @"<StartType>ScanDecisionItem</StartType>";
            strRtn += @"<StartTimeout>12000</StartTimeout>";
            strRtn += @"<ImageDataPath />";

            // MICR reading is on in the E13b font, without parsing. A read error beeps but does
            // not stop the scanner.
            strRtn += @"<Micr>";
            strRtn += @"<Enabled>true</Enabled>";
            strRtn += @"<BeepOnError>true</BeepOnError>";
            strRtn += @"<StopOnError>false</StopOnError>";
            strRtn += @"<Parse>false</Parse>";
            strRtn += @"<Font>E13b</Font>";
            strRtn += @"</Micr>";

            strRtn += @"<DoubleFeedDetection>";
            strRtn += @"<Enabled>" + useDF + "</Enabled>";
            // Double feed is the only section with StopOnError set to true, so a detected double
            // feed stops the scanner, while MICR and image errors do not.
            strRtn += @"<StopOnError>true</StopOnError>";
            strRtn += @"<Update>" + updateDF + "</Update>";
            strRtn += @"<Sensitivity>" + dfSensitivityString + "</Sensitivity>";
            strRtn += @"</DoubleFeedDetection>";

            strRtn += @"<Frank />";
            strRtn += @"<PhysicalEndorsement />";
            strRtn += @"<VirtualEndorsement>";
            strRtn += @"<Enabled>false</Enabled>";
            strRtn += @"<ReferenceEdge>Lead</ReferenceEdge>";
            strRtn += @"<XOffset>0</XOffset>";
            strRtn += @"<YOffset>0</YOffset>";
            strRtn += @"<XLength>0</XLength>";
            strRtn += @"<YLength>0</YLength>";
            strRtn += @"<Orientation>0</Orientation>";
            strRtn += @"<Type>TenPoint</Type>";
            strRtn += @"<Base64Data />";
            strRtn += @"</VirtualEndorsement>";

            strRtn += @"<Msr>";
            strRtn += @"<Decode>Standard</Decode>";
            strRtn += @"</Msr>";

            // Images are requested for both sides, bilevel, compressed, at resolution 200 and
            // without image quality checks. Endorsement and franking are not requested at start.
            strRtn += @"<Image>";
            strRtn += @"<Enabled>true</Enabled>";
            strRtn += @"<BeepOnError>true</BeepOnError>";
            strRtn += @"<StopOnError>false</StopOnError>";
            strRtn += @"<Endian>Little</Endian>";
            strRtn += @"<Surfaces>Both</Surfaces>";
            strRtn += @"<Color>Bilevel</Color>";
            strRtn += @"<Merchant />";
            strRtn += @"<Ownercode />";
            strRtn += @"<Compressed>true</Compressed>";
            strRtn += @"<Resolution>200</Resolution>";
            strRtn += @"<IqaEnabled>false</IqaEnabled>";
            strRtn += @"</Image>";

            strRtn += @"</StartOperationDetail>";

            return strRtn;

        }

        /// <summary>
        /// Builds the CompleteOperation request that is sent after each held item in decision mode.
        /// The sequence argument is the already formatted sequence number. Endorsement and franking
        /// are each enabled only by the InitReqMessage settings, which InitializeParameters may
        /// have cleared.
        /// </summary>
        private string GetCompleteOpXML(string sequence)
        {
            string image = "false";
            // Physical endorsement is enabled whenever the endorsement text is not blank after
            // trimming. The untrimmed text is what gets printed.
            if (initMsg.m_endorsementText.Trim().Length > 0)
            {
                image = "true";
            }
            string franking = "false";
            if (initMsg.m_bEnableFranking)
            {
                franking = "true";
            }
            string endorsementHolder = initMsg.m_endorsementText;
            //have to replace <C> with document number to put rdm into sequential mode.
            if (endorsementHolder.IndexOf("<C>") > -1)
            {
                // Every <C> in the text is replaced; for example "PAID <C>" with sequence
                // "00001005" becomes "PAID 00001005". Text without <C> is printed unchanged for
                // every item.
                endorsementHolder = endorsementHolder.Replace ("<C>" , sequence );
            }
            //endorsement X offset is measured from 5100, clamped to the range 0..5100
            string endorsementOffset = "";
            // Worked values: an offset of 300 gives XOffset 4800, -10 gives 5100 and 6000 gives 0.
            // The offset is applied from the trailing reference edge set below.
            if (initMsg.m_endorseOffset < 0)
            {
                endorsementOffset = "5100";
            }
            else if (initMsg.m_endorseOffset > 5100)
            {
                endorsementOffset = "0";
            }
            else
            {
                endorsementOffset = "" + (5100 - initMsg.m_endorseOffset).ToString();
            }



            string strRtn = "";
            strRtn += @"<?xml version=""1.0""?>";
            strRtn += @"<CompleteOperationDetail xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">";

            strRtn += @"<PhysicalEndorsement>";
            strRtn += @"<Enabled>" + image + "</Enabled>";
            strRtn += @"<ReferenceEdge>Trail</ReferenceEdge>";
            strRtn += @"<XOffset>" + endorsementOffset + "</XOffset>";
            strRtn += @"<Type>Standard</Type>";
            strRtn += @"<Data>" + endorsementHolder + "</Data>";
            strRtn += @"</PhysicalEndorsement>";

            strRtn += @"<Frank>";
            strRtn += @"<Enabled>" + franking + "</Enabled>";
            strRtn += @"<Update>false</Update>";
            // The franking region is fixed at offset 30 and length 10 and is not taken from the
            // message.
            strRtn += @"<RegionOffset>30</RegionOffset>";
            strRtn += @"<RegionLength>10</RegionLength>";
            strRtn += @"</Frank>";

            strRtn += @"<MetaData />";

            strRtn += @"</CompleteOperationDetail>";

            return strRtn;

        }

        /// <summary>
        /// Every error event in this class is raised here. The error is logged with its internal
        /// code and raised as an ErrorEvent with the converted WSErrorTypes value. errorString
        /// holds the message only while the event is being raised and is reset to empty afterwards.
        /// </summary>
        private void HandlePendingError(int nErr, string strErr)
        {
            WscEvents.WriteLog(this, LogCategory.Error, "Error received. nErr=" + nErr.ToString() + "; strErr=" + strErr);
            errorString = strErr;
            WscEvents.ErrorEvent(this, (int)ConvertErrorCode(nErr), strErr);
            errorString = "";
        }

        /// <summary>
        /// Maps the internal ErrorCodes constants one to one onto WSErrorTypes. Any code that is
        /// not listed falls to ET_RDM_GEN, and every branch assigns a value, so the result is never
        /// ET_NULL.
        /// </summary>
        private WSErrorTypes ConvertErrorCode(int nErr)
        {
            WSErrorTypes et = WSErrorTypes.ET_NULL;
            switch (nErr)
            {

                case ErrorCodes.GEN_INITIALIZE:
                    et = WSErrorTypes.ET_GEN_INITIALIZE;
                    break;
                case ErrorCodes.GEN_GET_SCAN_INFO:
                    et = WSErrorTypes.ET_GEN_GET_SCAN_INFO;
                    break;
                case ErrorCodes.GEN_START_FEED:
                    et = WSErrorTypes.ET_GEN_START_FEED;
                    break;
                case ErrorCodes.GEN_STOP_FEED:
                    et = WSErrorTypes.ET_GEN_STOP_FEED;
                    break;
                case ErrorCodes.GEN_SHUTDOWN:
                    et = WSErrorTypes.ET_GEN_SHUTDOWN;
                    break;
                case ErrorCodes.GEN_ENDORSE:
                    et = WSErrorTypes.ET_GEN_ENDORSE;
                    break;
                case ErrorCodes.GEN_FEEDING:
                    et = WSErrorTypes.ET_GEN_FEEDING;
                    break;
                case ErrorCodes.RDM_GEN:
                    et = WSErrorTypes.ET_RDM_GEN;
                    break;
                case ErrorCodes.RDM_NO_SERVICE:
                    et = WSErrorTypes.ET_RDM_NO_SERVICE;
                    break;
                case ErrorCodes.RDM_INVALID_USER_ID:
                    et = WSErrorTypes.ET_RDM_INVALID_USER_ID;
                    break;
                case ErrorCodes.RDM_ALREADY_CLAIMED:
                    et = WSErrorTypes.ET_RDM_ALREADY_CLAIMED;
                    break;
                case ErrorCodes.RDM_NOT_CONNECTED:
                    et = WSErrorTypes.ET_RDM_NOT_CONNECTED;
                    break;
                case ErrorCodes.RDM_CLAIM_FAILED:
                    et = WSErrorTypes.ET_RDM_CLAIM_FAILED;
                    break;
                case ErrorCodes.RDM_NOT_CLAIMED:
                    et = WSErrorTypes.ET_RDM_NOT_CLAIMED;
                    break;
                case ErrorCodes.RDM_START_FAILED:
                    et = WSErrorTypes.ET_RDM_START_FAILED;
                    break;
                case ErrorCodes.RDM_UNABLE:
                    et = WSErrorTypes.ET_RDM_UNABLE;
                    break;
                case ErrorCodes.RDM_EXCEPTION:
                    et = WSErrorTypes.ET_RDM_EXCEPTION;
                    break;
                case ErrorCodes.RDM_SCANNER_FAULT:
                    et = WSErrorTypes.ET_RDM_SCANNER_FAULT;
                    break;
                case ErrorCodes.RDM_TRACK_FAULT:
                    et = WSErrorTypes.ET_RDM_TRACK_FAULT;
                    break;
                case ErrorCodes.RDM_MICR_FAULT:
                    et = WSErrorTypes.ET_RDM_MICR_FAULT;
                    break;
                case ErrorCodes.RDM_IMAGE_FAULT:
                    et = WSErrorTypes.ET_RDM_IMAGE_FAULT;
                    break;
                case ErrorCodes.RDM_DEVICE_FAULT:
                    et = WSErrorTypes.ET_RDM_DEVICE_FAULT;
                    break;
                case ErrorCodes.RDM_MSR_FAULT:
                    et = WSErrorTypes.ET_RDM_MSR_FAULT;
                    break;
                case ErrorCodes.RDM_TIMEOUT:
                    et = WSErrorTypes.ET_RDM_TIMEOUT;
                    break;
                default:
                    et = WSErrorTypes.ET_RDM_GEN;
                    break;
            }

            return et;
        }

        private void InitializeComponent()
        {
            // 
            // RdmSorterPage
            // 

        }

        #endregion
    }
}
