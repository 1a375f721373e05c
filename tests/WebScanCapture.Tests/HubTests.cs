/*
 * Runs the application's SignalR hub in this process with a real client, and checks the calls the
 * hub makes back. HubClient records every callback with its first argument, FileServer serves a
 * folder on a loopback port as the update server, and WebScanHost creates the main form on the UI
 * thread and starts the hub's web host. The single test walks one client through a version query,
 * refused calls, a second client, update checks and a download, and a full scan session. It then
 * disconnects with the scanner initialized, to see the hub shut the scanner down and log it. Ports
 * come from FreePort, which asks the system for an unused loopback port.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using CaptureNET;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using WebScanCapture;
using Xunit;

namespace WebScanCapture.Tests
{
    /// <summary>A web client of the hub on the real SignalR client, recording every call the hub makes to it.</summary>
    internal sealed class HubClient : IDisposable
    {
        /// <summary>
        /// Every callback name that is recorded; a call under any other name is never queued, so
        /// Next would wait for it until timeout.
        /// </summary>
        static readonly string[] Callbacks = { "initialized", "scanInfoRetrieved", "startFeedInitialized", "trackStopped", "shutDownComplete",
            "itemScanned", "captureError", "connFail", "checkRemoteUpdateResponse", "downloadRemoteUpdateResponse", "getWebScanVersionResponse" };

        public readonly HubConnection Connection;
        public readonly IHubProxy Hub;
        readonly BlockingCollection<Tuple<string, JToken>> received = new BlockingCollection<Tuple<string, JToken>>();

        public HubClient(string url)
        {
            Connection = new HubConnection(url);
            Hub = Connection.CreateHubProxy("WebScanServiceHub");
            foreach (string name in Callbacks)
            {
                string callback = name;
                // Only the first argument is kept, paired with the callback's name.
                Hub.Subscribe(callback).Received += args => received.Add(Tuple.Create(callback, args[0]));
            }
            // All subscriptions are made before Start, so no early callback is missed. The
            // connection is awaited for up to 30 seconds.
            Connection.Start().Wait(30000);
        }

        public void Call(string method, params object[] args)
        {
            // Blocks up to 30 seconds while the hub method is invoked; the hub's answers arrive as
            // callbacks, read with Next.
            Hub.Invoke(method, args).Wait(30000);
        }

        /// <summary>The argument of the next call of that name; other calls before it are passed over.</summary>
        public JToken Next(string callback, int timeoutMs = 30000)
        {
            Tuple<string, JToken> call;
            // Each TryTake waits up to timeoutMs, and calls of other names are dropped for good.
            while (received.TryTake(out call, timeoutMs))
            {
                if (call.Item1 == callback) return call.Item2;
            }
            throw new TimeoutException("No " + callback + " within " + timeoutMs + " ms");
        }

        public void Dispose()
        {
            Connection.Stop();
        }
    }

    /// <summary>A plain static file server on loopback (python3's http.server), the update server's stand-in.</summary>
    internal sealed class FileServer : IDisposable
    {
        readonly Process process;
        public readonly string Url;

        public FileServer(string folder)
        {
            int port = FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            // Serves the folder on loopback only. Output is redirected so the server's request log
            // stays out of the test output.
            process = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 --directory " + folder)
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            // Polls a TCP connect up to 100 times, 100 ms apart (about 10 seconds), and returns as
            // soon as the server accepts a connection.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { System.Threading.Thread.Sleep(100); }
            }
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick an unused loopback port. The listener is stopped at once
            // so the caller can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            process.Kill();
        }
    }

    /// <summary>
    /// WebScanCapture as its Program starts it, in this process: the main form on the UI thread and
    /// the hub's web host. SignalR's global setup ends with a host, so each start begins it anew.
    /// </summary>
    internal sealed class WebScanHost : IDisposable
    {
        public readonly WebScanCS Main;
        public readonly string Url = "http://127.0.0.1:" + FileServer.FreePort() + "/";
        readonly IDisposable host;

        public WebScanHost()
        {
            // The main form is created on the UI thread, and GlobalObjects.wscMain is set to it
            // before the host starts.
            Main = UiThread.Invoke(() => new WebScanCS());
            GlobalObjects.wscMain = Main;
            // A new dependency resolver and a null hub _context clear what an earlier host left in
            // SignalR's global setup, so this host starts fresh.
            Microsoft.AspNet.SignalR.GlobalHost.DependencyResolver = new Microsoft.AspNet.SignalR.DefaultDependencyResolver();
            typeof(WebScanServiceHub).GetField("_context", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            host = Program.StartHost(Url);
        }

        public void Dispose()
        {
            // The web host is disposed before the form is detached.
            host.Dispose();
            CaptureSession.Detach(Main);
        }
    }

    public class HubTests
    {
        [Fact]
        public void TheHubServesOneWebClientThroughTheMainForm()
        {
            string updates = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(updates);
            Version own = typeof(WebScanCS).Assembly.GetName().Version;
            File.WriteAllText(Path.Combine(updates, "version.txt"), new Version(own.Major + 1, 0, 0, 0).ToString());
            File.WriteAllText(Path.Combine(updates, "WebScanCapture.msi"), "package");
            string current = Path.Combine(updates, "current");
            Directory.CreateDirectory(current);
            File.WriteAllText(Path.Combine(current, "version.txt"), own.ToString());
            // The download goes to this fixed path under CommonApplicationData. Deleting it first
            // means the read below proves that this test's download wrote it.
            string package = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WELSAVO", "WebScan", "Update", "WebScanCapture.msi");
            File.Delete(package);
            Environment.SetEnvironmentVariable("WEBSCAN_STUB_ITEMS", CaptureSession.Items);

            string log;
            WebScanCS main;
            using (var host = new WebScanHost())
            using (var server = new FileServer(updates))
            using (var client = new HubClient(host.Url))
            {
                main = host.Main;
                client.Call("GetWebScanVersion");
                Assert.Equal(own.Major, (int)client.Next("getWebScanVersionResponse")["m_nMajor"]);

                // Type 0 is refused: the client gets captureError 200, then a failed initialized.
                client.Call("InitScan", CaptureSession.Message(0));
                Assert.Equal(200, (int)client.Next("captureError")["m_nErr"]);
                Assert.False((bool)client.Next("initialized")["m_bSuccess"]);

                using (var second = new HubClient(host.Url))
                {
                    // While the first client is connected, a second one is turned away with a
                    // connFail message.
                    Assert.Contains("another client", (string)second.Next("connFail"));
                }

                // Starting a feed with no initialized scanner gives error 202 and a failed
                // startFeedInitialized.
                client.Call("StartFeed");
                Assert.Equal(202, (int)client.Next("captureError")["m_nErr"]);
                Assert.False((bool)client.Next("startFeedInitialized")["m_bSuccess"]);

                client.Call("CheckRemoteUpdate", new CheckUpdateReqMessage { m_strURL = server.Url });
                JToken check = client.Next("checkRemoteUpdateResponse");
                Assert.True((bool)check["m_bSuccess"]);
                Assert.True((bool)check["m_bUpdateAvail"]);
                client.Call("DownloadRemoteUpdate", new DownloadUpdateReqMessage());
                Assert.True((bool)client.Next("downloadRemoteUpdateResponse")["m_bSuccess"]);
                Assert.Equal("package", File.ReadAllText(package));
                // current/ holds the running version, so the same check finds no update.
                client.Call("CheckRemoteUpdate", new CheckUpdateReqMessage { m_strURL = server.Url + "current/" });
                Assert.False((bool)client.Next("checkRemoteUpdateResponse")["m_bUpdateAvail"]);
                // A newly found free port has nothing listening on it, so the check itself fails.
                client.Call("CheckRemoteUpdate", new CheckUpdateReqMessage { m_strURL = "http://127.0.0.1:" + FileServer.FreePort() + "/" });
                Assert.False((bool)client.Next("checkRemoteUpdateResponse")["m_bSuccess"]);

                InitReqMessage msg = CaptureSession.Message(10, 2000, 2);
                client.Call("InitScan", msg);
                Assert.True((bool)client.Next("initialized")["m_bSuccess"]);
                client.Call("GetScannerData");
                Assert.True((bool)client.Next("scanInfoRetrieved")["m_bSuccess"]);
                client.Call("StartFeed");
                Assert.True((bool)client.Next("startFeedInitialized")["m_bSuccess"]);
                var items = new List<ScanItemReadyEventArgs>();
                // Each itemScanned argument is turned back into ScanItemReadyEventArgs, so the
                // same item assertions as the CaptureNET tests apply.
                for (int i = 0; i < 3; i++) items.Add(client.Next("itemScanned").ToObject<ScanItemReadyEventArgs>());
                CaptureSession.AssertItemsAreTheChecks(items, msg);
                client.Call("StopFeed");
                Assert.True((bool)client.Next("trackStopped")["m_bSuccess"]);
                client.Call("Shutdown");
                Assert.True((bool)client.Next("shutDownComplete")["m_bSuccess"]);

                // The scanner is initialized again and left that way when the client disconnects.
                client.Call("InitScan", msg);
                Assert.True((bool)client.Next("initialized")["m_bSuccess"]);
                // The log path is read while the host is still running.
                log = GlobalObjects.logFilePath;
            }
            // The client went away with the scanner initialized: the hub shuts it down.
            for (int i = 0; i < 100 && main.cNetMain.instanceInitialized; i++) System.Threading.Thread.Sleep(100);
            Assert.False(main.cNetMain.instanceInitialized);
            string entries = File.ReadAllText(log);
            Assert.Contains("InitScan()", entries);
            // The log must record both the InitScan call and the detected disconnect.
            Assert.Contains("Disconnect detected", entries);
        }
    }
}
