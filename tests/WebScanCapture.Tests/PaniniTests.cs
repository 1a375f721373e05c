/*
 * Exercises sorter types 1, 7 and 17 through a CaptureSession in three ways: a full scan session
 * checked item by item, an initialize the scanner refuses, and a sorter page's shutdown path
 * driven directly by reflection. The session records the events the capture layer raises. Next
 * consumes them in order, so each test asserts an exact sequence of error and completion events.
 * The shutdown test sets a private static busy flag on WscEvents beforehand, to check that a
 * failed shutdown clears the host's processing state.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CaptureNET;
using Xunit;

namespace WebScanCapture.Tests
{
    /// <summary>The Panini family (types 1, 7 and 17) on the VisionAPI stand-in (stubs/VisionAPI).</summary>
    public class PaniniTests
    {
        // The stand-in's image structures lie above 4 GB, so the page must keep the whole pointer.
        [Fact]
        public void PaniniScansEachCheckOnce()
        {
            using (var s = new CaptureSession())
            {
                InitReqMessage msg = CaptureSession.Message(1, 1000, 5);
                msg.m_endorsementText = "PAID <C>";
                // Grayscale is requested so that the first item carries a gray front buffer to
                // compare with the stored picture.
                msg.m_bUseGrayscale = true;
                SessionResult result = s.RunSession(msg, 3);

                Assert.Equal(new[] { "Panini", "VisionX", "VX0000001" },
                    new[] { result.Info.m_strMake, result.Info.m_nModelNum, result.Info.m_strSerialNum });
                CaptureSession.AssertItemsAreTheChecks(result.Items, msg);
                CaptureSession.AssertPicture(System.IO.Path.Combine(CaptureSession.Items, "check1.front.png"), result.Items[0].m_pGrayFrontImgBuf);
                // No scan error event may appear anywhere in the session.
                Assert.Empty(s.Events.OfType<ScanErrorEventArgs>());
            }
        }

        [Fact]
        public void AParameterTheScannerRefusesFailsTheInitializeWithError200()
        {
            using (var s = new CaptureSession())
            {
                // The stand-in scanner has no OCR engine, so it refuses the MICR+OCR font.
                InitReqMessage msg = CaptureSession.Message(1);
                msg.m_bMicrOcrMerge = true;
                // The refused parameter produces two error events, 2106 and then the generic 200,
                // before the failed InitializeComplete. Next consumes them in that order, so the
                // asserts below must keep it.
                s.Call(n => n.InitializeScanner(msg));
                Assert.Equal(2106, s.Next<ScanErrorEventArgs>().m_nErr);
                Assert.Equal(200, s.Next<ScanErrorEventArgs>().m_nErr);
                var init = s.Next<InitializeCompleteEventArgs>();
                Assert.False(init.m_bSuccess);
                Assert.Equal("Initialization failed: Could not set parameters.", init.m_strInitReqStat);

                // The scanner was released: the next initialize connects again.
                s.Call(n => n.InitializeScanner(CaptureSession.Message(1)));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
            }
        }

        [Fact]
        public void AFailedShutdownIsAnsweredAsAShutdown()
        {
            using (var s = new CaptureSession())
            {
                // The page type is looked up by name and created with its nonpublic constructor
                // allowed; as a Form it is built on the UI thread.
                Form page = UiThread.Invoke(() => (Form)Activator.CreateInstance(
                    typeof(CaptureNET.CaptureNET).Assembly.GetType("CaptureNET.SorterPages.PaniniSorterPage"), true));
                // This private static flag backs the host's busy state. Setting it true simulates
                // an operation in progress, and the finally block resets it so later tests start
                // idle.
                FieldInfo busy = typeof(WscEvents).GetField("isProcessingBool", BindingFlags.Static | BindingFlags.NonPublic);
                try
                {
                    // ShutDown fails (this page holds no device): the host must not stay busy.
                    busy.SetValue(null, true);
                    UiThread.Invoke(() => Invoke(page, "Shutdown"));
                    Assert.Equal(2110, s.Next<ScanErrorEventArgs>().m_nErr);
                    Assert.False(s.Next<ShutdownCompleteEventArgs>().m_bSuccess);
                    Assert.False(s.Net.isProcessing);

                    // A sorter exception while shutting down fails the shutdown, not an initialize.
                    busy.SetValue(null, true);
                    // Marks the page as shutting down, so its sorter exception handler reports a
                    // failed shutdown rather than a failed initialize.
                    page.GetType().GetField("isShuttingDown", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, true);
                    UiThread.Invoke(() => Invoke(page, "XEventSorterException", 1L));
                    var shutdown = s.Next<ShutdownCompleteEventArgs>();
                    Assert.False(shutdown.m_bSuccess);
                    Assert.Equal("Shutdown failed: Sorter Exception.", shutdown.m_strShutDownStat);
                    Assert.False(s.Net.isProcessing);
                    // No initialize result may be raised for the sorter exception while shutting
                    // down.
                    Assert.Empty(s.Events.OfType<InitializeCompleteEventArgs>());
                }
                finally
                {
                    busy.SetValue(null, false);
                    UiThread.Invoke(() => page.Dispose());
                }
            }
        }

        /// <summary>
        /// Unlike LibsTests.Handler, this finds only public methods and passes the given arguments
        /// unchanged.
        /// </summary>
        static void Invoke(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method).Invoke(target, args);
        }
    }
}
