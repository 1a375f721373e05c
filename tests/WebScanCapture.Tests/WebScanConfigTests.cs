/*
 * Tests run a fresh install through PostInstallTests.FreshInstall and then start WebScanHost. They
 * check which request origins the hub accepts and how CheckRemoteUpdate behaves with the
 * configured update setting. Update checks are counted as record/dt entries in UcLog.xml, read
 * before and after the call. xUnit disposes the class after each test, and Dispose hands cleanup
 * to PostInstallTests.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using CaptureNET;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebScanCapture.Tests
{
    /// <summary>WebScanCapture reads what the post-install wizard wrote: the allowed origins and the update setting.</summary>
    public class WebScanConfigTests : IDisposable
    {
        /// <summary>
        /// The update-check log sits under the machine-wide application data folder.
        /// </summary>
        static readonly string UcLog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WELSAVO", "WebScan", "UpdateCheck", "UcLog.xml");

        public void Dispose()
        {
            new PostInstallTests().Dispose();
        }

        static string AllowedOrigin(string url, string origin)
        {
            // Sends a SignalR negotiate request for the webscanservicehub hub with the given
            // Origin header. It returns the echoed Access-Control-Allow-Origin value, or null when
            // the header is absent.
            var request = (HttpWebRequest)WebRequest.Create(url + "signalr/negotiate?clientProtocol=1.5&connectionData=%5B%7B%22name%22%3A%22webscanservicehub%22%7D%5D");
            request.Headers["Origin"] = origin;
            using (var response = (HttpWebResponse)request.GetResponse())
                return response.Headers["Access-Control-Allow-Origin"];
        }

        static int Records()
        {
            var log = new XmlDocument();
            log.Load(UcLog);
            // Counts the dt elements of the root's record children, one for each logged check.
            return log.DocumentElement.SelectNodes("record/dt").Count;
        }

        [Fact]
        public void OnlyTheWizardsDomainsMayCallTheHub()
        {
            PostInstallTests.FreshInstall();
            using (var host = new WebScanHost())
            {
                // The origin written by the install is echoed back; any other origin gets no
                // header.
                Assert.Equal("https://b.example.test", AllowedOrigin(host.Url, "https://b.example.test"));
                Assert.Null(AllowedOrigin(host.Url, "https://c.example.test"));
            }
        }

        [Fact]
        public void AnUpdateCheckWithoutAUrlAsksTheConfiguredServerAndIsLogged()
        {
            string updates = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(updates);
            File.WriteAllText(Path.Combine(updates, "version.txt"), "99.0.0.0");
            using (var server = new FileServer(updates))
            {
                PostInstallTests.FreshInstall(server.Url);
                int before = Records();
                using (var host = new WebScanHost())
                using (var client = new HubClient(host.Url))
                {
                    // An empty URL makes the host fall back to the server URL set at install.
                    client.Call("CheckRemoteUpdate", new CheckUpdateReqMessage { m_strURL = "" });
                    JToken check = client.Next("checkRemoteUpdateResponse");
                    // The reply's status text is the assertion message, so a failure shows why the
                    // check failed.
                    Assert.True((bool)check["m_bSuccess"], (string)check["m_strCheckUpdateReqStat"]);
                    Assert.True((bool)check["m_bUpdateAvail"]);
                }
                // The check adds exactly one record to the log.
                Assert.Equal(before + 1, Records());
            }
        }

        [Fact]
        public void WithUpdateChecksOffNoServerIsAsked()
        {
            string updates = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(updates);
            File.WriteAllText(Path.Combine(updates, "version.txt"), "99.0.0.0");
            using (var server = new FileServer(updates))
            {
                // The extra "N" turns update checks off at install.
                PostInstallTests.FreshInstall(server.Url, "N");
                int before = Records();
                using (var host = new WebScanHost())
                using (var client = new HubClient(host.Url))
                {
                    // The server URL is passed explicitly, yet the reply must still be a failure
                    // whose status mentions "off".
                    client.Call("CheckRemoteUpdate", new CheckUpdateReqMessage { m_strURL = server.Url });
                    JToken check = client.Next("checkRemoteUpdateResponse");
                    Assert.False((bool)check["m_bSuccess"]);
                    Assert.False((bool)check["m_bUpdateAvail"]);
                    Assert.Contains("off", (string)check["m_strCheckUpdateReqStat"]);
                }
                // The refused check is still logged as one new record.
                Assert.Equal(before + 1, Records());
            }
        }
    }
}
