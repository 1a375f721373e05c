/*
 * Drives a document scanner through the TWAIN data source manager, using TWAINCSToolkit, and shows
 * it as a Windows Forms sorter page. Initialize builds the toolkit, opens a driver, sets memory
 * transfer with indicators off, and caches identity and serial-number strings that GetScanInfo
 * later reports. StartScan enables the source, and the toolkit then calls ReportImage for each
 * transferred bitmap. ReportImage pairs alternate images as the front and back of one item. Every
 * close, whether from Shutdown or a failed Initialize, runs the FormClosing handler, which stops
 * image intake and releases the driver. Results go out through WscEvents calls rather than return
 * values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using TWAINWorkingGroup;
using TWAINWorkingGroupToolkit;

namespace CaptureNET.SorterPages
{
    /// <summary>
    /// Subclasses change scanning behaviour only through showUiFlag; everything else, including the
    /// pairing of front and back images, is shared.
    /// </summary>
    class TwainDlmSorterPage : BaseSorterPage
    {
        /// <summary>
        /// Lets Shutdown marshal Close onto the form's thread when it is called from another
        /// thread.
        /// </summary>
        private delegate void CloseDelegate();

        /// <summary>
        /// Initialize fills makeString, modelString and apiVerString from the driver identity,
        /// snString from CAP_SERIALNUMBER and osVerString from Environment; GetScanInfo passes them
        /// on unchanged.
        /// </summary>
        public string statusString { get; set; }
        public string makeString { get; set; }
        public string modelString { get; set; }
        public string snString { get; set; }
        public string apiVerString { get; set; }
        public string releaseString { get; set; }
        public string osVerString { get; set; }

        private InitReqMessage initMsg;
        /// <summary>
        /// Null until Initialize builds it, and null again after FormClosing cleans it up.
        /// </summary>
        private TWAINCSToolkit twainToolkit;
        /// <summary>
        /// True only after MSG_OPENDS succeeds; FormClosing closes the driver only when this is
        /// set.
        /// </summary>
        private bool tkOpenBool;
        /// <summary>
        /// Set at the start of FormClosing; from then on ReportImage returns RESET for every
        /// transfer.
        /// </summary>
        private bool isClosing;
        /// <summary>
        /// Flips after each bitmap, so odd-numbered images of a session become fronts and
        /// even-numbered ones become backs.
        /// </summary>
        private bool isFrontImg;
        /// <summary>
        /// Counts items rather than images and is incremented before use, so the first item is 1.
        /// It is never reset, so numbering continues across scans.
        /// </summary>
        private int itemNum;
        /// <summary>
        /// Tells FormClosing whether the host asked for the close; Shutdown sets it and FormClosing
        /// clears it.
        /// </summary>
        private bool shutdownCalled;
        /// <summary>
        /// Holds every item created since Initialize; the last entry is the one waiting for its
        /// back image.
        /// </summary>
        List<ScanItemReadyEventArgs> itemArgsList;

        /// <summary>
        /// The show-UI flag sent with MSG_ENABLEDS; TwainUiSorterPage shows the driver's interface.
        /// </summary>
        protected virtual string showUiFlag { get { return "0"; } }

        public TwainDlmSorterPage()
        {
            InitializeComponent();
            this.Text = "TWAIN Sorter Page";
            itemNum = 0;
            tkOpenBool = false;
            isClosing = false;
            isFrontImg = true;
        }

        /// <summary>
        /// Each failing step raises ErrorEvent with code 200, then InitEvent(false), then closes
        /// the form, so FormClosing releases whatever was opened up to that point.
        /// </summary>
        public override void Initialize(InitReqMessage msg)
        {
            try
            {
                this.initMsg = msg;
                // ReportImage is the image callback. RunInUiThread, given this form, makes the
                // toolkit run its work on the form's thread. The assembly's major and build
                // numbers are cast to ushort for the identity.
                twainToolkit = new TWAINCSToolkit(this.Handle, null, ReportImage,
                                                                  null,
                                                                  "WELSAVO",
                                                                  "DirectLink Merchant",
                                                                  "WebScan",
                                                                  2,
                                                                  3,
                                                                  new string[] { "DF_APP2", "DG_CONTROL", "DG_IMAGE" },
                                                                  "USA",
                                                                  "testing...",
                                                                  "ENGLISH_USA",
                                                                  (ushort)Assembly.GetExecutingAssembly().GetName().Version.Major,
                                                                  (ushort)Assembly.GetExecutingAssembly().GetName().Version.Build,
                                                                  false,
                                                                  true,
                                                                  RunInUiThread,
                                                                  this);
                itemArgsList = new List<ScanItemReadyEventArgs>();
                TWAIN.STS sts;
                string szDrivers = "", szStatus = "", szVal = "";

                // A null result means no drivers are installed. Otherwise szDrivers holds the
                // driver text that is passed by ref to MSG_OPENDS.
                if (twainToolkit.GetDrivers(ref szDrivers) == null)
                {
                    WscEvents.ErrorEvent(this, 200, "Initialize Error: No TWAIN drivers are installed.");
                    WscEvents.InitEvent(this, false, "Initialize Error: No TWAIN drivers are installed.");
                    this.Close();
                    return;
                }

                sts = twainToolkit.Send("DG_CONTROL", "DAT_IDENTITY", "MSG_OPENDS", ref szDrivers, ref szStatus);

                if (sts != TWAIN.STS.SUCCESS)
                {
                    WscEvents.ErrorEvent(this, 200, "Initialize Error: Could not open TWAIN driver.");
                    WscEvents.InitEvent(this, false, "Initialize Error: Could not open TWAIN driver.");
                    this.Close();
                    return;
                }

                tkOpenBool = true;
                szStatus = "";
                
                // Capabilities are sent as "name,container,type,value" strings. The error text
                // below names this the memory transfer mechanism.
                szVal = "ICAP_XFERMECH,TWON_ONEVALUE,TWTY_UINT16,2";
                sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szVal, ref szStatus);
                if (sts != TWAIN.STS.SUCCESS)
                {
                    WscEvents.ErrorEvent(this, 200, "Initialize Error: Could not set the memory transfer mechanism. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                    WscEvents.InitEvent(this, false, "Initialize Error: Could not set the memory transfer mechanism. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                    this.Close();
                    return;
                }

                szStatus = "";
                // Turns off the driver's own progress indicators.
                szVal = "CAP_INDICATORS,TWON_ONEVALUE,TWTY_BOOL,0";
                sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szVal, ref szStatus);
                if (sts != TWAIN.STS.SUCCESS)
                {
                    WscEvents.ErrorEvent(this, 200, "Initialize Error: Could not set the indicator capability. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                    WscEvents.InitEvent(this, false, "Initialize Error: Could not set the indicator capability. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                    this.Close();
                    return;
                }

                // Reads szDrivers as left by the open call. The last two comma fields become make
                // and model, and field 5 becomes the API version. A string with fewer than six
                // fields throws, and the catch below then fails initialization.
                string[] items = szDrivers.Split(',');
                makeString = items[items.Length - 2];
                modelString = items[items.Length - 1];
                apiVerString = items[5];

                szStatus = "";
                szVal = "CAP_SERIALNUMBER";
                // MSG_GETCURRENT rewrites szVal with the current value in the same comma form, so
                // its last field is the serial number.
                sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_GETCURRENT", ref szVal, ref szStatus);

                if (sts != TWAIN.STS.SUCCESS)
                {
                    WscEvents.ErrorEvent(this, 200, "Initialize Error: Could not get the serial number. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                    WscEvents.InitEvent(this, false, "Initialize Error: Could not get the serial number. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                    this.Close();
                    return;
                }

                string[] itemsVal = szVal.Split(',');
                snString = itemsVal[itemsVal.Length - 1];
                osVerString = Environment.OSVersion.ToString();

                WscEvents.InitEvent(this, true, "WebScan TWAIN DLM interface initialized successfully.");
            }
            catch (Exception ex)
            {
                WscEvents.ErrorEvent(this, 200, "Initialize Error: " + ex.Message);
                WscEvents.InitEvent(this, false, "Initialize Error: " + ex.Message);
                this.Close();
            }
        }

        /// <summary>
        /// Reports only the cached strings and sends nothing to the driver. If Initialize failed
        /// partway, some values are still null.
        /// </summary>
        public override void GetScanInfo()
        {
            try
            {
                WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.", makeString, modelString, snString, apiVerString, releaseString, osVerString);
            }
            catch (Exception ex)
            {
                WscEvents.ErrorEvent(this, -201, "Failed to retrieve scanner info: " + ex.Message);
                WscEvents.ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + ex.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        public override void StartScan()
        {
            try
            {
                // Resets the pairing so the first image of this session is taken as a front, even
                // if the last session ended on an unpaired front.
                isFrontImg = true;
                TWAIN.STS sts;

                string szParams, szStatus = "";
                // The toolkit's DAT_USERINTERFACE string is show-UI flag, modal flag and parent
                // window handle. With the base flag this gives "0,0,<handle>".
                szParams = showUiFlag + ",0," + this.Handle.ToString();
                // Success only means the source is enabled; images arrive later through
                // ReportImage.
                sts = twainToolkit.Send("DG_CONTROL", "DAT_USERINTERFACE", "MSG_ENABLEDS", ref szParams, ref szStatus);

                if (sts == TWAIN.STS.SUCCESS)
                {
                    WscEvents.StartScanEvent(this, true, "Start Scan routine completed successfully.");
                }
                else
                {
                    WscEvents.StartScanEvent(this, false, "Failed to start feeding: sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                }
            }
            catch (Exception ex)
            {
                WscEvents.StartScanEvent(this, false, "Failed to start feeding: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends nothing to the driver and always reports success.
        /// </summary>
        public override void StopScan()
        {
            WscEvents.StopScanEvent(this, true, "Stop call skipped.  StopFeed not supported with this interface type.");
        }

        public override void Shutdown()
        {
            // Set before closing so that FormClosing raises ShutdownEvent instead of clearing the
            // shared flags.
            shutdownCalled = true;

            if (this.InvokeRequired)
            {
                CloseDelegate d = new CloseDelegate(Del_Close);
                // Invoke is synchronous, so Shutdown returns only after the form has closed.
                this.Invoke(d);
            }
            else
            {
                this.Close();
            }
        }

        private void Del_Close()
        {
            this.Close();
        }

        /// <summary>
        /// When called off the UI thread, it re-invokes itself through Control.Invoke, blocking the
        /// caller until the action has run on the control's thread.
        /// </summary>
        static public void RunInUiThread(object a_object, Action a_action)
        {
            Control cap = (Control)a_object;
            if (cap.InvokeRequired)
            {
                cap.Invoke(new TWAINCSToolkit.RunInUiThreadDelegate(RunInUiThread),
                          new Object[] { a_object, a_action });
                return;
            }
            a_action();
        }

        /// <summary>
        /// The return value tells the toolkit how to continue: ENDXFER ends this transfer, and
        /// RESET refuses further images once closing has begun.
        /// </summary>
        TWAINCSToolkit.MSG ReportImage(string a_szTag, string a_szDg, string a_szDat, string a_szMsg, TWAIN.STS a_sts, Bitmap a_bitmap, string a_szFile, string a_szTwimageinfo, byte[] a_abImage, int a_iImageOffset)
        {
            if (isClosing)
            {
                return TWAINCSToolkit.MSG.RESET; //don't accept any more incoming images
            }

            // Queues a rerun on the UI thread and answers ENDXFER at once; the queued call's own
            // return value is discarded.
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate () {
                    ReportImage(a_szTag, a_szDg, a_szDat, a_szMsg, a_sts, a_bitmap, a_szFile, a_szTwimageinfo, a_abImage, a_iImageOffset);
                });
                return TWAINCSToolkit.MSG.ENDXFER;
            }

            // A null bitmap marks the end of the session; only a non-success status is shown to
            // the user.
            if (a_bitmap == null)
            {
                if (a_sts != TWAIN.STS.SUCCESS)
                {
                    MessageBox.Show("End of session status: " + a_sts);
                }
                return TWAINCSToolkit.MSG.ENDXFER;
            }

            if (isFrontImg)
            {
                itemNum++;
                ScanItemReadyEventArgs item = new ScanItemReadyEventArgs();
                item.m_nItemNum = itemNum;
                // For example, with m_seqStart 100 and increment 2, item 1 gets sequence 102 and
                // item 2 gets 104, because itemNum is incremented first.
                item.m_nSequenceNum = initMsg.m_seqStart + (itemNum * initMsg.m_nSequenceIncrement);
                item.m_strMicrLine = "";
                item.m_pBWFrontImgBuf = BmpToByteArray(a_bitmap);
                itemArgsList.Add(item);
                isFrontImg = false;
            }
            else
            {
                // The back attaches to the most recent front. An odd image count leaves the last
                // item without a back and without an OnScanItemReady event.
                ScanItemReadyEventArgs item = itemArgsList[itemArgsList.Count - 1];
                item.m_pBWBackImgBuf = BmpToByteArray(a_bitmap);
                // Writes the updated entry back so the list holds the item with both buffers set.
                itemArgsList[itemArgsList.Count - 1] = item;
                WscEvents.OnScanItemReady(this, item);
                isFrontImg = true;
            }

            return TWAINCSToolkit.MSG.ENDXFER;
        }
        
        /// <summary>
        /// Encodes as PNG when m_reformatBool is set and as TIFF otherwise. Any encoding exception
        /// yields null instead of being thrown.
        /// </summary>
        private byte[] BmpToByteArray(System.Drawing.Image image)
        {
            try
            {
                System.Drawing.Imaging.ImageFormat imgFormat;

                if (initMsg.m_reformatBool)
                {
                    imgFormat = System.Drawing.Imaging.ImageFormat.Png;
                }
                else
                {
                    imgFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                }

                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    image.Save(ms, imgFormat);
                    return ms.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Runs on every close, including those triggered by a failed Initialize. isClosing is set
        /// first so that transfers arriving during teardown are refused. The driver is closed
        /// before the toolkit is cleaned up.
        /// </summary>
        private void TwainDlmSorterPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                isClosing = true;
                if (tkOpenBool)
                {
                    twainToolkit.CloseDriver();
                }
                if (twainToolkit != null)
                {
                    twainToolkit.Cleanup();
                    twainToolkit = null;
                }
                // A host-requested shutdown is acknowledged. Any other close clears the shared
                // feeding and initialized flags so the host sees the instance as gone.
                if (shutdownCalled)
                {
                    WscEvents.ShutdownEvent(this, true, "Shutdown routine completed successfully.");
                    shutdownCalled = false;
                }
                else
                {
                    WscEvents.isFeedingBool = false;
                    WscEvents.instanceInitializedBool = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user rather than rethrown, so the form still closes.
                MessageBox.Show("Exception at FormClosing: " + ex.Message);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.FormClosing += new FormClosingEventHandler(TwainDlmSorterPage_FormClosing);
        }
        #endregion
    }
}
