/*
 * Sets up the WIA scanner page and scans single sides into the crop control. Initialize lists the
 * scanners, records the first one's details and sets IMG_RESOLUTION, then reports success or
 * failure through WscEvents. ScanImage reads that resolution, together with isFrontImg, scanSizeX,
 * scanSizeY and wiaDevice, and configures the device and its first item before each transfer.
 * Neither method here assigns wiaDevice, so it must be set before ScanImage runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace CaptureNET.SorterPages
{
    partial class WiaFxdSorterPage
    {
        // WIA property ids: document handling select (device), resolution and extent (item).
        const string WIA_DPS_DOCUMENT_HANDLING_SELECT = "3088";
        /// <summary>
        /// Resolution ids set dots per inch; extent ids set the scan area in pixels.
        /// </summary>
        const string WIA_IPS_XRES = "6147";
        const string WIA_IPS_YRES = "6148";
        const string WIA_IPS_XEXTENT = "6151";
        const string WIA_IPS_YEXTENT = "6152";
        /// <summary>
        /// Flags are ORed into one handling value: FEEDER | FRONT_ONLY is 0x021, FEEDER | BACK_ONLY
        /// is 0x041.
        /// </summary>
        const int FEEDER = 0x001;
        const int FRONT_ONLY = 0x020;
        const int BACK_ONLY = 0x040;

        #region Scan Wrapper Methods
        /// <summary>
        /// Lists the WIA scanners in the device box and shows the first one's details, which are
        /// also what GetScanInfo reports. On failure the host gets an error and a failed init, and
        /// the form closes.
        /// </summary>
        public override void Initialize(InitReqMessage msg)
        {
            try
            {
                // Kept so that later steps of the page can read the host's init request.
                this.initMsg = msg;
                this.openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                this.openFileDialog1.Filter = "Image Files (*.bmp;*.jpg;*.gif;*.tif;*.png*;)|*.bmp;*.jpg;*.gif;*.tif;*.png*;|All files (*.*)|*.*";
                // ScanImage uses this value for both the dpi and the pixel extent, so changing it
                // changes both.
                this.IMG_RESOLUTION = 200;

                // A new list each call, so repeated initialization does not stack stale entries in
                // the list; the combo box is not cleared, though.
                this.wiaDeviceInfoList = new List<WIA.DeviceInfo>();
                // Only scanner-type devices are kept, and both collections are filled in the same
                // order, so a combo index equals a list index.
                foreach (WIA.DeviceInfo info in new WIA.DeviceManager().DeviceInfos)
                {
                    if (info.Type == WIA.WiaDeviceType.ScannerDeviceType)
                    {
                        this.wiaDeviceInfoList.Add(info);
                        this.wiaDevicesComboBox.Items.Add(info.Properties["Name"].Value);
                    }
                }

                // With no scanner found, the make, model and version strings keep whatever they
                // held, no combo item is selected, and init is still reported as successful.
                if (this.wiaDeviceInfoList.Count > 0)
                {
                    WIA.Properties props = this.wiaDeviceInfoList[0].Properties;
                    this.makeString = props["Manufacturer"].Value.ToString();
                    this.modelString = props["Description"].Value.ToString();
                    // The WIA device id stands in as the serial number shown and reported.
                    this.snString = this.wiaDeviceInfoList[0].DeviceID;
                    this.apiVerString = props["WIA Version"].Value.ToString();
                    this.releaseString = props["Driver Version"].Value.ToString();
                    this.wiaDevicesComboBox.SelectedIndex = 0;
                }
                // Set whether or not a scanner was found.
                this.osVerString = Environment.OSVersion.ToString();

                this.scannerMakeLabel2.Text = this.makeString;
                this.scannerModelLabel2.Text = this.modelString;
                this.scannerSnLabel2.Text = this.snString;
                this.scannerApiLabel2.Text = this.apiVerString;
                this.scannerReleaseLabel2.Text = this.releaseString;
                this.scannerOsLabel2.Text = this.osVerString;

                WscEvents.InitEvent(this, true, "WebScan WIA interface initialized successfully.");
            }
            catch (Exception ex)
            {
                // The error event (code 200) goes out before the failed init event, then the form
                // closes.
                WscEvents.ErrorEvent(this, 200, "Initialize Error: " + ex.Message);
                WscEvents.InitEvent(this, false, "Initialize Error: " + ex.Message);
                this.Close();
            }
        }
        #endregion

        #region HelperMethods
        /// <summary>
        /// Scans the side isFrontImg names at IMG_RESOLUTION dpi over scanSizeX by scanSizeY
        /// inches and puts it in the crop control. Errors go to the scan button's handler.
        /// </summary>
        void ScanImage()
        {
            // Picks the feeder and one side: a front scan sets 0x001 | 0x020 = 0x021.
            this.wiaDevice.Properties[WIA_DPS_DOCUMENT_HANDLING_SELECT].Value = FEEDER | (this.isFrontImg ? FRONT_ONLY : BACK_ONLY);
            // WIA automation collections are 1-based, so index 1 is the first item.
            WIA.Item item = this.wiaDevice.Items[1];
            item.Properties[WIA_IPS_XRES].Value = this.IMG_RESOLUTION;
            item.Properties[WIA_IPS_YRES].Value = this.IMG_RESOLUTION;
            // Extent is inches times dpi; 8.5 inches at 200 dpi gives 1700 pixels, and the cast
            // truncates any fraction.
            item.Properties[WIA_IPS_XEXTENT].Value = (int)(this.scanSizeX * this.IMG_RESOLUTION);
            item.Properties[WIA_IPS_YEXTENT].Value = (int)(this.scanSizeY * this.IMG_RESOLUTION);

            // The transfer is requested as BMP; its bytes arrive as the ImageFile's binary data.
            WIA.ImageFile file = (WIA.ImageFile)item.Transfer(WIA.FormatID.wiaFormatBMP);
            // The MemoryStream is left open because Image.FromStream needs its stream for the
            // whole life of the image.
            this.cropImageControl1.SetImage(Image.FromStream(new MemoryStream((byte[])file.FileData.BinaryData)));
        }
        #endregion
    }
}
