/*
 * Tests two parts of the shared library from inside the test process: the culture lookup and the
 * crop control. The culture lookup reads the wizard's config file in the machine-wide common
 * application data folder. The crop control is driven by calling its private event handlers
 * through reflection on the suite's shared UI thread. CropToSelection builds a 100x50 image, drags
 * a selection and presses Crop, and each crop test then fires more handlers and checks the image
 * that ImageDone hands out. Handler is also used by the post-install tests to drive the wizard
 * form the same way.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using WebScanCaptureLibs;
using Xunit;

namespace WebScanCapture.Tests
{
    public class LibsTests
    {
        [Fact]
        public void GetCultureStringReadsTheWizardsConfigAndFallsBackToEn()
        {
            // The config lives in a machine-wide folder, so the test keeps any earlier contents
            // and writes them back in the finally block.
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WELSAVO", "WebScan", "config");
            string file = Path.Combine(dir, "WebScanConfig.xml");
            Directory.CreateDirectory(dir);
            string saved = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                File.WriteAllText(file, "<root><CultureInfo>es</CultureInfo></root>");
                Assert.Equal("es", CaptureLibs.GetCultureString());
                // A leading XML declaration and CRLF must not stop the lookup from finding the
                // CultureInfo element.
                File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<root><CultureInfo>fr</CultureInfo></root>");
                Assert.Equal("fr", CaptureLibs.GetCultureString());
                File.Delete(file);
                // With no config file at all, the lookup falls back to "en".
                Assert.Equal("en", CaptureLibs.GetCultureString());
            }
            finally
            {
                if (saved != null) File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void CropImageControlReturnsTheCroppedImageOnDone()
        {
            // The crop control is a WinForms control, so it is built and driven on the suite's
            // shared UI thread rather than the test thread.
            UiThread.Invoke(CropAndConfirm);
        }

        static void CropAndConfirm()
        {
            CropImageControl.CropImageControl control = CropToSelection();
            Image done = null;
            control.ImageDone += (s, e) => done = e.endImg;
            // Done raises ImageDone with the cropped image. The selection is 50x30 and starts at
            // (10,10), so the red source pixel must land at (0,0) of the result.
            Handler(control, "ciToolStripDoneButton_Click", EventArgs.Empty);

            Assert.NotNull(done);
            Assert.Equal(new Size(50, 30), done.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)done).GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void CropAgainWithoutANewSelectionKeepsTheCroppedImage()
        {
            UiThread.Invoke(() =>
            {
                CropImageControl.CropImageControl control = CropToSelection();
                Image done = null;
                control.ImageDone += (s, e) => done = e.endImg;
                // A second Crop with no new drag must not shrink the already cropped image again,
                // so Done still yields 50x30.
                Handler(control, "ciToolStripCropButton_Click", EventArgs.Empty);
                Handler(control, "ciToolStripDoneButton_Click", EventArgs.Empty);
                Assert.Equal(new Size(50, 30), done.Size);
            });
        }

        [Fact]
        public void EachDragMoveFreesTheRectangleDrawnBefore()
        {
            UiThread.Invoke(() =>
            {
                var control = new CropImageControl.CropImageControl { Width = 300, Height = 300 };
                // Rethrowing ControlError makes any error the control reports fail the test
                // instead of passing unnoticed.
                control.ControlError += (s, e) => throw e.controlEx;
                control.SetImage(new Bitmap(100, 50));
                // The private overlay box holds the rectangle image drawn while dragging.
                var overlay = (PictureBox)control.GetType().GetField("overlayPictureBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
                Handler(control, "overlayPictureBox_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                Handler(control, "overlayPictureBox_MouseMove", new MouseEventArgs(MouseButtons.Left, 0, 30, 30, 0));
                Image first = overlay.Image;
                Handler(control, "overlayPictureBox_MouseMove", new MouseEventArgs(MouseButtons.Left, 0, 40, 40, 0));
                // The second move must set a new image and dispose of the first. Reading Width
                // from a disposed GDI+ image throws ArgumentException, which proves the dispose
                // happened.
                Assert.NotSame(first, overlay.Image);
                Assert.Throws<ArgumentException>(() => first.Width);
            });
        }

        /// <summary>A 100x50 white image with a red dot at (10,10), cropped to the selection (10,10)-(60,40).</summary>
        static CropImageControl.CropImageControl CropToSelection()
        {
            // The expected 50x30 result assumes that mouse coordinates on the overlay map one to
            // one onto the 100x50 image at this control size.
            var control = new CropImageControl.CropImageControl { Width = 300, Height = 300 };
            control.ControlError += (s, e) => throw e.controlEx;
            var source = new Bitmap(100, 50);
            using (Graphics g = Graphics.FromImage(source)) g.Clear(Color.White);
            source.SetPixel(10, 10, Color.Red);
            control.SetImage(source);
            // Down at (10,10) and move and up at (60,40) select (60-10) by (40-10) = 50x30 pixels,
            // which Crop then applies.
            Handler(control, "overlayPictureBox_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            Handler(control, "overlayPictureBox_MouseMove", new MouseEventArgs(MouseButtons.Left, 0, 60, 40, 0));
            Handler(control, "overlayPictureBox_MouseUp", new MouseEventArgs(MouseButtons.Left, 1, 60, 40, 0));
            Handler(control, "ciToolStripCropButton_Click", EventArgs.Empty);
            return control;
        }

        internal static void Handler(object target, string name, EventArgs e)
        {
            // Finds a private instance handler by name and calls it with a null sender. A
            // misspelled name gives null from GetMethod, so Invoke then throws
            // NullReferenceException.
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { null, e });
        }
    }
}
