/*
 * Drives CaptureNET through CaptureSession on the shared UI thread and checks the events it
 * raises. The tests cover calls made out of turn, a second initialize while an operation is
 * flagged as running, and the page form's import path, where front and back files are picked,
 * optionally cropped, and sent as one scan item. Each step runs a call with Call, then waits with
 * Next for the event type it expects; events of other types are discarded. Form controls are read
 * by reflection from their private fields, and their handlers are run by name through
 * LibsTests.Handler. File dialogs are answered by a callback posted before the click that opens
 * them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CaptureNET;
using Xunit;

namespace WebScanCapture.Tests
{
    public class CaptureNetTests
    {
        [Fact]
        public void CoreRulesRefuseCallsOutOfTurn()
        {
            using (var s = new CaptureSession())
            {
                // Scanner type 0 fails to initialize. Next discards events of other types, so the
                // error event must be raised before the failed completion; in the other order the
                // second Next would time out.
                s.Call(n => n.InitializeScanner(CaptureSession.Message(0)));
                Assert.Equal(200, s.Next<ScanErrorEventArgs>().m_nErr);
                Assert.False(s.Next<InitializeCompleteEventArgs>().m_bSuccess);

                // With no initialized session, GetScannerInfo and StartCapture each raise their
                // own error code followed by a failed completion.
                s.Call(n => n.GetScannerInfo());
                Assert.Equal(201, s.Next<ScanErrorEventArgs>().m_nErr);
                Assert.False(s.Next<ScannerInfoReadyEventArgs>().m_bSuccess);

                s.Call(n => n.StartCapture());
                Assert.Equal(202, s.Next<ScanErrorEventArgs>().m_nErr);
                Assert.False(s.Next<StartScanCompleteEventArgs>().m_bSuccess);

                // Stop and shutdown without a session succeed and say "skipped" instead of raising
                // an error.
                s.Call(n => n.StopCapture());
                var stop = s.Next<StopScanCompleteEventArgs>();
                Assert.True(stop.m_bSuccess);
                Assert.Contains("skipped", stop.m_strTrkStopStat);

                s.Call(n => n.ShutDownScanner());
                var shutdown = s.Next<ShutdownCompleteEventArgs>();
                Assert.True(shutdown.m_bSuccess);
                Assert.Contains("skipped", shutdown.m_strShutDownStat);
            }
        }

        [Fact]
        public void AnInitializeWhileAnotherCallRunsIsRefusedAndLeavesTheSessionOpen()
        {
            using (var s = new CaptureSession())
            {
                // Scanner type 16 initializes and opens the page form, taken here as the last open
                // form.
                s.Call(n => n.InitializeScanner(CaptureSession.Message(16)));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                Form page = UiThread.Invoke(() => Application.OpenForms.Cast<Form>().Last());

                // An operation of the running session is in flight.
                FieldInfo busy = typeof(WscEvents).GetField("isProcessingBool", BindingFlags.Static | BindingFlags.NonPublic);
                // Sets the private static busy flag directly, as if an operation of the open
                // session were still running.
                busy.SetValue(null, true);
                s.Call(n => n.InitializeScanner(CaptureSession.Message(16)));
                Assert.Equal(207, s.Next<ScanErrorEventArgs>().m_nErr);
                Assert.False(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                // An empty round trip runs any messages already queued on the UI thread, so a
                // close posted by the refused call would have happened before the page is checked.
                UiThread.Invoke(() => { });
                Assert.False(UiThread.Invoke(() => page.IsDisposed));
                Assert.True(s.Net.instanceInitialized);
                // The flag is static and Dispose skips shutdown while it is set, so it must be
                // cleared before the shutdown below and before the next test.
                busy.SetValue(null, false);

                s.Call(n => n.ShutDownScanner());
                Assert.True(s.Next<ShutdownCompleteEventArgs>().m_bSuccess);
                Assert.True(UiThread.Invoke(() => page.IsDisposed));
            }
        }

        [Fact]
        public void NativeImportSendsTheCroppedFrontAndBackAsOneItem()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ni-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string front = Path.Combine(dir, "front.png"), back = Path.Combine(dir, "back.jpg");
            File.Copy(Path.Combine(CaptureSession.Items, "check1.front.png"), front);
            // The back is re-saved as JPEG so the test can check that each side keeps its own file
            // format.
            using (var b = new Bitmap(Path.Combine(CaptureSession.Items, "check1.back.png"))) b.Save(back, ImageFormat.Jpeg);

            using (var s = new CaptureSession())
            {
                // Sequence start 500 with increment 5, so the first item is 500 + 1 * 5 = 505.
                InitReqMessage msg = CaptureSession.Message(16, 500, 5);
                s.Call(n => n.InitializeScanner(msg));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                Form page = UiThread.Invoke(() => Application.OpenForms.Cast<Form>().Last());
                Assert.True(UiThread.Invoke(() => page.Visible));
                var import = (Button)Control(page, "importButton");
                var crop = (CropImageControl.CropImageControl)Control(page, "cropImageControl1");

                ChooseFile(import, front);
                UiThread.Invoke(() =>
                {
                    // Dragging from (10,5) to (110,65) selects a 100 by 60 area; crop then done
                    // accepts it as the front, which the size check at the end expects.
                    LibsTests.Handler(crop, "overlayPictureBox_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
                    LibsTests.Handler(crop, "overlayPictureBox_MouseMove", new MouseEventArgs(MouseButtons.Left, 0, 110, 65, 0));
                    LibsTests.Handler(crop, "overlayPictureBox_MouseUp", new MouseEventArgs(MouseButtons.Left, 1, 110, 65, 0));
                    LibsTests.Handler(crop, "ciToolStripCropButton_Click", EventArgs.Empty);
                    LibsTests.Handler(crop, "ciToolStripDoneButton_Click", EventArgs.Empty);
                });
                // The back is accepted without cropping, so it keeps its 240 by 100 size.
                ChooseFile(import, back);
                UiThread.Invoke(() => LibsTests.Handler(crop, "ciToolStripDoneButton_Click", EventArgs.Empty));
                // With both sides accepted, a further click on the import button sends them as one
                // item instead of opening a dialog.
                UiThread.Invoke(() => import.PerformClick());

                var item = s.Next<ScanItemReadyEventArgs>();
                Assert.Equal(505, item.m_nSequenceNum);
                using (var f = Image.FromStream(new MemoryStream(item.m_pBWFrontImgBuf)))
                {
                    Assert.Equal(ImageFormat.Png, f.RawFormat);
                    Assert.Equal(new Size(100, 60), f.Size);
                }
                using (var b = Image.FromStream(new MemoryStream(item.m_pBWBackImgBuf)))
                {
                    Assert.Equal(ImageFormat.Jpeg, b.RawFormat);
                    Assert.Equal(new Size(240, 100), b.Size);
                }

                // A second initialize on an open session succeeds; the page read afterwards is the
                // one shutdown must dispose.
                s.Call(n => n.InitializeScanner(msg));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                page = UiThread.Invoke(() => Application.OpenForms.Cast<Form>().Last());
                s.Call(n => n.ShutDownScanner());
                Assert.True(s.Next<ShutdownCompleteEventArgs>().m_bSuccess);
                Assert.True(UiThread.Invoke(() => page.IsDisposed));
            }
        }

        [Fact]
        public void NativeImportStartsTheItemAgainFromTheFrontAfterClear()
        {
            string front = Path.Combine(CaptureSession.Items, "check1.front.png"), back = Path.Combine(CaptureSession.Items, "check1.back.png");
            using (var s = new CaptureSession())
            {
                s.Call(n => n.InitializeScanner(CaptureSession.Message(16, 500, 5)));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                Form page = UiThread.Invoke(() => Application.OpenForms.Cast<Form>().Last());
                var import = (Button)Control(page, "importButton");
                var crop = Control(page, "cropImageControl1");
                string importFront = UiThread.Invoke(() => import.Text);
                // The first pass ends with Clear, so only the second pass's front and back may
                // make up the sent item.
                for (int pass = 0; pass < 2; pass++)
                {
                    ChooseFile(import, front);
                    UiThread.Invoke(() => LibsTests.Handler(crop, "ciToolStripDoneButton_Click", EventArgs.Empty));
                    ChooseFile(import, back);
                    UiThread.Invoke(() => LibsTests.Handler(crop, "ciToolStripDoneButton_Click", EventArgs.Empty));
                    if (pass == 0)
                    {
                        // Clear after both sides: the send button goes back to importing a front.
                        UiThread.Invoke(() => ((Button)Control(page, "clearButton")).PerformClick());
                        // The button text is compared with the text read before any import, which
                        // marks it as importing a front again.
                        Assert.Equal(importFront, UiThread.Invoke(() => import.Text));
                    }
                }
                UiThread.Invoke(() => import.PerformClick());
                var item = s.Next<ScanItemReadyEventArgs>();
                CaptureSession.AssertPicture(front, item.m_pBWFrontImgBuf);
                CaptureSession.AssertPicture(back, item.m_pBWBackImgBuf);
            }
        }

        internal static Control Control(Control parent, string name)
        {
            // Designer controls are private instance fields, so they are read by field name; a
            // wrong name makes GetField return null and the call throw.
            return (Control)parent.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(parent);
        }

        /// <summary>Clicks the button and answers the file dialog it opens with the file, as a user would.</summary>
        internal static void ChooseFile(Button button, string file)
        {
            UiThread.Invoke(() =>
            {
                // The answer is queued before the click because PerformClick blocks while the
                // dialog is open; the dialog's own message loop then runs the queued callback.
                button.BeginInvoke((MethodInvoker)delegate { AnswerFileDialog(button, file); });
                button.PerformClick();
            });
        }

        static void AnswerFileDialog(Control poster, string file)
        {
            // If no modal form is open yet, the callback posts itself again and retries on a later
            // pass of the message loop.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (dialog == null)
            {
                poster.BeginInvoke((MethodInvoker)delegate { AnswerFileDialog(poster, file); });
                return;
            }
            var all = Descendants(dialog).ToList();
            // Puts the path in the visible editable combo box and clicks the button that reads
            // "Open" once the mnemonic ampersand is removed.
            all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.Visible).Text = file;
            all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
        }

        /// <summary>
        /// Depth first, each control before its children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Descendants(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control d in Descendants(child)) yield return d;
            }
        }
    }
}
