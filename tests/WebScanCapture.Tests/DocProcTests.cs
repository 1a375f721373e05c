/*
 * Runs scanner types 6 and 21 through CaptureSession and checks sessions, failures and the state
 * of the page behind CaptureNET. Full sessions compare scanner info, item numbers and pictures
 * with the check files in CaptureSession.Items. The failure tests copy check files, or a named
 * pipe, into a temporary folder so that a check fails. Reflection reaches the page through
 * CaptureNET's private baseCapture field and reads its isFeeding flag and m_dph handle. For both
 * types, a stop and a shutdown are each asked while the scanner is blocked in a check, and each
 * must still be answered.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CaptureNET;
using Xunit;

namespace WebScanCapture.Tests
{
    /// <summary>
    /// Burroughs (type 6) and SmartSource (type 21) pages on the DocProc stand-in.
    /// </summary>
    public class DocProcTests
    {
        [Fact]
        public void BurroughsSessionReportsTheSequenceNumbersItEndorses()
        {
            using (var s = new CaptureSession())
            {
                InitReqMessage msg = CaptureSession.Message(6, 1000, 1);
                msg.m_endorsementText = "PAY <C>";
                msg.m_nZeroFillLength = 6;
                msg.m_bUseGrayscale = true;
                SessionResult r = s.RunSession(msg, 3);

                Assert.Equal(new[] { "Burroughs", "SmartSource", "DP-0000001" }, new[] { r.Info.m_strMake, r.Info.m_nModelNum, r.Info.m_strSerialNum });
                // Sequence numbers start at seqStart + 1 * increment, the number endorsed on the first check.
                CaptureSession.AssertItemsAreTheChecks(r.Items, msg);
                // m_nItemNum counts items from 1 in the order they are fed, apart from the
                // sequence start of 1000 and increment of 1.
                Assert.Equal(new long[] { 1, 2, 3 }, r.Items.ConvertAll(i => i.m_nItemNum));
                CaptureSession.AssertPicture(Path.Combine(CaptureSession.Items, "check3.front.png"), r.Items[2].m_pGrayFrontImgBuf);
                CaptureSession.AssertPicture(Path.Combine(CaptureSession.Items, "check3.back.png"), r.Items[2].m_pGrayBackImgBuf);
            }
        }

        [Fact]
        public void SmartSourceSessionScansTheChecks()
        {
            using (var s = new CaptureSession())
            {
                InitReqMessage msg = CaptureSession.Message(21, 500, 5);
                msg.m_endorsementText = "DEPOSIT <C>";
                SessionResult r = s.RunSession(msg, 3);

                Assert.Equal(new[] { "Burroughs", "SmartSource", "DP-0000001" }, new[] { r.Info.m_strMake, r.Info.m_nModelNum, r.Info.m_strSerialNum });
                CaptureSession.AssertItemsAreTheChecks(r.Items, msg);
                // This message does not turn grayscale on, so no gray front or back buffer is
                // filled.
                Assert.Null(r.Items[0].m_pGrayFrontImgBuf);
                Assert.Null(r.Items[0].m_pGrayBackImgBuf);
            }
        }

        [Fact]
        public void SmartSourcePageClosesAfterAnInitializeThatOpenedNoHandle()
        {
            using (var s = new CaptureSession())
            {
                InitReqMessage msg = CaptureSession.Message(21);
                // With no config folder, initialize fails before the page opens a device handle.
                msg.m_configFilesDir = null;
                s.Call(n => n.InitializeScanner(msg));
                Assert.False(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                Form page = Page(s);
                // IsDisposed is read on the UI thread; true means the failed initialize closed the
                // page.
                Assert.True(UiThread.Invoke(() => page.IsDisposed));

                // A new message then initializes again in the same session, showing that the
                // failure left the session usable.
                s.Call(n => n.InitializeScanner(CaptureSession.Message(21)));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
            }
        }

        [Fact]
        public void AnUnreadableCheckIsADeviceExceptionThatEndsTheFeed()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // check2 is copied without its back picture, so check1 is read and check2 fails.
            foreach (string f in new[] { "check1.micr", "check1.front.png", "check1.back.png", "check2.micr", "check2.front.png" })
                File.Copy(Path.Combine(CaptureSession.Items, f), Path.Combine(dir, f));

            using (var s = new CaptureSession(dir))
            {
                s.Call(n => n.InitializeScanner(CaptureSession.Message(6)));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                s.Call(n => n.StartCapture());
                Assert.True(s.Next<StartScanCompleteEventArgs>().m_bSuccess);
                // Item 1 is check1; the device's general error for check2 follows it.
                Assert.Equal(1, s.Next<ScanItemReadyEventArgs>().m_nItemNum);
                var error = s.Next<ScanErrorEventArgs>();
                Assert.Equal(4002, error.m_nErr);    // ET_EP_GENERAL, the device's general exception
                Assert.Equal("General Error", error.m_strError);
                // CaptureNET's own feeding flag is already clear once the error event has been
                // taken.
                Assert.False(s.Net.isFeeding);
                // The page ends its feed when the exception completes; the session shuts down after that.
                FieldInfo pageFeeding = Page(s).GetType().GetField("isFeeding", BindingFlags.Instance | BindingFlags.NonPublic);
                // Page(s) is looked up again on every poll. The page's flag may clear only after
                // the error event, so it is awaited for up to 5 seconds.
                Assert.True(SpinWait.SpinUntil(() => !(bool)pageFeeding.GetValue(Page(s)), 5000));
            }
        }

        [Fact]
        public void ADriverCallLeavesTheDeviceStateInThePageHandle()
        {
            // The same check runs for both types, each in its own session.
            foreach (int type in new[] { 6, 21 })
                using (var s = new CaptureSession())
                {
                    s.Call(n => n.InitializeScanner(CaptureSession.Message(type)));
                    Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                    // Any call with the handle, here the reader's document id, as the page makes them.
                    object handle = Field(Page(s), "m_dph");
                    // The handle's type is nested in the class that holds the static driver calls.
                    // getDPrRdrDocId is therefore found on its DeclaringType and called with the
                    // handle as its only argument.
                    handle.GetType().DeclaringType.GetMethod("getDPrRdrDocId").Invoke(null, new[] { handle });
                    // After any driver call, the device state must be written back into the page's
                    // handle, not only held inside the driver.
                    Assert.True(2 == (int)Field(handle, "DeviceState"), "type " + type);   // the stand-in's ready-to-process state
                }
        }

        [DllImport("libc")]
        static extern int mkfifo(string path, int mode);

        [Fact]
        public void AStopOrShutdownAskedForWhileACheckFailsIsAnswered()
        {
            // Four runs: each type, once with a stop and once with a shutdown.
            foreach (int type in new[] { 6, 21 })
                foreach (bool shutdown in new[] { false, true })
                {
                    // One check whose front picture is a pipe: the scanner waits in that check until the
                    // test writes it, and what the test writes is no picture.
                    string dir = Path.Combine(Path.GetTempPath(), "dp-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(dir);
                    File.Copy(Path.Combine(CaptureSession.Items, "check1.micr"), Path.Combine(dir, "check1.micr"));
                    string front = Path.Combine(dir, "check1.front.png");
                    // The front picture becomes a named pipe, so the scanner blocks inside check1
                    // until the test writes to it.
                    Assert.Equal(0, mkfifo(front, 0x180));

                    using (var s = new CaptureSession(dir))
                    {
                        s.Call(n => n.InitializeScanner(CaptureSession.Message(type)));
                        Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                        s.Call(n => n.StartCapture());
                        Assert.True(s.Next<StartScanCompleteEventArgs>().m_bSuccess);

                        FileStream writer = null;
                        // Opening the pipe for writing returns only once the scanner has opened it
                        // for reading, which places the request below inside the check.
                        var opener = new Thread(() => writer = new FileStream(front, FileMode.Open, FileAccess.Write)) { IsBackground = true };
                        opener.Start();
                        Assert.True(opener.Join(30000), "the scanner never read the front picture");
                        using (writer)
                        {
                            // The request is asked while the read is blocked; the single byte
                            // written afterwards is no picture and makes the check fail.
                            if (shutdown) s.Call(n => n.ShutDownScanner());
                            else s.Call(n => n.StopCapture());
                            writer.WriteByte(0);
                        }

                        Assert.Equal(4002, s.Next<ScanErrorEventArgs>().m_nErr);
                        // Waits up to 10 seconds for the completion that matches the request,
                        // which must come after the check's error.
                        if (shutdown) Assert.True(s.Next<ShutdownCompleteEventArgs>(10000).m_bSuccess, "type " + type);
                        else Assert.True(s.Next<StopScanCompleteEventArgs>(10000).m_bSuccess, "type " + type);
                        Assert.False(s.Net.isProcessing);
                    }
                    Directory.Delete(dir, true);
                }
        }

        static object Field(object o, string name)
        {
            // Reads an instance field, public or not, by name. GetField returns null for a missing
            // name, so a wrong name throws NullReferenceException here.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static Form Page(CaptureSession s)
        {
            // baseCapture holds the page form that CaptureNET drives. The tests cast it to Form so
            // they can check IsDisposed and read its fields.
            return (Form)typeof(CaptureNET.CaptureNET).GetField("baseCapture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s.Net);
        }
    }
}
