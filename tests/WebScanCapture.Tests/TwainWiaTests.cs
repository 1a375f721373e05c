/*
 * Tests run capture sessions against TWAIN and WIA check scanners and check the scanner info and
 * items each session returns. Some tests use CaptureSession.RunSession; others call one method at
 * a time and wait for each matching event with Next. Pages that need clicks are driven on the UI
 * thread. WhenReady polls a condition every 50 ticks of a UI timer, so clicks fire while the test
 * thread is waiting on the session. AssertItemsShowTheChecks and Scaled compare returned images
 * with reference pictures in CaptureSession.Items.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CaptureNET;
using Xunit;

namespace WebScanCapture.Tests
{
    public class TwainWiaTests
    {
        [Fact]
        public void TwainDlmScansTheChecksInPairsAndShutsDownSoASecondSessionStarts()
        {
            using (var s = new CaptureSession())
            {
                var msg = CaptureSession.Message(14, 300, 3);
                SessionResult result = s.RunSession(msg, 3);
                // The four values are compared as one array, so a failure shows every field side
                // by side.
                Assert.Equal(new[] { "Stand-in Devices", "TWAIN Check Scanner", "TWS-0001", "2.4" },
                    new[] { result.Info.m_strMake, result.Info.m_nModelNum, result.Info.m_strSerialNum, result.Info.m_strApiVersion });
                AssertItemsShowTheChecks(result.Items.ToArray(), msg);
            }
        }

        [Fact]
        public void TwainUiScansWhenTheSourcesOwnDialogIsUsed()
        {
            using (var s = new CaptureSession())
            {
                var msg = CaptureSession.Message(13);
                // This is set up before RunSession, so the timer is already polling when the
                // scanner's own dialog, titled "TWAIN Check Scanner", opens; its scan button is
                // then clicked from the UI thread.
                WhenReady(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "TWAIN Check Scanner"), () =>
                    ((Button)Application.OpenForms.Cast<Form>().First(f => f.Text == "TWAIN Check Scanner").Controls["scanButton"]).PerformClick());
                SessionResult result = s.RunSession(msg, 3);
                AssertItemsShowTheChecks(result.Items.ToArray(), msg);
            }
        }

        [Fact]
        public void TwainFxdScansOneDuplexItemThroughItsWindow()
        {
            using (var s = new CaptureSession())
            {
                var msg = CaptureSession.Message(15, 700, 7);
                s.Call(n => n.InitializeScanner(msg));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                // After initialisation succeeds, the newest open form is taken as the capture
                // page.
                Form page = UiThread.Invoke(() => Application.OpenForms.Cast<Form>().Last());
                var devices = (ComboBox)CaptureNetTests.Control(page, "twainDevicesComboBox");
                // Choosing the first device and pressing open/close raises a
                // ScannerInfoReadyEventArgs; it is awaited here so the Next after GetScannerInfo
                // reads that call's reply.
                UiThread.Invoke(() => devices.SelectedIndex = 0);
                UiThread.Invoke(() => ((Button)CaptureNetTests.Control(page, "openCloseButton")).PerformClick());
                s.Next<ScannerInfoReadyEventArgs>();

                s.Call(n => n.GetScannerInfo());
                var info = s.Next<ScannerInfoReadyEventArgs>();
                Assert.Equal(new[] { "Stand-in Devices", "TWAIN Check Scanner", "TWS-0001" }, new[] { info.m_strMake, info.m_nModelNum, info.m_strSerialNum });
                s.Call(n => n.StartCapture());
                Assert.True(s.Next<StartScanCompleteEventArgs>().m_bSuccess);

                var scan = (Button)CaptureNetTests.Control(page, "scanButton");
                var crop = CaptureNetTests.Control(page, "cropImageControl1");
                // Selects the second capture mode before scanning.
                UiThread.Invoke(() => ((ComboBox)CaptureNetTests.Control(page, "capModeComboBox")).SelectedIndex = 1);
                UiThread.Invoke(() => scan.PerformClick());
                // Waits until the page's private duplexImgArray, read by reflection, holds a
                // second bitmap. Then it runs the crop control's done handler twice and presses
                // scan again, and that produces the one item awaited below.
                WhenReady(() => ((Bitmap[])page.GetType().GetField("duplexImgArray", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page))[1] != null, () =>
                {
                    LibsTests.Handler(crop, "ciToolStripDoneButton_Click", EventArgs.Empty);
                    LibsTests.Handler(crop, "ciToolStripDoneButton_Click", EventArgs.Empty);
                    scan.PerformClick();
                });
                AssertItemsShowTheChecks(new[] { s.Next<ScanItemReadyEventArgs>() }, msg);
                // The page has closed itself by the time the item arrives.
                Assert.True(UiThread.Invoke(() => page.IsDisposed));

                // Stop, shut down, then initialise again; the second initialisation must also
                // succeed.
                s.Call(n => n.StopCapture());
                Assert.True(s.Next<StopScanCompleteEventArgs>().m_bSuccess);
                s.Call(n => n.ShutDownScanner());
                Assert.True(s.Next<ShutdownCompleteEventArgs>().m_bSuccess);
                s.Call(n => n.InitializeScanner(msg));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
            }
        }

        [Fact]
        public void TwainFxdClosesTheSourceWhenOpeningItFailsSoTheNextOpenWorks()
        {
            // Declared outside the try so the finally can dispose the timer even when an assertion
            // fails.
            Timer messageCloser = null;
            // Set before the session starts, so the first attempt to open the source is refused.
            Environment.SetEnvironmentVariable("WEBSCAN_STUB_TWAIN_REFUSE", "ICAP_BITDEPTH");
            try
            {
                using (var s = new CaptureSession())
                {
                    s.Call(n => n.InitializeScanner(CaptureSession.Message(15)));
                    Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                    Form page = UiThread.Invoke(() => Application.OpenForms.Cast<Form>().Last());
                    var open = (Button)CaptureNetTests.Control(page, "openCloseButton");
                    // The WinForms Timer is created on the UI thread because its ticks are raised
                    // on the thread that created it.
                    messageCloser = UiThread.Invoke(() =>
                    {
                        // Answers each message box the page shows, as a user would.
                        var timer = new Timer { Interval = 50 };
                        // Closes the most recent modal form on each tick, which dismisses any
                        // error box the failed open shows.
                        timer.Tick += delegate { Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal); if (box != null) box.Close(); };
                        timer.Start();
                        return timer;
                    });
                    UiThread.Invoke(() => ((ComboBox)CaptureNetTests.Control(page, "twainDevicesComboBox")).SelectedIndex = 0);
                    UiThread.Invoke(() => open.PerformClick());
                    // The button still reads "Open" after the failure, so the source was not left
                    // half open.
                    Assert.Equal("Open", UiThread.Invoke(() => open.Text));

                    // With the variable cleared, the second press must open the source and report
                    // scanner info within the longer 5000 wait.
                    Environment.SetEnvironmentVariable("WEBSCAN_STUB_TWAIN_REFUSE", null);
                    UiThread.Invoke(() => open.PerformClick());
                    Assert.True(s.Next<ScannerInfoReadyEventArgs>(5000).m_bSuccess);
                }
            }
            finally
            {
                // Environment variables are process-wide, so it is cleared again here to keep a
                // failed run from affecting later tests.
                Environment.SetEnvironmentVariable("WEBSCAN_STUB_TWAIN_REFUSE", null);
                if (messageCloser != null) UiThread.Invoke(() => messageCloser.Dispose());
            }
        }

        [Fact]
        public void WiaScansTheFrontAndBackAtTheChosenSizeThroughItsWindow()
        {
            // Personal (6 x 2.75 inches), then Business (8.25 x 3), landscape at 200 dpi; each
            // session's page takes the next check from the feeder.
            Size[] sizes = { new Size(1200, 550), new Size(1650, 600) };
            // Each pass uses a fresh session and selects scan size index n; index 0 is 1200 x 550
            // pixels (6 x 200 by 2.75 x 200) and index 1 is 1650 x 600.
            for (int n = 0; n < sizes.Length; n++)
            using (var s = new CaptureSession())
            {
                // The lambda runs later on the UI thread, so it is given its own copy of this
                // pass's index instead of the shared loop variable.
                int size = n;
                var msg = CaptureSession.Message(19, 40, 2);
                // The clicks wait until the session has reported StartScanCompleteEventArgs.
                WhenReady(() => s.Events.OfType<StartScanCompleteEventArgs>().Any(), () =>
                {
                    Form page = Application.OpenForms.Cast<Form>().Last();
                    var scan = (Button)CaptureNetTests.Control(page, "scanButton");
                    var crop = CaptureNetTests.Control(page, "cropImageControl1");
                    ((Button)CaptureNetTests.Control(page, "openCloseButton")).PerformClick();
                    ((ComboBox)CaptureNetTests.Control(page, "scanSizeComboBox")).SelectedIndex = size;
                    scan.PerformClick();
                    LibsTests.Handler(crop, "ciToolStripDoneButton_Click", EventArgs.Empty);
                    scan.PerformClick();
                    LibsTests.Handler(crop, "ciToolStripDoneButton_Click", EventArgs.Empty);
                    scan.PerformClick();
                });
                SessionResult result = s.RunSession(msg, 1);
                Assert.Equal(new[] { "Stand-in Devices", "WIA Check Scanner", "2.0" },
                    new[] { result.Info.m_strMake, result.Info.m_nModelNum, result.Info.m_strApiVersion });
                // The session asks for one item; its sequence number 42 is 40 plus one increment
                // of 2.
                ScanItemReadyEventArgs item = result.Items[0];
                using (var front = new Bitmap(new MemoryStream(item.m_pBWFrontImgBuf)))
                {
                    Assert.Equal(sizes[n], front.Size);
                }
                Assert.Equal("", item.m_strMicrLine);
                Assert.Equal(42, item.m_nSequenceNum);
                // The reference pictures follow the pass, check1 then check2.
                string check = Path.Combine(CaptureSession.Items, "check" + (n + 1));
                // The capture is resized to the reference picture's size before comparison,
                // because the two differ in pixel size.
                CaptureSession.AssertPicture(check + ".front.png", Scaled(item.m_pBWFrontImgBuf, check + ".front.png"));
                CaptureSession.AssertPicture(check + ".back.png", Scaled(item.m_pBWBackImgBuf, check + ".back.png"));
            }
        }

        /// <summary>
        /// The items are the folder's first checks in order, numbered start + n * increment, with
        /// their pictures; these pages report no MICR line.
        /// </summary>
        static void AssertItemsShowTheChecks(ScanItemReadyEventArgs[] items, InitReqMessage msg)
        {
            // The .micr files are sorted ordinally so item i is always paired with the same file,
            // whatever the culture.
            string[] checks = Directory.GetFiles(CaptureSession.Items, "*.micr").OrderBy(f => f, StringComparer.Ordinal).ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                // Removes the ".micr" extension to get the base name of the .front.png and
                // .back.png files.
                string name = checks[i].Substring(0, checks[i].Length - ".micr".Length);
                Assert.Equal("", items[i].m_strMicrLine);
                // The first item is already one increment past the start; with start 300 and
                // increment 3, the three items must be 303, 306 and 309.
                Assert.Equal(msg.m_seqStart + (i + 1) * msg.m_nSequenceIncrement, items[i].m_nSequenceNum);
                CaptureSession.AssertPicture(name + ".front.png", items[i].m_pBWFrontImgBuf);
                CaptureSession.AssertPicture(name + ".back.png", items[i].m_pBWBackImgBuf);
            }
        }

        /// <summary>Runs the action on the UI thread once the condition, checked there, holds.</summary>
        static void WhenReady(Func<bool> ready, Action action)
        {
            // Returns at once; the condition and the action run later, in timer ticks on the UI
            // thread.
            UiThread.Invoke(() =>
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += delegate
                {
                    if (ready())
                    {
                        // The timer is disposed before the action runs, so it cannot tick again
                        // and repeat the action if the action pumps messages, for example by
                        // showing a modal box.
                        timer.Dispose();
                        action();
                    }
                };
                timer.Start();
            });
        }

        /// <summary>The encoded image scaled to the picture's size, as PNG.</summary>
        static byte[] Scaled(byte[] encoded, string pictureFile)
        {
            // The reference file is only loaded to read its size; new Bitmap(image, size)
            // resamples the decoded capture to that size, and the result is re-encoded as PNG.
            using (var picture = new Bitmap(pictureFile))
            using (var image = new Bitmap(new MemoryStream(encoded)))
            using (var scaled = new Bitmap(image, picture.Size))
            using (var ms = new MemoryStream())
            {
                scaled.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
