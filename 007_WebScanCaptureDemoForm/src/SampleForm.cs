/*
 * Drives a check scanner through the CaptureNET library from a Windows Forms dialog. It validates
 * the settings fields and sends an initialize request, then moves one step forward per completion
 * event: scanner info, start capture, scanned items, stop and shutdown. The Start/Stop button's
 * text doubles as the session state, and isInitialized records whether a shutdown has to be
 * requested when something fails. Each scanned item is stored in scanItemList and listed in
 * scanItemComboBox at the same index, so picking an entry shows its images and lets its buffers be
 * saved. All control updates go through setter methods that marshal to the UI thread when needed
 * and then pump the message loop.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Drawing;
using CaptureNET;
using WebScanCaptureLibs;


namespace WebScanCapture_DemoForm
{
    public partial class SampleForm : Form 
    {
        /// <summary>
        /// Built once in the constructor from the library's culture string and applied to the UI
        /// thread, so the Resources.Strings texts and the Int32.TryParse calls in ParseInitVals
        /// follow that culture.
        /// </summary>
        private CultureInfo  cultureInfo;
        /// <summary>
        /// Created in SampleForm_Load. Every scanner request (initialize, info, start, stop,
        /// shutdown) goes through this one instance, and each result is handled in the matching
        /// WscEvents handler below rather than taken from a return value.
        /// </summary>
        private CaptureNET.CaptureNET cNetMain;
        /// <summary>
        /// Null until the first successful initialize, after which each successful initialize
        /// replaces it with an empty list. Entry i of scanItemComboBox stands for scanItemList[i].
        /// </summary>
        private List<ScanItemMessage> scanItemList;

        // General Variables
        private int scannerType;
        /// <summary>
        /// This field and the next three are written by ParseInitVals through Int32.TryParse out
        /// arguments and copied into the InitReqMessage. A failed parse leaves the field at 0, but
        /// the start is then abandoned before the message is built.
        /// </summary>
        private int endorseOffsetInt;
        private int seqStartInt;
        private int seqIncInt;
        private int zeroFillInt;
        /// <summary>
        /// True from a successful initialize until a successful shutdown. Every error path tests it
        /// to choose between requesting ShutDownScanner, whose completion event restores the idle
        /// state, and resetting the controls directly.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// The culture is applied before InitializeComponent and SetDesignerResources, so the
        /// resource strings loaded there already come in the chosen language.
        /// </summary>
        public SampleForm()
        {
            cultureInfo = new CultureInfo(CaptureLibs.GetCultureString());
            Thread.CurrentThread.CurrentCulture   = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;

            //Designer Stuff
            InitializeComponent();
            // Replaces the designer's fixed texts and scanner list with resource strings, then
            // realigns the caption labels to their new widths.
            SetDesignerResources();

            //Register for events
            WscEvents.InitializeCompleteEvent += CaptureNET_InitializeCompleteEvent;
            // Together with the subscription above, these handlers form the session chain:
            // initialize complete asks for scanner info, info ready starts capture, start complete
            // offers Stop, stop complete requests shutdown, and shutdown complete returns the
            // button to Start.
            WscEvents.ScannerInfoReadyEvent += CaptureNET_ScannerInfoReadyEvent;
            WscEvents.StartScanCompleteEvent += CaptureNET_StartScanCompleteEvent;
            WscEvents.StopScanCompleteEvent += CaptureNET_StopScanCompleteEvent;
            WscEvents.ShutdownCompleteEvent += CaptureNET_ShutdownCompleteEvent;
            WscEvents.ScanItemReadyEvent += CaptureNET_ScanItemReadyEvent;
            // A scan error can arrive at any point of a session. Its handler shows the code and
            // text, then shuts the scanner down if it was initialized.
            WscEvents.ScanErrorEvent += CaptureNET_ScanErrorEvent;
        }

        //****************************************************************************************
        //  FORM & BUTTON EVENT HANDLERS
        //****************************************************************************************
        private void SampleForm_Load(object sender, EventArgs e)
        {
            try
            {
                isInitialized = false;
                // If construction throws, the message is shown and cNetMain stays null. A later
                // Start click then throws inside the click handler's try, is reported there, and
                // the button goes back to the start text.
                cNetMain = new CaptureNET.CaptureNET();
            }
            catch(Exception ex)
            {
                MessageBox.Show(Resources.Strings.formLoad1 + "\r\n" + ex.Message);  
            }
        }


        /// <summary>
        /// The button text acts as the state. The start text begins a session and the stop text
        /// ends capture. The two texts shown while a request is pending match neither branch, so
        /// clicks during those phases do nothing.
        /// </summary>
        private void startStopButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Removes any error icon left by an earlier failed validation. DoEvents then lets
                // the form repaint before the library is called.
                errorProvider1.Clear();
                Application.DoEvents();

                // Both branches compare against resource strings, so startStopButton1 and
                // startStopButton3 must hold different texts, and the pending texts must differ
                // from both.
                if (startStopButton.Text == Resources.Strings.startStopButton1)
                {
                    //=============Check message input fields=========  
                    if (!ParseInitVals())
                        return;			

                    //=============Initialize Scanner=================
                    SetStartStopBtnColor(Color.WhiteSmoke);
                    // The pending text stays until a failed initialize resets it, a shutdown
                    // completes, or a successful start switches it to the stop text.
                    SetStartStopBtnTxt(Resources.Strings.startStopButton2);

                    // Runs only after validation, so the index it maps is always 1 or more.
                    SetScannerType();

                    // Built from the parsed fields. For example, the texts "0", "12345", "1" and
                    // "0" in the offset, start, increment and zero-fill boxes give offset 0,
                    // sequence start 12345, increment 1 and zero fill 0.
                    var initReqMsg = new InitReqMessage();
                    initReqMsg.m_scannerType = scannerType;
                    initReqMsg.m_seqStart = seqStartInt;
                    initReqMsg.m_endorsementText = endorseTxtTextBox.Text;
                    initReqMsg.m_endorseOffset = endorseOffsetInt;
                    initReqMsg.m_reformatBool = false;
                    initReqMsg.m_configFilesDir = "";
                    initReqMsg.m_bEnableFranking = frankCheckBox.Checked;
                    initReqMsg.m_nZeroFillLength = zeroFillInt;
                    initReqMsg.m_nSequenceIncrement = seqIncInt;
                    // The URL and endorsement texts are passed as typed, because ParseInitVals
                    // checks only the scanner choice and the four numeric fields.
                    initReqMsg.m_strURL = networkUrlTextBox.Text;

                    // The outcome of this request is handled in
                    // CaptureNET_InitializeCompleteEvent, not here.
                    cNetMain.InitializeScanner(initReqMsg);

                }
                else if (startStopButton.Text == Resources.Strings.startStopButton3)
                { //Stop Scanning
                    // Stop path: the button shows the pending stop text while StopCapture runs.
                    SetStartStopBtnColor(Color.WhiteSmoke);
                    SetStartStopBtnTxt(Resources.Strings.startStopButton4);

                    // Its result arrives in CaptureNET_StopScanCompleteEvent, which requests a
                    // shutdown. A later Start therefore initializes the scanner from scratch.
                    cNetMain.StopCapture();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(Resources.Strings.startStopClickEx + "\r\n" + ex.Message); 

                // When initialized, a shutdown is requested and its completion event resets the
                // button. Otherwise no completion event will follow, so the button is reset here.
                if (isInitialized)
                {
                    cNetMain.ShutDownScanner();
                }
                else
                {
                    SetStartStopBtnColor(Color.WhiteSmoke);
                    SetStartStopBtnTxt(Resources.Strings.startStopButton1);
                }
            }
        }


        /// <summary>
        /// Shows the selected item's MICR line, sequence number and black-and-white front and back
        /// images. It runs both when CaptureNET_ScanItemReadyEvent selects the newest entry and
        /// when the user picks one.
        /// </summary>
        private void scanItemComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Save Images is enabled only while items are stored. The combo index is used
                // directly as the list index, which depends on the two staying aligned.
                if(scanItemList.Count > 0)
                {
                    btnSaveImages.Enabled = true;
                    int itemIdx = scanItemComboBox.SelectedIndex;
                    SetMicrLabel2(scanItemList[itemIdx].m_strMicrLine);
                    SetSeqNumLabel2(scanItemList[itemIdx].m_nSequenceNum.ToString());
                    // A null image buffer makes the MemoryStream constructor throw. The catch
                    // below then reports it, and the labels already set stay as they are. An image
                    // read from a stream needs that stream as long as it lives, so the boxes get
                    // copies that outlive the streams.
                    using (MemoryStream ms = new MemoryStream(scanItemList[itemIdx].m_pBWFrontImgBuf))
                    {
                        using (MemoryStream ms1 = new MemoryStream(scanItemList[itemIdx].m_pBWBackImgBuf))
                        {
                            using (Image front = Image.FromStream(ms), back = Image.FromStream(ms1))
                            {
                                SetPictureBox1(new Bitmap(front));
                                SetPictureBox2(new Bitmap(back));
                            }
                        }
                    }

                }
                else
                {
                    btnSaveImages.Enabled = false;
                }
            }
            catch(Exception ex)
            {
                // Also reports a decode failure from Image.FromStream when a buffer does not hold
                // a readable image.
                MessageBox.Show(Resources.Strings.sicbSelectedIndexChangedEx + "\r\n" + ex.Message);
            }
        }




        //****************************************************************************************
        //  CAPTURE EVENT HANDLERS
        //****************************************************************************************
        private void CaptureNET_InitializeCompleteEvent(object sender, InitializeCompleteEventArgs e)
        {
            try
            {
                InitRespMessage initRespMsg = new InitRespMessage();
                initRespMsg.m_bSuccess = e.m_bSuccess;
                initRespMsg.m_strInitReqStat = e.m_strInitReqStat;
                // On success the form marks itself initialized, clears the previous session's
                // displays, starts a fresh item list and asks for scanner info. The info reply
                // continues the chain.
                if (initRespMsg.m_bSuccess)
                {
                    isInitialized = true;

                    ResetControls();

                    // Recreated together with the cleared combo box, so the first item of this
                    // session lands at index 0 in both.
                    scanItemList = new List<ScanItemMessage>(); 

                    SetStatLabel2(Resources.Strings.statLabel3);

                    cNetMain.GetScannerInfo();
                }
                else
                {
                    MessageBox.Show(Resources.Strings.initCompleteEventEx1 + "\r\nm_bSuccess=" + initRespMsg.m_bSuccess.ToString()
                        + "\r\nm_strInitReqStat=" + initRespMsg.m_strInitReqStat);

                    // A shutdown is requested only if isInitialized is still true from an earlier
                    // session. Otherwise nothing is open, so status and button return straight to
                    // their idle state.
                    if (isInitialized)
                    {
                        cNetMain.ShutDownScanner(); 
                    }
                    else
                    {
                        SetStatLabel2(Resources.Strings.statLabel2);
                        SetStartStopBtnColor(Color.LawnGreen);
                        SetStartStopBtnTxt(Resources.Strings.startStopButton1);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.Strings.initCompleteEventEx2 + "\r\n" + ex.Message);

                // A throw after isInitialized was set, for example from GetScannerInfo, is unwound
                // by requesting a shutdown.
                if (isInitialized)
                {
                    cNetMain.ShutDownScanner(); 
                }
            }
        }


        /// <summary>
        /// Fills the Scanner Info labels and then starts capture. Any failure here requests a
        /// shutdown, whose completion event restores the Start button.
        /// </summary>
        private void CaptureNET_ScannerInfoReadyEvent(object sender, ScannerInfoReadyEventArgs e)
        {
            try
            {
                ScanInfoRespMessage scanInfoRespMsg = new ScanInfoRespMessage();
                scanInfoRespMsg.m_bSuccess = e.m_bSuccess;
                scanInfoRespMsg.m_strScanInfoReqStat = e.m_strScanInfoReqStat;
                scanInfoRespMsg.m_strMake = e.m_strMake;
                scanInfoRespMsg.m_nModelNum = e.m_nModelNum;
                scanInfoRespMsg.m_strSerialNum = e.m_strSerialNum;
                scanInfoRespMsg.m_strApiVersion = e.m_strApiVersion;
                scanInfoRespMsg.m_strRelease = e.m_strRelease;
                scanInfoRespMsg.m_strOsVersion = e.m_strOsVersion;

                if (scanInfoRespMsg.m_bSuccess)
                {
                    SetScannerMakeLabel2(scanInfoRespMsg.m_strMake);
                    SetScannerModelLabel2(scanInfoRespMsg.m_nModelNum);
                    SetScannerSnLabel2(scanInfoRespMsg.m_strSerialNum);
                    SetScannerApiLabel2(scanInfoRespMsg.m_strApiVersion);
                    SetScannerReleaseLabel2(scanInfoRespMsg.m_strRelease);
                    SetScannerOsLabel2(scanInfoRespMsg.m_strOsVersion);

                    SetStatLabel2(Resources.Strings.statLabel4);

                    // The capture start result is handled in CaptureNET_StartScanCompleteEvent.
                    cNetMain.StartCapture();
                }
                else
                {
                    MessageBox.Show(Resources.Strings.scanInfoEventEx1 + ":\r\nm_bSuccess=" + scanInfoRespMsg.m_bSuccess.ToString()
                        + "\r\nm_strScanInfoReqStat=" + scanInfoRespMsg.m_strScanInfoReqStat);

                    if (isInitialized)
                    {
                        cNetMain.ShutDownScanner(); 
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.Strings.scanInfoEventEx2 + "\r\n" + ex.Message);

                if (isInitialized)
                {
                    cNetMain.ShutDownScanner(); 
                }
            }
        }


        /// <summary>
        /// The button switches to the stop text and red colour only here, so Stop is offered only
        /// after capture has actually started.
        /// </summary>
        private void CaptureNET_StartScanCompleteEvent(object sender, StartScanCompleteEventArgs e)
        {
            try
            {
                StartScanRespMessage startScanRespMsg = new StartScanRespMessage();
                startScanRespMsg.m_bSuccess = e.m_bSuccess;
                startScanRespMsg.m_strStartFeedInitStat = e.m_strStartFeedInitStat;
                if (startScanRespMsg.m_bSuccess)
                {
                    SetStatLabel2(Resources.Strings.statLabel5);

                    SetStartStopBtnColor(Color.OrangeRed);
                    SetStartStopBtnTxt(Resources.Strings.startStopButton3);
                }
                else
                {
                    MessageBox.Show(Resources.Strings.startScanEventEx1 + "\r\nm_bSuccess=" + startScanRespMsg.m_bSuccess.ToString()
                        + "\r\nm_strStartFeedInitStat=" + startScanRespMsg.m_strStartFeedInitStat);

                    if (isInitialized)
                    {
                        cNetMain.ShutDownScanner(); 
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.Strings.startScanEventEx2 + "\r\n" + ex.Message);

                if (isInitialized)
                {
                    cNetMain.ShutDownScanner(); 
                }
            }
        }


        private void CaptureNET_StopScanCompleteEvent(object sender, StopScanCompleteEventArgs e)
        {
            try
            {
                StopScanRespMessage stopScanRespMsg = new StopScanRespMessage();
                stopScanRespMsg.m_bSuccess = e.m_bSuccess;
                stopScanRespMsg.m_strTrkStopStat = e.m_strTrkStopStat;

                // On success the status shows the stopped state and a shutdown follows at once.
                // The failure and exception branches also shut down while isInitialized is true,
                // so each stop reply normally ends the session.
                if (stopScanRespMsg.m_bSuccess)
                {
                    SetStatLabel2(Resources.Strings.statLabel6);

                    cNetMain.ShutDownScanner();
                }
                else
                {
                    MessageBox.Show(Resources.Strings.stopScanEventEx1 + "\r\nm_bSuccess=" + e.m_bSuccess.ToString()
                        + "\r\nm_strTrkStopStat=" + stopScanRespMsg.m_strTrkStopStat);

                    if (isInitialized)
                    {
                        cNetMain.ShutDownScanner(); 
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.Strings.stopScanEventEx2 + "\r\n" + ex.Message);

                if (isInitialized)
                {
                    cNetMain.ShutDownScanner(); 
                }
            }
        }


        /// <summary>
        /// Last step of a session. On success it clears isInitialized and returns the status and
        /// button to idle, so Start can be clicked again. On failure it shows only a message and
        /// leaves isInitialized and the button as they were.
        /// </summary>
        private void CaptureNET_ShutdownCompleteEvent(object sender, ShutdownCompleteEventArgs e)
        {
            try
            {
                ShutdownScanRespMessage shutdownScanRespMsg = new ShutdownScanRespMessage();
                shutdownScanRespMsg.m_bSuccess = e.m_bSuccess;

                if (shutdownScanRespMsg.m_bSuccess)
                {
                    isInitialized = false;

                    SetStatLabel2(Resources.Strings.statLabel2);

                    SetStartStopBtnColor(Color.LawnGreen);
                    SetStartStopBtnTxt(Resources.Strings.startStopButton1);  
                }
                else
                {
                    MessageBox.Show(Resources.Strings.shutdownEventEx1 + "\r\nm_bSuccess=" + e.m_bSuccess.ToString()
                        + "\r\nm_strShutDownStat=" + e.m_strShutDownStat); 

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.Strings.shutdownEventEx2 + "\r\n" + ex.Message);
            }
        }


        private void CaptureNET_ScanItemReadyEvent(object sender, ScanItemReadyEventArgs e)
        {
            try
            {
                // Runs once per scanned item. The four image buffers are stored by reference. The
                // black-and-white ones are shown on selection, and all four are written by Save
                // Images.
                ScanItemMessage scanItemMessage = new ScanItemMessage();
                scanItemMessage.m_nItemNum = e.m_nItemNum;
                scanItemMessage.m_nSequenceNum = e.m_nSequenceNum;
                scanItemMessage.m_strMicrLine = e.m_strMicrLine;
                scanItemMessage.m_pBWFrontImgBuf = e.m_pBWFrontImgBuf;
                scanItemMessage.m_pBWBackImgBuf = e.m_pBWBackImgBuf;
                scanItemMessage.m_pGrayFrontImgBuf = e.m_pGrayFrontImgBuf;
                scanItemMessage.m_pGrayBackImgBuf = e.m_pGrayBackImgBuf;

                // Combo box entry i and scanItemList[i] must stay at the same position. Both are
                // appended once per item here and both are cleared together on initialize. The
                // list comes first, because AddScanItemCb yields to the message loop, where the
                // next item's handler may run.
                scanItemList.Add(scanItemMessage);
                AddScanItemCb(scanItemMessage.m_nItemNum.ToString());
                // Selecting the new last entry raises SelectedIndexChanged, which displays this
                // item. For example, the third item makes Count 3 and selects index 2.
                SetScanItemCbIndex(scanItemList.Count - 1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.Strings.scanItemReadyEventEx1 + "\r\n" + ex.Message);
            }
        }

        private void CaptureNET_ScanErrorEvent(object sender, ScanErrorEventArgs e)
        {
            try
            {
                ScanErrorMessage scanErrorMsg = new ScanErrorMessage();
                scanErrorMsg.m_nErr = e.m_nErr;
                scanErrorMsg.m_strError = e.m_strError;
                MessageBox.Show(Resources.Strings.scanErrorEventEx1 + "\r\nm_nErr=" + scanErrorMsg.m_nErr.ToString()
                        + "\r\nm_strError=" + scanErrorMsg.m_strError);

                // A shutdown is requested only for an initialized scanner. Its completion event
                // then resets the status and the button.
                if (isInitialized)
                {
                    cNetMain.ShutDownScanner(); 
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.Strings.scanErrorEventEx2 + "\r\n" + ex.Message);

                if (isInitialized)
                {
                    cNetMain.ShutDownScanner(); 
                }
            }
        }
        


        //****************************************************************************************
        //  OTHER FUNCTIONS
        //****************************************************************************************
        private void SetDesignerResources()
        {
            // Layout is suspended while every text changes and resumed at the end, so the form
            // lays out once.
            SuspendLayout();

            Text = Resources.Strings.formName;

            startStopButton.Text = Resources.Strings.startStopButton1;

            scanItemsGroupBox.Text = Resources.Strings.scanItemsGroupBox;
            micrLabel2.Text = Resources.Strings.micrLabel2;
            micrLabel1.Text = Resources.Strings.micrLabel1;
            scanItemLabel.Text = Resources.Strings.scanItemLabel;
            seqNumLabel2.Text = Resources.Strings.seqNumLabel2;
            seqNumLabel1.Text = Resources.Strings.seqNumLabel1;
            btnSaveImages.Text = Resources.Strings.saveImagesLabelText;

            scannerOsLabel1.Text = Resources.Strings.scannerOsLabel1;
            scannerOsLabel2.Text = Resources.Strings.scannerOsLabel2;
            scannerReleaseLabel1.Text = Resources.Strings.scannerReleaseLabel1;
            scannerReleaseLabel2.Text = Resources.Strings.scannerReleaseLabel2;
            scannerApiLabel1.Text = Resources.Strings.scannerApiLabel1;
            scannerApiLabel2.Text = Resources.Strings.scannerApiLabel2;
            scannerSnLabel1.Text = Resources.Strings.scannerSnLabel1;
            scannerSnLabel2.Text = Resources.Strings.scannerSnLabel2;
            scannerModelLabel1.Text = Resources.Strings.scannerModelLabel1;
            scannerModelLabel2.Text = Resources.Strings.scannerModelLabel2;
            scannerMakeLabel1.Text = Resources.Strings.scannerMakeLabel1;
            scannerMakeLabel2.Text = Resources.Strings.scannerMakeLabel2;
            scanInfoGroupBox.Text = Resources.Strings.scanInfoGroupBox;

            statLabel2.Text = Resources.Strings.statLabel2;
            statLabel1.Text = Resources.Strings.statLabel1;
            scanStatusGroupBox.Text = Resources.Strings.scanStatusGroupBox;

            settingsGroupBox.Text = Resources.Strings.settingsGroupBox;
            networkUrlLabel.Text = Resources.Strings.networkUrlLabel;
            networkUrlTextBox.Text = Resources.Strings.networkUrlTextBox;
            frankLabel.Text = Resources.Strings.frankLabel;
            frankCheckBox.Text = Resources.Strings.frankCheckBox;
            zeroFillLabel.Text = Resources.Strings.zeroFillLabel;
            zeroFillTextBox.Text = Resources.Strings.zeroFillTextBox;
            seqIncLabel.Text = Resources.Strings.seqIncLabel;
            seqIncTextBox.Text = Resources.Strings.seqIncTextBox;
            seqStartLabel.Text = Resources.Strings.seqStartLabel;
            seqStartTextBox.Text = Resources.Strings.seqStartTextBox;
            endorseOffsetLabel.Text = Resources.Strings.endorseOffsetLabel;
            endorseOffsetTextBox.Text = Resources.Strings.endorseOffsetTextBox;
            endorseTxtLabel.Text = Resources.Strings.endorseTxtLabel;
            endorseTxtTextBox.Text = Resources.Strings.endorseTxtTextBox;
            scannerTypeLabel.Text = Resources.Strings.scannerTypeLabel;
            // The designer's list is replaced by the 18 resource entries, so valid indexes run
            // from 0 to 17, the range SetScannerType maps.
            scannerTypeComboBox.Items.Clear();
            scannerTypeComboBox.Items.AddRange(new object[]{
                Resources.Strings.scannerTypeCb1,
                Resources.Strings.scannerTypeCb2,
                Resources.Strings.scannerTypeCb3,
                Resources.Strings.scannerTypeCb4,
                Resources.Strings.scannerTypeCb5,
                Resources.Strings.scannerTypeCb6,
                Resources.Strings.scannerTypeCb7,
                Resources.Strings.scannerTypeCb8,
                Resources.Strings.scannerTypeCb9,
                Resources.Strings.scannerTypeCb10,
                Resources.Strings.scannerTypeCb11,
                Resources.Strings.scannerTypeCb12,
                Resources.Strings.scannerTypeCb13,
                Resources.Strings.scannerTypeCb14,
                Resources.Strings.scannerTypeCb15,
                Resources.Strings.scannerTypeCb16,
                Resources.Strings.scannerTypeCb17,
                Resources.Strings.scannerTypeCb18});

            //## Adjust locations based on new text
            networkUrlLabel.Location = new System.Drawing.Point(networkUrlTextBox.Location.X-(networkUrlLabel.Width+3), networkUrlLabel.Location.Y);
            // Each caption is right-aligned to its control with a 3-pixel gap: new X = control X −
            // (label width + 3), and Y stays. For example, a text box at X 170 and a 96-pixel
            // label give 170 − 99 = 71.
            zeroFillLabel.Location = new System.Drawing.Point(zeroFillTextBox.Location.X-(zeroFillLabel.Width+3), zeroFillLabel.Location.Y);
            seqIncLabel.Location = new System.Drawing.Point(seqIncTextBox.Location.X-(seqIncLabel.Width+3), seqIncLabel.Location.Y);
            seqStartLabel.Location = new System.Drawing.Point(seqStartTextBox.Location.X-(seqStartLabel.Width+3), seqStartLabel.Location.Y);
            frankLabel.Location = new System.Drawing.Point(frankCheckBox.Location.X - (frankLabel.Width+3), frankLabel.Location.Y);
            // Uses scannerTypeComboBox's X, which in the designer layout equals
            // endorseOffsetTextBox's X of 170.
            endorseOffsetLabel.Location = new System.Drawing.Point(scannerTypeComboBox.Location.X-(endorseOffsetLabel.Width+3), endorseOffsetLabel.Location.Y);
            endorseTxtLabel.Location = new System.Drawing.Point(endorseTxtTextBox.Location.X-(endorseTxtLabel.Width+3), endorseTxtLabel.Location.Y);
            scannerTypeLabel.Location = new System.Drawing.Point(scannerTypeComboBox.Location.X-(scannerTypeLabel.Width+3), scannerTypeLabel.Location.Y);

            // The Scanner Info captions are aligned the same way against their value labels, which
            // sit at X 88.
            scannerMakeLabel1.Location = new System.Drawing.Point(scannerMakeLabel2.Location.X-(scannerMakeLabel1.Width+3), scannerMakeLabel1.Location.Y);
            scannerModelLabel1.Location = new System.Drawing.Point(scannerModelLabel2.Location.X - (scannerModelLabel1.Width+3), scannerModelLabel1.Location.Y);
            scannerSnLabel1.Location = new System.Drawing.Point(scannerSnLabel2.Location.X-(scannerSnLabel1.Width+3), scannerSnLabel1.Location.Y);
            scannerApiLabel1.Location = new System.Drawing.Point(scannerApiLabel2.Location.X-(scannerApiLabel1.Width+3), scannerApiLabel1.Location.Y);
            scannerReleaseLabel1.Location = new System.Drawing.Point(scannerReleaseLabel2.Location.X-(scannerReleaseLabel1.Width+3), scannerReleaseLabel1.Location.Y);
            scannerOsLabel1.Location = new System.Drawing.Point(scannerOsLabel2.Location.X-(scannerOsLabel1.Width+3), scannerOsLabel1.Location.Y);
            // The item caption is aligned to scanItemComboBox, which sits at X 92.
            scanItemLabel.Location = new System.Drawing.Point(scanItemComboBox.Location.X-(scanItemLabel.Width+3), scanItemLabel.Location.Y);

            ResumeLayout();
        }


        /// <summary>
        /// Checks the fields in form order and stops at the first bad one, setting an error icon
        /// left of its caption. For example, "12a" in the sequence start box marks seqStartLabel
        /// and leaves the increment and zero-fill fields unparsed. No range checks are made, so any
        /// Int32, including negative values, passes.
        /// </summary>
        private bool ParseInitVals()
        {
            // Index 0 is the placeholder entry and -1 means nothing is chosen, so both are
            // rejected.
            if(scannerTypeComboBox.SelectedIndex < 1)
            {
                errorProvider1.SetIconAlignment(scannerTypeLabel, ErrorIconAlignment.MiddleLeft);
                errorProvider1.SetError(scannerTypeLabel, Resources.Strings.errorProviderMsg1);
                return false;
            }
            // TryParse uses the thread culture set in the constructor with the default integer
            // style. Surrounding spaces and a leading sign are accepted, and values outside the
            // Int32 range fail.
            if (!Int32.TryParse(endorseOffsetTextBox.Text, out endorseOffsetInt))
            {
                errorProvider1.SetIconAlignment(endorseOffsetLabel, ErrorIconAlignment.MiddleLeft);
                errorProvider1.SetError(endorseOffsetLabel, Resources.Strings.errorProviderMsg2);
                return false;
            }
            if (!Int32.TryParse(seqStartTextBox.Text, out seqStartInt))
            {
                errorProvider1.SetIconAlignment(seqStartLabel, ErrorIconAlignment.MiddleLeft);
                errorProvider1.SetError(seqStartLabel, Resources.Strings.errorProviderMsg3);
                return false;
            }
            if (!Int32.TryParse(seqIncTextBox.Text, out seqIncInt))
            {
                errorProvider1.SetIconAlignment(seqIncLabel, ErrorIconAlignment.MiddleLeft);
                errorProvider1.SetError(seqIncLabel, Resources.Strings.errorProviderMsg4);
                return false;
            }
            if (!Int32.TryParse(zeroFillTextBox.Text, out zeroFillInt))
            {
                errorProvider1.SetIconAlignment(zeroFillLabel, ErrorIconAlignment.MiddleLeft);
                errorProvider1.SetError(zeroFillLabel, Resources.Strings.errorProviderMsg5);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Turns the combo index into the scanner type code. Indexes 1 to 17 pass through unchanged
        /// (index 5 gives 5), and anything else gives 0. ParseInitVals has already ruled out 0 and
        /// -1, and the list holds 18 entries, so the default branch is not reached from the Start
        /// path.
        /// </summary>
        private void SetScannerType()
        {
            scannerType = 0; //Auto-Detect
            switch(scannerTypeComboBox.SelectedIndex){
                case 1: scannerType = 1; break;
                case 2: scannerType = 2; break;
                case 3: scannerType = 3; break;
                case 4: scannerType = 4; break;
                case 5: scannerType = 5; break;
                case 6: scannerType = 6; break;
                case 7: scannerType = 7; break;
                case 8: scannerType = 8; break;
                case 9: scannerType = 9; break;
                case 10: scannerType = 10; break;
                case 11: scannerType = 11; break;
                case 12: scannerType = 12; break;
                case 13: scannerType = 13; break;
                case 14: scannerType = 14; break;
                case 15: scannerType = 15; break;
                case 16: scannerType = 16; break;
                case 17: scannerType = 17; break;
                default: scannerType = 0; break;
            }
        }

        /// <summary>
        /// Blanks the per-session displays: scanner info values, item entries, both images, MICR
        /// and sequence number. It is called only on a successful initialize.
        /// </summary>
        private void ResetControls()
        {
            SetScannerMakeLabel2("");
            SetScannerModelLabel2("");
            SetScannerSnLabel2("");
            SetScannerApiLabel2("");
            SetScannerReleaseLabel2("");
            SetScannerOsLabel2("");
            ClearScanItemCb();
            ClearPictureBox1();
            ClearPictureBox2();
            SetMicrLabel2("");
            SetSeqNumLabel2("");
        }


        /// <summary>
        /// Setter pattern used by every SetX/ClearX below. If the control needs it, the matching
        /// Del_X method runs on the UI thread through Control.Invoke, which waits until it
        /// completes; otherwise the property is set directly. Either way Application.DoEvents
        /// follows, so pending messages such as clicks can run inside the setter. This lets the
        /// capture handlers update the form whatever thread raises them.
        /// </summary>
        private delegate void SetStartStopBtnColorDelegate(Color color);
        private void SetStartStopBtnColor(Color color)
        {
            if (startStopButton.InvokeRequired)
            {
                var setStartStopBtnColorDelegate = new SetStartStopBtnColorDelegate(Del_SetStartStopBtnColor);
                Invoke(setStartStopBtnColorDelegate, new object[] { color });
            }
            else
            {
                startStopButton.BackColor = color;
            }
            Application.DoEvents();
        }
        private void Del_SetStartStopBtnColor(Color color)
        {
            startStopButton.BackColor = color;
        }


        /// <summary>
        /// Same pattern for the button text. startStopButton_Click reads this text as the session
        /// state.
        /// </summary>
        private delegate void SetStartStopBtnTxtDelegate(string val);
        private void SetStartStopBtnTxt(string val)
        {
            if (startStopButton.InvokeRequired)
            {
                var setStartStopBtnTxtDelegate = new SetStartStopBtnTxtDelegate(Del_SetStartStopBtnTxt);
                Invoke(setStartStopBtnTxtDelegate, new object[] { val });
            }
            else
            {
                startStopButton.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetStartStopBtnTxt(string val)
        {
            startStopButton.Text = val;
        }


        /// <summary>
        /// Same pattern for the status text next to the Status caption.
        /// </summary>
        private delegate void SetStatLabel2Delegate(string val);
        private void SetStatLabel2(string val)
        {
            if (statLabel2.InvokeRequired)
            {
                var setStatLabel2Delegate = new SetStatLabel2Delegate(Del_SetStatLabel2);
                Invoke(setStatLabel2Delegate, new object[] { val });
            }
            else
            {
                statLabel2.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetStatLabel2(string val)
        {
            statLabel2.Text = val;
        }


        /// <summary>
        /// Same pattern for the Make value. ResetControls passes "" to blank it at the start of a
        /// session.
        /// </summary>
        private delegate void SetScannerMakeLabel2Delegate(string val);
        private void SetScannerMakeLabel2(string val)
        {
            if (scannerMakeLabel2.InvokeRequired)
            {
                var setScannerMakeLabel2Delegate = new SetScannerMakeLabel2Delegate(Del_SetScannerMakeLabel2);
                Invoke(setScannerMakeLabel2Delegate, new object[] { val });
            }
            else
            {
                scannerMakeLabel2.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetScannerMakeLabel2(string val)
        {
            scannerMakeLabel2.Text = val;
        }


        /// <summary>
        /// Same pattern for the API version value.
        /// </summary>
        private delegate void SetScannerApiLabel2Delegate(string val);
        private void SetScannerApiLabel2(string val)
        {
            if (scannerApiLabel2.InvokeRequired)
            {
                var setScannerApiLabel2Delegate = new SetScannerApiLabel2Delegate(Del_SetScannerApiLabel2);
                Invoke(setScannerApiLabel2Delegate, new object[] { val });
            }
            else
            {
                scannerApiLabel2.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetScannerApiLabel2(string val)
        {
            scannerApiLabel2.Text = val;
        }


        /// <summary>
        /// Same pattern for the release value.
        /// </summary>
        private delegate void SetScannerReleaseLabel2Delegate(string val);
        private void SetScannerReleaseLabel2(string val)
        {
            if (scannerReleaseLabel2.InvokeRequired)
            {
                var setScannerReleaseLabel2Delegate = new SetScannerReleaseLabel2Delegate(Del_SetScannerReleaseLabel2);
                Invoke(setScannerReleaseLabel2Delegate, new object[] { val });
            }
            else
            {
                scannerReleaseLabel2.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetScannerReleaseLabel2(string val)
        {
            scannerReleaseLabel2.Text = val;
        }


        /// <summary>
        /// Same pattern for the OS version value.
        /// </summary>
        private delegate void SetScannerOsLabel2Delegate(string val);
        private void SetScannerOsLabel2(string val)
        {
            if (scannerOsLabel2.InvokeRequired)
            {
                var setScannerOsLabel2Delegate = new SetScannerOsLabel2Delegate(Del_SetScannerOsLabel2);
                Invoke(setScannerOsLabel2Delegate, new object[] { val });
            }
            else
            {
                scannerOsLabel2.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetScannerOsLabel2(string val)
        {
            scannerOsLabel2.Text = val;
        }

        /// <summary>
        /// Same pattern for the model value filled from m_nModelNum.
        /// </summary>
        private delegate void SetScannerModelLabel2Delegate(string val);
        private void SetScannerModelLabel2(string val)
        {
            if (scannerModelLabel2.InvokeRequired)
            {
                var setScannerModelLabel2Delegate = new SetScannerModelLabel2Delegate(Del_SetScannerModelLabel2);
                Invoke(setScannerModelLabel2Delegate, new object[] { val });
            }
            else
            {
                scannerModelLabel2.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetScannerModelLabel2(string val)
        {
            scannerModelLabel2.Text = val;
        }

        /// <summary>
        /// Same pattern for the serial number value.
        /// </summary>
        private delegate void SetScannerSnLabel2Delegate(string val);
        private void SetScannerSnLabel2(string val)
        {
            if (scannerSnLabel2.InvokeRequired)
            {
                var setScannerSnLabel2Delegate = new SetScannerSnLabel2Delegate(Del_SetScannerSnLabel2);
                Invoke(setScannerSnLabel2Delegate, new object[] { val });
            }
            else
            {
                scannerSnLabel2.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetScannerSnLabel2(string val)
        {
            scannerSnLabel2.Text = val;
        }

        /// <summary>
        /// Appends the item number as the entry's text. The entry's position, not this text, links
        /// it to scanItemList.
        /// </summary>
        private delegate void AddScanItemCbDelegate(string item);
        private void AddScanItemCb(string item)
        {
            if (scanItemComboBox.InvokeRequired)
            {
                var addScanItemCbDelegate = new AddScanItemCbDelegate(Del_AddScanItemCb);
                Invoke(addScanItemCbDelegate, new object[] { item });
            }
            else
            {
                scanItemComboBox.Items.Add(item);
            }
            Application.DoEvents();
        }
        private void Del_AddScanItemCb(string item)
        {
            scanItemComboBox.Items.Add(item);
        }


        /// <summary>
        /// Setting SelectedIndex raises SelectedIndexChanged, which indexes scanItemList. The
        /// caller adds the item to the list first, so the index is valid when the handler runs.
        /// </summary>
        private delegate void SetScanItemCbIndexDelegate(int val);
        private void SetScanItemCbIndex(int val)
        {
            if (scanItemComboBox.InvokeRequired)
            {
                var setScanItemCbSelectedIndexDelegate = new SetScanItemCbIndexDelegate(Del_SetScanItemCbIndex);
                Invoke(setScanItemCbSelectedIndexDelegate, new object[] { val });
            }
            else
            {
                scanItemComboBox.SelectedIndex = val;
            }
            Application.DoEvents();
        }
        private void Del_SetScanItemCbIndex(int val)
        {
            scanItemComboBox.SelectedIndex = val;
        }


        /// <summary>
        /// Receives the front image copy made in scanItemComboBox_SelectedIndexChanged. Zoom mode
        /// scales it to fit the 282×127 box.
        /// </summary>
        private delegate void SetPictureBox1Delegate(System.Drawing.Image img);
        private void SetPictureBox1(System.Drawing.Image img)
        {
            if(pictureBox1.InvokeRequired)
            {
                var setPictureBox1Delegate = new SetPictureBox1Delegate(Del_SetPictureBox1);
                Invoke(setPictureBox1Delegate, new object[]{img});
            }
            else
            {
                pictureBox1.Image = img;
            }
            Application.DoEvents();
        }
        private void Del_SetPictureBox1(System.Drawing.Image img)
        {
            pictureBox1.Image = img;
        }


        /// <summary>
        /// Same pattern for the back image.
        /// </summary>
        private delegate void SetPictureBox2Delegate(System.Drawing.Image img);
        private void SetPictureBox2(System.Drawing.Image img)
        {
            if(pictureBox2.InvokeRequired)
            {
                var setPictureBox2Delegate = new SetPictureBox2Delegate(Del_SetPictureBox2);
                Invoke(setPictureBox2Delegate, new object[]{img});
            }
            else
            {
                pictureBox2.Image = img;
            }
            Application.DoEvents();
        }
        private void Del_SetPictureBox2(System.Drawing.Image img)
        {
            pictureBox2.Image = img;
        }

        /// <summary>
        /// Invoke is called without an argument array because the delegate takes no parameters.
        /// </summary>
        private delegate void ClearScanItemCbDelegate();
        private void ClearScanItemCb()
        {
            if (scanItemComboBox.InvokeRequired)
            {
                var clearScanItemCbDelegate = new ClearScanItemCbDelegate(Del_ClearScanItemCb);
                Invoke(clearScanItemCbDelegate);
            }
            else
            {
                scanItemComboBox.Items.Clear();
            }
            Application.DoEvents();
        }
        private void Del_ClearScanItemCb()
        {
            scanItemComboBox.Items.Clear();
        }


        /// <summary>
        /// Setting Image to null leaves only the box's dark grey background.
        /// </summary>
        private delegate void ClearPictureBox1Delegate();
        private void ClearPictureBox1()
        {
            if (pictureBox1.InvokeRequired)
            {
                var clearPictureBox1Delegate = new ClearPictureBox1Delegate(Del_ClearPictureBox1);
                Invoke(clearPictureBox1Delegate);
            }
            else
            {
                pictureBox1.Image = null;
            }
            Application.DoEvents();
        }
        private void Del_ClearPictureBox1()
        {
            pictureBox1.Image = null;
        }


        /// <summary>
        /// Same pattern for clearing the back image box.
        /// </summary>
        private delegate void ClearPictureBox2Delegate();
        private void ClearPictureBox2()
        {
            if (pictureBox2.InvokeRequired)
            {
                var clearPictureBox2Delegate = new ClearPictureBox2Delegate(Del_ClearPictureBox2);
                Invoke(clearPictureBox2Delegate);
            }
            else
            {
                pictureBox2.Image = null;
            }
            Application.DoEvents();
        }
        private void Del_ClearPictureBox2()
        {
            pictureBox2.Image = null;
        }

        /// <summary>
        /// Same pattern for the MICR line value.
        /// </summary>
        private delegate void SetMicrLabel2Delegate(string val);
        private void SetMicrLabel2(string val)
        {
            if (micrLabel2.InvokeRequired)
            {
                var setMicrLabel2Delegate = new SetMicrLabel2Delegate(Del_SetMicrLabel2);
                Invoke(setMicrLabel2Delegate, new object[] { val });
            }
            else
            {
                micrLabel2.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetMicrLabel2(string val)
        {
            micrLabel2.Text = val;
        }


        /// <summary>
        /// Same pattern for the sequence number value, which is passed in as text.
        /// </summary>
        private delegate void SetSeqNumLabel2Delegate(string val);
        private void SetSeqNumLabel2(string val)
        {
            if (seqNumLabel2.InvokeRequired)
            {
                var SetSeqNumLabel2Delegate = new SetSeqNumLabel2Delegate(Del_SetSeqNumLabel2);
                Invoke(SetSeqNumLabel2Delegate, new object[] { val });
            }
            else
            {
                seqNumLabel2.Text = val;
            }
            Application.DoEvents();
        }
        private void Del_SetSeqNumLabel2(string val)
        {
            seqNumLabel2.Text = val;
        }

        private void btnSaveImages_Click(object sender, EventArgs e)
        {

            // With a null list the null-conditional gives null, and null > 0 is false, so nothing
            // happens before the first successful initialize.
            if (scanItemList?.Count > 0)
            {
                FolderBrowserDialog objFolderBrowserDialog = new FolderBrowserDialog();
                objFolderBrowserDialog.Description = "Choose Destination Path";
                if (objFolderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    // The folder is checked again, so a blank or vanished path writes nothing and
                    // shows no message.
                    if (!string.IsNullOrWhiteSpace(objFolderBrowserDialog.SelectedPath) && Directory.Exists(objFolderBrowserDialog.SelectedPath))
                    {
                        try
                        {
                            // All files of one item share this prefix, built from the local time
                            // down to milliseconds. The suffixes _f and _b mark front and back;
                            // .tiff is used for the black-and-white buffers and .jpeg for the
                            // grayscale ones.
                            var filePath = Path.Combine(objFolderBrowserDialog.SelectedPath, DateTime.Now.ToString("yyyy-MM-dd_hhmmssfff"));


                            //save black and white .tiff images
                            if (scanItemList[scanItemComboBox.SelectedIndex].m_pBWFrontImgBuf?.Length > 0)
                            {
                                // Each buffer is written only when it is non-null and non-empty,
                                // exactly as received. WriteAllBytes replaces any file with the
                                // same name.
                                File.WriteAllBytes(filePath + "_f.tiff", scanItemList[scanItemComboBox.SelectedIndex].m_pBWFrontImgBuf);
                            }
                            if (scanItemList[scanItemComboBox.SelectedIndex].m_pBWBackImgBuf?.Length > 0)
                            {
                                File.WriteAllBytes(filePath + "_b.tiff", scanItemList[scanItemComboBox.SelectedIndex].m_pBWBackImgBuf);
                            }

                            //save grayscale .jpeg images
                            if (scanItemList[scanItemComboBox.SelectedIndex].m_pGrayFrontImgBuf?.Length > 0)
                            {
                                File.WriteAllBytes(filePath + "_f.jpeg", scanItemList[scanItemComboBox.SelectedIndex].m_pGrayFrontImgBuf);
                            }
                            if (scanItemList[scanItemComboBox.SelectedIndex].m_pGrayBackImgBuf?.Length > 0)
                            {
                                File.WriteAllBytes(filePath + "_b.jpeg", scanItemList[scanItemComboBox.SelectedIndex].m_pGrayBackImgBuf);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed write skips the remaining files, and files already written
                            // stay on disk.
                            MessageBox.Show(ex.Message, Resources.Strings.saveImageErrorTitle);
                        }

                    }
                }
            }
        }
    }

}
