using System;
using System.Drawing;
using System.Windows.Forms;

using CropImageControl;
using CropImageControl.Resources;


namespace CropImageControl
{
    public partial class CropImageControl : UserControl
    {
         #region P - CropImage_Class Variables
        /// <summary>
        /// Image passed to SetImage. Reset restores it and Done reports it as startImg. Rotate and
        /// crop work on copies, so they never alter this object.
        /// </summary>
        private Image startImg = null;          // Starting image

        /// <summary>
        /// These points are in overlayPictureBox coordinates. They match baseImgPictureBox because
        /// the overlay sits at (0,0) with the same size.
        /// </summary>
        private Point startPoint, 
                        currentPoint, 
                        endPoint;               // Crop Rectangle Points

        /// <summary>
        /// True only between MouseDown and MouseUp on the overlay. While false, MouseMove records
        /// the position but draws nothing.
        /// </summary>
        private bool drawRectBool = false;      // OverLay Picture Box Mouse Down/Mouse Up toggle

        /// <summary>
        /// Kept normalized so X,Y is the top-left corner and Width and Height are never negative.
        /// Crop scales it from display pixels to image pixels.
        /// </summary>
        private Rectangle cropRectangle;        // Rectangle drawn on OverLay Picture Box
        #endregion





        #region  P - CropImage_Constructors
        public CropImageControl()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because it replaces the designer's fixed texts with
            // resource strings.
            SetDesignerResources();
        }
        #endregion





        #region P - CropImage_Methods

        #region # SetImage 
        public void SetImage(Image img)
        {
            try
            {
                if (img != null)
                {
                    startImg = img;
                    drawRectBool = false;  // Turning off Mouse Down
                    // Makes the overlay a child of the base picture box. In Windows Forms a
                    // Transparent back colour shows the parent, so the red rectangle appears over
                    // the image, and overlay (0,0) is the base box's corner.
                    baseImgPictureBox.Controls.Add(overlayPictureBox);
                    SetPicBoxes(startImg);
                }
                else
                {
                    // With no image, both boxes fill the panel from the top-left and are cleared.
                    // startImg keeps its previous value.
                    baseImgPictureBox.Width = imagePanel.Width;
                    baseImgPictureBox.Height = imagePanel.Height;
                    baseImgPictureBox.Image = null;
                    overlayPictureBox.Image = null;
                    overlayPictureBox.Location = new Point(0,0);
                    overlayPictureBox.Size = baseImgPictureBox.Size;
                    baseImgPictureBox.Location = new Point(0, 0);

                }
                
            }
            catch (Exception ex)
            {
                // Every handler in this class reports exceptions through ControlError instead of
                // letting them reach the message loop. With no subscriber, the error is discarded.
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "SetImage";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion



        #region # CropImageControl_Load
        /// <summary>
        /// - Sets Image Panel sizes.
        /// - Sets Base and Overlay Picture Boxes as transparent, if name changes in designer, must be changed here.
        /// - Sets parent to the two Picturesboxes.
        /// </summary>

        private void CropImageControl_Load(object sender, EventArgs e)
        {
            try
            {
                // The toolstrip is docked at the bottom, so the panel takes the remaining height.
                // Example: a 225x244 control with a 39-pixel toolstrip gives a 225x205 panel.
                imagePanel.Width = this.Width;
                imagePanel.Height = this.Height - cropImgToolStrip.Height;
                this.BackColor = SystemColors.ControlDark;

                imagePanel.Controls.Add(baseImgPictureBox);
                baseImgPictureBox.BackColor = Color.Transparent;
                // Transparent lets the overlay show the base image beneath it once the overlay is
                // a child of the base box.
                overlayPictureBox.BackColor = Color.Transparent;
            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "CropImageControl_Load";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion
        


        #region # CropImageControl_Resize
        private void CropImageControl_Resize(object sender, EventArgs e)
        {
            try
            {
                // Only the panel is resized. The image keeps its current fit and position until
                // SetImage, Reset, Rotate or Crop calls SetPicBoxes again.
                imagePanel.Width = this.Width;
                imagePanel.Height = this.Height - cropImgToolStrip.Height;
            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "CropImageControl_Resize";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion



        #region # overlayPictureBox_MouseDown
        private void overlayPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Anchor corner of the drag. SetCropRectangle measures from here in either
                // direction.
                startPoint = new Point(e.X, e.Y);
                drawRectBool = true;  // Turning on Mouse Down
            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "overlayPictureBox_MouseDown";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion



        #region # overlayPictureBox_MouseMove
        private void overlayPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Overlay Picture Box MaxX and MaxY detected here

                int xPos;

                // The mouse is captured during a drag, so coordinates can fall outside the
                // overlay. Clamping keeps the rectangle within the overlay bitmap drawn below.
                if (e.X > overlayPictureBox.Width) { xPos = overlayPictureBox.Width - 1; }
                else if (e.X < 0) { xPos = 0; }
                else { xPos = e.X; }


                int yPos;
                if (e.Y > overlayPictureBox.Height) { yPos = overlayPictureBox.Height - 1; }
                else if (e.Y < 0) { yPos = 0; }
                else { yPos = e.Y; }

                currentPoint = new Point(xPos, yPos);

                if (drawRectBool == true)
                {
                    if ( SetCropRectangle(xPos, yPos) )
                    {                 
                        // A fresh blank bitmap on each move erases the previous rectangle. It is
                        // sized to the overlay so the drawing lines up with the base image. The
                        // previous one, no longer shown, is freed.
                        Bitmap DrawArea = new Bitmap(
                                            overlayPictureBox.Width, 
                                            overlayPictureBox.Height);

                        Graphics g = Graphics.FromImage(DrawArea);

                        Pen pen = new Pen(Color.Red, 1);

                        g.DrawRectangle(pen, cropRectangle);
                        pen.Dispose();
                        g.Dispose();

                        Image previous = overlayPictureBox.Image;
                        overlayPictureBox.Image = DrawArea;
                        if (previous != null) { previous.Dispose(); }
                    }
                }

            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "overlayPictureBox_MouseMove";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion



        #region # overlayPictureBox_MouseUp
        private void overlayPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Uses the last clamped MouseMove position rather than e, so the end point stays
                // inside the overlay.
                endPoint = new Point(currentPoint.X, currentPoint.Y);
                    
                drawRectBool = false;  // Turning off Mouse Down
            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "overlayPictureBox_MouseUp";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion



        #region # ciToolStripResetButton_Click
        private void ciToolStripResetButton_Click(object sender, EventArgs e)
        {
            try
            {
                // SetPicBoxes takes in an Image Object as a parameter and resizes the PictureBoxes to fit the
                // Image. This button event resets to the input start image.
                SetPicBoxes(startImg);
            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "ciToolStripResetButton_Click";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion



        #region # ciToolStripRotButton_Click
        private void ciToolStripRotButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Rotates a copy of the displayed image, so the image given to SetImage is not
                // turned in place. SetPicBoxes then refits the box because width and height swap.
                Bitmap img = new Bitmap(baseImgPictureBox.Image);
                img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                SetPicBoxes(img);
            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "ciToolStripRotButton_Click";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion



        #region # ciToolStripCropButton_Click
        private void ciToolStripCropButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Display-to-image scale. The box keeps the image's aspect ratio (to rounding), so
                // Zoom fills it with no margins and one factor per axis maps box pixels to image
                // pixels. Example: a 1600-pixel image in a 400-pixel box gives 4.0, so X 25 and
                // width 50 become X 100 and width 200.
                double imgPerXDif = (double)baseImgPictureBox.Image.Width / baseImgPictureBox.Width;
                double imgPerYDif = (double)baseImgPictureBox.Image.Height / baseImgPictureBox.Height;

                Rectangle newCropRectangle = new Rectangle(
                                                    new Point((int)(cropRectangle.X * imgPerXDif), 
                                                    (int)(cropRectangle.Y * imgPerYDif)), 
                                                    new Size((int)(cropRectangle.Width * imgPerXDif), 
                                                    (int)(cropRectangle.Height * imgPerYDif)));

                // Working copy for Clone, freed once the crop is taken. The cropped result becomes
                // the displayed image through SetPicBoxes, which also clears the drawn rectangle.
                Bitmap sourceBitmap = new Bitmap(baseImgPictureBox.Image);

                // New Rectangle will have a width or height of 0 in the event a section is not selected
                //    Clone function fails if this happens
                if ( (newCropRectangle.Width > 0) && (newCropRectangle.Height > 0) )
                {
                    SetPicBoxes(sourceBitmap.Clone(newCropRectangle, sourceBitmap.PixelFormat));
                }
                sourceBitmap.Dispose();
 
            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "ciToolStripCropButton_Click";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion



        #region # ciToolStripDoneButton_Click
        private void ciToolStripDoneButton_Click(object sender, EventArgs e)
        {
            try
            {
                ImageDoneEventArgs imageDoneEventArgs = new ImageDoneEventArgs();

                // imageDoneEventArgs is the data structure containing the start and end images
                imageDoneEventArgs.startImg = startImg;
                // The image currently displayed: the last crop or rotate result, or the same
                // object as startImg if neither was done since SetImage or Reset.
                imageDoneEventArgs.endImg = baseImgPictureBox.Image;

                OnImageDone(imageDoneEventArgs);
            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "ciToolStripDoneButton_Click";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion





        #region # SetDesignerResources
        private void SetDesignerResources ()
        {
            // Layout is suspended while the five texts change, so the control lays out once.
            this.SuspendLayout();
            cropImgToolStrip.Text = Strings.cropImgToolStripText;
            ciToolStripResetButton.Text = Strings.ciToolStripResetButton;
            ciToolStripRotButton.Text = Strings.ciToolStripRotButton;
            ciToolStripCropButton.Text = Strings.ciToolStripCropButton;
            ciToolStripDoneButton.Text = Strings.ciToolStripDoneButton;
            this.ResumeLayout();
        }
        #endregion



        #region # SetPicBoxes (Subroutine) TAKES IN IMAGE! PASS ORIGINAL BASEIMG
        /// <summary>
        /// Overlay boxes will automatically match size of bax image. Base image will scale and center upon load.
        /// IF UPDATING BASE IMAGE WITHOUT RELOADING, ALWAYS USE THIS METHOD SINCE THE ORIGINAL BASE IMAGE
        /// WILL NEED TO BE PASSED IN
        /// </summary>
        private void SetPicBoxes(Image baseImg)
        {
            try
            {  
                // SizeMode Zoom used to show the entire image. Manually resize pictureboxes to match original image.

                double baseImgWidth = baseImg.Width;            // Need to cast baseImgWidth/Height as double
                double baseImgHeight = baseImg.Height;          //   or else division aspectRatios will be flooring

                int pictureBoxWidth = baseImgPictureBox.Width;
                int pictureBoxHeight = baseImgPictureBox.Height;
             
                // Wider Images : image aspect ratio greater than imagePanel aspect ratio
                if ((baseImgWidth / baseImgHeight) > ((double)imagePanel.Width / imagePanel.Height))
                {    
                    // Wider case, where width is the limiting side. Example: panel 400x300 (1.33),
                    // image 1600x900 (1.78): the box becomes 400 wide and round(900/1600*400) =
                    // 225 high. Images that fit the panel keep their natural size and are never
                    // enlarged.
                    if (baseImgWidth > imagePanel.Width)
                    {
                        // New Width: Image PictureBox Width scaled to the maximum Width of imagePanel
                        baseImgPictureBox.Width = imagePanel.Width;

                        // New Height: Apply baseImg aspect ratio using new pictureBoxWidth
                        baseImgPictureBox.Height = (int)Math.Round(baseImgHeight / baseImgWidth * baseImgPictureBox.Width);
                    }
                    else
                    {
                        // Image Width is smaller than panel width, no resizing, keep normal size
                        baseImgPictureBox.Width = (int)baseImgWidth;

                        // Image Height is smaller than panel height, no resizing, keep normal size
                        baseImgPictureBox.Height = (int)baseImgHeight;       
                    }

                }
                else  // Taller Images : image aspect ratio not greater than imagePanel aspect ratio
                {                   
                    // Taller case, which mirrors the wider one with height as the limit. Example:
                    // panel 400x300, image 600x900: the box is 300 high and round(600/900*300) =
                    // 200 wide.
                    if (baseImgHeight > imagePanel.Height)
                    {
                        // New Height: Image PictureBox Height scaled to the maximum Height of imagePanel
                        baseImgPictureBox.Height = imagePanel.Height;

                        // New Width: Apply baseImg aspect ratio using new pictureBoxHeight
                        baseImgPictureBox.Width = (int)Math.Round(baseImgWidth / baseImgHeight * baseImgPictureBox.Height);
                    }
                    else
                    {
                        // Image Height is smaller than panel height, no resizing, keep normal size
                        baseImgPictureBox.Height = (int)baseImgHeight;

                        // Image Width is smaller than panel width, no resizing, keep normal size
                        baseImgPictureBox.Width = (int)baseImgWidth;
                    }         
                }

                baseImgPictureBox.Image = baseImg;
                // Clears any rectangle drawn or selected over the previous image, since its
                // coordinates no longer match.
                overlayPictureBox.Image = null;
                cropRectangle = Rectangle.Empty;

                // New PictureBoxes aligned on top of one another....
                overlayPictureBox.Location = new Point(0, 0);
                overlayPictureBox.Size = baseImgPictureBox.Size;


                // Centering the base image inside the panel....
                int XPos;
                int YPos;

                // Centre within the panel; a box as large as the panel starts at 0. Example: a
                // 225-high box in a 300-high panel gives YPos floor(150 - 112.5) = 37.
                if (baseImgPictureBox.Width < imagePanel.Width)
                    { XPos = (int)Math.Floor((imagePanel.Width / 2.0) - (baseImgPictureBox.Width / 2.0)); }   
                else
                    { XPos = 0; }
                
                if (baseImgPictureBox.Height < imagePanel.Height)
                    { YPos = (int)Math.Floor((imagePanel.Height / 2.0) - (baseImgPictureBox.Height / 2.0)); }
                else
                    { YPos = 0; }       

                baseImgPictureBox.Location = new Point(XPos, YPos);
            }
            catch (Exception ex)
            {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "SetPicBoxes";
                OnControlError(controlErrorArgs);
            }
        }
        #endregion


        #region SetCropRectangle(int, int)
        /// <summary>
        /// Builds cropRectangle from startPoint and the given corner, whatever the drag direction.
        /// Example: start (50,40) and pointer (20,60) give X 20, Y 40, width 30, height 20. Returns
        /// false only when an exception was reported.
        /// </summary>
        private bool SetCropRectangle(int xPos, int yPos)
        {
            try
            {
                // Cross-directional drawing to normal directional drawing. For example, if start point is 
                // Bottom right corner, the rectangle is normalized so its upper left corner is the smaller point.

                int x1;  // Upper Left Corner of Expanded Rect
                int y1;

                int width;
                int height;

                if (xPos > startPoint.X) { x1 = startPoint.X; width = xPos - startPoint.X; }
                else { x1 = xPos; width = startPoint.X - xPos; }

                if (yPos > startPoint.Y) { y1 = startPoint.Y; height = yPos - startPoint.Y; }
                else { y1 = yPos; height = startPoint.Y - yPos; }        

                cropRectangle = new Rectangle(x1, y1, width, height);

                return true;
            }
           catch (Exception ex)
           {
                ControlErrorArgs controlErrorArgs = new ControlErrorArgs();
                controlErrorArgs.controlEx = ex;
                controlErrorArgs.methodName = "SetCropRectangle";
                OnControlError(controlErrorArgs);
                return false;
           }
        }
        #endregion
        #endregion





        #region P - CropImage_Events
        

        #region # DoneEvent
        public event EventHandler<ImageDoneEventArgs> ImageDone;

        protected virtual void OnImageDone(ImageDoneEventArgs e)
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot cause
            // a null reference.
            EventHandler<ImageDoneEventArgs> handler = ImageDone;
            if (handler != null)  { handler(this, e); }
        }
        #endregion



        #region # ControlError
        public event EventHandler<ControlErrorArgs> ControlError;

        protected virtual void OnControlError(ControlErrorArgs e)
        {
            // Same local-copy pattern as OnImageDone.
            EventHandler<ControlErrorArgs> handler = ControlError;
            if (handler != null) { handler(this, e); }
        }
        #endregion
        #endregion
    }  
}
