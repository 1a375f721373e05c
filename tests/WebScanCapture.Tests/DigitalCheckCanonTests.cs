/*
 * Runs scanner types 2 and 3 through CaptureSession and CaptureNET, and checks the events and data
 * the host receives. The two full sessions compare the reported make, model and serial number, and
 * the three items, with the check files in CaptureSession.Items. The other tests feed a folder of
 * copied or piped check files to force a failure partway through. Three cases are checked for the
 * answer the host gets: a rejected initialize parameter, a feed that ends on a bad picture, and a
 * stop asked while the scanner is blocked reading a picture. Imprinter parameters are read
 * directly through ScanCRNet.Csd once the page's feed has ended.
 */
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CaptureNET;
using Xunit;

namespace WebScanCapture.Tests
{
    /// <summary>
    /// Digital Check (types 2 and 18) and Canon (types 3, 4, 5, 9 and 11) through CaptureNET with their stand-ins.
    /// </summary>
    public class DigitalCheckCanonTests
    {
        [Fact]
        public void DigitalCheckSessionScansTheChecks()
        {
            using (var s = new CaptureSession())
            {
                InitReqMessage msg = CaptureSession.Message(2);
                // With grayscale on, each item carries gray front and back buffers, which
                // AssertPicture compares with the saved PNGs.
                msg.m_bUseGrayscale = true;
                // Runs a whole session expecting 3 items, one per check file.
                SessionResult result = s.RunSession(msg, 3);

                // Make, model and serial number are compared as one array, so a failure shows all
                // three values.
                Assert.Equal(new[] { "TellerScan", "TS240", "2400042" },
                    new[] { result.Info.m_strMake, result.Info.m_nModelNum, result.Info.m_strSerialNum });
                CaptureSession.AssertItemsAreTheChecks(result.Items, msg);
                CaptureSession.AssertPicture(Path.Combine(CaptureSession.Items, "check1.front.png"), result.Items[0].m_pGrayFrontImgBuf);
                CaptureSession.AssertPicture(Path.Combine(CaptureSession.Items, "check3.back.png"), result.Items[2].m_pGrayBackImgBuf);
            }
        }

        [Fact]
        public void CanonSessionScansTheChecks()
        {
            using (var s = new CaptureSession())
            {
                InitReqMessage msg = CaptureSession.Message(3, 500, 2);
                msg.m_bUseGrayscale = true;
                SessionResult result = s.RunSession(msg, 3);

                Assert.Equal(new[] { "Canon", "CR-135/CR-190", "CR306500" },
                    new[] { result.Info.m_strMake, result.Info.m_nModelNum, result.Info.m_strSerialNum });
                CaptureSession.AssertItemsAreTheChecks(result.Items, msg);
                CaptureSession.AssertPicture(Path.Combine(CaptureSession.Items, "check1.front.png"), result.Items[0].m_pGrayFrontImgBuf);
                CaptureSession.AssertPicture(Path.Combine(CaptureSession.Items, "check3.back.png"), result.Items[2].m_pGrayBackImgBuf);
            }
        }

        [Fact]
        public void DigitalCheckInitializeThatFailsOnAParameterAnswersTheHost()
        {
            using (var s = new CaptureSession())
            {
                // The stand-in scanner has no franker, so turning franking on fails.
                InitReqMessage msg = CaptureSession.Message(2);
                msg.m_bEnableFranking = true;
                // The result of InitializeScanner comes back as an InitializeCompleteEventArgs
                // event taken with Next, not as a return value.
                s.Call(n => n.InitializeScanner(msg));

                Assert.False(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                // A failed initialize must leave the capture object idle.
                Assert.False(s.Net.isProcessing);
            }
        }

        [Fact]
        public void CanonFeedErrorSetsTheImprinterToTheNextNumberOnlyWhenItEndorses()
        {
            // check1 is read; check2 has no back picture, so the feed ends on an error that uses up number 1002.
            string dir = Path.Combine(Path.GetTempPath(), "canon-endorse-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // Only check1 is complete. check2 lacks its back picture, which is what makes the feed
            // fail on it.
            foreach (string f in new[] { "check1.micr", "check1.front.png", "check1.back.png", "check2.micr", "check2.front.png" })
                File.Copy(Path.Combine(CaptureSession.Items, f), Path.Combine(dir, f));

            // Runs once with endorsement text and once without, each in a new session over the
            // same folder.
            foreach (string text in new[] { "PAY <C>", "" })
                using (var s = new CaptureSession(dir))
                {
                    InitReqMessage msg = CaptureSession.Message(3);
                    msg.m_endorsementText = text;
                    s.Call(n => n.InitializeScanner(msg));
                    Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                    s.Call(n => n.StartCapture());
                    Assert.Equal(1001, s.Next<ScanItemReadyEventArgs>().m_nSequenceNum);
                    Assert.Equal(3001, s.Next<ScanErrorEventArgs>().m_nErr);     // ET_CSD_BADFILE
                    // The page's private isFeeding flag is polled for up to 5 seconds because it
                    // may still be set when the error event is taken. Reading the imprinter
                    // parameters before it clears could see values from before the feed ended.
                    object page = typeof(CaptureNET.CaptureNET).GetField("baseCapture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s.Net);
                    FieldInfo feeding = page.GetType().GetField("isFeeding", BindingFlags.Instance | BindingFlags.NonPublic);
                    Assert.True(SpinWait.SpinUntil(() => !(bool)feeding.GetValue(page), 5000));

                    // The imprinter (60) stays off without text; with text it numbers the next check 1003 (284).
                    Assert.Equal(text.Length > 0 ? "1" : "0", Par(60));
                    // 1001 went to check1 and 1002 was used up by the failed check2, so the next
                    // check would be numbered 1003.
                    if (text.Length > 0) Assert.Equal("1003", Par(284));
                }
            Directory.Delete(dir, true);
        }

        static string Par(int id)
        {
            var value = new StringBuilder();
            // ParGet writes the value of parameter id into the builder as text.
            ScanCRNet.Csd.ParGet(id, value);
            return value.ToString();
        }

        [DllImport("libc")]
        static extern int mkfifo(string path, int mode);

        [Fact]
        public void CanonStopIsAnsweredWhenTheFeedEndsOnAnError()
        {
            // One check whose back picture is a pipe: the scanner waits in the middle of that check
            // until the test writes it, and what the test writes is no picture.
            string dir = Path.Combine(Path.GetTempPath(), "canon-stop-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(CaptureSession.Items, "check1.micr"), Path.Combine(dir, "check1.micr"));
            File.Copy(Path.Combine(CaptureSession.Items, "check1.front.png"), Path.Combine(dir, "check1.front.png"));
            string back = Path.Combine(dir, "check1.back.png");
            // The back picture becomes a named pipe, so the scanner's read of it blocks until the
            // test opens the pipe and writes to it.
            Assert.Equal(0, mkfifo(back, 0x180));

            using (var s = new CaptureSession(dir))
            {
                s.Call(n => n.InitializeScanner(CaptureSession.Message(3)));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                s.Call(n => n.StartCapture());
                Assert.True(s.Next<StartScanCompleteEventArgs>().m_bSuccess);

                FileStream writer = null;
                // Opening a FIFO for writing blocks until a reader has it open, so this open
                // returning means the scanner is inside check1. It runs on a background thread so
                // a hang cannot keep the test process alive.
                var opener = new Thread(() => writer = new FileStream(back, FileMode.Open, FileAccess.Write)) { IsBackground = true };
                opener.Start();
                Assert.True(opener.Join(30000), "the scanner never read the back picture");
                using (writer)
                {
                    // The stop is asked while the read is blocked. Then a single byte, which is no
                    // picture, is written and the writer is closed, ending the read with an error.
                    s.Call(n => n.StopCapture());
                    writer.WriteByte(0);
                }

                // The bad-file error comes first, then the stop's own completion, and the capture
                // object is left not processing.
                Assert.Equal(3001, s.Next<ScanErrorEventArgs>().m_nErr);     // ET_CSD_BADFILE
                Assert.True(s.Next<StopScanCompleteEventArgs>().m_bSuccess);
                Assert.False(s.Net.isProcessing);
            }
            Directory.Delete(dir, true);
        }
    }
}
