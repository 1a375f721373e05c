/*
 * Builds the control's layout: a toolstrip docked at the bottom whose Reset, Rotate, Crop and Done
 * buttons call the click handlers, and a panel holding two picture boxes, where the overlay takes
 * mouse drags and the base shows the image in Zoom mode.
 */
using System;
namespace CropImageControl
{
    partial class CropImageControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so this check keeps Dispose
            // from dereferencing null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CropImageControl));
            this.cropImgToolStrip = new System.Windows.Forms.ToolStrip();
            this.ciToolStripResetButton = new System.Windows.Forms.ToolStripButton();
            this.ciToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ciToolStripRotButton = new System.Windows.Forms.ToolStripButton();
            this.ciToolStripCropButton = new System.Windows.Forms.ToolStripButton();
            this.ciToolStripDoneButton = new System.Windows.Forms.ToolStripButton();
            this.imagePanel = new System.Windows.Forms.Panel();
            this.overlayPictureBox = new System.Windows.Forms.PictureBox();
            this.baseImgPictureBox = new System.Windows.Forms.PictureBox();
            this.cropImgToolStrip.SuspendLayout();
            this.imagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.overlayPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseImgPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // cropImgToolStrip
            // 
            this.cropImgToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cropImgToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cropImgToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ciToolStripResetButton,
            this.ciToolStripSeparator1,
            this.ciToolStripRotButton,
            this.ciToolStripCropButton,
            this.ciToolStripDoneButton});
            this.cropImgToolStrip.Location = new System.Drawing.Point(0, 205);
            this.cropImgToolStrip.Name = "cropImgToolStrip";
            this.cropImgToolStrip.Size = new System.Drawing.Size(225, 39);
            this.cropImgToolStrip.TabIndex = 4;
            this.cropImgToolStrip.Text = "toolStrip1";
            // 
            // ciToolStripResetButton
            // 
            this.ciToolStripResetButton.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ciToolStripResetButton.Image = ((System.Drawing.Image)(resources.GetObject("ciToolStripResetButton.Image")));
            this.ciToolStripResetButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ciToolStripResetButton.Name = "ciToolStripResetButton";
            this.ciToolStripResetButton.Size = new System.Drawing.Size(31, 36);
            this.ciToolStripResetButton.Text = "Reset";
            this.ciToolStripResetButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ciToolStripResetButton.Click += new System.EventHandler(this.ciToolStripResetButton_Click);
            // 
            // ciToolStripSeparator1
            // 
            this.ciToolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.ciToolStripSeparator1.Name = "ciToolStripSeparator1";
            this.ciToolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // ciToolStripRotButton
            // 
            this.ciToolStripRotButton.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ciToolStripRotButton.Image = ((System.Drawing.Image)(resources.GetObject("ciToolStripRotButton.Image")));
            this.ciToolStripRotButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ciToolStripRotButton.Name = "ciToolStripRotButton";
            this.ciToolStripRotButton.Size = new System.Drawing.Size(35, 36);
            this.ciToolStripRotButton.Text = "Rotate";
            this.ciToolStripRotButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ciToolStripRotButton.Click += new System.EventHandler(this.ciToolStripRotButton_Click);
            // 
            // ciToolStripCropButton
            // 
            this.ciToolStripCropButton.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ciToolStripCropButton.Image = ((System.Drawing.Image)(resources.GetObject("ciToolStripCropButton.Image")));
            this.ciToolStripCropButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ciToolStripCropButton.Name = "ciToolStripCropButton";
            this.ciToolStripCropButton.Size = new System.Drawing.Size(28, 36);
            this.ciToolStripCropButton.Text = "Crop";
            this.ciToolStripCropButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ciToolStripCropButton.Click += new System.EventHandler(this.ciToolStripCropButton_Click);
            // 
            // ciToolStripDoneButton
            // 
            this.ciToolStripDoneButton.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ciToolStripDoneButton.Image = ((System.Drawing.Image)(resources.GetObject("ciToolStripDoneButton.Image")));
            this.ciToolStripDoneButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ciToolStripDoneButton.Name = "ciToolStripDoneButton";
            this.ciToolStripDoneButton.Size = new System.Drawing.Size(30, 36);
            this.ciToolStripDoneButton.Text = "Done";
            this.ciToolStripDoneButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ciToolStripDoneButton.Click += new System.EventHandler(this.ciToolStripDoneButton_Click);
            // 
            // imagePanel
            // 
            this.imagePanel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.imagePanel.Controls.Add(this.overlayPictureBox);
            this.imagePanel.Controls.Add(this.baseImgPictureBox);
            this.imagePanel.Location = new System.Drawing.Point(0, 0);
            this.imagePanel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.imagePanel.Name = "imagePanel";
            this.imagePanel.Size = new System.Drawing.Size(217, 203);
            this.imagePanel.TabIndex = 5;
            // 
            // overlayPictureBox
            // 
            this.overlayPictureBox.BackColor = System.Drawing.SystemColors.Info;
            this.overlayPictureBox.Location = new System.Drawing.Point(56, 50);
            this.overlayPictureBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.overlayPictureBox.Name = "overlayPictureBox";
            this.overlayPictureBox.Size = new System.Drawing.Size(112, 122);
            this.overlayPictureBox.TabIndex = 3;
            this.overlayPictureBox.TabStop = false;
            this.overlayPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.overlayPictureBox_MouseDown);
            this.overlayPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.overlayPictureBox_MouseMove);
            this.overlayPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.overlayPictureBox_MouseUp);
            // 
            // baseImgPictureBox
            // 
            this.baseImgPictureBox.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.baseImgPictureBox.Location = new System.Drawing.Point(38, 30);
            this.baseImgPictureBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.baseImgPictureBox.Name = "baseImgPictureBox";
            this.baseImgPictureBox.Size = new System.Drawing.Size(150, 162);
            this.baseImgPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.baseImgPictureBox.TabIndex = 2;
            this.baseImgPictureBox.TabStop = false;
            // 
            // CropImageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Highlight;
            this.Controls.Add(this.cropImgToolStrip);
            this.Controls.Add(this.imagePanel);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "CropImageControl";
            this.Size = new System.Drawing.Size(225, 244);
            this.Load += new System.EventHandler(this.CropImageControl_Load);
            this.Resize += new System.EventHandler(this.CropImageControl_Resize);
            this.cropImgToolStrip.ResumeLayout(false);
            this.cropImgToolStrip.PerformLayout();
            this.imagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.overlayPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.baseImgPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.ToolStrip cropImgToolStrip;
        private System.Windows.Forms.ToolStripButton ciToolStripResetButton;
        private System.Windows.Forms.ToolStripSeparator ciToolStripSeparator1;
        private System.Windows.Forms.ToolStripButton ciToolStripRotButton;
        private System.Windows.Forms.ToolStripButton ciToolStripCropButton;
        private System.Windows.Forms.ToolStripButton ciToolStripDoneButton;
        private System.Windows.Forms.Panel imagePanel;
        /// <summary>
        /// Added to imagePanel here, but SetImage moves it into baseImgPictureBox so it sits on the
        /// image at (0,0).
        /// </summary>
        private System.Windows.Forms.PictureBox overlayPictureBox;
        /// <summary>
        /// Zoom scales the image to this box, so the crop handler divides image size by box size to
        /// map the drawn rectangle to image pixels.
        /// </summary>
        private System.Windows.Forms.PictureBox baseImgPictureBox;
    }
}
