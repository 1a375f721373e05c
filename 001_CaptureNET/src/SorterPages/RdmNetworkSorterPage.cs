/*
 * Drives a networked check scanner for a sorter page over HTTP POST. Initialize claims the device
 * and reads its details, StartScan runs one of two feed loops on a background thread, and StopScan
 * and Shutdown ask that thread to end; Shutdown also releases the device. Every device call goes
 * through SendHttpRequest, which posts a function name, a fixed user ID, a parameter and an XML
 * data string to one URL and turns any reply or failure into an HttpResponse. The feed loops poll
 * GetResponseXml, decode the MICR line and images from the reply XML, and raise one ScanItemReady
 * event per item. The caller's thread and the feed thread share the isFeeding, stopScanCalled and
 * sdWhileFeeding flags, and Initialize must run first because StartScan and both loops read
 * initMsg.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Net;
using System.IO;

namespace CaptureNET.SorterPages
{
    /// <summary>
    /// Sorter page whose public overrides each report their outcome through a matching WscEvents
    /// event, either at once or later from the feed thread. Failures are passed to
    /// HandlePendingError, so each one raises ErrorEvent as well as the outcome event.
    /// </summary>
    internal class RdmNetworkSorterPage : BaseSorterPage
    {
        #region Private Members

        /// <summary>
        /// Holds the current error message only while HandlePendingError raises ErrorEvent, and is
        /// empty the rest of the time.
        /// </summary>
        private string errorString;
        /// <summary>
        /// Request kept from Initialize. InitializeParameters may clear its endorsement text and
        /// franking flag, and those two values decide which feed loop StartScan runs.
        /// </summary>
        private InitReqMessage initMsg;

        private bool isInitializing;
        /// <summary>
        /// True from just before the feed thread starts until a stop completes or the loop ends.
        /// StopScan and Shutdown read it on the caller's thread to decide whether to act now or
        /// leave the work to the loop.
        /// </summary>
        private bool isFeeding;
        private bool isShuttingDown;
        /// <summary>
        /// Set by Shutdown while feeding. The loop then skips its StopScanEvent and calls Shutdown
        /// itself once isFeeding is false, so the scanner is released after the feed has stopped.
        /// </summary>
        private bool sdWhileFeeding;
        // Held while Shutdown tests isFeeding and sets sdWhileFeeding, and while a feed loop ends,
        // so a loop that ends at that moment still sees the deferred shutdown.
        private readonly object feedLock = new object();
        /// <summary>
        /// Endpoint for every request. Initialize sets it from the request's URL, or from the
        /// built-in default when that URL is null or empty.
        /// </summary>
        private string urlString;
        /// <summary>
        /// Sent as UserId in every request body. Initialize sets it to a fixed value before
        /// claiming the device.
        /// </summary>
        private string rdmUserID;
        /// <summary>
        /// Number of items delivered since the last successful claim, passed as the event's item
        /// number.
        /// </summary>
        private long itemNumber;
        /// <summary>
        /// Running total of sequence increments since the last successful claim, added to
        /// m_seqStart to give each item's sequence number.
        /// </summary>
        private long docNumber;
        /// <summary>
        /// Set by StopScan while feeding and read at the top of each loop pass, so a stop takes
        /// effect only after the current GetResponseXml poll returns.
        /// </summary>
        private bool stopScanCalled;
        /// <summary>
        /// Chooses the value of the double-feed detection Enabled flag that GetStartOpXML writes.
        /// It starts true, is cleared by a device capability check or by an [Unable] reply, and
        /// nothing in this class sets it back to true.
        /// </summary>
        private bool dfBool;

        /// <summary>
        /// Feed thread created by StartScan. The loop clears this field as its last step.
        /// </summary>
        private Thread feedLoopThread;

        #endregion



        #region Hidden Members

        /// <summary>
        /// Scanner details reported by GetScanInfo. The constructor sets them to N/A, and this
        /// class later fills in only make, model, serial number and API version, in
        /// InitializeParameters.
        /// </summary>
        public string makeString { get; set; }
        public string modelString { get; set; }
        public string snString { get; set; }
        public string apiVerString { get; set; }
        public string releaseString { get; set; }
        public string osVerString { get; set; }

        #endregion

        #region SCI Mode object parameters

        internal enum RequestMethod { GET = 0, POST };

        #endregion

        #region HTTP Response object

        /// <summary>
        /// Result of one SendHttpRequest call. On the success path the status is 200. A reply with
        /// an HTTP error status keeps its real code, and a failure with no reply at all uses 599.
        /// </summary>
        internal class HttpResponse
        {
            public int m_nStatusCode;   //  Stores HTTP response status code; 200(OK), 400(Bad Request), 404(Not Found) etc.
            public string m_strReasonPhrase;    //  Stores HTTP response reason phrase; OK, Bad Request, Not Found etc.
            public string m_strResponseBody;    //  Stores HTTP response message body; HTML or other contents returned from the remote device
        }

        #endregion

        /// <summary>
        /// Puts every flag and string into its idle state. With dfBool true, double-feed detection
        /// is requested until the device or a reply says it is unavailable.
        /// </summary>
        public RdmNetworkSorterPage()
        {
            InitializeComponent();
            this.Text = "RDM Network Sorter Page";

            errorString = "";
            isInitializing = false;
            isFeeding = false;
            isShuttingDown = false;
            sdWhileFeeding = false;
            urlString = "";
            rdmUserID = "";
            dfBool = true;
            stopScanCalled = false;
            makeString = "N/A";
            modelString = "N/A";
            snString = "N/A";
            apiVerString = "N/A";
            releaseString = "N/A";
            osVerString = "N/A";
           
        }

        /// <summary>
        /// Claims the device, then reads its details and capabilities. Exactly one InitEvent is
        /// raised on every path, and each failure path also raises ErrorEvent first. The claim must
        /// succeed before GetScannerXml is sent, and if reading the details fails, the device is
        /// released again.
        /// </summary>
        public override void Initialize(InitReqMessage msg)
        {
            try
            {
                initMsg = msg;

                // The request's URL names the scanner when it is given; the device's own address is the default.
                urlString = string.IsNullOrEmpty(msg.m_strURL) ? "https://192.168.253.1/SCI/7.0/sci.esp" : msg.m_strURL;
                // The same user ID goes with the claim and with every later request, including the
                // release.
                rdmUserID = "CaptureNET";

                // Success means status 200 and a body equal to SUCCESS. The match ignores case,
                // but surrounding whitespace is not trimmed, so a body of "Success" passes and one
                // with a trailing newline does not.
                HttpResponse response = SendHttpRequest("ClaimScanner", "0", "");
                if ((response.m_nStatusCode == 200) && (response.m_strResponseBody.ToUpper() == "SUCCESS"))
                {
                    //  We've successfully claimed the scanner.  Need to initialize the scanner before we can feed.
                    // Item and sequence numbers count from each successful claim.
                    itemNumber = 0;
                    docNumber = 0;
                    // When InitializeParameters returns false, the claim is undone below. An
                    // exception it throws skips that release and goes straight to the catch at the
                    // end of this method.
                    if (InitializeParameters() == true)
                    {
                        // success
                        isInitializing = false;
                        WscEvents.InitEvent(this, true, "RDMSCI Initialized.");
                    }
                    else
                    {
                        //  Initialize parameters failed.  Release the scanner.
                        WscEvents.WriteLog(this, LogCategory.InitSequence, "Initialize parameters failed.  Calling ReleaseScanner().");
                        // Releases the claim so that a failed initialization does not leave the
                        // device claimed. A failed release is only logged, and the reported result
                        // is the parameter error either way.
                        response = SendHttpRequest("ReleaseScanner", "", "");
                        if ((response.m_nStatusCode != 200) || (response.m_strResponseBody.ToUpper() != "SUCCESS"))
                        {
                            WscEvents.WriteLog(this, LogCategory.InitSequence, "ReleaseScanner() failed: response=" + response.m_strResponseBody);
                        }
                        isInitializing = false;
                        WscEvents.InitEvent(this, false, "Error at InitializeParameters().");
                    }
                }
                else
                {
                    //  Failed to claim scanner
                    HandlePendingError(-200, "Error at ClaimScanner().");
                    // On this path the counters and scanner details are not reset, so they keep
                    // the values from any earlier claim.
                    isInitializing = false;
                    WscEvents.InitEvent(this, false, "Error at ClaimScanner().");
                }
            }
            catch (Exception e)
            {
                // Also covers a null msg, since reading msg.m_strURL then throws and lands here.
                HandlePendingError(-200, "Exception at Initialize(): " + e.Message);
                isInitializing = false;
                WscEvents.InitEvent(this, false, "Exception at Initialize(): " + e.Message);
            }
        }

        /// <summary>
        /// Reports whatever the detail properties hold at call time: N/A before a successful
        /// Initialize, and the device's values after one. No request is sent to the device.
        /// </summary>
        public override void GetScanInfo()
        {
            try
            {
                //  Variable should be retrieved and set during Initialize() processing
                WscEvents.ScanInfoEvent(this,
                                           true,
                                           "Scanner Info retrieved successfully.",
                                           makeString,
                                           modelString,
                                           snString,
                                           apiVerString,
                                           releaseString,
                                           osVerString
                                           );
            }
            catch (Exception e)
            {
                // The failure event reports N/A for every field, whatever the properties currently
                // hold.
                HandlePendingError(-201, "Failed to retrieve scanner info: " + e.Message);
                WscEvents.ScanInfoEvent(this,
                                          false,
                                          "Failed to retrieve scanner info: " + e.Message,
                                          "N/A",
                                          "N/A",
                                          "N/A",
                                          "N/A",
                                          "N/A",
                                          "N/A"
                                          );
            }
        }

        /// <summary>
        /// Starts a feed thread and returns without waiting for it. Success here only means the
        /// thread started; a failed StartOperation shows up later as an ErrorEvent from the loop.
        /// </summary>
        public override void StartScan()
        {
            try
            {
                ThreadStart feedLoopStart;
                // With franking off and no endorsement text, no per-item CompleteOperation is
                // needed, so the batch loop runs. Otherwise the decision loop runs and sends
                // endorsement and franking settings for each item. A null initMsg or null
                // endorsement text throws here and is reported as a start failure.
                if ((initMsg.m_bEnableFranking == false) && (initMsg.m_endorsementText.Trim().Length == 0))
                {
                    feedLoopStart = new ThreadStart(ScanBatchFeedLoop);
                }
                else
                {
                    feedLoopStart = new ThreadStart(ScanDecisionFeedLoop);
                    //  startOp xml string construction occured in ScanDecisionFeedLoop
                }
                // The thread is not marked as a background thread, so it stays in the foreground
                // until its loop ends.
                feedLoopThread = new Thread(feedLoopStart);
                feedLoopThread.Name = "RdmFeedLoop";

                // Set before Start so that a StopScan or Shutdown arriving right after this call
                // already sees a feed in progress.
                isFeeding = true;
                feedLoopThread.Start();

                WscEvents.StartScanEvent(this, true, "Start Scan routine completed successfully.");
            }
            catch (Exception e)
            {
                HandlePendingError(-202, @"Start Scan routine failed: " + e.Message);
                // Undoes the flag set above in case Start threw after it was raised.
                isFeeding = false;
                WscEvents.StartScanEvent(this, false, "Start Scan routine failed: " + e.Message);
            }
        }

        /// <summary>
        /// While feeding, this only raises stopScanCalled, and the feed loop sends
        /// CompleteOperation and raises StopScanEvent itself. When idle, it reports a completed
        /// stop at once.
        /// </summary>
        public override void StopScan()
        {
            try
            {
                if (isFeeding == true)
                {
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while feeding. resetting 'stopScanCalled' and allowing FeedLoop to terminate.");
                    // No event is raised here, because the StopScanEvent comes from the feed
                    // thread once the device confirms the stop.
                    stopScanCalled = true;
                }
                else
                {
                    WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while NOT feeding. Returning StopScanComplete message.");
                    // Clears any leftover request so that a later feed does not stop on its first
                    // pass.
                    stopScanCalled = false;
                    WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                }
            }
            catch (Exception e)
            {
                HandlePendingError(-203, @"Exception at StopScan(): " + e.Message);
                WscEvents.StopScanEvent(this, false, "Exception at StopScan(): " + e.Message);
            }
        }

        /// <summary>
        /// Releases the device, or defers the release to the feed loop when a feed is running. The
        /// loop calls this method again after it has cleared isFeeding, and that second call takes
        /// the release branch on the feed thread.
        /// </summary>
        public override void Shutdown()
        {
            try
            {
                // The lock covers the whole if/else, including the release request. The loop's
                // final isFeeding update therefore waits until this decision is made, so either
                // this branch sees the feed and sets sdWhileFeeding, or the loop had already
                // finished.
                lock (feedLock)
                if (isFeeding == true)
                {
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, @"Detected shutdown call during feeding.  Stopping feed before returning to shutdown procedure.");
                    // The flag is set before StopScan, so it is already in place when the loop
                    // handles the stop and skips its own StopScanEvent.
                    sdWhileFeeding = true;
                    StopScan();
                }
                else
                {
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Received shutdown call.  Calling ReleaseScanner().");
                    // Release result decides the ShutdownEvent outcome: status 200 with a SUCCESS
                    // body counts as success, anything else as failure.
                    HttpResponse response = SendHttpRequest("ReleaseScanner", "", "");
                    WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "ReleaseScanner() returned.  result=" + response.m_strResponseBody);
                    if ((response.m_nStatusCode == 200) && (response.m_strResponseBody.ToUpper() == "SUCCESS"))
                    {
                        WscEvents.ShutdownEvent(this, true, "Shutdown routine complete.");
                    }
                    else
                    {
                        HandlePendingError(-204, @"Exception at ReleaseScanner(): disconnect request failed.");
                        WscEvents.ShutdownEvent(this, false, "Exception at ReleaseScanner(): disconnect request failed.");
                    }
                }
            }
            catch (Exception e)
            {
                HandlePendingError(-204, @"Failed to shutdown scanner: " + e.Message);
                // Resets the deferral flags so a later Shutdown starts from a clean state.
                sdWhileFeeding = false;
                isShuttingDown = false;
                WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: " + e.Message);
            }
        }

        #region Private Methods

        /// <summary>
        /// Runs on the feed thread. It polls GetResponseXml for each item and delivers it,
        /// restarting the operation when the device reports a timeout warning or an empty hopper.
        /// It ends on a stop request, a device exception, an error status, or an exception thrown
        /// here.
        /// </summary>
        private void ScanBatchFeedLoop()
        {
            // Every exit path leads to the cleanup after the catch, which clears isFeeding and
            // runs any deferred shutdown.
            try
            {
                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Feed loop started...");

                bool running = true;

                // One StartOperation arms the device for a run of items. It is sent again after a
                // timeout warning and after an item whose reply reports an empty hopper.
                HttpResponse response = SendHttpRequest("StartOperation", "3", GetStartOpXML());
                if ((response.m_nStatusCode == 200) && (response.m_strResponseBody.ToUpper() == "SUCCESS"))
                {
                    // Each pass first handles a pending stop and then sends one GetResponseXml
                    // poll. A 200 reply with a blank body matches neither branch below, so the
                    // loop polls again straight away.
                    while (running == true)
                    {
                        //  Check for the stopScanCalled flag
                        if (stopScanCalled == true)
                        {
                            WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Feed Loop detected a stop call.");
                            // CompleteOperation with parameter 4 is the request this loop uses to
                            // end the run when a stop is pending.
                            response = SendHttpRequest("CompleteOperation", "4", "");
                            if ((response.m_nStatusCode == 200) && (response.m_strResponseBody.ToUpper() == "SUCCESS"))
                            {
                                running = false;
                                isFeeding = false;
                                stopScanCalled = false;
                                // During a deferred shutdown the stop is not reported; the cleanup
                                // calls Shutdown instead.
                                if (sdWhileFeeding == true)
                                {
                                    break;
                                }
                                WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                                break;
                            }
                            else
                            {
                                // On a failed stop the request is cleared and the loop goes on
                                // feeding, so the caller has to call StopScan again.
                                HandlePendingError(6011, "\"CompleteOperation\" Error:" + "\r\n" +
                                    "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                    "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                    "ResponseBody=" + response.m_strResponseBody);
                                WscEvents.StopScanEvent(this, false, "\"CompleteOperation\" Error:" + "\r\n" +
                                    "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                    "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                    "ResponseBody=" + response.m_strResponseBody);
                                stopScanCalled = false;
                                continue;
                            }
                        }

                        // Polls the device for its next result, which is either an item, an
                        // exception block, or a blank body.
                        response = SendHttpRequest("GetResponseXml", "1", "");
                        if ((response.m_nStatusCode == 200) && (response.m_strResponseBody.Trim().Length > 0))
                        {

                            XmlDocument returnXml = new XmlDocument();
                            // Setting XmlResolver to null keeps LoadXml from fetching any external
                            // DTD or entity named in the reply. Reply text that is not well-formed
                            // makes LoadXml throw and ends the loop through the outer catch.
                            returnXml.XmlResolver = null;
                            returnXml.LoadXml(response.m_strResponseBody);


                            XmlNode responseNode = returnXml.SelectSingleNode("ResponseData");
                            // A reply with no ResponseData root makes responseNode null, and the
                            // call here then throws into the outer catch.
                            if (responseNode.SelectSingleNode("Exception") != null)
                            {
                                //  If the only exception is a warning timeout (after we successfully captured
                                //  a scan item) call StartOperation to restart the feed within this loop.
                                XmlNode exceptionNode = responseNode.SelectSingleNode("Exception").SelectSingleNode("ExceptionData");
                                string level = exceptionNode.SelectSingleNode("Level").InnerText;
                                string code = exceptionNode.SelectSingleNode("Code").InnerText;
                                string description = exceptionNode.SelectSingleNode("Description").InnerText;
                                string action = exceptionNode.SelectSingleNode("Action").InnerText;
                                // Both checks use substring search, so only a Warning-level
                                // timeout restarts the feed. A [Timeout] at any other level falls
                                // to the error mapping below and gets 6016.
                                if ((level.IndexOf("[Warning]") > -1) && (code.IndexOf("[Timeout]") > -1))
                                {
                                    //  Call StartOperation again.  We are working with a new item.
                                    response = SendHttpRequest("StartOperation", "3", GetStartOpXML());
                                    // The restart's status is only logged. A failed restart is not
                                    // treated as an error here, and the next poll decides what
                                    // happens.
                                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Operation complete.  StartOperation() response code=" + response.m_nStatusCode.ToString());
                                }
                                else
                                {
                                    // Exact match on the code picks the number. The codes are
                                    // distinct, so at most one if matches; for example [MicrFault]
                                    // gives 6012, and any code not listed keeps 6000.
                                    int nError = 6000;
                                    if (code == "[Unable]")
                                    {
                                        nError = 6008;
                                        // Once detection is reported unavailable, later
                                        // StartOperation bodies ask for it to be disabled. The
                                        // loop still ends here with an error.
                                        if (description.IndexOf("DoubleFeedDetection is unavailable") > -1)
                                        {
                                            dfBool = false;
                                        }
                                    }
                                    if (code == "[Exception]")
                                    {
                                        nError = 6009;
                                    }
                                    if (code == "[ScannerFault]")
                                    {
                                        nError = 6010;
                                    }
                                    if (code == "[TrackFault]")
                                    {
                                        nError = 6011;
                                    }
                                    if (code == "[MicrFault]")
                                    {
                                        nError = 6012;
                                    }
                                    if (code == "[ImageFault]")
                                    {
                                        nError = 6013;
                                    }
                                    if (code == "[DeviceFault]")
                                    {
                                        nError = 6014;
                                    }
                                    if (code == "[MsrFault]")
                                    {
                                        nError = 6015;
                                    }
                                    if (code == "[Timeout]")
                                    {
                                        nError = 6016;
                                    }
                                    // Joins the four exception fields into one message, after
                                    // which the loop ends with that error.
                                    string error = "Level: " + level + " == Code: " + code + " == Description: " + description + " == Action: " + action;
                                    HandlePendingError(nError, error);
                                    running = false;
                                }
                            }
                            else
                            {
                                WscEvents.WriteLog(this, LogCategory.FeedSequence, @"Scan item received.  Processing...");
                                //  Scan succeeded
                                itemNumber++;
                                // The counters move before the images are decoded, so an item that
                                // fails to decode still uses up its item and sequence numbers.
                                docNumber += initMsg.m_nSequenceIncrement;

                                // Maps MICR symbol letters into the characters written to the
                                // event. Replace(char, char) is case-sensitive, and T becomes
                                // lowercase d before D becomes a dash, so the earlier output is
                                // not touched by the later step; for example "T123T456O" becomes
                                // "d123d456c".
                                string micr = returnXml.SelectSingleNode("ResponseData").SelectSingleNode("Micr").SelectSingleNode("MicrLine").InnerText;
                                micr = micr.Replace('T', 'd');
                                micr = micr.Replace('O', 'c');
                                micr = micr.Replace('A', 'b');
                                micr = micr.Replace('D', '-');
                                ScanItemReadyEventArgs eventArgs = new ScanItemReadyEventArgs();
                                eventArgs.m_nItemNum = itemNumber;
                                // Worked example: with m_seqStart 1000 and m_nSequenceIncrement 1,
                                // the first item has docNumber 1 and gets sequence 1001. docNumber
                                // is reset only by a successful claim, so later scan runs of the
                                // same session continue from where the last one stopped.
                                eventArgs.m_nSequenceNum = initMsg.m_seqStart + docNumber;
                                eventArgs.m_strMicrLine = micr;
                                // Front and back images arrive as Base64 text. Bad Base64 throws
                                // FormatException, and a missing element throws
                                // NullReferenceException; both end the loop through the outer
                                // catch.
                                eventArgs.m_pBWFrontImgBuf = System.Convert.FromBase64String(returnXml.SelectSingleNode("ResponseData").SelectSingleNode("ImageFront").SelectSingleNode("Base64Data").InnerText);
                                eventArgs.m_pBWBackImgBuf = System.Convert.FromBase64String(returnXml.SelectSingleNode("ResponseData").SelectSingleNode("ImageBack").SelectSingleNode("Base64Data").InnerText);
                                // Only the bilevel buffers are filled, because the start request
                                // asks for bilevel images only.
                                eventArgs.m_pGrayFrontImgBuf = null;
                                eventArgs.m_pGrayBackImgBuf = null;


                                // Raised on the feed thread, so handlers run before the next poll
                                // is sent.
                                WscEvents.OnScanItemReady(this, eventArgs);

                                // A reply with no Notifications element throws here. An
                                // [HopperEmpty] notice re-arms the device so that documents loaded
                                // later keep feeding within the same run.
                                if ((returnXml.SelectSingleNode("ResponseData").SelectSingleNode("Notifications").InnerText.Trim().Length > 0) && (returnXml.SelectSingleNode("ResponseData").SelectSingleNode("Notifications").InnerText.IndexOf("[HopperEmpty]") > -1))
                                {
                                    response = SendHttpRequest("StartOperation", "3", GetStartOpXML());
                                    if ((response.m_nStatusCode != 200) || (response.m_strResponseBody.ToUpper() != "SUCCESS"))
                                    {
                                        HandlePendingError(6011, "\"CompleteOperation\" Error:" + "\r\n" +
                                            "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                            "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                            "ResponseBody=" + response.m_strResponseBody);
                                        // A failed re-arm leaves the loop at once, and the cleanup
                                        // then clears the feed state.
                                        break;
                                    }
                                }
                            }
                        }
                        else if (response.m_nStatusCode != 200)
                        {
                            // A device that is offline or answers with an error status ends the
                            // feed with an error instead of being polled again at once.
                            HandlePendingError(6011, "\"GetResponseXml\" Error:" + "\r\n" +
                                "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                "ResponseBody=" + response.m_strResponseBody);
                            running = false;
                        }
                    }
                }
                else
                {
                    // When the first StartOperation fails the loop never runs, and the only report
                    // is this error event.
                    HandlePendingError(6011, "\"StartOperation\" Error:" + "\r\n" +
                                            "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                            "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                            "ResponseBody=" + response.m_strResponseBody);
                }
            }
            catch (Exception e)
            {
                // Catches parse errors, missing XML elements and bad image data from any pass, and
                // reports them all as 6000.
                HandlePendingError(6000, @"Feed Loop Exception: " + e.Message);
            }


            lock (feedLock) isFeeding = false;
            // This is the second half of the Shutdown handshake: once isFeeding is false under the
            // lock, the deferred release runs here on the feed thread.
            if (sdWhileFeeding == true)
            {
                sdWhileFeeding = false;
                Shutdown();
            }
            // Clears a stop request that arrived while the loop was ending another way, so it
            // cannot affect the next StartScan.
            stopScanCalled = false;
            feedLoopThread = null;
        }

        /// <summary>
        /// Runs on the feed thread when endorsing or franking is on. Each item goes through a
        /// [Hold] reply, after which this loop sends CompleteOperation with the endorsement and
        /// sequence. An [Accepted] reply then leads to the next StartOperation. Stop, error and
        /// shutdown handling match ScanBatchFeedLoop.
        /// </summary>
        private void ScanDecisionFeedLoop()
        {
            try
            {
                WscEvents.WriteLog(this, LogCategory.FeedSequence, "Feed loop started...");

                bool running = true;

                // Uses StartOperation parameter 2, where the batch loop uses 3; the XML body sent
                // is the same in both.
                HttpResponse response = SendHttpRequest("StartOperation", "2", GetStartOpXML());
                if ((response.m_nStatusCode == 200) && (response.m_strResponseBody.ToUpper() == "SUCCESS"))
                {
                    while (running == true)
                    {
                        //  Check for the stopScanCalled flag
                        if (stopScanCalled == true)
                        {
                            WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Feed Loop detected a stop call.");
                            // Same stop request as the batch loop, sent before the next poll.
                            response = SendHttpRequest("CompleteOperation", "4", "");
                            if ((response.m_nStatusCode == 200) && (response.m_strResponseBody.ToUpper() == "SUCCESS"))
                            {
                                running = false;
                                isFeeding = false;
                                stopScanCalled = false;
                                // During a deferred shutdown the stop is not reported, because the
                                // cleanup calls Shutdown.
                                if (sdWhileFeeding == true)
                                {
                                    break;
                                }
                                WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
                                break;
                            }
                            else
                            {
                                HandlePendingError(6011, "\"CompleteOperation\" Error:" + "\r\n" +
                                    "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                    "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                    "ResponseBody=" + response.m_strResponseBody);
                                WscEvents.StopScanEvent(this, false, "\"CompleteOperation\" Error:" + "\r\n" +
                                    "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                    "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                    "ResponseBody=" + response.m_strResponseBody);
                                // After a failed stop there is no continue, so this pass still
                                // goes on to send the poll below, and feeding carries on.
                                stopScanCalled = false;
                            }
                        }

                        // Polls for the next reply: an item held for a decision, an acceptance
                        // after CompleteOperation, or an exception block.
                        response = SendHttpRequest("GetResponseXml", "1", "");
                        // A 200 reply with a blank body matches neither branch and is polled again
                        // at once.
                        if ((response.m_nStatusCode == 200) && (response.m_strResponseBody.Trim().Length > 0))
                        {

                            XmlDocument returnXml = new XmlDocument();
                            returnXml.XmlResolver = null;
                            returnXml.LoadXml(response.m_strResponseBody);


                            XmlNode responseNode = returnXml.SelectSingleNode("ResponseData");
                            if (responseNode.SelectSingleNode("Exception") != null)
                            {
                                XmlNode exceptionNode = responseNode.SelectSingleNode("Exception").SelectSingleNode("ExceptionData");
                                string level = exceptionNode.SelectSingleNode("Level").InnerText;
                                string code = exceptionNode.SelectSingleNode("Code").InnerText;
                                string description = exceptionNode.SelectSingleNode("Description").InnerText;
                                string action = exceptionNode.SelectSingleNode("Action").InnerText;
                                // Only a Warning-level timeout re-arms the device. Any other
                                // exception ends the loop with a mapped code, in the same way as
                                // the batch loop.
                                if ((level.IndexOf("[Warning]") > -1) && (code.IndexOf("[Timeout]") > -1))
                                {
                                    //  Call StartOperation again.  We are working with a new item.
                                    response = SendHttpRequest("StartOperation", "2", GetStartOpXML());
                                    WscEvents.WriteLog(this, LogCategory.FeedSequence, "Operation complete.  StartOperation() response code=" + response.m_nStatusCode.ToString());
                                }
                                else
                                {
                                    // Same exact-match mapping as the batch loop; a code that is
                                    // not listed stays 6000.
                                    int nError = 6000;
                                    if (code == "[Unable]")
                                    {
                                        nError = 6008;
                                        if (description.IndexOf("DoubleFeedDetection is unavailable") > -1)
                                        {
                                            dfBool = false;
                                        }
                                    }
                                    if (code == "[Exception]")
                                    {
                                        nError = 6009;
                                    }
                                    if (code == "[ScannerFault]")
                                    {
                                        nError = 6010;
                                    }
                                    if (code == "[TrackFault]")
                                    {
                                        nError = 6011;
                                    }
                                    if (code == "[MicrFault]")
                                    {
                                        nError = 6012;
                                    }
                                    if (code == "[ImageFault]")
                                    {
                                        nError = 6013;
                                    }
                                    if (code == "[DeviceFault]")
                                    {
                                        nError = 6014;
                                    }
                                    if (code == "[MsrFault]")
                                    {
                                        nError = 6015;
                                    }
                                    if (code == "[Timeout]")
                                    {
                                        nError = 6016;
                                    }
                                    string error = "Level: " + level + " == Code: " + code + " == Description: " + description + " == Action: " + action;
                                    HandlePendingError(nError, error);
                                    running = false;
                                }
                            }
                            else
                            {
                                //  This is what we expect.  We should either be receiving a [Hold] or [Accepted] notification
                                if (responseNode.SelectSingleNode("Notifications").InnerText.IndexOf("[Hold]") > -1)
                                {
                                    // The item is handed to listeners before CompleteOperation is
                                    // sent, so the sequence number printed on it is the one the
                                    // event carried.
                                    WscEvents.WriteLog(this, LogCategory.FeedSequence, @"Scan item received.  Processing...");
                                    //  Scan succeeded, now return CompleteOperation
                                    itemNumber++;
                                    docNumber += initMsg.m_nSequenceIncrement;

                                    string micr = returnXml.SelectSingleNode("ResponseData").SelectSingleNode("Micr").SelectSingleNode("MicrLine").InnerText;
                                    micr = micr.Replace('T', 'd');
                                    micr = micr.Replace('O', 'c');
                                    micr = micr.Replace('A', 'b');
                                    micr = micr.Replace('D', '-');
                                    ScanItemReadyEventArgs eventArgs = new ScanItemReadyEventArgs();
                                    eventArgs.m_nItemNum = itemNumber;
                                    // Using the batch loop's example, m_seqStart 1000 with
                                    // increment 1 gives 1001 for the first item of a claim.
                                    eventArgs.m_nSequenceNum = initMsg.m_seqStart + docNumber;
                                    eventArgs.m_strMicrLine = micr;
                                    eventArgs.m_pBWFrontImgBuf = System.Convert.FromBase64String(returnXml.SelectSingleNode("ResponseData").SelectSingleNode("ImageFront").SelectSingleNode("Base64Data").InnerText);
                                    eventArgs.m_pBWBackImgBuf = System.Convert.FromBase64String(returnXml.SelectSingleNode("ResponseData").SelectSingleNode("ImageBack").SelectSingleNode("Base64Data").InnerText);
                                    eventArgs.m_pGrayFrontImgBuf = null;
                                    eventArgs.m_pGrayBackImgBuf = null;

                                    WscEvents.OnScanItemReady(this, eventArgs);

                                    WscEvents.WriteLog(this, LogCategory.FeedSequence, @"Item processed.  Calling CompleteOperation().");
                                    // A positive zero-fill length pads the sequence; for example,
                                    // length 6 gives format D6, so 1001 becomes "001001". Zero or
                                    // a negative length sends the plain number.
                                    if (initMsg.m_nZeroFillLength > 0)
                                    {
                                        string format = "D" + initMsg.m_nZeroFillLength.ToString();
                                        // CompleteOperation with parameter 1 releases the held
                                        // item with the endorsement and franking settings from
                                        // GetCompleteOpXML.
                                        response = SendHttpRequest("CompleteOperation", "1", GetCompleteOpXML(eventArgs.m_nSequenceNum.ToString(format)));
                                    }
                                    else
                                    {
                                        response = SendHttpRequest("CompleteOperation", "1", GetCompleteOpXML(eventArgs.m_nSequenceNum.ToString()));
                                    }

                                    // A failed completion is only logged, and the loop keeps
                                    // polling for the next reply.
                                    if ((response.m_nStatusCode != 200) || (response.m_strResponseBody.ToUpper() != "SUCCESS"))
                                    {
                                        WscEvents.WriteLog(this, LogCategory.FeedSequence, "\"CompleteOperation\" Error:" + "\r\n" +
                                                                          "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                                                          "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                                                          "ResponseBody=" + response.m_strResponseBody);
                                    }

                                }
                                else if (responseNode.SelectSingleNode("Notifications").InnerText.IndexOf("[Accepted]") > -1)
                                {
                                    //  CompleteOperation finished, so call StartOperation again.
                                    response = SendHttpRequest("StartOperation", "2", GetStartOpXML());
                                    // A failed re-arm after an accepted item ends the loop. It is
                                    // logged but not passed to HandlePendingError, so no
                                    // ErrorEvent is raised.
                                    if ((response.m_nStatusCode != 200) || (response.m_strResponseBody.ToUpper() != "SUCCESS"))
                                    {
                                        WscEvents.WriteLog(this, LogCategory.FeedSequence, "\"StartOperation\" Error:" + "\r\n" +
                                                                          "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                                                          "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                                                          "ResponseBody=" + response.m_strResponseBody);
                                        running = false;
                                    }
                                }
                                else
                                {
                                    //  Unexpected condition, stop scan and return error
                                    HandlePendingError(6011, "Error during scanning operation");
                                    // Sends the same stop request as a user stop, so the device
                                    // ends its operation before the loop exits with the error.
                                    response = SendHttpRequest("CompleteOperation", "4", "");
                                    if ((response.m_nStatusCode != 200) || (response.m_strResponseBody.ToUpper() != "SUCCESS"))
                                    {
                                        WscEvents.WriteLog(this, LogCategory.FeedSequence, "\"CompleteOperation\" Error:" + "\r\n" +
                                                                          "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                                                          "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                                                          "ResponseBody=" + response.m_strResponseBody);
                                    }
                                    // Ends the loop after an unexpected notification, whether or
                                    // not the stop request succeeded.
                                    running = false;
                                }
                            }
                        }
                        else if (response.m_nStatusCode != 200)
                        {
                            // A device that is offline or answers with an error status ends the
                            // feed with an error instead of being polled again at once.
                            HandlePendingError(6011, "\"GetResponseXml\" Error:" + "\r\n" +
                                "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                "ResponseBody=" + response.m_strResponseBody);
                            running = false;
                        }
                    }
                }
                else
                {
                    HandlePendingError(6011, "\"StartOperation\" Error:" + "\r\n" +
                                            "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                                            "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                                            "ResponseBody=" + response.m_strResponseBody);
                }
            }
            catch (Exception e)
            {
                HandlePendingError(6000, @"Feed Loop Exception: " + e.Message);
            }

            // Same cleanup handshake as the batch loop: clear the feed state under the lock, then
            // run any deferred shutdown.
            lock (feedLock) isFeeding = false;
            if (sdWhileFeeding == true)
            {
                sdWhileFeeding = false;
                Shutdown();
            }
            stopScanCalled = false;
            feedLoopThread = null;
        }

        /// <summary>
        /// Reads the device's details and capabilities into the properties and flags. It returns
        /// false only for a non-200 reply or a body that reports the device unavailable or not
        /// claimed. An XML parse error or a missing element throws to the caller instead.
        /// </summary>
        private bool InitializeParameters()
        {
            // Only valid after a successful claim, which is why Initialize calls it only after
            // ClaimScanner succeeds.
            HttpResponse response = SendHttpRequest("GetScannerXml", "0", "");
            if (response.m_nStatusCode != 200)
            {
                HandlePendingError(-200, @"""GetScannerXml"" Error:" + "\r\n" +
                    "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                    "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                    "ResponseBody=" + response.m_strResponseBody);
                return false;
            }

            // Uppercasing makes the three status phrases below match whatever their case, because
            // a 200 reply can still carry an error text instead of XML.
            string bodyString = response.m_strResponseBody.ToUpper();
            if (bodyString.IndexOf("NO SERVICE") > -1 || bodyString.IndexOf("INVALID USERID") > -1 || bodyString.IndexOf("NOT CLAIMED") > -1)
            {
                HandlePendingError(-200, @"""GetScannerXml"" Error:" + "\r\n" +
                    "StatusCode=" + response.m_nStatusCode.ToString() + "\r\n" +
                    "ReasonPhrase=" + response.m_strReasonPhrase + "\r\n" +
                    "ResponseBody=" + response.m_strResponseBody);
                return false;
            }

            // Setting XmlResolver to null keeps parsing from fetching anything external that the
            // reply names.
            XmlDocument returnXml = new XmlDocument();
            returnXml.XmlResolver = null;
            returnXml.LoadXml(response.m_strResponseBody);
            XmlNode returnNode = returnXml.FirstChild;

            // Every SelectSingleNode result here is used without a null check, so a reply missing
            // any of these elements throws into Initialize's catch.
            XmlNode scannerNode = returnXml.SelectSingleNode("ScannerDetail");
            XmlNode deviceNode = scannerNode.SelectSingleNode("MetaScannerType");
            XmlNode snNode = scannerNode.SelectSingleNode("MetaSerialNumber");
            XmlNode verNode = scannerNode.SelectSingleNode("VersionSvc");

            // The make is a fixed string; model, serial number and API version come from the
            // reply.
            makeString = @"RDM";
            modelString = deviceNode.InnerText;
            snString = snNode.InnerText;
            apiVerString = verNode.InnerText;

            //  CapDoubleFeedDetection, CapEndorser, CapFranker
            if (scannerNode.SelectSingleNode("CapDoubleFeedDetection").SelectSingleNode("Available").InnerText.ToUpper() == "FALSE")
            {
                // Only a literal FALSE, in any case, turns detection off; any other value keeps
                // the current setting.
                dfBool = false;
            }
            // Clearing the endorsement text here also stops GetCompleteOpXML from enabling
            // physical endorsement, and can make StartScan pick the batch loop.
            if (scannerNode.SelectSingleNode("CapEndorser").SelectSingleNode("Available").InnerText.ToUpper() == "FALSE")
            {
                initMsg.m_endorsementText = "";
            }
            // With both endorser and franker unavailable, StartScan's test passes and the batch
            // loop runs.
            if (scannerNode.SelectSingleNode("CapFranker").SelectSingleNode("Available").InnerText.ToUpper() == "FALSE")
            {
                initMsg.m_bEnableFranking = false;
            }

            return true;
        }

        /// <summary>
        /// Builds the StartOperation body shared by both loops. Only the double-feed Enabled value
        /// changes, following dfBool; all other settings are fixed text.
        /// </summary>
        private string GetStartOpXML()
        {
            string dfString;
            if (dfBool == true)
            {
                dfString = "true";
            }
            else
            {
                dfString = "false";
            }

            // The body is built as one literal string and is not checked against any schema here.
            // MICR and both image sides are requested, and the bilevel image setting matches what
            // the loops decode.
            return @"<?xml version=""1.0""?>" +
                @"<StartOperationDetail xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">" +
                @"<StartType>ScanDecisionItem</StartType>" +
                @"<StartTimeout>12000</StartTimeout>" +
                @"<ImageDataPath />" +
                @"<Micr>" +
                @"<Enabled>true</Enabled>" +
                @"<BeepOnError>true</BeepOnError>" +
                @"<StopOnError>false</StopOnError>" +
                @"<Parse>false</Parse>" +
                @"<Font>E13b</Font>" +
                @"</Micr>" +
                @"<DoubleFeedDetection>" +
                @"<Enabled>" + dfString + "</Enabled>" +
                @"<StopOnError>true</StopOnError>" +
                @"<Update>false</Update>" +
                @"<Sensitivity>100</Sensitivity>" +
                @"</DoubleFeedDetection>" +
                @"<Frank />" +
                @"<PhysicalEndorsement />" +
                @"<VirtualEndorsement>" +
                @"<Enabled>false</Enabled>" +
                @"<ReferenceEdge>Lead</ReferenceEdge>" +
                @"<XOffset>0</XOffset>" +
                @"<YOffset>0</YOffset>" +
                @"<XLength>0</XLength>" +
                @"<YLength>0</YLength>" +
                @"<Orientation>0</Orientation>" +
                @"<Type>TenPoint</Type>" +
                @"<Base64Data />" +
                @"</VirtualEndorsement>" +
                @"<Msr>" +
                @"<Decode>Standard</Decode>" +
                @"</Msr>" +
                @"<Image>" +
                @"<Enabled>true</Enabled>" +
                @"<BeepOnError>true</BeepOnError>" +
                @"<StopOnError>false</StopOnError>" +
                @"<Endian>Little</Endian>" +
                @"<Surfaces>Both</Surfaces>" +
                @"<Color>Bilevel</Color>" +
                @"<Merchant />" +
                @"<Ownercode />" +
                @"<Compressed>true</Compressed>" +
                @"<Resolution>200</Resolution>" +
                @"<IqaEnabled>false</IqaEnabled>" +
                @"</Image>" +
                @"</StartOperationDetail>";

        }

        /// <summary>
        /// Builds the CompleteOperation body for one held item. Endorsement is enabled when the
        /// text is not blank, franking follows the request flag, and "&lt;C&gt;" in the text
        /// becomes the sequence string.
        /// </summary>
        private string GetCompleteOpXML(string sequence)
        {
            string enabled = "false";
            // Throws when the endorsement text is null. StartScan's earlier Trim call on the same
            // field would already have failed in that case.
            if (initMsg.m_endorsementText.Trim().Length > 0)
            {
                enabled = "true";
            }
            string franking = "false";
            if (initMsg.m_bEnableFranking == true)
            {
                franking = "true";
            }
            string endorsementData = initMsg.m_endorsementText;
            // Every "<C>" is replaced. For example, "PAID <C>" with sequence "001001" gives "PAID
            // 001001". The text is placed into the XML as it is.
            if (endorsementData.IndexOf("<C>") > -1)
            {
                endorsementData = endorsementData.Replace("<C>", sequence);
            }
            string xOffset = "";
            // Measures the offset from the other end of a 5100 range and clamps it. An offset of
            // 100 gives 4900, any negative value gives 5100, and anything above 5100 gives 0.
            if (initMsg.m_endorseOffset < 0)
            {
                xOffset = "5100";
            }
            else if (initMsg.m_endorseOffset > 5100)
            {
                xOffset = "0";
            }
            else
            {
                xOffset = (5100 - initMsg.m_endorseOffset).ToString();
            }

            // The endorsement uses the trailing reference edge, and the franking region values are
            // fixed.
            return @"<?xml version=""1.0""?>" +
                @"<CompleteOperationDetail xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">" +
                @"<PhysicalEndorsement>" +
                @"<Enabled>" + enabled + "</Enabled>" +
                @"<ReferenceEdge>Trail</ReferenceEdge>" +
                @"<XOffset>" + xOffset + "</XOffset>" +
                @"<Type>Standard</Type>" +
                @"<Data>" + endorsementData + "</Data>" +
                @"</PhysicalEndorsement>" +
                @"<Frank>" +
                @"<Enabled>" + franking + "</Enabled>" +
                @"<Update>false</Update>" +
                @"<RegionOffset>30</RegionOffset>" +
                @"<RegionLength>10</RegionLength>" +
                @"</Frank>" +
                @"<MetaData />" +
                @"</CompleteOperationDetail>";
        }

        /// <summary>
        /// Sends one POST and always returns a filled HttpResponse instead of throwing. Callers
        /// tell success from failure by the status code and, for most functions, by a SUCCESS body.
        /// </summary>
        private HttpResponse SendHttpRequest(string func, string param = "", string data = "")
        {
            HttpResponse result = new HttpResponse();
            try
            {
                // A new request is created for each call, pointed at urlString as Initialize set
                // it.
                WebRequest req = WebRequest.Create(urlString);
                req.ContentType = @"application/x-www-form-urlencoded";
                req.Method = @"POST";

                // The fields are joined in the order Function, UserId, Parameter, Data, and their
                // values are inserted as given.
                string send = "Function=" + func + "&UserId=" + rdmUserID + "&Parameter=" + param + "&Data=" + data;

                // ASCII encoding turns any non-ASCII character in the body into '?'. Closing the
                // writer ends the request body before GetResponse is called.
                StreamWriter outWriter = new StreamWriter(req.GetRequestStream(), Encoding.ASCII);
                outWriter.Write(send);
                outWriter.Close();


                // The response and its reader are disposed on every path, so the connection is
                // freed for the next call.
                using (WebResponse resp = req.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        // A reply that does not throw is recorded as 200 OK, whatever success
                        // status the device actually returned.
                        result.m_nStatusCode = 200;
                        result.m_strReasonPhrase = "OK";
                        result.m_strResponseBody = reader.ReadToEnd();
                    }
                }
            }
            catch (WebException e)
            {
                // Non-success HTTP replies arrive as a WebException. Their status and description
                // are copied so callers see the real code, and the body holds the exception
                // message instead of the device's text. Without a reply (no connection) it is 599.
                HttpWebResponse httpResp = e.Response as HttpWebResponse;
                result.m_nStatusCode = httpResp != null ? (int)httpResp.StatusCode : 599;
                result.m_strReasonPhrase = httpResp != null ? httpResp.StatusDescription : e.Status.ToString();
                result.m_strResponseBody = e.Message;
                // The error reply is closed so its connection is freed for the next request.
                if (e.Response != null) e.Response.Close();
            }
            catch (Exception e)
            {
                // Any other failure, such as an invalid URL, is reported with the same 599 code
                // used when no connection is made.
                result.m_nStatusCode = 599;
                result.m_strReasonPhrase = "UNKNOWN";
                result.m_strResponseBody = e.Message;
            }

            return result;
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Logs the error, then raises ErrorEvent with the mapped type and the original text.
        /// errorString holds the text only while the event runs.
        /// </summary>
        private void HandlePendingError(int nErr, string strErr)
        {
            WscEvents.WriteLog(this, LogCategory.Error, "Error received. nErr=" + nErr.ToString() + "; strErr=" + strErr);
            errorString = strErr;
            WscEvents.ErrorEvent(this, (int)ConvertErrorCode(nErr), strErr);
            errorString = "";
        }

        /// <summary>
        /// Maps this page's negative error numbers to the shared error types, and is used only by
        /// HandlePendingError.
        /// </summary>
        private WSErrorTypes ConvertErrorCode(int nErr)
        {
            WSErrorTypes wstype = WSErrorTypes.ET_NULL;

            // Codes -200 to -206 each have their own type. Any other value, such as the 6000-range
            // numbers from the feed loops, falls to default and returns ET_NULL.
            switch (nErr)
            {
                case -200:
                    wstype = WSErrorTypes.ET_GEN_INITIALIZE;
                    break;
                case -201:
                    wstype = WSErrorTypes.ET_GEN_GET_SCAN_INFO;
                    break;
                case -202:
                    wstype = WSErrorTypes.ET_GEN_START_FEED;
                    break;
                case -203:
                    wstype = WSErrorTypes.ET_GEN_STOP_FEED;
                    break;
                case -204:
                    wstype = WSErrorTypes.ET_GEN_SHUTDOWN;
                    break;
                case -205:
                    wstype = WSErrorTypes.ET_GEN_ENDORSE;
                    break;
                case -206:
                    wstype = WSErrorTypes.ET_GEN_FEEDING;
                    break;
                default:
                    break;
            }

            return wstype;
        }

        #endregion

    }
}
