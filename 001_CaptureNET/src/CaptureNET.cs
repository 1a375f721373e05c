/*
 * Passes requests to one sorter page chosen when the scanner is initialized. It keeps the busy,
 * initialized, feeding and stopping flags in the static WscEvents, so every instance reads the
 * same state. Each public operation first runs a Validate method. That method refuses the call if
 * another operation is running, then claims the busy flag, then checks the scanner state, and the
 * page is called only when it returns true. All results leave through WscEvents events: refusals
 * are reported there, and exceptions are caught and reported with success false. This class reads
 * instanceInitializedBool but never sets it, so info, start, stop and shutdown reach the page only
 * after something else sets that flag.
 */
using CaptureNET.SorterPages;
using System;
using System.ServiceProcess;
using System.Threading;

namespace CaptureNET
{
    public class CaptureNET
    {
        /// <summary>Scanner type codes of InitReqMessage.m_scannerType that the pages compare by name.</summary>
        internal enum ScannerType
        {
            /// <summary>
            /// Equals switch case 18 in InitializeScanner, which builds a DigitalCheckSorterPage.
            /// </summary>
            ST_TS_5_Series = 18     // Digital Check TS 5 series
        }

        #region vars
        /// <summary>
        /// Stays null until InitializeScanner recognizes a scanner type. Later calls are guarded by
        /// the initialized flag, not by a null check on this field.
        /// </summary>
        SorterPages.BaseSorterPage baseCapture;
        #endregion vars

        #region publics
        /// <summary>
        /// These getters read static flags, so two CaptureNET objects always report the same
        /// values.
        /// </summary>
        public bool isProcessing
        {
            get { return WscEvents.isProcessingBool; }
        }
        public bool instanceInitialized
        {
            get { return WscEvents.instanceInitializedBool; }
        }
        public bool isFeeding
        {
            get { return WscEvents.isFeedingBool; }
        }
        public bool isStopping
        {
            get { return WscEvents.isStoppingBool; }
        }
        #endregion publics

        #region publicFunctions
        public CaptureNET()
        {
            // Makes this object the one WscEvents raises events for; a later instance replaces it.
            // When the constructing thread has no SynchronizationContext, as on a plain worker
            // thread, a default one is used, and it posts work to the thread pool rather than to a
            // UI thread.
            WscEvents.captureNet = this;
            WscEvents.SyncContext = SynchronizationContext.Current ?? new SynchronizationContext();

            baseCapture = null;
        }

        public void InitializeScanner(InitReqMessage msg)
        {
            try
            {
                if (ValidateInit())
                {
                    // Several codes share a page class: 1 and 7 build a Panini page, 2 and 18 a
                    // Digital Check page, and 3, 4, 5, 9 and 11 a Canon page. For example, type 6
                    // builds a BurroughsSorterPage.
                    switch (msg.m_scannerType)
                    {
                        case 1:
                            baseCapture = new SorterPages.PaniniSorterPage();
                            break;
                        case 2:
                            baseCapture = new SorterPages.DigitalCheckSorterPage();
                            break;
                        case 3:
                            baseCapture = new SorterPages.CanonSorterPage();
                            break;
                        case 4:
                            baseCapture = new SorterPages.CanonSorterPage();
                            break;
                        case 5:
                            baseCapture = new SorterPages.CanonSorterPage();
                            break;
                        case 6:
                            baseCapture = new SorterPages.BurroughsSorterPage();
                            break;
                        case 7:
                            baseCapture = new SorterPages.PaniniSorterPage();
                            break;
                        case 8:
                            baseCapture = new SorterPages.EpsonS2000SorterPage();
                            break;
                        case 9:
                            baseCapture = new SorterPages.CanonSorterPage();
                            break;
                        case 10:
                            baseCapture = new SorterPages.EpsonS1000SorterPage();
                            break;
                        case 11:
                            baseCapture = new SorterPages.CanonSorterPage();
                            break;
                        case 12:
                            baseCapture = new SorterPages.RdmSorterPage();
                            break;
                        case 13:
                            baseCapture = new SorterPages.TwainUiSorterPage();
                            // Codes 13, 15, 16 and 19 make the page a normal window shown in the
                            // taskbar; the other pages keep their own window settings.
                            baseCapture.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            baseCapture.ShowInTaskbar = true;
                            break;
                        case 14:
                            baseCapture = new SorterPages.TwainDlmSorterPage();
                            break;
                        case 15:
                            baseCapture = new SorterPages.TwainFxdSorterPage();
                            baseCapture.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            baseCapture.ShowInTaskbar = true;
                            break;
                        case 16:
                            baseCapture = new SorterPages.NativeImportPage();
                            baseCapture.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            baseCapture.ShowInTaskbar = true;
                            break;
                        case 17:
                            baseCapture = new SorterPages.PaniniNetworkSorterPage();
                            break;
                        case 18:
                            baseCapture = new SorterPages.DigitalCheckSorterPage();
                            break;
                        case 19:
                            baseCapture = new SorterPages.WiaFxdSorterPage();
                            baseCapture.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            baseCapture.ShowInTaskbar = true;
                            break;
                        case 20:
                            baseCapture = new SorterPages.RdmNetworkSorterPage();
                            break;
                        case 21:
                            baseCapture = new SorterPages.SmartSourceSorterPage();
                            break;

                        // An unknown code leaves baseCapture null, so the branch below reports it
                        // instead of showing a page. For example, type 22 raises error 200 and a
                        // failed InitEvent, both saying "Scanner type 22 is not recognized."
                        default:
                            baseCapture = null;

                            break;
                    }

                    if (baseCapture != null)
                    {
                        // The form is shown before Initialize receives the message, so its window
                        // exists while the page initializes.
                        baseCapture.Show();
                        baseCapture.Initialize(msg);
                    }
                    else
                    {
                        WscEvents.ErrorEvent(this, 200L, "Initialize Error: Scanner type " + msg.m_scannerType.ToString() + " is not recognized.");
                        WscEvents.InitEvent(this, false, "Initialize Error: Scanner type " + msg.m_scannerType.ToString() + " is not recognized.");
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from validation, page construction, Show or Initialize is reported
                // as a failed InitEvent carrying its message; nothing is rethrown.
                WscEvents.InitEvent(this, false, "Initialization Failed: " + e.Message);
            }
        }

        public void GetScannerInfo()
        {
            try
            {
                if (ValidateGetScanInfo())
                {
                    baseCapture.GetScanInfo();
                }
            }
            catch (Exception e)
            {
                // The six scanner fields are filled with N/A because no scanner data is available
                // on failure.
                WscEvents.ScanInfoEvent(this, false, "GetScannerInfo Failed: " + e.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        public void StartCapture()
        {
            try
            {
                if (ValidateStartScan())
                {
                    // The feeding flag is raised before StartScan runs, so a later StartCapture
                    // that passes the busy check is skipped as already feeding.
                    WscEvents.isFeedingBool = true;
                    baseCapture.StartScan();
                }
            }
            catch (Exception e)
            {
                WscEvents.StartScanEvent(this, false, "StartCapture Failed: " + e.Message);
            }
        }

        public void StopCapture()
        {
            try
            {
                if (ValidateStopScan())
                {
                    // Marks a stop in progress before the page's StopScan runs.
                    WscEvents.isStoppingBool = true;
                    baseCapture.StopScan();
                }
            }
            catch (Exception e)
            {
                WscEvents.StopScanEvent(this, false, "StopCapture Failed: " + e.Message);
            }
        }

        public void ShutDownScanner()
        {
            try
            {
                if (ValidateShutdown())
                {
                    baseCapture.Shutdown();
                }
            }
            catch (Exception e)
            {
                WscEvents.ShutdownEvent(this, false, "Shutdown Failed: " + e.Message);
            }
        }
        #endregion publicFunctions

        #region internalFunctions
        internal void CloseSorterPage()
        {
            // The null check covers the case where no page was ever created, as after an
            // unrecognized scanner type.
            if (baseCapture != null)
            {
                baseCapture.Close();
            }
        }
        #endregion internalFunctions

        #region privateFunctions
        /// <summary>
        /// Every Validate method keeps one order. First it refuses with error 207 while another
        /// operation is running, then it sets isProcessingBool to claim the scanner, then it checks
        /// state. A false return means the caller must not touch the page, because the refusal or
        /// skip has already been reported through the matching event.
        /// </summary>
        bool ValidateInit()
        {
            if (WscEvents.isProcessingBool)
            {
                WscEvents.ErrorEvent(this, 207L, "Initialize Error: Could not initialize because " + WscEvents.OP_ERROR_STRING + ".");
                WscEvents.InitEvent(this, false, "Initialize Error: Could not initialize because " + WscEvents.OP_ERROR_STRING + ".");
                return false;
            }

            // The flag is raised before the instance check, so it is already set when the skip
            // below returns.
            WscEvents.isProcessingBool = true;

            if (WscEvents.instanceInitializedBool)
            {
                // Reported as success, since a scanner is already initialized and nothing needs
                // doing.
                WscEvents.InitEvent(this, true, "Initialize skipped.  Another instance is already initialized.");
                return false;
            }

            return true;
        }

        bool ValidateGetScanInfo()
        {
            if (WscEvents.isProcessingBool)
            {
                WscEvents.ErrorEvent(this, 207L, "Get Scanner Info Error: Could not get scanner information because " + WscEvents.OP_ERROR_STRING + ".");
                WscEvents.ScanInfoEvent(this, false, "Get Scanner Info Error: Could not get scanner information because " + WscEvents.OP_ERROR_STRING + ".", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
                return false;
            }

            WscEvents.isProcessingBool = true;

            // Unlike stop and shutdown, an uninitialized scanner counts as a failure here, with
            // error 201 and N/A fields.
            if (!WscEvents.instanceInitializedBool)
            {
                WscEvents.ErrorEvent(this, 201L, "Could not retrieve scanner info.  No scanner has been initialized.");
                WscEvents.ScanInfoEvent(this, false, "Could not retrieve scanner info.  No scanner has been initialized.", "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
                return false;
            }

            return true;
        }

        bool ValidateStartScan()
        {
            if (WscEvents.isProcessingBool)
            {
                WscEvents.ErrorEvent(this, 207L, "StartFeed Error: Could not start feeding because " + WscEvents.OP_ERROR_STRING + ".");
                WscEvents.StartScanEvent(this, false, "StartFeed Error: Could not start feeding because " + WscEvents.OP_ERROR_STRING + ".");
                return false;
            }

            WscEvents.isProcessingBool = true;

            // Error 202 marks a start request with no initialized scanner.
            if (!WscEvents.instanceInitializedBool)
            {
                WscEvents.ErrorEvent(this, 202L, "Could not Start Scanning.  No scanner has been initialized.");
                WscEvents.StartScanEvent(this, false, "Could not Start Scanning.  No scanner has been initialized.");
                return false;
            }

            // An already feeding scanner is reported as a successful skip, so repeated starts
            // never reach StartScan twice.
            if (WscEvents.isFeedingBool)
            {
                WscEvents.StartScanEvent(this, true, "StartFeed call skipped.  Scanner is already feeding.");
                return false;
            }

            return true;
        }

        bool ValidateStopScan()
        {
            if (WscEvents.isProcessingBool)
            {
                WscEvents.ErrorEvent(this, 207L, "StopFeed Error: Could not stop feeding because " + WscEvents.OP_ERROR_STRING + ".");
                WscEvents.StopScanEvent(this, false, "StopFeed Error: Could not stop feeding because " + WscEvents.OP_ERROR_STRING + ".");
                return false;
            }

            WscEvents.isProcessingBool = true;

            // Stopping an uninitialized or idle scanner is reported as success, since nothing
            // needs stopping.
            if (!WscEvents.instanceInitializedBool)
            {
                WscEvents.StopScanEvent(this, true, "StopFeed call skipped.  Scanner is not initialized.");
                return false;
            }

            if (!WscEvents.isFeedingBool)
            {
                WscEvents.StopScanEvent(this, true, "StopFeed call skipped.  Scanner is not feeding.");
                return false;
            }

            return true;
        }

        bool ValidateShutdown()
        {
            if (WscEvents.isProcessingBool)
            {
                WscEvents.ErrorEvent(this, 207L, "Shutdown Error: Could not shutdown scanner because " + WscEvents.OP_ERROR_STRING + ".");
                WscEvents.ShutdownEvent(this, false, "Shutdown Error: Could not shutdown scanner because " + WscEvents.OP_ERROR_STRING + ".");
                return false;
            }

            WscEvents.isProcessingBool = true;

            // Shutting down without initialization is likewise a successful skip; only the busy
            // case fails here.
            if (!WscEvents.instanceInitializedBool)
            {
                WscEvents.ShutdownEvent(this, true, "Shutdown call skipped.  Scanner is not initialized.");
                return false;
            }

            return true;
        }
        #endregion privateFunctions
    }
}
