/*
 * Checks scanner types 10 and 8 both through CaptureSession and by calling their drivers directly.
 * The session tests compare reported info and gray pictures with the check files. They also check
 * that a second Initialize of the same page does not relay events twice, and that a failed check
 * ends the feed while the next start goes on. DirectDriver bypasses CaptureNET: it subscribes to
 * the driver's static events by reflection, queues each event, and lets a test react on the
 * driver's own thread. Folders of copied check files, some emptied or deleted, drive the error
 * cases.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CaptureNET;
using com.epson.bank.driver;
using EpsonBankDriverS1000;
using Xunit;

namespace WebScanCapture.Tests
{
    public class EpsonTests
    {
        /// <summary>
        /// Each scanner type is paired with the model name its session must report.
        /// </summary>
        [Theory]
        [InlineData(10, "TM-S1000U")]
        [InlineData(8, "TM-S2000U")]
        public void AnEpsonSessionDeliversEachCheck(int scannerType, string model)
        {
            using (var s = new CaptureSession())
            {
                InitReqMessage msg = CaptureSession.Message(scannerType, 1000, 2);
                msg.m_bUseGrayscale = true;
                SessionResult result = s.RunSession(msg, 3);

                Assert.Equal("EPSON", result.Info.m_strMake);
                Assert.Equal(model, result.Info.m_nModelNum);
                Assert.Equal("STANDIN0001", result.Info.m_strSerialNum);
                CaptureSession.AssertItemsAreTheChecks(result.Items, msg);
                for (int i = 0; i < 3; i++)
                {
                    string check = Path.Combine(CaptureSession.Items, "check" + (i + 1));
                    CaptureSession.AssertPicture(check + ".front.png", result.Items[i].m_pGrayFrontImgBuf);
                    CaptureSession.AssertPicture(check + ".back.png", result.Items[i].m_pGrayBackImgBuf);
                }
                // Exactly three items and no errors means each check was delivered once.
                Assert.Equal(3, s.Events.OfType<ScanItemReadyEventArgs>().Count());
                Assert.Empty(s.Events.OfType<ScanErrorEventArgs>());
            }
        }

        [Theory]
        [InlineData(10)]
        [InlineData(8)]
        public void ASecondInitializeOfThePageRelaysEachDriverEventOnce(int scannerType)
        {
            using (var s = new CaptureSession())
            {
                InitReqMessage msg = CaptureSession.Message(scannerType);
                s.Call(n => n.InitializeScanner(msg));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                object page = typeof(CaptureNET.CaptureNET).GetField("baseCapture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s.Net);
                // Initialize is invoked a second time on the same page object, directly and on the
                // UI thread, bypassing CaptureNET. If that subscribed to the driver again, each
                // event below would be relayed twice.
                UiThread.Invoke(() => page.GetType().GetMethod("Initialize").Invoke(page, new object[] { msg }));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                s.Call(n => n.GetScannerInfo());
                s.Next<ScannerInfoReadyEventArgs>();
                s.Call(n => n.StartCapture());
                s.Next<StartScanCompleteEventArgs>();
                Assert.Equal(1001, s.Next<ScanItemReadyEventArgs>().m_nSequenceNum);
                Assert.Equal(1002, s.Next<ScanItemReadyEventArgs>().m_nSequenceNum);
                // Two initialize completions, one per call, and a single info event show that each
                // driver event reached the host once.
                Assert.Equal(2, s.Events.OfType<InitializeCompleteEventArgs>().Count());
                Assert.Single(s.Events.OfType<ScannerInfoReadyEventArgs>());
            }
        }

        [Theory]
        [InlineData(10)]
        [InlineData(8)]
        public void AnUnreadableCheckEndsTheFeedWithItsErrorAndTheNextStartGoesOn(int scannerType)
        {
            string dir = Path.Combine(Path.GetTempPath(), "epson-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(CaptureSession.Items))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
            // With check2's back picture gone, check2 fails to load, ends the feed and uses up
            // 1002.
            File.Delete(Path.Combine(dir, "check2.back.png"));

            using (var s = new CaptureSession(dir))
            {
                s.Call(n => n.InitializeScanner(CaptureSession.Message(scannerType)));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                s.Call(n => n.StartCapture());
                Assert.Equal(1001, s.Next<ScanItemReadyEventArgs>().m_nSequenceNum);
                Assert.Equal(5029, s.Next<ScanErrorEventArgs>().m_nErr); // ET_ERR_IMAGE_FILEREAD

                // A second StartCapture resumes with check3, numbered 1003 because 1002 went to
                // the failed check2.
                s.Call(n => n.StartCapture());
                Assert.True(s.Next<StartScanCompleteEventArgs>().m_bSuccess);
                ScanItemReadyEventArgs next = s.Next<ScanItemReadyEventArgs>();
                Assert.Equal(1003, next.m_nSequenceNum);
                Assert.Equal(File.ReadAllText(Path.Combine(dir, "check3.micr")).Trim(), next.m_strMicrLine);
                s.Call(n => n.StopCapture());
                Assert.True(s.Next<StopScanCompleteEventArgs>().m_bSuccess);
                // Only check1 and check3 produced items.
                Assert.Equal(2, s.Events.OfType<ScanItemReadyEventArgs>().Count());
            }
        }

        /// <summary>
        /// A host that stops the feed from its item handler once it has an item: an item before it
        /// had no back image (an empty picture), and the device must still be cancelled, so no
        /// later check is fed after the stop.
        /// </summary>
        [Theory]
        [InlineData(typeof(EpsonBankDriverS1000.EpsonBankDriver), typeof(EpsonBankDriverS1000.EpsonInitMsg))]
        [InlineData(typeof(EpsonBankDriverS2000.EpsonBankDriver), typeof(EpsonBankDriverS2000.EpsonInitMsg))]
        public void AStopAfterAnItemWithoutImageCancelsTheFeed(Type driverType, Type msgType)
        {
            string dir = CopyItems();
            // An empty back picture for check1 makes it an item without image, reported as error
            // 5018.
            File.WriteAllBytes(Path.Combine(dir, "check1.back.png"), new byte[0]);
            using (var d = new DirectDriver(driverType, dir))
            {
                // OnEvent runs on the driver's thread, so StopScan is asked from inside the item
                // handler, as a host would ask it.
                d.OnEvent = e => { if (e is EpsonScanItemReadyEventArgs) d.Call("StopScan"); };
                var msg = (EpsonInitMsg)Activator.CreateInstance(msgType);
                msg.m_scannerType = 8;
                msg.m_seqStart = 1000;
                d.Call("Initialize", msg);
                Assert.True(d.Next<EpsonInitializeEventArgs>().m_bSuccess);
                d.Call("StartScan");
                Assert.Equal(5018, d.Next<EpsonScanErrorEventArgs>().m_nErr); // ET_ERR_NO_IMAGE
                // Next skips other event types, so the first item taken here is check2's, numbered
                // 1002.
                Assert.Equal(1002, d.Next<EpsonScanItemReadyEventArgs>().m_nSequenceNum);
                Assert.True(d.Next<EpsonStopScanEventArgs>().m_bSuccess);
                // No further item may arrive within 2 seconds: the stop must cancel the device,
                // not merely stop reporting.
                Assert.Throws<TimeoutException>(() => d.Next<EpsonScanItemReadyEventArgs>(2000));
            }
        }

        [Theory]
        [InlineData(typeof(EpsonBankDriverS1000.EpsonBankDriver))]
        [InlineData(typeof(EpsonBankDriverS2000.EpsonBankDriver))]
        public void ADeviceErrorIsReportedWithoutAnErrorSubscriber(Type driverType)
        {
            object driver = Activator.CreateInstance(driverType);
            // Raises a paper-jam error stop through the callback with no handler subscribed. The
            // test passes as long as the call does not throw.
            driverType.GetMethod("MFDevice_MicrStatusCallback").Invoke(driver, new object[] { 1, MainStatus.P_MF_CALLBACK_TYPE_ERROR_STOP, ErrorCode.ESMIC_ERR_PAPER_JAM, "TM-S1000U" });
        }

        static string CopyItems()
        {
            // Each call gets its own GUID-named folder, so a test can change files without
            // touching CaptureSession.Items or other tests.
            string dir = Path.Combine(Path.GetTempPath(), "epson-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(CaptureSession.Items))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
            return dir;
        }

        /// <summary>
        /// An Epson driver (002 or 003) called directly, as its page calls it, with every event but
        /// the log recorded in order; OnEvent runs in the driver's thread after each one.
        /// </summary>
        sealed class DirectDriver : IDisposable
        {
            readonly object driver;
            /// <summary>
            /// Keeps each event with the delegate added to it, so Dispose can remove exactly those.
            /// The events are static, so handlers left behind would go on receiving later tests'
            /// events.
            /// </summary>
            readonly List<KeyValuePair<EventInfo, Delegate>> handlers = new List<KeyValuePair<EventInfo, Delegate>>();
            /// <summary>
            /// Events are added on the driver's thread and taken on the test thread; the blocking
            /// collection hands them over in order.
            /// </summary>
            readonly BlockingCollection<EventArgs> events = new BlockingCollection<EventArgs>();
            public Action<EventArgs> OnEvent = e => { };

            public DirectDriver(Type type, string items)
            {
                // Set before the driver is created, so the driver is given this folder's check
                // files.
                Environment.SetEnvironmentVariable("WEBSCAN_STUB_ITEMS", items);
                driver = Activator.CreateInstance(type);
                MethodInfo record = GetType().GetMethod("Record", BindingFlags.Instance | BindingFlags.NonPublic);
                // WriteLogEvent is left out, so log messages never reach the queue or OnEvent.
                foreach (EventInfo e in type.GetEvents().Where(e => e.Name != "WriteLogEvent"))
                {
                    // Binds Record on this object to each event's own handler type; every handler
                    // type must accept Record's (object, EventArgs) signature.
                    Delegate handler = Delegate.CreateDelegate(e.EventHandlerType, this, record);
                    // The null target subscribes to a static event.
                    e.AddEventHandler(null, handler);
                    handlers.Add(new KeyValuePair<EventInfo, Delegate>(e, handler));
                }
            }

            void Record(object sender, EventArgs e)
            {
                // The event is queued before OnEvent runs, so it is recorded even if the reaction
                // throws or calls back into the driver.
                events.Add(e);
                OnEvent(e);
            }

            public void Call(string method, params object[] args)
            {
                // Looks the method up by name alone; an exception from the driver surfaces wrapped
                // in TargetInvocationException.
                driver.GetType().GetMethod(method).Invoke(driver, args);
            }

            public T Next<T>(int timeoutMs = 10000) where T : EventArgs
            {
                EventArgs e;
                // Each TryTake waits up to timeoutMs, and events of other types are dropped. The
                // total wait can therefore exceed timeoutMs while other events keep arriving.
                while (events.TryTake(out e, timeoutMs))
                {
                    if (e is T) return (T)e;
                }
                throw new TimeoutException("No " + typeof(T).Name);
            }

            public void Dispose()
            {
                // The reaction is cleared first, so events raised during Shutdown do not call back
                // into the driver. The handlers are removed after that.
                OnEvent = e => { };
                Call("Shutdown");
                foreach (var h in handlers) h.Key.RemoveEventHandler(null, h.Value);
            }
        }
    }
}
