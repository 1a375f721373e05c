/*
 * Lets the user pick a front and then a back image file, crop each in the crop control, and send
 * both to WebScan as one scanned item. The import button's text is the state: each click checks
 * the text to decide whether to open the front file, open the back file or send the item. The
 * ImageDone handler advances that text and the isFrontImg flag after each crop. Initialize must
 * run first, because sending reads the sequence fields of the stored message. Shutdown and
 * FormClosing share the shutdownCalled flag, which tells a requested close apart from any other
 * close.
 */
using System;
using System.Windows.Forms;

using CropImageControl;

namespace CaptureNET.SorterPages
{
	/// <summary>
	/// Sorter page that imports front and back images from files and sends them
	/// to WebScan as a scanned item.
	/// </summary>
	internal class NativeImportPage : BaseSorterPage
	{
		#region Data Members

		/// <summary>
		/// Lets Shutdown run Close on the form's own thread when it is called from another thread.
		/// </summary>
		private delegate void CloseDelegate();

		/// <summary>
		/// Kept from Initialize so the send step can read its sequence start and increment.
		/// </summary>
		private InitReqMessage		initMsg;
		/// <summary>
		/// Chooses which picture box the next cropped image fills; true means front.
		/// </summary>
		private Boolean				isFrontImg					= false;
		/// <summary>
		/// Set from the file extension when a file is picked, and later used to encode the cropped
		/// image, so the sent bytes take the picked file's format.
		/// </summary>
		System.Drawing.Imaging.ImageFormat frontFormat, backFormat;

        /// <summary>
        /// Set just before Shutdown closes the form, so FormClosing can tell that close apart from
        /// any other close.
        /// </summary>
        bool shutdownCalled = false;

		#endregion

		#region Controls

		private System.Windows.Forms.Button importButton;
		private System.Windows.Forms.PictureBox backImgPictureBox;
		private System.Windows.Forms.PictureBox frontImgPictureBox;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button clearButton;
        private CropImageControl.CropImageControl cropImageControl1;

		#endregion
     
		#region Constructor

		public NativeImportPage()
		{
			InitializeComponent();

			//Setup localizable strings that are set in the designer at design time
			SetDesignerResources();
		}

		#endregion
     
		#region WebScan Sorter Functions

		/// <summary>
		/// Sents an event to WebScan for the Initialize operation
		/// </summary>
		/// <param name="msg">The incoming Initialize message</param>
		public override void Initialize(InitReqMessage msg)
		{
			try
			{
				// Setup errors are shown to the user but do not stop the successful InitEvent
				// below; only an exception outside this block reports failure and closes.
				try
				{
					initMsg = msg;
					openFileDialog1.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
					openFileDialog1.Filter = "Image Files (*.bmp;*.jpg;*.gif;*.tif;*.png*;)|*.bmp;*.jpg;*.gif;*.tif;*.png*;|All files (*.*)|*.*";
					isFrontImg = true;
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
				}
				//send the event
				WscEvents.InitEvent(this, true, Resources.Strings.niInit1);
			}
			catch(Exception ex)
			{
				// Both an error event with code 200 and a failed init event are raised before the
				// page closes.
				WscEvents.ErrorEvent(this, 200, Resources.Strings.niInitEx1 + ex.Message);
				WscEvents.InitEvent(this, false, Resources.Strings.niInitEx1 + ex.Message);
				Close();
			}
		}

		/// <summary>
		/// Sents an event to WebScan for the GetScanInfo operation
		/// </summary>
		public override void GetScanInfo()
		{
			//send the event
			WscEvents.ScanInfoEvent(this, true,
				Resources.Strings.niGetScan1, 
				Resources.Strings.niGetScan2,
				Resources.Strings.niGetScan2,
				Resources.Strings.niGetScan2,
				Resources.Strings.niGetScan2,
				Resources.Strings.niGetScan2,
				Resources.Strings.niGetScan2);
		}

		/// <summary>
		/// Sents an event to WebScan for the StartScan operation
		/// </summary>
		public override void StartScan()
		{
			//send the event
            WscEvents.StartScanEvent(this, true, Resources.Strings.niStartScan1);
		}

		/// <summary>
		/// Sents an event to WebScan for the StopScan operation
		/// </summary>
		public override void StopScan()
		{
			//send the event
			WscEvents.StopScanEvent(this, true, Resources.Strings.niStopScan1);
		}

		/// <summary>
		/// Sents an event to WebScan for the Shutdown operation (and closes)
		/// </summary>
		public override void Shutdown()
		{
            shutdownCalled = true;
            // Invoke blocks until Close has run on the UI thread, so FormClosing has seen
            // shutdownCalled before Shutdown returns.
            if (this.InvokeRequired)
            {
                CloseDelegate del = new CloseDelegate(Del_Close);
                this.Invoke(del, new object[] { });
            }
            else this.Close();
            
		}

		#endregion

		#region Private Methods

		private void Del_Close()
		{
			Close();
		}

		private void NativeImportPage_Load(object sender, System.EventArgs e)
		{
			
		}

		private void importButton_Click(object sender, System.EventArgs e)
		{
            try
            {
                // The button text set by SetDesignerResources and the ImageDone handler picks the
                // step, so these resource strings must stay distinct from one another.
                if (importButton.Text == Resources.Strings.niImportButton1)
                {
                    if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        String extension = System.IO.Path.GetExtension(openFileDialog1.FileName);

                        // Case-insensitive match; for example "scan.Png" becomes ".PNG" and
                        // selects Png, while .tif, .tiff or any unknown extension falls to Tiff.
                        if (extension.ToUpper() == ".BMP") frontFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                        else if (extension.ToUpper() == ".JPG") frontFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                        else if (extension.ToUpper() == ".JPEG") frontFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                        else if (extension.ToUpper() == ".GIF") frontFormat = System.Drawing.Imaging.ImageFormat.Gif;
                        else if (extension.ToUpper() == ".PNG") frontFormat = System.Drawing.Imaging.ImageFormat.Png;
                        else frontFormat = System.Drawing.Imaging.ImageFormat.Tiff;

                        System.Drawing.Image img = System.Drawing.Image.FromFile(openFileDialog1.FileName);

                        // The whole file goes to the crop control; the front picture box is filled
                        // only when ImageDone fires with the cropped result, and a second click in
                        // this state just loads a new file.
                        cropImageControl1.SetImage(img);
                    }
                }
                else if (importButton.Text == Resources.Strings.niImportButton2)
                {
                    if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        String extension = System.IO.Path.GetExtension(openFileDialog1.FileName);

                        if (extension.ToUpper() == ".BMP") backFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                        else if (extension.ToUpper() == ".JPG") backFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                        else if (extension.ToUpper() == ".JPEG") backFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                        else if (extension.ToUpper() == ".GIF") backFormat = System.Drawing.Imaging.ImageFormat.Gif;
                        else if (extension.ToUpper() == ".PNG") backFormat = System.Drawing.Imaging.ImageFormat.Png;
                        else backFormat = System.Drawing.Imaging.ImageFormat.Tiff;

                        System.Drawing.Image img = System.Drawing.Image.FromFile(openFileDialog1.FileName);

                        cropImageControl1.SetImage(img);
                    }
                }
                else
                {
                    //Prepare the event since the next operation will now be available (for OCR)
                    ScanItemReadyEventArgs args = new ScanItemReadyEventArgs();
                    args.m_nItemNum = 1;
                    // For example a start of 100 and an increment of 1 give sequence number 101;
                    // the item number is fixed at 1 because one item is sent per page.
                    args.m_nSequenceNum = initMsg.m_seqStart + initMsg.m_nSequenceIncrement;
                    args.m_strMicrLine = "";
                    // Each cropped picture is encoded in the format recorded when its file was
                    // picked; a missing picture makes encoding throw, which lands in the catch
                    // below and leaves the form open.
                    args.m_pBWFrontImgBuf = BmpToByteArray(frontImgPictureBox.Image, frontFormat);
                    args.m_pBWBackImgBuf = BmpToByteArray(backImgPictureBox.Image, backFormat);
                    //Send the event
                    WscEvents.OnScanItemReady(this, args);
                    // Closing here is not through Shutdown, so FormClosing takes its reset branch
                    // and no ShutdownEvent is sent.
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure in loading, cropping or sending is only shown; the button text is
                // unchanged, so the user can retry the same step.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }   
		}

        
		#endregion

        /// <summary>
        /// Clearing the pictures starts the item again from the front import.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            try
            {
                frontImgPictureBox.Image = null;
                backImgPictureBox.Image = null;
                cropImageControl1.SetImage(null);
                // The flag and button text are reset together, so the next crop again fills the
                // front box.
                isFrontImg = true;
                importButton.Text = Resources.Strings.niImportButton1;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void cropImageControl1_ImageDone(object sender, ImageDoneEventArgs e)
        {
            try
            {
                // The flag decides the slot, and the button text moves on to the next step: after
                // the front it asks for the back, and after the back it offers the send step.
                if (isFrontImg)
                {
                    frontImgPictureBox.Image = e.endImg;
                    // Emptying the crop control means each file is cropped once before the next
                    // file is loaded.
                    cropImageControl1.SetImage(null);
                    isFrontImg = false;
                    importButton.Text = Resources.Strings.niImportButton2;
                }
                else
                {
                    backImgPictureBox.Image = e.endImg;
                    cropImageControl1.SetImage(null);
                    isFrontImg = true;
                    importButton.Text = Resources.Strings.niImportButton3;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void cropImageControl1_ControlError(object sender, ControlErrorArgs e)
        {
            try
            {
                // Errors raised inside the crop control are only reported and do not change the
                // import step.
                System.Windows.Forms.MessageBox.Show(e.controlEx.Message);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        #region Local and helper methods

        private void NativeImportPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is cleared after use, so a later close that is not from Shutdown takes the
            // reset branch.
            if (shutdownCalled)
            {
                // called by Shutdown()
                WscEvents.ShutdownEvent(this, true, Resources.Strings.niFormClosing);
                shutdownCalled = false;
            }
            else
            {
                // called by run-time error or client-side command
                WscEvents.isFeedingBool = false;
                WscEvents.instanceInitializedBool = false;
            }
        }

        /// <summary>
        /// Replaces the fixed texts from InitializeComponent with resource strings; the import
        /// button must start on the first-step string, or importButton_Click matches none of its
        /// text checks and falls to the send branch.
        /// </summary>
        private void SetDesignerResources()
        {
            this.SuspendLayout();
            //Strings
            this.importButton.Text = Resources.Strings.niImportButton1;
            this.clearButton.Text = Resources.Strings.niClearButton;
            this.Text = Resources.Strings.niFormName;
            this.ResumeLayout();
        }

        /// <summary>
        /// A failure to encode, such as a missing picture, goes to the caller, which shows it and
        /// sends no item.
        /// </summary>
        private byte[] BmpToByteArray(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            try
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    // Save writes the image encoded in the given format, so the array holds
                    // file-format bytes.
                    image.Save(stream, format);
                    return stream.ToArray();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion


        #region Designer Created Code

        private void InitializeComponent()
        {
            this.importButton = new System.Windows.Forms.Button();
            this.backImgPictureBox = new System.Windows.Forms.PictureBox();
            this.frontImgPictureBox = new System.Windows.Forms.PictureBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.clearButton = new System.Windows.Forms.Button();
            this.cropImageControl1 = new CropImageControl.CropImageControl();
            ((System.ComponentModel.ISupportInitialize)(this.backImgPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.frontImgPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // importButton
            // 
            this.importButton.Location = new System.Drawing.Point(330, 16);
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(156, 38);
            this.importButton.TabIndex = 51;
            this.importButton.Text = "Import Front";
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // backImgPictureBox
            // 
            this.backImgPictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.backImgPictureBox.Location = new System.Drawing.Point(319, 191);
            this.backImgPictureBox.Name = "backImgPictureBox";
            this.backImgPictureBox.Size = new System.Drawing.Size(332, 125);
            this.backImgPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.backImgPictureBox.TabIndex = 50;
            this.backImgPictureBox.TabStop = false;
            // 
            // frontImgPictureBox
            // 
            this.frontImgPictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.frontImgPictureBox.Location = new System.Drawing.Point(319, 60);
            this.frontImgPictureBox.Name = "frontImgPictureBox";
            this.frontImgPictureBox.Size = new System.Drawing.Size(332, 125);
            this.frontImgPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.frontImgPictureBox.TabIndex = 49;
            this.frontImgPictureBox.TabStop = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(493, 16);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(156, 38);
            this.clearButton.TabIndex = 53;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // cropImageControl1
            // 
            this.cropImageControl1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.cropImageControl1.Location = new System.Drawing.Point(13, 16);
            this.cropImageControl1.Name = "cropImageControl1";
            this.cropImageControl1.Size = new System.Drawing.Size(300, 300);
            this.cropImageControl1.TabIndex = 52;
            this.cropImageControl1.ImageDone += new System.EventHandler<CropImageControl.ImageDoneEventArgs>(this.cropImageControl1_ImageDone);
            this.cropImageControl1.ControlError += new System.EventHandler<CropImageControl.ControlErrorArgs>(this.cropImageControl1_ControlError);
            // 
            // NativeImportPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 332);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.backImgPictureBox);
            this.Controls.Add(this.frontImgPictureBox);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.cropImageControl1);
            this.Name = "WebScanImportForm";
            this.Text = "WebScan Native Import Interface";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NativeImportPage_FormClosing);
            this.Load += new System.EventHandler(this.NativeImportPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.backImgPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.frontImgPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
