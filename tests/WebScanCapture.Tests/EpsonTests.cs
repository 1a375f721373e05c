using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CaptureNET;
using Xunit;

namespace WebScanCapture.Tests
{
    public class EpsonTests
    {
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
                UiThread.Invoke(() => page.GetType().GetMethod("Initialize").Invoke(page, new object[] { msg }));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                s.Call(n => n.GetScannerInfo());
                s.Next<ScannerInfoReadyEventArgs>();
                s.Call(n => n.StartCapture());
                s.Next<StartScanCompleteEventArgs>();
                Assert.Equal(1001, s.Next<ScanItemReadyEventArgs>().m_nSequenceNum);
                Assert.Equal(1002, s.Next<ScanItemReadyEventArgs>().m_nSequenceNum);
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
            File.Delete(Path.Combine(dir, "check2.back.png"));

            using (var s = new CaptureSession(dir))
            {
                s.Call(n => n.InitializeScanner(CaptureSession.Message(scannerType)));
                Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                s.Call(n => n.StartCapture());
                Assert.Equal(1001, s.Next<ScanItemReadyEventArgs>().m_nSequenceNum);
                Assert.Equal(5029, s.Next<ScanErrorEventArgs>().m_nErr); // ET_ERR_IMAGE_FILEREAD

                s.Call(n => n.StartCapture());
                Assert.True(s.Next<StartScanCompleteEventArgs>().m_bSuccess);
                ScanItemReadyEventArgs next = s.Next<ScanItemReadyEventArgs>();
                Assert.Equal(1003, next.m_nSequenceNum);
                Assert.Equal(File.ReadAllText(Path.Combine(dir, "check3.micr")).Trim(), next.m_strMicrLine);
                s.Call(n => n.StopCapture());
                Assert.True(s.Next<StopScanCompleteEventArgs>().m_bSuccess);
                Assert.Equal(2, s.Events.OfType<ScanItemReadyEventArgs>().Count());
            }
        }
    }
}
