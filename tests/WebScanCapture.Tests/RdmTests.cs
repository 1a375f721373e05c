/*
 * Tests sorter type 12, reached through a library, and type 20, reached over HTTP. The network
 * tests start a scanner in the test process on a port FreePort found free, and stop it in a
 * finally block. That scanner is either the network scanner program or a scripted HttpListener
 * from Serve. Serve splits each form-encoded request into a function name and a parameter, then
 * replies with whatever the test's answer function returns. This lets a test script timeouts and
 * error statuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CaptureNET;
using Xunit;

namespace WebScanCapture.Tests
{
    public class RdmTests
    {
        [Fact]
        public void RdmScansTheChecksInBatchThroughTheSciLibrary()
        {
            using (var s = new CaptureSession())
            {
                var msg = CaptureSession.Message(12, 500, 2);
                SessionResult result = s.RunSession(msg, 3);
                Assert.Equal(new[] { "RDM", "EC9100i", "STANDIN-0001", "7.0" },
                    new[] { result.Info.m_strMake, result.Info.m_nModelNum, result.Info.m_strSerialNum, result.Info.m_strApiVersion });
                CaptureSession.AssertItemsAreTheChecks(result.Items, msg);
            }
        }

        [Fact]
        public void RdmNumbersTheItemsFromTheStartAgainAfterAShutdownAndANewInitializeOfThePage()
        {
            using (var s = new CaptureSession())
            {
                var msg = CaptureSession.Message(12, 500, 2);
                // The type-12 sorter page is created directly, so the test can call Initialize,
                // StartScan, StopScan and Shutdown on the same page twice.
                Form page = UiThread.Invoke(() => (Form)Activator.CreateInstance(
                    typeof(CaptureNET.CaptureNET).Assembly.GetType("CaptureNET.SorterPages.RdmSorterPage"), true));
                Action<string, object[]> call = (method, args) => UiThread.Invoke(() => page.GetType().GetMethod(method).Invoke(page, args));
                try
                {
                    // Both passes must yield item 1 with sequence 502, so numbering restarts after
                    // Shutdown and a new Initialize rather than carrying on from the first pass.
                    for (int session = 0; session < 2; session++)
                    {
                        call("Initialize", new object[] { msg });
                        Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                        call("StartScan", null);
                        ScanItemReadyEventArgs first = s.Next<ScanItemReadyEventArgs>();
                        Assert.Equal(1, first.m_nItemNum);
                        Assert.Equal(502, first.m_nSequenceNum);
                        call("StopScan", null);
                        Assert.True(s.Next<StopScanCompleteEventArgs>().m_bSuccess);
                        call("Shutdown", null);
                        Assert.True(s.Next<ShutdownCompleteEventArgs>().m_bSuccess);
                    }
                }
                finally
                {
                    // If an assert failed partway through a pass, the scanner may still be
                    // initialized; shutting it down keeps later tests from finding it held.
                    if (s.Net.instanceInitialized)
                    {
                        call("Shutdown", null);
                        s.Next<ShutdownCompleteEventArgs>();
                    }
                    UiThread.Invoke(() => page.Dispose());
                }
            }
        }

        [Fact]
        public void RdmNetworkScansTheChecksOneByOneFromTheScannerTheRequestNames()
        {
            // The scanner program listens at this base URL, and the request names the SCI path
            // under it.
            string url = "http://127.0.0.1:" + FreePort() + "/";
            HttpListener scanner = RdmNetworkScanner.Program.Start(url);
            try
            {
                using (var s = new CaptureSession())
                {
                    var msg = CaptureSession.Message(20);
                    msg.m_strURL = url + "SCI/7.0/sci.esp";
                    msg.m_endorsementText = "DEP <C>";
                    SessionResult result = s.RunSession(msg, 3);
                    Assert.Equal(new[] { "RDM", "EC9100i", "STANDIN-0001" },
                        new[] { result.Info.m_strMake, result.Info.m_nModelNum, result.Info.m_strSerialNum });
                    CaptureSession.AssertItemsAreTheChecks(result.Items, msg);
                    // The log must show that the scanner was released successfully at the end of
                    // the session.
                    Assert.Contains(s.Log, l => l.EndsWith("ReleaseScanner() returned.  result=Success"));
                }
            }
            finally
            {
                scanner.Stop();
            }
        }

        [Fact]
        public void RdmNetworkWithoutAScannerFailsInitializeWithAnError()
        {
            using (var s = new CaptureSession())
            {
                var msg = CaptureSession.Message(20);
                // Nothing listens on this freshly probed port, so claiming the scanner fails with
                // error 200 and the initialize status names ClaimScanner.
                msg.m_strURL = "http://127.0.0.1:" + FreePort() + "/SCI/7.0/sci.esp";
                s.Call(n => n.InitializeScanner(msg));
                var error = s.Next<ScanErrorEventArgs>();
                Assert.Equal(200, error.m_nErr);
                var init = s.Next<InitializeCompleteEventArgs>();
                Assert.False(init.m_bSuccess);
                Assert.Equal("Error at ClaimScanner().", init.m_strInitReqStat);
            }
        }

        [Fact]
        public void RdmNetworkBatchRestartsInBatchModeAfterAnIdleTimeout()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/";
            var starts = new List<string>();
            int responses = 0;
            // Only the first response poll reports a timeout warning; later polls wait 100 ms and
            // return an empty body. Each StartOperation parameter is recorded, so the test can see
            // the restart.
            HttpListener scanner = Serve(url, (function, parameter) =>
            {
                switch (function)
                {
                    case "GetScannerXml":
                        return ScannerXml;
                    case "StartOperation":
                        lock (starts) starts.Add(parameter);
                        return "Success";
                    case "GetResponseXml":
                        if (Interlocked.Increment(ref responses) == 1)
                            return "<ResponseData><Exception><ExceptionData><Level>[Warning]</Level><Code>[Timeout]</Code>"
                                + "<Description /><Action /></ExceptionData></Exception></ResponseData>";
                        Thread.Sleep(100);
                        return "";
                    default:
                        return "Success";
                }
            });
            try
            {
                using (var s = new CaptureSession())
                {
                    var msg = CaptureSession.Message(20);
                    msg.m_strURL = url;
                    s.Call(n => n.InitializeScanner(msg));
                    Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                    s.Call(n => n.StartCapture());
                    Assert.True(s.Next<StartScanCompleteEventArgs>().m_bSuccess);
                    // Waits up to 10 seconds (100 x 100 ms) for the second StartOperation to
                    // arrive.
                    for (int i = 0; i < 100 && starts.Count < 2; i++) Thread.Sleep(100);
                    s.Call(n => n.StopCapture());
                    Assert.True(s.Next<StopScanCompleteEventArgs>().m_bSuccess);
                    // The restart after the timeout must pass the same parameter, 3, as the first
                    // start.
                    lock (starts) Assert.Equal(new[] { "3", "3" }, starts.Take(2));
                }
            }
            finally
            {
                scanner.Stop();
            }
        }

        [Fact]
        public void RdmNetworkEndsTheFeedWithAnErrorWhenTheScannerAnswersWithAnErrorStatus()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/";
            // Every response poll gets status 500, so the feed must end with a scan error that
            // mentions the status.
            HttpListener scanner = Serve(url, (function, parameter) =>
                function == "GetResponseXml" ? null : function == "GetScannerXml" ? ScannerXml : "Success");
            try
            {
                using (var s = new CaptureSession())
                {
                    var msg = CaptureSession.Message(20);
                    msg.m_strURL = url;
                    s.Call(n => n.InitializeScanner(msg));
                    Assert.True(s.Next<InitializeCompleteEventArgs>().m_bSuccess);
                    s.Call(n => n.StartCapture());
                    Assert.True(s.Next<StartScanCompleteEventArgs>().m_bSuccess);
                    Assert.Contains("StatusCode=500", s.Next<ScanErrorEventArgs>().m_strError);
                    // isFeeding being false shows that the error ended the feed, and did not only
                    // get reported.
                    Assert.False(s.Net.isFeeding);
                }
            }
            finally
            {
                scanner.Stop();
            }
        }

        /// <summary>
        /// A minimal scanner description: type, serial and version fields, plus three capabilities
        /// each marked available.
        /// </summary>
        static readonly string ScannerXml = "<ScannerDetail><MetaScannerType>M</MetaScannerType><MetaSerialNumber>S</MetaSerialNumber><VersionSvc>V</VersionSvc>"
            + string.Concat(new[] { "CapDoubleFeedDetection", "CapEndorser", "CapFranker" }.Select(c => "<" + c + "><Available>true</Available></" + c + ">"))
            + "</ScannerDetail>";

        static int FreePort()
        {
            // Binding port 0 lets the OS choose a free loopback port, which is read back and
            // released for the caller to bind.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>A scripted scanner: answer(Function, Parameter) gives the reply body, or null for an error status.</summary>
        static HttpListener Serve(string url, Func<string, string, string> answer)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    // Stop closes the listener, which makes GetContext throw and ends this loop.
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    // Splitting at the first three ampersands gives at most four fields. The first
                    // must start with Function= and the third with Parameter=, and the fourth
                    // keeps any later ampersands.
                    string[] fields = new StreamReader(context.Request.InputStream).ReadToEnd().Split(new[] { '&' }, 4);
                    string body = answer(fields[0].Substring("Function=".Length), fields[2].Substring("Parameter=".Length));
                    // A null answer becomes status 500 with a fixed body; any other answer is sent
                    // as ASCII with status 200.
                    context.Response.StatusCode = body == null ? 500 : 200;
                    byte[] reply = Encoding.ASCII.GetBytes(body ?? "Internal Server Error");
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }
}
