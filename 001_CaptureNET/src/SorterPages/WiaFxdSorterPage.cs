/*
 * Runs a two-sided image capture on a Windows Forms page and hands the result on as one scan item.
 * The images come either from a connected WIA device or, in native import mode, from image files.
 * The text on scanButton holds the state of the workflow. Each click compares that text with
 * resource strings to choose the next step: check the size settings and scan, scan again, move to
 * the back side, or finish. When the crop control finishes an image, cropImageControl1_ImageDone
 * encodes it into itemArg and moves the button text on; isFrontImg tells that handler which side
 * it has. The finishing click raises OnScanItemReady and closes the form. FormClosing then does
 * one of two things, depending on whether Shutdown started the close: it reports shutdown, or it
 * clears the WscEvents flags.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using CaptureNET.Resources;

namespace CaptureNET.SorterPages
{
    partial class WiaFxdSorterPage : global::CaptureNET.SorterPages.BaseSorterPage
    {
        /// <summary>
        /// Lets Shutdown run Del_Close on the form's own thread through Invoke when Shutdown is
        /// called from another thread.
        /// </summary>
        delegate void CloseDelegate();
        /// <summary>
        /// Supplies m_seqStart and m_nSequenceIncrement, which cropImageControl1_ImageDone uses to
        /// build the sequence number of each new item.
        /// </summary>
        InitReqMessage initMsg;

        // Wia Method Variables
        List<WIA.DeviceInfo> wiaDeviceInfoList;
        /// <summary>
        /// Device connected from the wiaDeviceInfoList entry at the combo box's selected index. It
        /// is set on Open and set back to null on Close.
        /// </summary>
        WIA.Device wiaDevice;
        int IMG_RESOLUTION;
        /// <summary>
        /// Scan width and height in inches, after the portrait swap.
        /// </summary>
        decimal scanSizeX;
        decimal scanSizeY;
        /// <summary>
        /// Tells cropImageControl1_ImageDone which side the next finished image belongs to. True
        /// starts a new itemArg; false fills the back buffer of the current one.
        /// </summary>
        bool isFrontImg;
        /// <summary>
        /// Created when the front image is done, completed with the back image, and passed to
        /// OnScanItemReady on the finishing click.
        /// </summary>
        ScanItemReadyEventArgs itemArg;
        /// <summary>
        /// Set from the extension of the chosen file in native import mode: frontFormat for the
        /// front file, backFormat for the back file.
        /// </summary>
        System.Drawing.Imaging.ImageFormat frontFormat;
        System.Drawing.Imaging.ImageFormat backFormat;

        // Properties for display Strings and class behavior
        bool shutdownCalled = false;


        /// <summary>
        /// makeString through osVerString are passed unchanged by GetScanInfo, so any that were
        /// never set go out as null.
        /// </summary>
        public string statusString{ get; set; }
        public string makeString{get; set;}
        public string modelString{get; set;}
        public string snString{get; set;}
        public string apiVerString{get; set;}
        public string releaseString{get; set;}
        public string osVerString{get; set;}
        
        /// <summary>
        /// SetDesignerResources must come after InitializeComponent, because it writes to the
        /// controls that InitializeComponent creates and replaces their designer texts.
        /// </summary>
        public WiaFxdSorterPage()
        {
            InitializeComponent();
            SetDesignerResources();
        }


        #region Form Methods
        /// <summary>
        /// Target of CloseDelegate, so that Close runs on the thread that owns the form.
        /// </summary>
        private void Del_Close()
        {
            Close();
        }
        #endregion

        #region Scan Wrapper Methods
        /// <summary>
        /// Reports the stored make, model, serial, API, release and OS strings as a successful scan
        /// info event. If raising that event throws, it raises an error event and then a failed
        /// scan info event with "N/A" in all six fields.
        /// </summary>
        public override void GetScanInfo()
        {
            try
            {
                WscEvents.ScanInfoEvent(this, true, Strings.wiaGetScanInfo1, makeString, modelString, snString,
                    apiVerString, releaseString, osVerString);
            }
            catch (Exception e)
            {
                WscEvents.ErrorEvent(this, -201, Strings.wiaGetScanInfo2 + e.Message);
                WscEvents.ScanInfoEvent(this, false, Strings.wiaGetScanInfo2 + e.Message, "N/A", "N/A", "N/A", "N/A", "N/A", "N/A");
            }
        }

        /// <summary>
        /// Only reports success through WscEvents; no device work happens here.
        /// </summary>
        public override void StartScan()
        {
            WscEvents.StartScanEvent(this, true, Strings.wiaStartScan1);
        }

        public override void StopScan()
        {
            WscEvents.StopScanEvent(this, true, Strings.wiaStopScan1);
        }

        /// <summary>
        /// Sets shutdownCalled before closing, so that WiaFxdSorterPage_FormClosing raises
        /// ShutdownEvent instead of clearing the WscEvents flags. From another thread, Invoke
        /// blocks until Del_Close has run on the form's thread.
        /// </summary>
        public override void Shutdown()
        {
            shutdownCalled = true;
            if (this.InvokeRequired)
            {
                CloseDelegate d = new CloseDelegate(Del_Close);
                this.Invoke(d);
            }
            else
            {
                this.Close();
            }
        }
        #endregion

        #region FormEventMethods
        private void WiaFxdSorterPage_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The button text holds the open or closed state. While it equals wiaOpenCloseButton1, a
        /// click connects to the device at the combo box's selected index; otherwise the click
        /// drops the device and resets the page. With no selection, SelectedIndex is -1, the list
        /// indexer throws, and the message box reports the error while the controls stay as they
        /// were.
        /// </summary>
        private void openCloseButton_Click(object sender, EventArgs e)
        {
            if (this.openCloseButton.Text == Strings.wiaOpenCloseButton1)
            {
                try
                {
                    // The controls change only after Connect returns, so a failed connect leaves
                    // the page ready for another Open.
                    this.wiaDevice = this.wiaDeviceInfoList[this.wiaDevicesComboBox.SelectedIndex].Connect();
                    this.openCloseButton.Text = Strings.wiaOpenCloseButton2;
                    this.wiaDevicesComboBox.Enabled = false;
                    this.scanSizeComboBox.Enabled = true;
                    this.useNativeCheckBox.Enabled = false;
                    this.clearButton.Enabled = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Strings.wiaOpenCloseClick1 + ex.Message);
                }
            }
            else
            {
                try
                {
                    this.wiaDevice = null;
                    ResetControls();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Strings.wiaOpenCloseClick1 + ex.Message);
                }
            }

        }

        /// <summary>
        /// Fills the width and height boxes, in inches, for the chosen preset. Index 0 gives 6 x
        /// 2.75, index 1 gives 8.25 x 3, and any other index clears both boxes for custom entry.
        /// Index -1, which ResetControls sets, clears and disables the boxes, the orientation
        /// buttons and scanButton.
        /// </summary>
        private void scanSizeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.scanSizeComboBox.SelectedIndex > -1)
                {
                    if (this.scanSizeComboBox.SelectedIndex == 0)  // Personal
                    {
                        // set values in boxes
                        this.scanSizeWidthTextBox.Text = "6";
                        this.scanSizeWidthTextBox.Enabled = false;
                        this.scanSizeHeightTextBox.Text = "2.75";
                        this.scanSizeHeightTextBox.Enabled = false;
                    }
                    else if (this.scanSizeComboBox.SelectedIndex == 1)  // Business
                    {
                        // set values in boxes
                        this.scanSizeWidthTextBox.Text = "8.25";
                        this.scanSizeWidthTextBox.Enabled = false;
                        this.scanSizeHeightTextBox.Text = "3";
                        this.scanSizeHeightTextBox.Enabled = false;
                    }
                    else  // Custom
                    {
                        // allow entering in boxes
                        this.scanSizeWidthTextBox.Text = "";
                        this.scanSizeWidthTextBox.Enabled = true;
                        this.scanSizeHeightTextBox.Text = "";
                        this.scanSizeHeightTextBox.Enabled = true;
                    }
                    // Every preset leaves the orientation and scan buttons enabled. Custom values
                    // are checked only when scanButton is clicked.
                    this.orientPortRadioButton.Enabled = true;
                    this.orientLandRadioButton.Enabled = true;
                    this.scanButton.Enabled = true;
                }
                else
                {
                    this.scanSizeWidthTextBox.Text = "";
                    this.scanSizeWidthTextBox.Enabled = false;
                    this.scanSizeHeightTextBox.Text = "";
                    this.scanSizeHeightTextBox.Enabled = false;
                    this.orientPortRadioButton.Enabled = false;
                    this.orientLandRadioButton.Enabled = false;
                    this.scanButton.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error selecting scan size: " + ex.Message);
            }
        }

        /// <summary>
        /// Checking the box switches the page to loading image files: the button moves to its
        /// load-front state and device selection is locked. Unchecking restores the device path.
        /// Both branches set wiaDevicesComboBox.SelectedIndex to -1, so no device selection
        /// survives the switch.
        /// </summary>
        private void useNativeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.useNativeCheckBox.Checked)
                {
                    this.scanButton.Text = Strings.wiaScanButton5;
                    this.scanButton.Enabled = true;
                    this.wiaDevicesComboBox.SelectedIndex = -1;
                    this.wiaDevicesComboBox.Enabled = false;
                    this.openCloseButton.Enabled = false;
                    this.clearButton.Enabled = true;
                }
                else
                {
                    this.scanButton.Text = Strings.wiaScanButton1;
                    this.scanButton.Enabled = false;
                    this.wiaDevicesComboBox.SelectedIndex = -1;
                    this.wiaDevicesComboBox.Enabled = true;
                    this.openCloseButton.Enabled = true;
                    this.clearButton.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.wiaUseNativeCbChanged1 + ex.Message);
            }
        }

        /// <summary>
        /// The button text is compared with Strings resources on each click, so those resource
        /// values must stay distinct from one another. In native mode, wiaScanButton5 loads the
        /// front file and wiaScanButton6 the back file. On the device path, wiaScanButton1 checks
        /// the sizes and scans the front, 2 scans the front again, 3 moves to the back, and 4 scans
        /// the back again. Any other text, such as the wiaScanButton7 that ImageDone sets after the
        /// back image, finishes the item.
        /// </summary>
        private void scanButton_Click(object sender, EventArgs e)
        {
            if (this.useNativeCheckBox.Checked == true)
            {
                try
                {
                    if (this.scanButton.Text == Strings.wiaScanButton5)
                    {
                        if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            // ToUpper makes the comparison ignore case. The extensions .bmp, .jpg,
                            // .jpeg, .gif and .png map to their own formats, and anything else
                            // becomes Tiff, including a name with no extension, for which
                            // GetExtension returns an empty string. For example, "check.JPEG"
                            // gives Jpeg and "check.tif" gives Tiff.
                            String ext = Path.GetExtension(this.openFileDialog1.FileName);
                            if (ext.ToUpper() == ".BMP")
                            {
                                this.frontFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                            }
                            else if (ext.ToUpper() == ".JPG")
                            {
                                this.frontFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                            }
                            else if (ext.ToUpper() == ".JPEG")
                            {
                                this.frontFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                            }
                            else if (ext.ToUpper() == ".GIF")
                            {
                                this.frontFormat = System.Drawing.Imaging.ImageFormat.Gif;
                            }
                            else if (ext.ToUpper() == ".PNG")
                            {
                                this.frontFormat = System.Drawing.Imaging.ImageFormat.Png;
                            }
                            else
                            {
                                this.frontFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                            }

                            // The loaded image goes to the crop control, whose ImageDone event
                            // stores the cropped result; isFrontImg set to true makes that handler
                            // start a new item.
                            Image img = System.Drawing.Image.FromFile(openFileDialog1.FileName);
                            this.cropImageControl1.SetImage(img);
                            this.isFrontImg = true;
                        }
                    }
                    else if (this.scanButton.Text == Strings.wiaScanButton6)
                    {
                        if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            // Uses the same extension mapping as the front, stored in backFormat.
                            // Setting isFrontImg to false makes ImageDone add the image to the
                            // current item.
                            String ext = Path.GetExtension(this.openFileDialog1.FileName);
                            if (ext.ToUpper() == ".BMP")
                            {
                                this.backFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                            }
                            else if (ext.ToUpper() == ".JPG")
                            {
                                this.backFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                            }
                            else if (ext.ToUpper() == ".JPEG")
                            {
                                this.backFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                            }
                            else if (ext.ToUpper() == ".GIF")
                            {
                                this.backFormat = System.Drawing.Imaging.ImageFormat.Gif;
                            }
                            else if (ext.ToUpper() == ".PNG")
                            {
                                this.backFormat = System.Drawing.Imaging.ImageFormat.Png;
                            }
                            else
                            {
                                this.backFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                            }

                            Image img = System.Drawing.Image.FromFile(openFileDialog1.FileName);
                            this.cropImageControl1.SetImage(img);
                            this.isFrontImg = false;
                        }
                    }
                    // Finish the form and send the event that the transaction has completed
                    else
                    {
                        // Raises the finished item and closes the form. Because shutdownCalled is
                        // false here, FormClosing clears the WscEvents feeding and initialized
                        // flags.
                        WscEvents.OnScanItemReady(this, this.itemArg);
                        this.Close();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Strings.wiaScanButtonClick1 + ex.Message);
                }
            }
            else
            {
                try
                {
                    if (this.scanButton.Text == Strings.wiaScanButton1)
                    {
                        // Clears earlier size errors, so that only the failure from this click is
                        // shown.
                        this.errorProvider1.Clear();
                        decimal x, y;
                        Boolean allGood = true;
                        if (allGood)
                        {
                            if (!Decimal.TryParse(this.scanSizeWidthTextBox.Text, out x))
                            {
                                this.errorProvider1.SetError(this.widthLabel2, Strings.wiaScanButtonClick2);
                                allGood = false;
                            }
                            else
                            {
                                this.scanSizeX = x;
                            }
                        }

                        // Height is parsed only if width parsed, so at most one error icon
                        // appears. Any value that parses is accepted, including zero or a negative
                        // number. Decimal.TryParse uses the current culture, so the decimal
                        // separator follows the user's settings.
                        if (allGood)
                        {
                            if (!Decimal.TryParse(this.scanSizeHeightTextBox.Text, out y))
                            {
                                this.errorProvider1.SetError(this.heightLabel2, Strings.wiaScanButtonClick2);
                                allGood = false;
                            }
                            else
                            {
                                this.scanSizeY = y;
                            }
                        }



                        // The boxes hold landscape sizes, so portrait swaps them. For example, 6 x
                        // 2.75 becomes 2.75 x 6.
                        if (allGood && this.orientPortRadioButton.Checked)
                        {
                            decimal temp = this.scanSizeX;
                            decimal temp2 = this.scanSizeY;
                            this.scanSizeX = temp2;
                            this.scanSizeY = temp;
                        }


                        // Locks the size and orientation controls so that the scan size cannot
                        // change between the front and back scans; only ResetControls enables them
                        // again.
                        if (allGood)
                        {
                            this.scanSizeComboBox.Enabled = false;
                            this.scanSizeWidthTextBox.Enabled = false;
                            this.scanSizeHeightTextBox.Enabled = false;
                            this.orientPortRadioButton.Enabled = false;
                            this.orientLandRadioButton.Enabled = false;
                            this.isFrontImg = true;
                            // The text becomes wiaScanButton2 before ScanImage runs, so a later
                            // click scans the front again until ImageDone changes the text to
                            // wiaScanButton3.
                            this.scanButton.Text = Strings.wiaScanButton2;
                            ScanImage();
                        }

                    }
                    else if (this.scanButton.Text == Strings.wiaScanButton2)
                    {
                        this.isFrontImg = true;
                        ScanImage();
                    }
                    else if (this.scanButton.Text == Strings.wiaScanButton3)
                    {
                        // Sets wiaScanButton4 first, so that later clicks scan the back again
                        // instead of repeating this move to the back side.
                        this.isFrontImg = false;
                        this.scanButton.Text = Strings.wiaScanButton4;
                        ScanImage();
                    }
                    else if (this.scanButton.Text == Strings.wiaScanButton4)
                    {
                        this.isFrontImg = false;
                        ScanImage();
                    }
                    // Finish the form and send the event that the transaction has completed
                    else
                    {
                        // Finishes the item in the same way as the native path: raises
                        // OnScanItemReady and closes the form.
                        WscEvents.OnScanItemReady(this, itemArg);
                        this.Close();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Strings.wiaScanButtonClick3 + ex.Message);
                }
            }
        }

        /// <summary>
        /// A null endImg is ignored and leaves the button state unchanged. For the front side it
        /// creates a new itemArg with item number 1, an empty MICR line and sequence number
        /// m_seqStart plus m_nSequenceIncrement; for example, 100 + 1 = 101. For the back side it
        /// adds to that same itemArg. Both sides are encoded as JPEG, whatever file type was
        /// loaded.
        /// </summary>
        private void cropImageControl1_ImageDone(object sender, CropImageControl.ImageDoneEventArgs e)
        {
            try
            {
                if (e.endImg == null)
                {
                    return;
                }

                if (this.isFrontImg)
                {
                    this.itemArg = new ScanItemReadyEventArgs();
                    itemArg.m_nItemNum = 1;
                    itemArg.m_nSequenceNum = initMsg.m_seqStart + initMsg.m_nSequenceIncrement;
                    itemArg.m_strMicrLine = "";
                    itemArg.m_pBWFrontImgBuf = BmpToByteArray(e.endImg, System.Drawing.Imaging.ImageFormat.Jpeg);
                    this.frontImgPictureBox.Image = e.endImg;
                    // The next button text depends on the mode: wiaScanButton6 loads the back file
                    // in native mode, and wiaScanButton3 starts the back scan on the device path.
                    if (this.useNativeCheckBox.Checked)
                    {
                        this.scanButton.Text = Strings.wiaScanButton6;
                    }
                    else
                    {
                        this.scanButton.Text = Strings.wiaScanButton3;
                    }
                }
                else
                {
                    this.itemArg.m_pBWBackImgBuf = BmpToByteArray(e.endImg, System.Drawing.Imaging.ImageFormat.Jpeg);
                    this.backImgPictureBox.Image = e.endImg;
                    // wiaScanButton7 matches none of the scan branches, so the next click falls
                    // through to the finishing branch.
                    this.scanButton.Text = Strings.wiaScanButton7;
                }

                // Empties the crop control once the image has been stored and shown.
                this.cropImageControl1.SetImage(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.wiaCropImageControlDone1 + ex.Message);
            }
        }

        /// <summary>
        /// Errors raised from CropImageControl_Resize and overlayPictureBox_MouseMove are dropped
        /// with no message. All other errors are shown together with the name of the failing
        /// method.
        /// </summary>
        private void cropImageControl1_ControlError(object sender, CropImageControl.ControlErrorArgs e)
        {
            if ((e.methodName != "CropImageControl_Resize") && (e.methodName != "overlayPictureBox_MouseMove"))
            {
                MessageBox.Show(Strings.wiaCropImageControlError1 + e.controlEx.Message + "\r\n\r\nat " + e.methodName);
            }
        }

        /// <summary>
        /// Returns the whole page to its starting state through ResetControls; any failure is shown
        /// in a message box.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            try
            {
                ResetControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Clear event error: " + ex.Message);
            }
        }

        /// <summary>
        /// A close started by Shutdown raises ShutdownEvent and resets shutdownCalled. Any other
        /// close clears WscEvents.isFeedingBool and instanceInitializedBool instead; this includes
        /// the close after a finished item and the user closing the window.
        /// </summary>
        private void WiaFxdSorterPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.shutdownCalled)
            {
                WscEvents.ShutdownEvent(this, true, Strings.wiaFormClosing1);
                shutdownCalled = false;
            }
            else
            {
                WscEvents.isFeedingBool = false;
                WscEvents.instanceInitializedBool = false;
            }
        }
        #endregion

        #region HelperMethods
        /// <summary>
        /// Replaces the designer texts with Strings resources. It clears scanSizeComboBox before
        /// refilling it, so the three items appear once, in the resource language. The preset
        /// indexes 0, 1 and 2 used by scanSizeComboBox_SelectedIndexChanged depend on the order of
        /// the items added here.
        /// </summary>
        private void SetDesignerResources()
        {
            this.SuspendLayout();
            //scanSetGroupBox
            this.scanSetGroupBox.Text = Strings.wiaScanSetGroupBox;
            //wiaDevicesLabel
            this.wiaDevicesLabel.Text = Strings.wiaDevicesLabel;
            //openCloseButton
            this.openCloseButton.Text = Strings.wiaOpenCloseButton1;
            //scanSizeLabel
            this.scanSizeLabel.Text = Strings.wiaScanSizeLabel;
            this.scanSizeComboBox.Items.Clear();
            this.scanSizeComboBox.Items.AddRange(new object[] {Strings.wiaScanSizeComboBox1,
                                                                Strings.wiaScanSizeComboBox2,
                                                                Strings.wiaScanSizeComboBox3});
            //widthLabel1
            this.widthLabel1.Text = Strings.wiaWidthLabel1;
            //widthLabel2
            this.widthLabel2.Text = Strings.wiaWidthLabel2;
            //heightLabel1
            this.heightLabel1.Text = Strings.wiaHeightLabel1;
            //heightLabel2
            this.heightLabel2.Text = Strings.wiaHeightLabel2;
            //orientPortRadioButton
            this.orientPortRadioButton.Text = Strings.wiaOrientPortRadioButton;
            //orientLandRadioButton
            this.orientLandRadioButton.Text = Strings.wiaOrientLandRadioButton;
            //scanInfoGroupBox
            this.scanInfoGroupBox.Text = Strings.wiaScanInfoGroupBox;
            //scannerMakeLabel1
            this.scannerMakeLabel1.Text = Strings.wiaScannerMakeLabel1;
            //scannerMakeLabel2
            this.scannerMakeLabel2.Text = Strings.wiaScannerMakeLabel2;
            //scannerModelLabel1
            this.scannerModelLabel1.Text = Strings.wiaScannerModelLabel1;
            //scannerModelLabel2
            this.scannerModelLabel2.Text = Strings.wiaScannerModelLabel2;
            //scannerSnLabel1
            this.scannerSnLabel1.Text = Strings.wiaScannerSnLabel1;
            //scannerSnLabel2
            this.scannerSnLabel2.Text = Strings.wiaScannerSnLabel2;
            //scannerApiLabel1
            this.scannerApiLabel1.Text = Strings.wiaScannerApiLabel1;
            //scannerApiLabel2
            this.scannerApiLabel2.Text = Strings.wiaScannerApiLabel2;
            //scannerReleaseLabel1
            this.scannerReleaseLabel1.Text = Strings.wiaScannerReleaseLabel1;
            //scannerReleaseLabel2
            this.scannerReleaseLabel2.Text = Strings.wiaScannerReleaseLabel2;
            //scannerOsLabel1
            this.scannerOsLabel1.Text = Strings.wiaScannerOsLabel1;
            //scannerOsLabel2
            this.scannerOsLabel2.Text = Strings.wiaScannerOsLabel2;
            //useNativeCheckBox
            this.useNativeCheckBox.Text = Strings.wiaUseNativeCB;
            //scanButton
            this.scanButton.Text = Strings.wiaScanButton1;
            //clearButton
            this.clearButton.Text = Strings.wiaClearButton;
            //Form
            this.Text = Strings.wiaFormName;



            // Right-aligns each caption label 3 pixels to the left of the control it describes and
            // keeps its Y position, because the resource texts can change the caption widths. With
            // the designer values, scanSizeWidthTextBox at X 120 and a 48-pixel widthLabel1 give X
            // = 120 - (48 + 3) = 69.
            widthLabel1.Location = new System.Drawing.Point(scanSizeWidthTextBox.Location.X - (widthLabel1.Width + 3), widthLabel1.Location.Y);
            heightLabel1.Location = new System.Drawing.Point(scanSizeHeightTextBox.Location.X - (heightLabel1.Width + 3), heightLabel1.Location.Y);

            // Applies the same rule to the scanner information captions. For example,
            // scannerMakeLabel2 at X 118 and a 37-pixel scannerMakeLabel1 give 118 - 40 = 78.
            scannerMakeLabel1.Location = new System.Drawing.Point(scannerMakeLabel2.Location.X - (scannerMakeLabel1.Width + 3), scannerMakeLabel1.Location.Y);
            scannerModelLabel1.Location = new System.Drawing.Point(scannerModelLabel2.Location.X - (scannerModelLabel1.Width + 3), scannerModelLabel1.Location.Y);
            scannerSnLabel1.Location = new System.Drawing.Point(scannerSnLabel2.Location.X - (scannerSnLabel1.Width + 3), scannerSnLabel1.Location.Y);
            scannerApiLabel1.Location = new System.Drawing.Point(scannerApiLabel2.Location.X - (scannerApiLabel1.Width + 3), scannerApiLabel1.Location.Y);
            scannerReleaseLabel1.Location = new System.Drawing.Point(scannerReleaseLabel2.Location.X - (scannerReleaseLabel1.Width + 3), scannerReleaseLabel1.Location.Y);
            scannerOsLabel1.Location = new System.Drawing.Point(scannerOsLabel2.Location.X - (scannerOsLabel1.Width + 3), scannerOsLabel1.Location.Y);

            this.ResumeLayout();
        }

        /// <summary>
        /// If scanSizeComboBox had a selection, setting its SelectedIndex to -1 runs its handler,
        /// which clears and disables the size and orientation controls. If useNativeCheckBox was
        /// checked, unchecking it runs its handler, which also disables scanButton. The picture
        /// boxes and the crop control are emptied, so no image from the previous item remains.
        /// </summary>
        private void ResetControls()
        {
            this.errorProvider1.Clear();
            this.openCloseButton.Text = Strings.wiaOpenCloseButton1;
            this.wiaDevicesComboBox.Enabled = true;
            this.wiaDevicesComboBox.SelectedIndex = -1;
            this.scanSizeComboBox.Enabled = false;
            this.scanSizeComboBox.SelectedIndex = -1;
            this.scanSizeWidthTextBox.Text = "";
            this.scanSizeWidthTextBox.Enabled = false;
            this.scanSizeHeightTextBox.Text = "";
            this.scanSizeHeightTextBox.Enabled = false;
            this.orientPortRadioButton.Enabled = false;
            this.orientPortRadioButton.Checked = false;
            this.orientLandRadioButton.Enabled = false;
            // Restores Landscape as the default, so that newly entered sizes are used as entered,
            // without the portrait swap.
            this.orientLandRadioButton.Checked = true;
            this.cropImageControl1.SetImage(null);
            this.useNativeCheckBox.Enabled = true;
            this.useNativeCheckBox.Checked = false;
            this.scanButton.Text = Strings.wiaScanButton1;
            this.clearButton.Enabled = false;
            this.frontImgPictureBox.Image = null;
            this.backImgPictureBox.Image = null;
        }

        /// <summary>
        /// Encodes the image into the given format in memory and returns the bytes. ToArray copies
        /// the stream's contents before the using block disposes the stream, so the returned array
        /// stays valid.
        /// </summary>
        private byte[] BmpToByteArray(Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, format);
                return ms.ToArray();
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Container passed to the errorProvider1 constructor in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.CheckBox useNativeCheckBox;
        private System.Windows.Forms.Button scanButton;
        private System.Windows.Forms.PictureBox backImgPictureBox;
        private System.Windows.Forms.PictureBox frontImgPictureBox;
        private System.Windows.Forms.Label wiaDevicesLabel;
        private System.Windows.Forms.GroupBox scanSetGroupBox;
        private System.Windows.Forms.ComboBox wiaDevicesComboBox;
        private System.Windows.Forms.Button openCloseButton;
        private System.Windows.Forms.Label scanSizeLabel;
        private System.Windows.Forms.ComboBox scanSizeComboBox;
        private System.Windows.Forms.Label scannerMakeLabel1;
        private System.Windows.Forms.Label scannerMakeLabel2;
        private System.Windows.Forms.Label scannerModelLabel1;
        private System.Windows.Forms.Label scannerModelLabel2;
        private System.Windows.Forms.Label scannerSnLabel1;
        private System.Windows.Forms.Label scannerSnLabel2;
        private System.Windows.Forms.Label scannerApiLabel1;
        private System.Windows.Forms.Label scannerApiLabel2;
        private System.Windows.Forms.Label scannerReleaseLabel1;
        private System.Windows.Forms.Label scannerReleaseLabel2;
        private System.Windows.Forms.Label scannerOsLabel1;
        private System.Windows.Forms.Label scannerOsLabel2;
        private System.Windows.Forms.GroupBox scanInfoGroupBox;
        /// <summary>
        /// Crop control whose ImageDone and ControlError events are wired to this page's handlers
        /// in InitializeComponent.
        /// </summary>
        private CropImageControl.CropImageControl cropImageControl1;
        private System.Windows.Forms.RadioButton orientLandRadioButton;
        private System.Windows.Forms.RadioButton orientPortRadioButton;
        private System.Windows.Forms.Label widthLabel2;
        private System.Windows.Forms.TextBox scanSizeWidthTextBox;
        private System.Windows.Forms.Label heightLabel2;
        private System.Windows.Forms.TextBox scanSizeHeightTextBox;
        private System.Windows.Forms.Label heightLabel1;
        private System.Windows.Forms.Label widthLabel1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        /// <summary>
        /// Builds the layout. SetDesignerResources later replaces the texts set here, and it clears
        /// the scanSizeComboBox items added here and adds them again.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.clearButton = new System.Windows.Forms.Button();
            this.useNativeCheckBox = new System.Windows.Forms.CheckBox();
            this.scanButton = new System.Windows.Forms.Button();
            this.backImgPictureBox = new System.Windows.Forms.PictureBox();
            this.frontImgPictureBox = new System.Windows.Forms.PictureBox();
            this.wiaDevicesLabel = new System.Windows.Forms.Label();
            this.scanSetGroupBox = new System.Windows.Forms.GroupBox();
            this.orientLandRadioButton = new System.Windows.Forms.RadioButton();
            this.orientPortRadioButton = new System.Windows.Forms.RadioButton();
            this.widthLabel2 = new System.Windows.Forms.Label();
            this.scanSizeWidthTextBox = new System.Windows.Forms.TextBox();
            this.heightLabel2 = new System.Windows.Forms.Label();
            this.scanSizeHeightTextBox = new System.Windows.Forms.TextBox();
            this.heightLabel1 = new System.Windows.Forms.Label();
            this.widthLabel1 = new System.Windows.Forms.Label();
            this.wiaDevicesComboBox = new System.Windows.Forms.ComboBox();
            this.openCloseButton = new System.Windows.Forms.Button();
            this.scanSizeLabel = new System.Windows.Forms.Label();
            this.scanSizeComboBox = new System.Windows.Forms.ComboBox();
            this.scannerMakeLabel1 = new System.Windows.Forms.Label();
            this.scannerMakeLabel2 = new System.Windows.Forms.Label();
            this.scannerModelLabel1 = new System.Windows.Forms.Label();
            this.scannerModelLabel2 = new System.Windows.Forms.Label();
            this.scannerSnLabel1 = new System.Windows.Forms.Label();
            this.scannerSnLabel2 = new System.Windows.Forms.Label();
            this.scannerApiLabel1 = new System.Windows.Forms.Label();
            this.scannerApiLabel2 = new System.Windows.Forms.Label();
            this.scannerReleaseLabel1 = new System.Windows.Forms.Label();
            this.scannerReleaseLabel2 = new System.Windows.Forms.Label();
            this.scannerOsLabel1 = new System.Windows.Forms.Label();
            this.scannerOsLabel2 = new System.Windows.Forms.Label();
            this.scanInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.cropImageControl1 = new CropImageControl.CropImageControl();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.backImgPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.frontImgPictureBox)).BeginInit();
            this.scanSetGroupBox.SuspendLayout();
            this.scanInfoGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // clearButton
            // 
            this.clearButton.Enabled = false;
            this.clearButton.Location = new System.Drawing.Point(487, 239);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(152, 38);
            this.clearButton.TabIndex = 62;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // useNativeCheckBox
            // 
            this.useNativeCheckBox.AutoSize = true;
            this.useNativeCheckBox.Location = new System.Drawing.Point(334, 212);
            this.useNativeCheckBox.Name = "useNativeCheckBox";
            this.useNativeCheckBox.Size = new System.Drawing.Size(150, 21);
            this.useNativeCheckBox.TabIndex = 61;
            this.useNativeCheckBox.Text = "Use Native Import?";
            this.useNativeCheckBox.UseVisualStyleBackColor = true;
            this.useNativeCheckBox.CheckedChanged += new System.EventHandler(this.useNativeCheckBox_CheckedChanged);
            // 
            // scanButton
            // 
            this.scanButton.Enabled = false;
            this.scanButton.Location = new System.Drawing.Point(329, 239);
            this.scanButton.Name = "scanButton";
            this.scanButton.Size = new System.Drawing.Size(152, 38);
            this.scanButton.TabIndex = 60;
            this.scanButton.Text = "Scan Front";
            this.scanButton.UseVisualStyleBackColor = true;
            this.scanButton.Click += new System.EventHandler(this.scanButton_Click);
            // 
            // backImgPictureBox
            // 
            this.backImgPictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.backImgPictureBox.Location = new System.Drawing.Point(320, 414);
            this.backImgPictureBox.Name = "backImgPictureBox";
            this.backImgPictureBox.Size = new System.Drawing.Size(332, 125);
            this.backImgPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.backImgPictureBox.TabIndex = 59;
            this.backImgPictureBox.TabStop = false;
            // 
            // frontImgPictureBox
            // 
            this.frontImgPictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.frontImgPictureBox.Location = new System.Drawing.Point(320, 283);
            this.frontImgPictureBox.Name = "frontImgPictureBox";
            this.frontImgPictureBox.Size = new System.Drawing.Size(332, 125);
            this.frontImgPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.frontImgPictureBox.TabIndex = 58;
            this.frontImgPictureBox.TabStop = false;
            // 
            // wiaDevicesLabel
            // 
            this.wiaDevicesLabel.AutoSize = true;
            this.wiaDevicesLabel.Location = new System.Drawing.Point(17, 30);
            this.wiaDevicesLabel.Name = "wiaDevicesLabel";
            this.wiaDevicesLabel.Size = new System.Drawing.Size(91, 17);
            this.wiaDevicesLabel.TabIndex = 11;
            this.wiaDevicesLabel.Text = "WIA Devices:";
            // 
            // scanSetGroupBox
            // 
            this.scanSetGroupBox.Controls.Add(this.orientLandRadioButton);
            this.scanSetGroupBox.Controls.Add(this.orientPortRadioButton);
            this.scanSetGroupBox.Controls.Add(this.widthLabel2);
            this.scanSetGroupBox.Controls.Add(this.scanSizeWidthTextBox);
            this.scanSetGroupBox.Controls.Add(this.heightLabel2);
            this.scanSetGroupBox.Controls.Add(this.scanSizeHeightTextBox);
            this.scanSetGroupBox.Controls.Add(this.heightLabel1);
            this.scanSetGroupBox.Controls.Add(this.widthLabel1);
            this.scanSetGroupBox.Controls.Add(this.wiaDevicesLabel);
            this.scanSetGroupBox.Controls.Add(this.wiaDevicesComboBox);
            this.scanSetGroupBox.Controls.Add(this.openCloseButton);
            this.scanSetGroupBox.Controls.Add(this.scanSizeLabel);
            this.scanSetGroupBox.Controls.Add(this.scanSizeComboBox);
            this.scanSetGroupBox.Location = new System.Drawing.Point(14, 14);
            this.scanSetGroupBox.Name = "scanSetGroupBox";
            this.scanSetGroupBox.Size = new System.Drawing.Size(300, 219);
            this.scanSetGroupBox.TabIndex = 56;
            this.scanSetGroupBox.TabStop = false;
            this.scanSetGroupBox.Text = "Scanner Settings";
            // 
            // orientLandRadioButton
            // 
            this.orientLandRadioButton.AutoSize = true;
            this.orientLandRadioButton.Checked = true;
            this.orientLandRadioButton.Enabled = false;
            this.orientLandRadioButton.Location = new System.Drawing.Point(133, 192);
            this.orientLandRadioButton.Name = "orientLandRadioButton";
            this.orientLandRadioButton.Size = new System.Drawing.Size(99, 21);
            this.orientLandRadioButton.TabIndex = 21;
            this.orientLandRadioButton.TabStop = true;
            this.orientLandRadioButton.Text = "Landscape";
            this.orientLandRadioButton.UseVisualStyleBackColor = true;
            // 
            // orientPortRadioButton
            // 
            this.orientPortRadioButton.AutoSize = true;
            this.orientPortRadioButton.Enabled = false;
            this.orientPortRadioButton.Location = new System.Drawing.Point(52, 192);
            this.orientPortRadioButton.Name = "orientPortRadioButton";
            this.orientPortRadioButton.Size = new System.Drawing.Size(75, 21);
            this.orientPortRadioButton.TabIndex = 20;
            this.orientPortRadioButton.Text = "Portrait";
            this.orientPortRadioButton.UseVisualStyleBackColor = true;
            // 
            // widthLabel2
            // 
            this.widthLabel2.AutoSize = true;
            this.widthLabel2.Location = new System.Drawing.Point(176, 140);
            this.widthLabel2.Name = "widthLabel2";
            this.widthLabel2.Size = new System.Drawing.Size(23, 17);
            this.widthLabel2.TabIndex = 19;
            this.widthLabel2.Text = "in.";
            // 
            // scanSizeWidthTextBox
            // 
            this.scanSizeWidthTextBox.Enabled = false;
            this.scanSizeWidthTextBox.Location = new System.Drawing.Point(120, 137);
            this.scanSizeWidthTextBox.Name = "scanSizeWidthTextBox";
            this.scanSizeWidthTextBox.Size = new System.Drawing.Size(50, 22);
            this.scanSizeWidthTextBox.TabIndex = 18;
            // 
            // heightLabel2
            // 
            this.heightLabel2.AutoSize = true;
            this.heightLabel2.Location = new System.Drawing.Point(176, 167);
            this.heightLabel2.Name = "heightLabel2";
            this.heightLabel2.Size = new System.Drawing.Size(23, 17);
            this.heightLabel2.TabIndex = 17;
            this.heightLabel2.Text = "in.";
            // 
            // scanSizeHeightTextBox
            // 
            this.scanSizeHeightTextBox.Enabled = false;
            this.scanSizeHeightTextBox.Location = new System.Drawing.Point(120, 164);
            this.scanSizeHeightTextBox.Name = "scanSizeHeightTextBox";
            this.scanSizeHeightTextBox.Size = new System.Drawing.Size(50, 22);
            this.scanSizeHeightTextBox.TabIndex = 16;
            // 
            // heightLabel1
            // 
            this.heightLabel1.AutoSize = true;
            this.heightLabel1.Location = new System.Drawing.Point(61, 167);
            this.heightLabel1.Name = "heightLabel1";
            this.heightLabel1.Size = new System.Drawing.Size(53, 17);
            this.heightLabel1.TabIndex = 15;
            this.heightLabel1.Text = "Height:";
            // 
            // widthLabel1
            // 
            this.widthLabel1.AutoSize = true;
            this.widthLabel1.Location = new System.Drawing.Point(66, 140);
            this.widthLabel1.Name = "widthLabel1";
            this.widthLabel1.Size = new System.Drawing.Size(48, 17);
            this.widthLabel1.TabIndex = 14;
            this.widthLabel1.Text = "Width:";
            // 
            // wiaDevicesComboBox
            // 
            this.wiaDevicesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wiaDevicesComboBox.FormattingEnabled = true;
            this.wiaDevicesComboBox.Location = new System.Drawing.Point(20, 50);
            this.wiaDevicesComboBox.Name = "wiaDevicesComboBox";
            this.wiaDevicesComboBox.Size = new System.Drawing.Size(176, 24);
            this.wiaDevicesComboBox.TabIndex = 0;
            // 
            // openCloseButton
            // 
            this.openCloseButton.Location = new System.Drawing.Point(202, 50);
            this.openCloseButton.Name = "openCloseButton";
            this.openCloseButton.Size = new System.Drawing.Size(77, 25);
            this.openCloseButton.TabIndex = 7;
            this.openCloseButton.Text = "Open";
            this.openCloseButton.UseVisualStyleBackColor = true;
            this.openCloseButton.Click += new System.EventHandler(this.openCloseButton_Click);
            // 
            // scanSizeLabel
            // 
            this.scanSizeLabel.AutoSize = true;
            this.scanSizeLabel.Location = new System.Drawing.Point(30, 87);
            this.scanSizeLabel.Name = "scanSizeLabel";
            this.scanSizeLabel.Size = new System.Drawing.Size(75, 17);
            this.scanSizeLabel.TabIndex = 13;
            this.scanSizeLabel.Text = "Scan Size:";
            // 
            // scanSizeComboBox
            // 
            this.scanSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scanSizeComboBox.Enabled = false;
            this.scanSizeComboBox.FormattingEnabled = true;
            this.scanSizeComboBox.Items.AddRange(new object[] {
            "Personal Check",
            "Business Check",
            "Custom"});
            this.scanSizeComboBox.Location = new System.Drawing.Point(33, 107);
            this.scanSizeComboBox.Name = "scanSizeComboBox";
            this.scanSizeComboBox.Size = new System.Drawing.Size(149, 24);
            this.scanSizeComboBox.TabIndex = 12;
            this.scanSizeComboBox.SelectedIndexChanged += new System.EventHandler(this.scanSizeComboBox_SelectedIndexChanged);
            // 
            // scannerMakeLabel1
            // 
            this.scannerMakeLabel1.AutoSize = true;
            this.scannerMakeLabel1.Location = new System.Drawing.Point(46, 25);
            this.scannerMakeLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.scannerMakeLabel1.Name = "scannerMakeLabel1";
            this.scannerMakeLabel1.Size = new System.Drawing.Size(37, 13);
            this.scannerMakeLabel1.TabIndex = 69;
            this.scannerMakeLabel1.Text = "Make:";
            // 
            // scannerMakeLabel2
            // 
            this.scannerMakeLabel2.AutoSize = true;
            this.scannerMakeLabel2.Location = new System.Drawing.Point(118, 25);
            this.scannerMakeLabel2.Name = "scannerMakeLabel2";
            this.scannerMakeLabel2.Size = new System.Drawing.Size(104, 13);
            this.scannerMakeLabel2.TabIndex = 75;
            this.scannerMakeLabel2.Text = "scannerMakeLabel2";
            // 
            // scannerModelLabel1
            // 
            this.scannerModelLabel1.AutoSize = true;
            this.scannerModelLabel1.Location = new System.Drawing.Point(44, 52);
            this.scannerModelLabel1.Name = "scannerModelLabel1";
            this.scannerModelLabel1.Size = new System.Drawing.Size(39, 13);
            this.scannerModelLabel1.TabIndex = 70;
            this.scannerModelLabel1.Text = "Model:";
            // 
            // scannerModelLabel2
            // 
            this.scannerModelLabel2.AutoSize = true;
            this.scannerModelLabel2.Location = new System.Drawing.Point(118, 52);
            this.scannerModelLabel2.Name = "scannerModelLabel2";
            this.scannerModelLabel2.Size = new System.Drawing.Size(106, 13);
            this.scannerModelLabel2.TabIndex = 76;
            this.scannerModelLabel2.Text = "scannerModelLabel2";
            // 
            // scannerSnLabel1
            // 
            this.scannerSnLabel1.AutoSize = true;
            this.scannerSnLabel1.Location = new System.Drawing.Point(4, 79);
            this.scannerSnLabel1.Name = "scannerSnLabel1";
            this.scannerSnLabel1.Size = new System.Drawing.Size(76, 13);
            this.scannerSnLabel1.TabIndex = 71;
            this.scannerSnLabel1.Text = "Serial Number:";
            // 
            // scannerSnLabel2
            // 
            this.scannerSnLabel2.AutoSize = true;
            this.scannerSnLabel2.Location = new System.Drawing.Point(118, 79);
            this.scannerSnLabel2.Name = "scannerSnLabel2";
            this.scannerSnLabel2.Size = new System.Drawing.Size(90, 13);
            this.scannerSnLabel2.TabIndex = 77;
            this.scannerSnLabel2.Text = "scannerSnLabel2";
            // 
            // scannerApiLabel1
            // 
            this.scannerApiLabel1.AutoSize = true;
            this.scannerApiLabel1.Location = new System.Drawing.Point(37, 106);
            this.scannerApiLabel1.Name = "scannerApiLabel1";
            this.scannerApiLabel1.Size = new System.Drawing.Size(46, 13);
            this.scannerApiLabel1.TabIndex = 72;
            this.scannerApiLabel1.Text = "API Ver:";
            // 
            // scannerApiLabel2
            // 
            this.scannerApiLabel2.AutoSize = true;
            this.scannerApiLabel2.Location = new System.Drawing.Point(118, 106);
            this.scannerApiLabel2.Name = "scannerApiLabel2";
            this.scannerApiLabel2.Size = new System.Drawing.Size(92, 13);
            this.scannerApiLabel2.TabIndex = 78;
            this.scannerApiLabel2.Text = "scannerApiLabel2";
            // 
            // scannerReleaseLabel1
            // 
            this.scannerReleaseLabel1.AutoSize = true;
            this.scannerReleaseLabel1.Location = new System.Drawing.Point(33, 133);
            this.scannerReleaseLabel1.Name = "scannerReleaseLabel1";
            this.scannerReleaseLabel1.Size = new System.Drawing.Size(49, 13);
            this.scannerReleaseLabel1.TabIndex = 73;
            this.scannerReleaseLabel1.Text = "Release:";
            // 
            // scannerReleaseLabel2
            // 
            this.scannerReleaseLabel2.AutoSize = true;
            this.scannerReleaseLabel2.Location = new System.Drawing.Point(118, 133);
            this.scannerReleaseLabel2.Name = "scannerReleaseLabel2";
            this.scannerReleaseLabel2.Size = new System.Drawing.Size(116, 13);
            this.scannerReleaseLabel2.TabIndex = 79;
            this.scannerReleaseLabel2.Text = "scannerReleaseLabel2";
            // 
            // scannerOsLabel1
            // 
            this.scannerOsLabel1.AutoSize = true;
            this.scannerOsLabel1.Location = new System.Drawing.Point(57, 160);
            this.scannerOsLabel1.Name = "scannerOsLabel1";
            this.scannerOsLabel1.Size = new System.Drawing.Size(25, 13);
            this.scannerOsLabel1.TabIndex = 74;
            this.scannerOsLabel1.Text = "OS:";
            // 
            // scannerOsLabel2
            // 
            this.scannerOsLabel2.AutoSize = true;
            this.scannerOsLabel2.Location = new System.Drawing.Point(118, 160);
            this.scannerOsLabel2.Name = "scannerOsLabel2";
            this.scannerOsLabel2.Size = new System.Drawing.Size(90, 13);
            this.scannerOsLabel2.TabIndex = 80;
            this.scannerOsLabel2.Text = "scannerOsLabel2";
            // 
            // scanInfoGroupBox
            // 
            this.scanInfoGroupBox.Controls.Add(this.scannerMakeLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerMakeLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerModelLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerModelLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerSnLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerSnLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerApiLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerApiLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerReleaseLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerReleaseLabel2);
            this.scanInfoGroupBox.Controls.Add(this.scannerOsLabel1);
            this.scanInfoGroupBox.Controls.Add(this.scannerOsLabel2);
            this.scanInfoGroupBox.Location = new System.Drawing.Point(320, 14);
            this.scanInfoGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.scanInfoGroupBox.Name = "scanInfoGroupBox";
            this.scanInfoGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.scanInfoGroupBox.Size = new System.Drawing.Size(332, 192);
            this.scanInfoGroupBox.TabIndex = 57;
            this.scanInfoGroupBox.TabStop = false;
            this.scanInfoGroupBox.Text = "Scanner Information";
            // 
            // cropImageControl1
            // 
            this.cropImageControl1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.cropImageControl1.Location = new System.Drawing.Point(14, 239);
            this.cropImageControl1.Name = "cropImageControl1";
            this.cropImageControl1.Size = new System.Drawing.Size(300, 300);
            this.cropImageControl1.TabIndex = 55;
            this.cropImageControl1.ImageDone += new System.EventHandler<CropImageControl.ImageDoneEventArgs>(this.cropImageControl1_ImageDone);
            this.cropImageControl1.ControlError += new System.EventHandler<CropImageControl.ControlErrorArgs>(this.cropImageControl1_ControlError);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // WiaFxdSorterPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(666, 553);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.useNativeCheckBox);
            this.Controls.Add(this.scanButton);
            this.Controls.Add(this.backImgPictureBox);
            this.Controls.Add(this.frontImgPictureBox);
            this.Controls.Add(this.scanSetGroupBox);
            this.Controls.Add(this.scanInfoGroupBox);
            this.Controls.Add(this.cropImageControl1);
            this.Name = "WebScanWiaFXD";
            this.Text = "WebScan WIA Interface";
            this.Load += new System.EventHandler(this.WiaFxdSorterPage_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WiaFxdSorterPage_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.backImgPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.frontImgPictureBox)).EndInit();
            this.scanSetGroupBox.ResumeLayout(false);
            this.scanSetGroupBox.PerformLayout();
            this.scanInfoGroupBox.ResumeLayout(false);
            this.scanInfoGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
