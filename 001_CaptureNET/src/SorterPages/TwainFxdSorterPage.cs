/*
 * Hosts a Windows Forms page that captures the front and back image of one item, either from a
 * TWAIN scanner through TWAINCSToolkit or from image files the user picks, lets the user crop each
 * image, and hands the pair on as a ScanItemReadyEventArgs. Initialize creates the toolkit and
 * lists the installed drivers, openCloseButton opens the chosen source and sets its capabilities,
 * and scanButton starts each acquisition. Transferred bitmaps arrive in ReportImage, move to the
 * UI thread and are loaded into the crop control. Each ImageDone event from that control stores a
 * JPEG buffer and advances scanButton's text, which serves as the step state for the next click.
 * The flags imageCapturedBool, frontCapturedBool, isFrontImg and tkOpenBool are shared between
 * these handlers, and FormClosing sets isClosing before releasing the driver so that late
 * callbacks are refused.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using TWAINWorkingGroup;
using TWAINWorkingGroupToolkit;
using System.Reflection;

namespace CaptureNET.SorterPages
{
    /// <summary>
    /// Implements the BaseSorterPage calls Initialize, GetScanInfo, StartScan, StopScan and
    /// Shutdown, and answers each one with a WscEvents call. StartScan and StopScan only report
    /// that they were skipped, because capture is driven by the buttons on the form.
    /// </summary>
    internal class TwainFxdSorterPage : BaseSorterPage
    {
        #region Variables
        /// <summary>
        /// Kept from Initialize. Its m_seqStart and m_nSequenceIncrement give the sequence number
        /// of each item built in cropImageControl1_ImageDone.
        /// </summary>
        private InitReqMessage initMsg;
        private TWAINCSToolkit twainToolkit;
        /// <summary>
        /// Holds the full CSV identity strings of the installed drivers in the same order as the
        /// twainDevicesComboBox items, so a combo index selects the identity to send to the
        /// toolkit.
        /// </summary>
        private List<string> identityList;
        /// <summary>
        /// Set once the current acquisition has delivered all the images it will use. The process
        /// helpers ignore further bitmaps until scanButton_Click clears it for the next scan.
        /// </summary>
        private bool imageCapturedBool;
        /// <summary>
        /// In duplex mode, tells whether the next bitmap is the front (false) or the back (true) of
        /// the item.
        /// </summary>
        private bool frontCapturedBool;
        /// <summary>
        /// Holds the duplex pair for the current item: index 0 is the front and index 1 the back.
        /// The back waits here until the front has been cropped, and the array is recreated on each
        /// duplex scan click.
        /// </summary>
        private Bitmap[] duplexImgArray;
        /// <summary>
        /// True only when the open source reports a CAP_DUPLEX value other than 0. While it is
        /// false, capture-mode changes are not sent to the scanner.
        /// </summary>
        private bool duplexAvailableBool;
        /// <summary>
        /// True while a TWAIN source is open. FormClosing and import mode call CloseDriver only
        /// when it is set.
        /// </summary>
        private bool tkOpenBool;
        /// <summary>
        /// Tells cropImageControl1_ImageDone whether the image just cropped is the front or the
        /// back, and so which buffer of itemArg it fills.
        /// </summary>
        private bool isFrontImg;
        /// <summary>
        /// Set at the start of FormClosing. After that, ReportImage answers every callback with
        /// RESET.
        /// </summary>
        private bool isClosing;
        /// <summary>
        /// Created when the front image is cropped and completed when the back is cropped. It is
        /// raised through WscEvents.OnScanItemReady on the Complete Scan click.
        /// </summary>
        private ScanItemReadyEventArgs itemArg;
        /// <summary>
        /// Set from the imported front file's extension in scanButton_Click; backFormat is set the
        /// same way for the back file.
        /// </summary>
        private ImageFormat frontFormat;
        private ImageFormat backFormat;
        /// <summary>
        /// Set by Shutdown before it closes the form, so FormClosing raises ShutdownEvent instead
        /// of clearing the WscEvents flags. FormClosing clears it again afterwards.
        /// </summary>
        private bool shutdownCalled = false;
        #endregion

        #region Controls
        private CropImageControl.CropImageControl cropImageControl1;
        private GroupBox scanInfoGroupBox;
        private Label osLabel;
        private Label releaseLabel;
        private Label apiLabel;
        private Label snLabel;
        private Label makeLabel;
        private Label modelLabel;
        private GroupBox twainSetGroupBox;
        private Label twainDevicesLabel;
        private ComboBox twainDevicesComboBox;
        private Button settingsButton;
        private Button openCloseButton;
        private Button setDefaultButton;
        private Label capModeLabel;
        private ComboBox capModeComboBox;
        private Button scanButton;
        private PictureBox backImgPictureBox;
        private PictureBox frontImgPictureBox;
        private CheckBox useNativeCheckBox;
        private Button clearButton;
        private OpenFileDialog openFileDialog1;
        #endregion

        public string statusString { get; set; }
        /// <summary>
        /// These scanner details are filled in when a source is opened or import mode is turned on.
        /// GetScanInfo and ScanInfoEvent report them.
        /// </summary>
        public string makeString { get; set; }
        public string modelString { get; set; }
        public string snString { get; set; }
        public string apiVerString { get; set; }
        public string releaseString { get; set; }
        public string osVerString { get; set; }

        public TwainFxdSorterPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores msg, prepares the file dialog, creates the toolkit and fills the device list. Any
        /// exception is reported as both an error and a failed init, and the form is then closed,
        /// which runs FormClosing.
        /// </summary>
        public override void Initialize(InitReqMessage msg)
        {
            try
            {
                initMsg = msg;
                openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                openFileDialog1.Filter = "Image Files (*.bmp;*.jpg;*.gif;*.tif;*.png*;)|*.bmp;*.jpg;*.gif;*.tif;*.png*;|All files (*.*)|*.*";

                // ReportImage is passed as the callback for transferred images. RunInUiThread and
                // this form are passed so the toolkit can have work run on the form's UI thread.
                // The application's version numbers are taken from the executing assembly's major
                // and build numbers, each cast to ushort.
                twainToolkit = new TWAINCSToolkit(
                    Handle,
                    null,
                    ReportImage,
                    null,
                    "WELSAVO", // manufacturer
                    "DirectLink Merchant", // family
                    "WebScan", // product
                    2, // country
                    3, // language
                    new string[] { "DF_APP2", "DG_CONTROL", "DG_IMAGE" }, // supported DATs
                    "USA",
                    "testing...",
                    "ENGLISH_USA",
                    (ushort)Assembly.GetExecutingAssembly().GetName().Version.Major,
                    (ushort)Assembly.GetExecutingAssembly().GetName().Version.Build,
                    false,
                    true,
                    TwainFxdSorterPage.RunInUiThread,
                    this
                    );

                // Resets state before the device scan: no source is open, and duplex support stays
                // unknown until openCloseButton_Click queries CAP_DUPLEX.
                identityList = new List<string>();
                duplexAvailableBool = false;
                tkOpenBool = false;
                isClosing = false;

                // Stays -1 when no identity equals szCurrent, which leaves the device list with no
                // selection.
                int iCurrent = -1;
                string szCurrent = "";
                // Each entry is a CSV identity. szCurrent comes back by ref and is compared with
                // each entry to find the one to preselect. A null result shows the message, and
                // the list stays empty.
                string[] identities = twainToolkit.GetDrivers(ref szCurrent);
                if (identities == null)
                {
                    MessageBox.Show("There are no TWAIN drivers installed on this system...");
                }
                else
                {
                    for (int i = 0; i < identities.Length; i++)
                    {
                        string szIdentity = identities[i];
                        identityList.Add(szIdentity);
                        // CsvParse splits the identity into fields. Field 11 is the text shown in
                        // the list, while the unparsed string is kept in identityList for later
                        // Send calls.
                        string[] as_device_identity = TWAINCSToolkit.CsvParse(szIdentity);
                        twainDevicesComboBox.Items.Add(as_device_identity[11]);
                        if (szIdentity == szCurrent)
                            iCurrent = i;
                    }
                }

                twainDevicesComboBox.SelectedIndex = iCurrent;

                // Reported only after the device list is built. A failure anywhere above goes to
                // the catch instead.
                WscEvents.InitEvent(this, true, "WebScan TWAIN FXD initialized successfully.");
            }
            catch (Exception e)
            {
                WscEvents.ErrorEvent(this, 200, "Initialize Error: " + e.Message);
                // Both events are raised before Close, so listeners learn of the failure before
                // FormClosing runs.
                WscEvents.InitEvent(this, false, "Initialize Error: " + e.Message);
                Close();
            }
        }

        /// <summary>
        /// Reports the stored scanner strings without contacting the scanner. Any property that has
        /// not been set is passed as null.
        /// </summary>
        public override void GetScanInfo()
        {
            try
            {
                WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.", makeString, modelString, snString, apiVerString, releaseString, osVerString);
            }
            catch (Exception e)
            {
                WscEvents.ErrorEvent(this, -201, "Failed to retrieve scanner info: " + e.Message);
                // On failure each field is reported as N/A, so listeners always receive six
                // values.
                WscEvents.ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + e.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        public override void StartScan()
        {
            // Reports success without starting anything. Acquisition begins from scanButton_Click
            // instead.
            WscEvents.StartScanEvent(this, true, "Start call skipped.  StartFeed not supported with this interface type.");
        }

        public override void StopScan()
        {
            WscEvents.StopScanEvent(this, true, "Stop call skipped.  StopFeed not supported with this interface type.");
        }

        // needed to support closing window from background thread
        private delegate void CloseDelegate();
        private void Del_Close()
        {
            Close();
        }

        /// <summary>
        /// Marks the close as a requested shutdown before closing, so FormClosing raises
        /// ShutdownEvent. When called off the UI thread, Close runs through Invoke, which blocks
        /// until the form has handled it.
        /// </summary>
        public override void Shutdown()
        {
            shutdownCalled = true;

            if (InvokeRequired)
            {
                CloseDelegate d = new CloseDelegate(Del_Close);
                Invoke(d, new object[] { });
            }
            else
            {
                Close();
            }
        }

        #region Event Handlers
        private void TwainFxdSorterPage_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens or closes the source depending on the button's text. Opening sends MSG_OPENDS and
        /// then sets capabilities in a fixed order. Any failing step shows a message, closes the
        /// driver and returns the controls to the closed state. Only when every step passes are the
        /// scanner labels filled, the buttons enabled and tkOpenBool set.
        /// </summary>
        private void openCloseButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            if (openCloseButton.Text == "Open")
            {
                try
                {
                    // The combo index picks the matching full identity, because identityList was
                    // filled in the same order as the combo items.
                    string szCsvIdentity = identityList[twainDevicesComboBox.SelectedIndex];
                    TWAIN.STS sts;
                    string szStatus="";
                    string szCapability;

                    // szCsvIdentity is passed by ref, so the toolkit may rewrite it. The make and
                    // model parsing further down reads its value after this call.
                    sts = twainToolkit.Send("DG_CONTROL", "DAT_IDENTITY", "MSG_OPENDS", ref szCsvIdentity, ref szStatus);
                    if (sts != TWAIN.STS.SUCCESS)
                    {
                        MessageBox.Show("Unable to open scanner (it is turned on and plugged in?)");
                        Cursor = Cursors.Default;
                        return;
                    }

                    // szStatus is cleared before each Send because it is a ref argument that still
                    // carries the previous call's text.
                    szStatus = "";
                    // The memory transfer setting must succeed, like the indicator setting below.
                    // The later capabilities also accept CAPUNSUPPORTED.
                    szCapability = "ICAP_XFERMECH,TWON_ONEVALUE,TWTY_UINT16,2";
                    sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus);
                    if (sts != TWAIN.STS.SUCCESS)
                    {
                        MessageBox.Show("Could not set the memory transfer mechanism. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                        // From here on every failure closes the source opened above, so the next
                        // Open can open it again.
                        twainToolkit.CloseDriver();
                        openCloseButton.Text = "Open";
                        setDefaultButton.Enabled = false;
                        settingsButton.Enabled = false;
                        // Setting SelectedIndex to -1 fires capModeComboBox_SelectedIndexChanged,
                        // which disables scanButton.
                        capModeComboBox.SelectedIndex = -1;
                        capModeComboBox.Enabled = false;
                        Cursor = Cursors.Default;
                        return;
                    }

                    szStatus = "";
                    // Turns the source's indicators off (boolean 0). A failure here ends the open,
                    // unlike the optional capabilities that follow.
                    szCapability = "CAP_INDICATORS,TWON_ONEVALUE,TWTY_BOOL,0";
                    sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus);
                    if (sts != TWAIN.STS.SUCCESS)
                    {
                        MessageBox.Show("Could not set the indicator capability. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                        twainToolkit.CloseDriver();
                        openCloseButton.Text = "Open";
                        setDefaultButton.Enabled = false;
                        settingsButton.Enabled = false;
                        capModeComboBox.SelectedIndex = -1;
                        capModeComboBox.Enabled = false;
                        Cursor = Cursors.Default;
                        return;
                    }

                    szStatus = "";
                    szCapability = "ICAP_AUTOMATICDESKEW,TWON_ONEVALUE,TWTY_BOOL,1";
                    // From here on each capability is optional. SUCCESS or CAPUNSUPPORTED moves on
                    // to the next nested switch, while any other status shows its message and
                    // closes the driver. A source that lacks a feature can therefore still be
                    // opened.
                    switch (sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus))
                    {
                        case TWAIN.STS.SUCCESS:
                        case TWAIN.STS.CAPUNSUPPORTED:
                            szStatus = "";
                            // Horizontal resolution is set to 200 as a FIX32 value, and the next
                            // step sets vertical resolution to the same value.
                            szCapability = "ICAP_XRESOLUTION,TWON_ONEVALUE,TWTY_FIX32,200";
                            switch (sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus))
                            {
                                case TWAIN.STS.SUCCESS:
                                case TWAIN.STS.CAPUNSUPPORTED:
                                    szStatus = "";
                                    szCapability = "ICAP_YRESOLUTION,TWON_ONEVALUE,TWTY_FIX32,200";
                                    switch (sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus))
                                    {
                                        case TWAIN.STS.SUCCESS:
                                        case TWAIN.STS.CAPUNSUPPORTED:
                                            szStatus = "";
                                            szCapability = "ICAP_PIXELTYPE,TWON_ONEVALUE,TWTY_UINT16,1";
                                            switch (sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus))
                                            {
                                                case TWAIN.STS.SUCCESS:
                                                case TWAIN.STS.CAPUNSUPPORTED:
                                                    szStatus = "";
                                                    szCapability = "ICAP_AUTOMATICDESKEW,TWON_ONEVALUE,TWTY_BOOL,1";
                                                    switch (sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus))
                                                    {
                                                        case TWAIN.STS.SUCCESS:
                                                        case TWAIN.STS.CAPUNSUPPORTED:
                                                            szStatus = "";
                                                            // Bit depth 8 is set after ICAP_PIXELTYPE, because
                                                            // in TWAIN the bit depths a source accepts depend on
                                                            // its current pixel type.
                                                            szCapability = "ICAP_BITDEPTH,TWON_ONEVALUE,TWTY_UINT16,8";
                                                            switch (sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus))
                                                            {
                                                                case TWAIN.STS.SUCCESS:
                                                                case TWAIN.STS.CAPUNSUPPORTED:
                                                                    szStatus = "";
                                                                    szCapability = "ICAP_AUTOMATICBORDERDETECTION,TWON_ONEVALUE,TWTY_BOOL,1";
                                                                    switch (sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus))
                                                                    {
                                                                        case TWAIN.STS.SUCCESS:
                                                                        case TWAIN.STS.CAPUNSUPPORTED:
                                                                            szStatus = "";
                                                                            szCapability = "ICAP_AUTOBRIGHT,TWON_ONEVALUE,TWTY_BOOL,1";
                                                                            switch (sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szCapability, ref szStatus))
                                                                            {
                                                                                case TWAIN.STS.SUCCESS:
                                                                                case TWAIN.STS.CAPUNSUPPORTED:
                                                                                    szStatus = "";
                                                                                    // MSG_GETCURRENT reads a value. On entry
                                                                                    // szCapability holds only the capability name, and
                                                                                    // afterwards it holds the toolkit's CSV reply, which
                                                                                    // is why it is split below.
                                                                                    szCapability = "CAP_DUPLEX";
                                                                                    switch (sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_GETCURRENT", ref szCapability, ref szStatus))
                                                                                    {
                                                                                        case TWAIN.STS.CAPUNSUPPORTED:  // typically this means the scanner is a simplex...
                                                                                            duplexAvailableBool = false;
                                                                                            // Selecting Simplex fires
                                                                                            // capModeComboBox_SelectedIndexChanged. That handler
                                                                                            // enables scanButton as Scan Front and sends
                                                                                            // nothing, because duplexAvailableBool is false.
                                                                                            capModeComboBox.SelectedIndex = 0;
                                                                                            break;
                                                                                        case TWAIN.STS.SUCCESS:
                                                                                            {
                                                                                                // The value is the last CSV field. For example, a
                                                                                                // reply ending in ",0" selects Simplex (index 0).
                                                                                                // Any other last field marks duplex as available and
                                                                                                // clears the selection so the user must choose a
                                                                                                // mode.
                                                                                                string[] caps = szCapability.Split(new char[] { ',' });
                                                                                                if (caps[caps.Length - 1] == "0")
                                                                                                {
                                                                                                    duplexAvailableBool = false;
                                                                                                    capModeComboBox.SelectedIndex = 0;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    duplexAvailableBool = true;
                                                                                                    // With no selection, scanButton stays disabled until
                                                                                                    // a mode is picked, and that pick sends
                                                                                                    // CAP_DUPLEXENABLED.
                                                                                                    capModeComboBox.SelectedIndex = -1;
                                                                                                    capModeComboBox.Enabled = true;
                                                                                                }
                                                                                                break;
                                                                                            }
                                                                                        default:
                                                                                            // Any status other than SUCCESS or CAPUNSUPPORTED
                                                                                            // leaves duplex support unknown, so the open is
                                                                                            // abandoned like the other failed steps.
                                                                                            MessageBox.Show("Could not get the duplex capability. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                                                                                            twainToolkit.CloseDriver();
                                                                                            openCloseButton.Text = "Open";
                                                                                            setDefaultButton.Enabled = false;
                                                                                            settingsButton.Enabled = false;
                                                                                            capModeComboBox.SelectedIndex = -1;
                                                                                            capModeComboBox.Enabled = false;
                                                                                            Cursor = Cursors.Default;
                                                                                            return;
                                                                                    }

                                                                                    // Make and model are the last two comma-separated
                                                                                    // fields of the identity, and apiVerString is field
                                                                                    // 5.
                                                                                    string[] as_device_identity = szCsvIdentity.Split(new char[] { ',' });
                                                                                    makeString = as_device_identity[as_device_identity.Length - 2];
                                                                                    modelString = as_device_identity[as_device_identity.Length - 1];
                                                                                    apiVerString = as_device_identity[5];

                                                                                    szStatus = "";
                                                                                    szCapability = "CAP_SERIALNUMBER";
                                                                                    // The serial number is read the same way as
                                                                                    // CAP_DUPLEX, taking the last field of the reply. A
                                                                                    // status other than SUCCESS shows N/A instead of
                                                                                    // failing the open.
                                                                                    sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_GETCURRENT", ref szCapability, ref szStatus);
                                                                                    if (sts != TWAIN.STS.SUCCESS)
                                                                                    {
                                                                                        snString = "N/A";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        string[] asserial_number = szCapability.Split(new char[] { ',' });
                                                                                        snString = asserial_number[asserial_number.Length - 1];
                                                                                    }

                                                                                    // The OS string comes from the running machine, not
                                                                                    // from the scanner.
                                                                                    osVerString = Environment.OSVersion.ToString();

                                                                                    makeLabel.Text = "Make: " + makeString;
                                                                                    modelLabel.Text = "Model: " + modelString;
                                                                                    snLabel.Text = "SN#: " + snString;
                                                                                    apiLabel.Text = "API Ver: " + apiVerString;
                                                                                    // The label shows releaseString as the property
                                                                                    // currently holds it; this path does not assign it.
                                                                                    releaseLabel.Text = "Release: " + releaseString;
                                                                                    osLabel.Text = "OS: " + osVerString;

                                                                                    // Reached only after every capability call has
                                                                                    // passed. tkOpenBool is what FormClosing and import
                                                                                    // mode check before calling CloseDriver.
                                                                                    openCloseButton.Text = "Close";
                                                                                    setDefaultButton.Enabled = true;
                                                                                    settingsButton.Enabled = true;
                                                                                    capModeComboBox.Enabled = true;
                                                                                    tkOpenBool = true;

                                                                                    // Scanner info is pushed to WscEvents here as well
                                                                                    // as on request through GetScanInfo.
                                                                                    WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.", makeString, modelString, snString, apiVerString, releaseString, osVerString);

                                                                                    break;
                                                                                default:
                                                                                    MessageBox.Show("Could not enable autobright. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                                                                                    twainToolkit.CloseDriver();
                                                                                    openCloseButton.Text = "Open";
                                                                                    setDefaultButton.Enabled = false;
                                                                                    settingsButton.Enabled = false;
                                                                                    capModeComboBox.SelectedIndex = -1;
                                                                                    capModeComboBox.Enabled = false;
                                                                                    Cursor = Cursors.Default;
                                                                                    return;
                                                                            }
                                                                            break;
                                                                        default:
                                                                            MessageBox.Show("Could not enable automatic border detection. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                                                                            twainToolkit.CloseDriver();
                                                                            openCloseButton.Text = "Open";
                                                                            setDefaultButton.Enabled = false;
                                                                            settingsButton.Enabled = false;
                                                                            capModeComboBox.SelectedIndex = -1;
                                                                            capModeComboBox.Enabled = false;
                                                                            Cursor = Cursors.Default;
                                                                            return;
                                                                    }
                                                                    break;
                                                                default:
                                                                    MessageBox.Show("Could not set the bit depth. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                                                                    twainToolkit.CloseDriver();
                                                                    openCloseButton.Text = "Open";
                                                                    setDefaultButton.Enabled = false;
                                                                    settingsButton.Enabled = false;
                                                                    capModeComboBox.SelectedIndex = -1;
                                                                    capModeComboBox.Enabled = false;
                                                                    Cursor = Cursors.Default;
                                                                    return;
                                                            }
                                                            break;
                                                        default:
                                                            MessageBox.Show("Could not set the Automatic Deskew capability. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                                                            twainToolkit.CloseDriver();
                                                            openCloseButton.Text = "Open";
                                                            setDefaultButton.Enabled = false;
                                                            settingsButton.Enabled = false;
                                                            capModeComboBox.SelectedIndex = -1;
                                                            capModeComboBox.Enabled = false;
                                                            Cursor = Cursors.Default;
                                                            return;
                                                    }
                                                    break;
                                                default:
                                                    MessageBox.Show("Could not set the pixel type. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                                                    twainToolkit.CloseDriver();
                                                    openCloseButton.Text = "Open";
                                                    setDefaultButton.Enabled = false;
                                                    settingsButton.Enabled = false;
                                                    capModeComboBox.SelectedIndex = -1;
                                                    capModeComboBox.Enabled = false;
                                                    Cursor = Cursors.Default;
                                                    return;
                                            }
                                            break;
                                        default:
                                            MessageBox.Show("Could not set the Y-Resolution. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                                            twainToolkit.CloseDriver();
                                            openCloseButton.Text = "Open";
                                            setDefaultButton.Enabled = false;
                                            settingsButton.Enabled = false;
                                            capModeComboBox.SelectedIndex = -1;
                                            capModeComboBox.Enabled = false;
                                            Cursor = Cursors.Default;
                                            return;
                                    }
                                    break;
                                default:
                                    MessageBox.Show("Could not set the X-Resolution. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                                    twainToolkit.CloseDriver();
                                    openCloseButton.Text = "Open";
                                    setDefaultButton.Enabled = false;
                                    settingsButton.Enabled = false;
                                    capModeComboBox.SelectedIndex = -1;
                                    capModeComboBox.Enabled = false;
                                    Cursor = Cursors.Default;
                                    return;
                            }
                            break;
                        default:
                            MessageBox.Show("Could not set the Automatic Deskew capability. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                            twainToolkit.CloseDriver();
                            openCloseButton.Text = "Open";
                            setDefaultButton.Enabled = false;
                            settingsButton.Enabled = false;
                            capModeComboBox.SelectedIndex = -1;
                            capModeComboBox.Enabled = false;
                            Cursor = Cursors.Default;
                            return;
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any step above takes the same cleanup route as a failed
                    // status. The cursor is reset after the if/else.
                    MessageBox.Show(ex.ToString());
                    twainToolkit.CloseDriver();
                    openCloseButton.Text = "Open";
                    setDefaultButton.Enabled = false;
                    settingsButton.Enabled = false;
                    capModeComboBox.SelectedIndex = -1;
                    capModeComboBox.Enabled = false;
                }
            }
            else
            {
                try
                {
                    // tkOpenBool is cleared only after CloseDriver returns. If that call throws,
                    // the flag stays set and FormClosing will call CloseDriver again.
                    twainToolkit.CloseDriver();
                    openCloseButton.Text = "Open";
                    setDefaultButton.Enabled = false;
                    settingsButton.Enabled = false;
                    capModeComboBox.SelectedIndex = -1;
                    capModeComboBox.Enabled = false;
                    tkOpenBool = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Sends the selected identity with DAT_IDENTITY MSG_SET. The confirmation uses the combo
        /// box text, which is the display name added in Initialize.
        /// </summary>
        private void setDefaultButton_Click(object sender, EventArgs e)
        {
            try
            {
                string identity = identityList[twainDevicesComboBox.SelectedIndex];
                string szStatus = "";
                twainToolkit.Send("DG_CONTROL", "DAT_IDENTITY", "MSG_SET", ref identity, ref szStatus);
                MessageBox.Show("\"" + twainDevicesComboBox.Text + "\" is now the default TWAIN device.");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Opens only the source's own settings dialog through MSG_ENABLEDSUIONLY. szParams is the
        /// TW_USERINTERFACE triple ShowUI=1, ModalUI=0, with the form's window handle as parent.
        /// </summary>
        private void settingsButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing the capture mode disables scanButton through its change handler. The
                // user must then choose a mode again, which sends CAP_DUPLEXENABLED again on a
                // duplex source.
                if (capModeComboBox.Enabled)
                {
                    capModeComboBox.SelectedIndex = -1;
                }
                string szParams = "1,0," + Handle.ToString();
                string szStatus = "";
                TWAIN.STS sts = twainToolkit.Send("DG_CONTROL", "DAT_USERINTERFACE", "MSG_ENABLEDSUIONLY", ref szParams, ref szStatus);
                if (sts != TWAIN.STS.SUCCESS)
                {
                    MessageBox.Show("DAT_USERINTERFACE-MSG_ENABLEDSUIONLY failed. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The selection index matches the items added in InitializeComponent: 0 is Simplex and 1
        /// is Duplex. For a duplex-capable source the choice is sent as CAP_DUPLEXENABLED 0 or 1.
        /// On failure the selection is reset to -1, which runs this handler again; that run skips
        /// the send and disables scanButton.
        /// </summary>
        private void capModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (duplexAvailableBool && capModeComboBox.SelectedIndex > -1)
            {
                try
                {
                    string szParams;
                    if (capModeComboBox.SelectedIndex == 0)
                        szParams = "CAP_DUPLEXENABLED,TWON_ONEVALUE,TWTY_UINT16,0";
                    else
                        szParams = "CAP_DUPLEXENABLED,TWON_ONEVALUE,TWTY_UINT16,1";
                    string szStatus = "";
                    TWAIN.STS sts = twainToolkit.Send("DG_CONTROL", "DAT_CAPABILITY", "MSG_SET", ref szParams, ref szStatus);
                    if (sts != TWAIN.STS.SUCCESS)
                    {
                        MessageBox.Show("Error setting scan mode: sts=" + sts.ToString() + " -- szIdentity=" + szParams);
                        capModeComboBox.SelectedIndex = -1;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    capModeComboBox.SelectedIndex = -1;
                }
            }
            // The text set here is the first step of the chosen mode's sequence in
            // scanButton_Click.
            if (capModeComboBox.SelectedIndex == -1)
                scanButton.Enabled = false;
            else
            {
                if (capModeComboBox.SelectedIndex == 0)
                {
                    scanButton.Enabled = true;
                    scanButton.Text = "Scan Front";
                }
                else
                {
                    scanButton.Enabled = true;
                    scanButton.Text = "Scan Item";
                }
            }
        }

        /// <summary>
        /// Import mode disables both TWAIN group boxes, arms the Import Front step and reports
        /// import details instead of scanner details. Leaving import mode re-enables the groups and
        /// clears any images.
        /// </summary>
        private void useNativeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (useNativeCheckBox.Checked)
                {
                    twainSetGroupBox.Enabled = false;
                    scanInfoGroupBox.Enabled = false;
                    scanButton.Text = "Import Front";
                    scanButton.Enabled = true;

                    cropImageControl1.SetImage(null);
                    frontImgPictureBox.Image = null;
                    backImgPictureBox.Image = null;

                    // Import mode reports IMPORT as make and model and N/A for the scanner-only
                    // fields. GetScanInfo returns these values until a source is opened again.
                    makeString = "IMPORT";
                    modelString = "IMPORT";
                    snString = "N/A";
                    apiVerString = "N/A";
                    releaseString = "N/A";
                    osVerString = Environment.OSVersion.ToString();
                    WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.", makeString, modelString, snString, apiVerString, releaseString, osVerString);

                    // Import mode drops the open scanner, and tkOpenBool with it, so FormClosing
                    // does not call CloseDriver again.
                    if (tkOpenBool)
                    {
                        twainToolkit.CloseDriver();
                        openCloseButton.Text = "Open";
                        tkOpenBool = false;
                    }
                }
                else
                {
                    twainSetGroupBox.Enabled = true;
                    scanInfoGroupBox.Enabled = true;
                    scanButton.Text = "Scan Front";
                    // Leaving import mode allows scanning again only if the scanner is open and a
                    // capture mode is still chosen.
                    scanButton.Enabled = tkOpenBool && capModeComboBox.SelectedIndex != -1;
                    cropImageControl1.SetImage(null);
                    frontImgPictureBox.Image = null;
                    backImgPictureBox.Image = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// scanButton's text is the step state. Simplex goes Scan Front, Rescan Front, then Scan
        /// Back and Rescan Back after the front crop, then Complete Scan. Duplex goes Scan Item,
        /// Rescan Item, then Complete Scan. Import goes Import Front, Import Back, Complete Scan.
        /// Any text not matched by a branch is Complete Scan, which raises OnScanItemReady with
        /// itemArg and closes the form.
        /// </summary>
        private void scanButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (useNativeCheckBox.Checked)
                {
                    if (scanButton.Text == "Import Front")
                    {
                        if (openFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            string fileExt = Path.GetExtension(openFileDialog1.FileName);
                            // The extension is upper-cased before comparing, so .Jpg and .JPG both
                            // match. Any extension not listed, including .tif, maps to TIFF.
                            if (fileExt.ToUpper() == ".BMP")
                            {
                                frontFormat = ImageFormat.Bmp;
                            }
                            else if (fileExt.ToUpper() == ".JPG")
                            {
                                frontFormat = ImageFormat.Jpeg;
                            }
                            else if (fileExt.ToUpper() == ".JPEG")
                            {
                                frontFormat = ImageFormat.Jpeg;
                            }
                            else if (fileExt.ToUpper() == ".GIF")
                            {
                                frontFormat = ImageFormat.Gif;
                            }
                            else if (fileExt.ToUpper() == ".PNG")
                            {
                                frontFormat = ImageFormat.Png;
                            }
                            else
                            {
                                frontFormat = ImageFormat.Tiff;
                            }

                            // The loaded image goes into the crop control. The front buffer is
                            // written only when the control's ImageDone fires.
                            Image f = Image.FromFile(openFileDialog1.FileName);
                            cropImageControl1.SetImage(f);
                            isFrontImg = true;
                        }
                    }
                    else if (scanButton.Text == "Import Back")
                    {
                        if (openFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            string fileExt = Path.GetExtension(openFileDialog1.FileName);

                            if (fileExt.ToUpper() == ".BMP")
                            {
                                backFormat = ImageFormat.Bmp;
                            }
                            else if (fileExt.ToUpper() == ".JPG")
                            {
                                backFormat = ImageFormat.Jpeg;
                            }
                            else if (fileExt.ToUpper() == ".JPEG")
                            {
                                backFormat = ImageFormat.Jpeg;
                            }
                            else if (fileExt.ToUpper() == ".GIF")
                            {
                                backFormat = ImageFormat.Gif;
                            }
                            else if (fileExt.ToUpper() == ".PNG")
                            {
                                backFormat = ImageFormat.Png;
                            }
                            else
                            {
                                backFormat = ImageFormat.Tiff;
                            }

                            Image f = Image.FromFile(openFileDialog1.FileName);
                            cropImageControl1.SetImage(f);
                            isFrontImg = false;
                        }
                    }
                    else
                    {
                        // Complete Scan in import mode: itemArg already holds both buffers from
                        // the two crops.
                        WscEvents.OnScanItemReady(this, itemArg);
                        Close();
                    }
                }
                else if (capModeComboBox.SelectedIndex == 0)
                {
                    // Cleared so that ProcessSimplexImg accepts the first bitmap of this
                    // acquisition.
                    imageCapturedBool = false;

                    // Scan and Rescan of one side both target that side. Only the first press
                    // renames the button.
                    if (scanButton.Text == "Scan Front")
                    {
                        isFrontImg = true;
                        scanButton.Text = "Rescan Front";
                    }
                    else if (scanButton.Text == "Rescan Front")
                    {
                        isFrontImg = true;
                    }
                    else if (scanButton.Text == "Scan Back")
                    {
                        isFrontImg = false;
                        scanButton.Text = "Rescan Back";
                    }
                    else if (scanButton.Text == "Rescan Back")
                    {
                        isFrontImg = false;
                    }
                    else
                    {
                        // Complete Scan in simplex mode: the event is raised and the form closes
                        // without enabling the source.
                        WscEvents.OnScanItemReady(this, itemArg);
                        Close();
                        return;
                    }

                    string szParams;
                    string szStatus = "";
                    // TW_USERINTERFACE with ShowUI=0, ModalUI=0 and the form as parent, so
                    // MSG_ENABLEDS starts acquisition without the source's dialog. Images arrive
                    // later through ReportImage, not from this call.
                    szParams = "0,0," + Handle.ToString();
                    TWAIN.STS sts = twainToolkit.Send("DG_CONTROL", "DAT_USERINTERFACE", "MSG_ENABLEDS", ref szParams, ref szStatus);
                    if (sts != TWAIN.STS.SUCCESS)
                    {
                        MessageBox.Show("DAT_USERINTERFACE-MSG_ENABLEDS failed. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                    }
                }
                else
                {
                    // A duplex press resets both capture flags and allocates a fresh two-slot
                    // array, so Rescan Item discards the previous pair and clears the previews.
                    imageCapturedBool = false;
                    frontCapturedBool = false;
                    duplexImgArray = new Bitmap[2];
                    frontImgPictureBox.Image = null;
                    backImgPictureBox.Image = null;

                    if (scanButton.Text == "Scan Item")
                    {
                        isFrontImg = true;
                        scanButton.Text = "Rescan Item";
                    }
                    else if (scanButton.Text == "Rescan Item")
                    {
                        isFrontImg = true;
                    }
                    else
                    {
                        // Complete Scan in duplex mode: both buffers were filled by the two crops
                        // of the pair.
                        WscEvents.OnScanItemReady(this, itemArg);
                        Close();
                        return;
                    }

                    string szParams;
                    string szStatus = "";
                    szParams = "0,0," + Handle.ToString();
                    TWAIN.STS sts = twainToolkit.Send("DG_CONTROL", "DAT_USERINTERFACE", "MSG_ENABLEDS", ref szParams, ref szStatus);
                    if (sts != TWAIN.STS.SUCCESS)
                    {
                        MessageBox.Show("DAT_USERINTERFACE-MSG_ENABLEDS failed. sts=" + sts.ToString() + " -- szStatus=" + szStatus);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns to the first step of the current mode without touching the source or itemArg.
        /// The next front crop builds a new itemArg.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            try
            {
                frontImgPictureBox.Image = null;
                backImgPictureBox.Image = null;
                cropImageControl1.SetImage(null);
                isFrontImg = true;
                if (useNativeCheckBox.Checked)
                    scanButton.Text = "Import Front";
                else
                {
                    if (capModeComboBox.SelectedIndex == 0)
                        scanButton.Text = "Scan Front";
                    else
                        scanButton.Text = "Scan Item";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs when the user finishes cropping. A front crop creates a new itemArg with item
        /// number 1 and sequence number m_seqStart + m_nSequenceIncrement; for example, 100 + 1
        /// gives 101. It stores the front as JPEG. A back crop adds the back buffer to that same
        /// itemArg. BmpToByteArray returns null if encoding fails, so a buffer can be null.
        /// </summary>
        private void cropImageControl1_ImageDone(object sender, CropImageControl.ImageDoneEventArgs e)
        {
            if (useNativeCheckBox.Checked)
            {
                if (isFrontImg)
                {
                    itemArg = new ScanItemReadyEventArgs();
                    itemArg.m_nItemNum = 1;
                    itemArg.m_nSequenceNum = initMsg.m_seqStart + initMsg.m_nSequenceIncrement;
                    itemArg.m_strMicrLine = "";
                    itemArg.m_pBWFrontImgBuf = BmpToByteArray(e.endImg, ImageFormat.Jpeg);
                    frontImgPictureBox.Image = e.endImg;

                    scanButton.Text = "Import Back";
                }
                else
                {
                    itemArg.m_pBWBackImgBuf = BmpToByteArray(e.endImg, ImageFormat.Jpeg);
                    backImgPictureBox.Image = e.endImg;

                    scanButton.Text = "Complete Scan";
                }
                // Clearing the crop control readies it for the next import.
                cropImageControl1.SetImage(null);
            }
            else
            {
                if (capModeComboBox.SelectedIndex == 0)
                {
                    if (isFrontImg)
                    {
                        itemArg = new ScanItemReadyEventArgs();
                        itemArg.m_nItemNum = 1;
                        itemArg.m_nSequenceNum = initMsg.m_seqStart + initMsg.m_nSequenceIncrement;
                        itemArg.m_strMicrLine = "";
                        itemArg.m_pBWFrontImgBuf = BmpToByteArray(e.endImg, ImageFormat.Jpeg);
                        frontImgPictureBox.Image = e.endImg;

                        scanButton.Text = "Scan Back";
                    }
                    else
                    {
                        itemArg.m_pBWBackImgBuf = BmpToByteArray(e.endImg, ImageFormat.Jpeg);
                        backImgPictureBox.Image = e.endImg;

                        scanButton.Text = "Complete Scan";
                    }
                    // The simplex back is acquired by a separate scan, so the crop control is
                    // emptied until the Scan Back press.
                    cropImageControl1.SetImage(null);
                }
                else
                {
                    if (isFrontImg)
                    {
                        itemArg = new ScanItemReadyEventArgs();
                        itemArg.m_nItemNum = 1;
                        itemArg.m_nSequenceNum = initMsg.m_seqStart + initMsg.m_nSequenceIncrement;
                        itemArg.m_strMicrLine = "";
                        itemArg.m_pBWFrontImgBuf = BmpToByteArray(e.endImg, ImageFormat.Jpeg);
                        frontImgPictureBox.Image = e.endImg;

                        // In duplex, the back bitmap was stored in slot 1 during transfer, so
                        // after the front crop it is loaded straight into the crop control without
                        // another scan.
                        cropImageControl1.SetImage(duplexImgArray[1]);
                        isFrontImg = false;
                    }
                    else
                    {
                        itemArg.m_pBWBackImgBuf = BmpToByteArray(e.endImg, ImageFormat.Jpeg);
                        backImgPictureBox.Image = e.endImg;

                        scanButton.Text = "Complete Scan";
                        cropImageControl1.SetImage(null);
                        // Resetting to the front lets a later Rescan Item start from the front
                        // again.
                        isFrontImg = true;
                    }
                }
            }
        }

        /// <summary>
        /// Errors reported from the two named methods are dropped. Errors from any other method are
        /// shown with their message and method name.
        /// </summary>
        private void cropImageControl1_ControlError(object sender, CropImageControl.ControlErrorArgs e)
        {
            if (e.methodName != "CropImageControl_Resize" && e.methodName != "overlayPictureBox_MouseMove")
                MessageBox.Show("Crop Image Control error: " + e.controlEx.Message + "\r\n\r\nat " + e.methodName);
        }

        /// <summary>
        /// isClosing is set first so that a ReportImage callback arriving during teardown returns
        /// RESET. The driver is closed only if tkOpenBool shows a source is open, and then the
        /// toolkit is cleaned up and released. The null check covers an Initialize that failed
        /// before the toolkit was created. A close started by Shutdown raises ShutdownEvent; any
        /// other close clears the two WscEvents flags.
        /// </summary>
        private void TwainFxdSorterPage_FormClosing(object sender, FormClosingEventArgs e)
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
                MessageBox.Show("Exception at FormClosing: " + ex.Message);
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// The toolkit receives this method and the form in its constructor. a_object is cast to
        /// Control. Off the UI thread, the method calls itself again through Control.Invoke, which
        /// blocks the caller until a_action has run on the UI thread.
        /// </summary>
        public static void RunInUiThread(Object a_object, Action a_action)
        {
            Control control = (Control)a_object;
            if (control.InvokeRequired)
            {
                control.Invoke(new TWAINCSToolkit.RunInUiThreadDelegate(RunInUiThread), a_object, a_action);
            }
            else
            {
                a_action();
            }
        }

        /// <summary>
        /// Toolkit callback for each transfer. It returns RESET once closing has begun, hands the
        /// work to the UI thread, and otherwise routes a bitmap to the simplex or duplex handler
        /// according to the current capture mode. A null bitmap marks the end of a session: a
        /// status other than SUCCESS is shown, and imageCapturedBool is cleared.
        /// </summary>
        private TWAINCSToolkit.MSG ReportImage(
            string a_szTag,
            string a_szDg,
            string a_szDat,
            string a_szMsg,
            TWAIN.STS a_sts,
            Bitmap a_bitmap,
            string a_szFile,
            string a_szTwimageinfo,
            byte[] a_abImage,
            int a_iImageOffset
            )
        {
            if (isClosing)
            {
                return TWAINCSToolkit.MSG.RESET;
            }

            // Off the UI thread, the same call is queued with BeginInvoke and ENDXFER is returned
            // at once. The toolkit does not see the return value of the queued call.
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => 
                {
                    ReportImage(a_szTag,
                        a_szDg,
                        a_szDat,
                        a_szMsg,
                        a_sts,
                        a_bitmap,
                        a_szFile,
                        a_szTwimageinfo,
                        a_abImage,
                        a_iImageOffset);
                }));

                return TWAINCSToolkit.MSG.ENDXFER;
            }

            if (a_bitmap == null)
            {
                if (a_sts != TWAIN.STS.SUCCESS)
                    MessageBox.Show("End of session status: " + a_sts);
                imageCapturedBool = false;
                return TWAINCSToolkit.MSG.ENDXFER;
            }
            else
            {
                // The capture mode is read when the bitmap arrives: index 0 takes the simplex
                // path, and any other index takes the duplex path.
                if (capModeComboBox.SelectedIndex == 0)
                {
                    ProcessSimplexImg(a_bitmap);
                    
                }
                else
                {
                    ProcessDuplexImg(a_bitmap);
                }
            }
            return TWAINCSToolkit.MSG.ENDXFER;
        }

        /// <summary>
        /// Keeps only the first bitmap of an acquisition. It is loaded into the crop control, and
        /// the flag blocks later bitmaps until scanButton_Click clears it.
        /// </summary>
        private void ProcessSimplexImg(Bitmap a_bitmap)
        {
            if (!imageCapturedBool)
            {
                cropImageControl1.SetImage(a_bitmap);
                imageCapturedBool = true;
            }
        }

        /// <summary>
        /// Example with a feeder that yields three bitmaps: the first goes to slot 0 and the crop
        /// control, the second goes to slot 1 and sets imageCapturedBool, and the third is ignored.
        /// The next duplex scan click clears both flags.
        /// </summary>
        private void ProcessDuplexImg(Bitmap a_bitmap)
        {
            if (!imageCapturedBool)
            {
                if (!frontCapturedBool)
                {
                    duplexImgArray[0] = a_bitmap;
                    cropImageControl1.SetImage(a_bitmap);
                    frontCapturedBool = true;
                }
                else
                {
                    duplexImgArray[1] = a_bitmap;
                    imageCapturedBool = true;
                }
            }
        }

        /// <summary>
        /// Encodes the image into a byte array in the given format through a MemoryStream. Any
        /// exception during Save returns null instead of propagating.
        /// </summary>
        private byte[] BmpToByteArray(Image image, ImageFormat format)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    image.Save(ms, format);
                    return ms.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Builds the form's controls. capModeComboBox gets Simplex and then Duplex, the index
        /// order the capture handlers rely on. Settings, Set Default, capture mode and scan start
        /// disabled until a source is opened or import mode is chosen.
        /// </summary>
        private void InitializeComponent()
        {
            cropImageControl1 = new CropImageControl.CropImageControl();
            scanInfoGroupBox = new GroupBox();
            osLabel = new Label();
            releaseLabel = new Label();
            apiLabel = new Label();
            snLabel = new Label();
            makeLabel = new Label();
            modelLabel = new Label();
            twainSetGroupBox = new GroupBox();
            twainDevicesLabel = new Label();
            twainDevicesComboBox = new ComboBox();
            settingsButton = new Button();
            openCloseButton = new Button();
            setDefaultButton = new Button();
            capModeLabel = new Label();
            capModeComboBox = new ComboBox();
            scanButton = new Button();
            backImgPictureBox = new PictureBox();
            frontImgPictureBox = new PictureBox();
            useNativeCheckBox = new CheckBox();
            clearButton = new Button();
            openFileDialog1 = new OpenFileDialog();
            scanInfoGroupBox.SuspendLayout();
            twainSetGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)backImgPictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)frontImgPictureBox).BeginInit();
            SuspendLayout();
            // 
            // cropImageControl1
            // 
            cropImageControl1.BackColor = SystemColors.ControlDark;
            cropImageControl1.Location = new Point(12, 237);
            cropImageControl1.Name = "cropImageControl1";
            cropImageControl1.Size = new Size(300, 300);
            cropImageControl1.TabIndex = 0;
            cropImageControl1.ImageDone += new EventHandler<CropImageControl.ImageDoneEventArgs>(cropImageControl1_ImageDone);
            cropImageControl1.ControlError += new EventHandler<CropImageControl.ControlErrorArgs>(cropImageControl1_ControlError);
            // 
            // scanInfoGroupBox
            // 
            scanInfoGroupBox.Controls.Add(osLabel);
            scanInfoGroupBox.Controls.Add(releaseLabel);
            scanInfoGroupBox.Controls.Add(apiLabel);
            scanInfoGroupBox.Controls.Add(snLabel);
            scanInfoGroupBox.Controls.Add(makeLabel);
            scanInfoGroupBox.Controls.Add(modelLabel);
            scanInfoGroupBox.Location = new Point(318, 12);
            scanInfoGroupBox.Name = "scanInfoGroupBox";
            scanInfoGroupBox.Size = new Size(332, 192);
            scanInfoGroupBox.TabIndex = 37;
            scanInfoGroupBox.TabStop = false;
            scanInfoGroupBox.Text = "Scanner Information";
            // 
            // osLabel
            // 
            osLabel.AutoSize = true;
            osLabel.Location = new Point(38, 160);
            osLabel.Name = "osLabel";
            osLabel.Size = new Size(32, 17);
            osLabel.TabIndex = 35;
            osLabel.Text = "OS:";
            // 
            // releaseLabel
            // 
            releaseLabel.AutoSize = true;
            releaseLabel.Location = new Point(6, 133);
            releaseLabel.Name = "releaseLabel";
            releaseLabel.Size = new Size(64, 17);
            releaseLabel.TabIndex = 35;
            releaseLabel.Text = "Release:";
            // 
            // apiLabel
            // 
            apiLabel.AutoSize = true;
            apiLabel.Location = new Point(11, 106);
            apiLabel.Name = "apiLabel";
            apiLabel.Size = new Size(59, 17);
            apiLabel.TabIndex = 35;
            apiLabel.Text = "API Ver:";
            // 
            // snLabel
            // 
            snLabel.AutoSize = true;
            snLabel.Location = new Point(31, 79);
            snLabel.Name = "snLabel";
            snLabel.Size = new Size(39, 17);
            snLabel.TabIndex = 2;
            snLabel.Text = "SN#:";
            // 
            // makeLabel
            // 
            makeLabel.AutoSize = true;
            makeLabel.Location = new Point(24, 25);
            makeLabel.Name = "makeLabel";
            makeLabel.Size = new Size(46, 17);
            makeLabel.TabIndex = 0;
            makeLabel.Text = "Make:";
            // 
            // modelLabel
            // 
            modelLabel.AutoSize = true;
            modelLabel.Location = new Point(20, 52);
            modelLabel.Name = "modelLabel";
            modelLabel.Size = new Size(50, 17);
            modelLabel.TabIndex = 1;
            modelLabel.Text = "Model:";
            // 
            // twainSetGroupBox
            // 
            twainSetGroupBox.Controls.Add(twainDevicesLabel);
            twainSetGroupBox.Controls.Add(twainDevicesComboBox);
            twainSetGroupBox.Controls.Add(settingsButton);
            twainSetGroupBox.Controls.Add(openCloseButton);
            twainSetGroupBox.Controls.Add(setDefaultButton);
            twainSetGroupBox.Controls.Add(capModeLabel);
            twainSetGroupBox.Controls.Add(capModeComboBox);
            twainSetGroupBox.Location = new Point(12, 12);
            twainSetGroupBox.Name = "twainSetGroupBox";
            twainSetGroupBox.Size = new Size(300, 219);
            twainSetGroupBox.TabIndex = 36;
            twainSetGroupBox.TabStop = false;
            twainSetGroupBox.Text = "TWAIN Settings";
            // 
            // twainDevicesLabel
            // 
            twainDevicesLabel.AutoSize = true;
            twainDevicesLabel.Location = new Point(17, 40);
            twainDevicesLabel.Name = "twainDevicesLabel";
            twainDevicesLabel.Size = new Size(110, 17);
            twainDevicesLabel.TabIndex = 11;
            twainDevicesLabel.Text = "TWAIN Devices:";
            // 
            // twainDevicesComboBox
            // 
            twainDevicesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            twainDevicesComboBox.FormattingEnabled = true;
            twainDevicesComboBox.Location = new Point(20, 60);
            twainDevicesComboBox.Name = "twainDevicesComboBox";
            twainDevicesComboBox.Size = new Size(176, 24);
            twainDevicesComboBox.TabIndex = 0;
            // 
            // settingsButton
            // 
            settingsButton.Enabled = false;
            settingsButton.Location = new Point(154, 108);
            settingsButton.Name = "settingsButton";
            settingsButton.Size = new Size(125, 25);
            settingsButton.TabIndex = 10;
            settingsButton.Text = "Settings";
            settingsButton.UseVisualStyleBackColor = true;
            settingsButton.Click += new EventHandler(settingsButton_Click);
            // 
            // openCloseButton
            // 
            openCloseButton.Location = new Point(202, 60);
            openCloseButton.Name = "openCloseButton";
            openCloseButton.Size = new Size(77, 25);
            openCloseButton.TabIndex = 7;
            openCloseButton.Text = "Open";
            openCloseButton.UseVisualStyleBackColor = true;
            openCloseButton.Click += new EventHandler(openCloseButton_Click);
            // 
            // setDefaultButton
            // 
            setDefaultButton.Enabled = false;
            setDefaultButton.Location = new Point(20, 108);
            setDefaultButton.Name = "setDefaultButton";
            setDefaultButton.Size = new Size(125, 25);
            setDefaultButton.TabIndex = 8;
            setDefaultButton.Text = "Set Default";
            setDefaultButton.UseVisualStyleBackColor = true;
            setDefaultButton.Click += new EventHandler(setDefaultButton_Click);
            // 
            // capModeLabel
            // 
            capModeLabel.AutoSize = true;
            capModeLabel.Location = new Point(44, 159);
            capModeLabel.Name = "capModeLabel";
            capModeLabel.Size = new Size(101, 17);
            capModeLabel.TabIndex = 13;
            capModeLabel.Text = "Capture Mode:";
            // 
            // capModeComboBox
            // 
            capModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            capModeComboBox.Enabled = false;
            capModeComboBox.FormattingEnabled = true;
            capModeComboBox.Items.AddRange(new object[] { "Simplex", "Duplex" });
            capModeComboBox.Location = new Point(47, 179);
            capModeComboBox.Name = "capModeComboBox";
            capModeComboBox.Size = new Size(149, 24);
            capModeComboBox.TabIndex = 12;
            capModeComboBox.SelectedIndexChanged += new EventHandler(capModeComboBox_SelectedIndexChanged);
            // 
            // scanButton
            // 
            scanButton.Enabled = false;
            scanButton.Location = new Point(327, 237);
            scanButton.Name = "scanButton";
            scanButton.Size = new Size(152, 38);
            scanButton.TabIndex = 45;
            scanButton.Text = "Scan Front";
            scanButton.UseVisualStyleBackColor = true;
            scanButton.Click += new EventHandler(scanButton_Click);
            // 
            // backImgPictureBox
            // 
            backImgPictureBox.BackColor = SystemColors.ControlDark;
            backImgPictureBox.Location = new Point(318, 412);
            backImgPictureBox.Name = "backImgPictureBox";
            backImgPictureBox.Size = new Size(332, 125);
            backImgPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            backImgPictureBox.TabIndex = 44;
            backImgPictureBox.TabStop = false;
            // 
            // frontImgPictureBox
            // 
            frontImgPictureBox.BackColor = SystemColors.ControlDark;
            frontImgPictureBox.Location = new Point(318, 281);
            frontImgPictureBox.Name = "frontImgPictureBox";
            frontImgPictureBox.Size = new Size(332, 125);
            frontImgPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            frontImgPictureBox.TabIndex = 43;
            frontImgPictureBox.TabStop = false;
            // 
            // useNativeCheckBox
            // 
            useNativeCheckBox.AutoSize = true;
            useNativeCheckBox.Location = new Point(332, 210);
            useNativeCheckBox.Name = "useNativeCheckBox";
            useNativeCheckBox.Size = new Size(150, 21);
            useNativeCheckBox.TabIndex = 46;
            useNativeCheckBox.Text = "Use Native Import?";
            useNativeCheckBox.UseVisualStyleBackColor = true;
            useNativeCheckBox.CheckedChanged += new EventHandler(useNativeCheckBox_CheckedChanged);
            // 
            // clearButton
            // 
            clearButton.Location = new Point(485, 237);
            clearButton.Name = "clearButton";
            clearButton.Size = new Size(152, 38);
            clearButton.TabIndex = 54;
            clearButton.Text = "Clear";
            clearButton.UseVisualStyleBackColor = true;
            clearButton.Click += new EventHandler(clearButton_Click);
            // 
            // openFileDialog1
            // 
            openFileDialog1.FileName = "openFileDialog1";
            // 
            // TwainFxdSorterPage
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(666, 553);
            Controls.Add(clearButton);
            Controls.Add(useNativeCheckBox);
            Controls.Add(scanButton);
            Controls.Add(backImgPictureBox);
            Controls.Add(frontImgPictureBox);
            Controls.Add(scanInfoGroupBox);
            Controls.Add(twainSetGroupBox);
            Controls.Add(cropImageControl1);
            Name = "WebScanTwainFXD";
            Text = "WebScanTwainFXD";
            FormClosing += new FormClosingEventHandler(TwainFxdSorterPage_FormClosing);
            Load += new EventHandler(TwainFxdSorterPage_Load);
            scanInfoGroupBox.ResumeLayout(false);
            scanInfoGroupBox.PerformLayout();
            twainSetGroupBox.ResumeLayout(false);
            twainSetGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)backImgPictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)frontImgPictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
