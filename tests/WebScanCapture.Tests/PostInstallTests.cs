/*
 * Runs the post-install wizard as a separate Mono process and checks what it leaves on the
 * machine: the culture file, the encrypted update and domain configs, local machine certificates,
 * the recorded HTTP binding commands, a Start menu shortcut and its log. FreshInstall clears the
 * machine folder and writes an answer file for a quiet run. RunWizard starts the process, stops
 * the WebScanCapture process it leaves behind, and returns only the log text this run appended.
 * Dispose removes the machine folder after every test. Two further tests drive the wizard form
 * directly on the UI thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using WebScanCapture_PostInstallCA;
using WebScanCaptureLibs;
using Xunit;

namespace WebScanCapture.Tests
{
    public class PostInstallTests : IDisposable
    {
        /// <summary>
        /// Root is the folder holding the solution file, found by walking up from the test
        /// assembly's folder; the built programs and certificates are read from its bin folder.
        /// </summary>
        static readonly string Root = FindRoot();
        static readonly string Bin = Path.Combine(Root, "bin");
        static readonly string WebScanDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WELSAVO", "WebScan");
        static readonly string ConfigDir = Path.Combine(WebScanDir, "config");

        // The installation a test made would give the programs of later tests its culture.
        public void Dispose()
        {
            if (Directory.Exists(WebScanDir))
                Directory.Delete(WebScanDir, true);
        }

        [Fact]
        public void QuietRunWithAnAnswerFileConfiguresTheMachine()
        {
            // The answer file asks for culture es, and the update and domain values checked below
            // come from the same file.
            string log = FreshInstall();

            Assert.Equal("es", CaptureLibs.GetCultureString());
            // The config files are AES-encrypted with the library's byte key and IV. The expected
            // text puts each element on its own line, with CRLF and a tab indent.
            Assert.Contains("<CheckUpdate>Y</CheckUpdate>\r\n\t<UpdateURL>https://updates.example.test/webscan/</UpdateURL>", Decrypt("update.xml"));
            Assert.Contains("<domain>https://a.example.test</domain>\r\n\t<domain>https://b.example.test</domain>", Decrypt("domain.xml"));
            Assert.True(File.Exists(Path.Combine(WebScanDir, "UpdateCheck", "UcLog.xml")));
            Assert.True(File.Exists(Path.Combine(WebScanDir, "PostInstall", "permset.xml")));

            Assert.True(InStore(StoreName.Root, new X509Certificate2(Path.Combine(Bin, "certs", "FISCA.crt"))));
            Assert.True(InStore(StoreName.My, new X509Certificate2(Path.Combine(Bin, "certs", "WebScan.p12"), "<P12_CERT_PASSWORD>")));
            // The wizard's netsh commands are read back from this file; FreshInstall deletes it
            // first, so only this run's commands are seen.
            string netsh = File.ReadAllText(Path.Combine(Bin, "netsh_http.txt"));
            Assert.Contains("sslcert 127.0.0.1:58080 52d4a2cb1f1123eb1f38fd23539650348feb78da", netsh);
            Assert.Contains("urlacl https://127.0.0.1:58080/ Everyone", netsh);

            // The shortcut is read as plain text, and the executable name and the /k argument must
            // appear on consecutive lines.
            string shortcut = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Microsoft", "Windows", "Start Menu", "Programs", "WebScan", "WebScan (Admin).lnk"));
            Assert.Contains("WebScanCapture.exe" + Environment.NewLine + "Arguments=/k", shortcut);

            Assert.Contains("Quiet install detected.", log);
            Assert.Contains("Starting WebScan.", log);
            Assert.DoesNotContain("StartWebScan Exception", log);
            // Set by StopWebScan inside RunWizard: the program the wizard launched was still alive
            // two seconds after the wizard exited.
            Assert.True(webScanRan, "WebScanCapture.exe was not running");
        }

        [Fact]
        public void SecondRunIsAnUpdateThatMergesAndKeepsTheMachinesValues()
        {
            FreshInstall();
            // A value the machine already holds. The update must keep 42 and add the shipped
            // DoubleFeedEnable element in front of it.
            File.WriteAllText(Path.Combine(ConfigDir, "rdm.xml"), "<root>\r\n\t<DoubleFeedSensitivity>42</DoubleFeedSensitivity>\r\n</root>");
            // domain.xml as an older install wrote it, with the legacy string key.
            Encrypt("domain.xml", "<root>\r\n\t<domain>https://old.example.test</domain>\r\n</root>",
                Encoding.ASCII.GetBytes(WebScanCaptureLibs.Keys.GetAesKeyString()), Encoding.ASCII.GetBytes(WebScanCaptureLibs.Keys.GetAesVectString()));

            // The culture file as an editor saves it, with an XML declaration; the update still sets the culture.
            File.WriteAllText(Path.Combine(ConfigDir, "WebScanConfig.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<root>\r\n\t<CultureInfo>es</CultureInfo>\r\n</root>");

            // Run with no arguments, so no answer file or culture is passed; the log must then
            // report an update.
            string log = RunWizard();

            Assert.Contains("Update detected.", log);
            // The update resets the culture to en, even though the file held es behind an XML
            // declaration.
            Assert.Equal("en", CaptureLibs.GetCultureString());
            Assert.Equal("<root>\r\n\t<DoubleFeedEnable>false</DoubleFeedEnable>\r\n\t<DoubleFeedSensitivity>42</DoubleFeedSensitivity>\r\n</root>",
                File.ReadAllText(Path.Combine(ConfigDir, "rdm.xml")));
            Assert.Contains("<UpdateURL>https://updates.example.test/webscan/</UpdateURL>", Decrypt("update.xml"));
            // The old domain list survives, and it must now read back under the byte key and IV
            // that Decrypt uses.
            Assert.Equal("<root>\r\n\t<domain>https://old.example.test</domain>\r\n</root>", Decrypt("domain.xml"));
        }

        [Fact]
        public void PageOneAcceptsOnlyAbsoluteHttpHttpsOrFileUrls()
        {
            // The expected error texts are taken from the wizard's string resources rather than
            // written out in the test.
            var rm = new ResourceManager("WebScanCapture_PostInstallCA.Resources.Strings", typeof(PiForm).Assembly);
            // On the suite's UI thread: under Mono, a form made on a test thread stalls the CaptureNET tests' events.
            UiThread.Invoke(() =>
            {
                using (var form = new PiForm())
                {
                    var errors = Field<ErrorProvider>(form, "errorProvider1");
                    var domains = Field<ListBox>(form, "remoteDomainListBox");

                    // A host without a scheme and an ftp URL are both rejected with the same label
                    // error, and neither is added to the list.
                    foreach (string bad in new[] { "example.test", "ftp://example.test/" })
                    {
                        Field<TextBox>(form, "remoteDomainTextBox").Text = bad;
                        LibsTests.Handler(form, "addDomainButton_Click", EventArgs.Empty);
                        Assert.Equal(rm.GetString("addDomainValidUrlEx"), errors.GetError(Field<Label>(form, "remoteDomainLabel")));
                    }
                    Assert.Empty(domains.Items);

                    Field<TextBox>(form, "remoteDomainTextBox").Text = "https://example.test";
                    LibsTests.Handler(form, "addDomainButton_Click", EventArgs.Empty);
                    // An accepted URL clears the error, which ErrorProvider reports as an empty
                    // string.
                    Assert.Equal("", errors.GetError(Field<Label>(form, "remoteDomainLabel")));
                    Assert.Equal("https://example.test", domains.Items[0]);

                    // A relative update URL blocks Next with its own error on the update URL
                    // label.
                    Field<TextBox>(form, "updateUrlTextBox").Text = "updates";
                    LibsTests.Handler(form, "nextButton_Click", EventArgs.Empty);
                    Assert.Equal(rm.GetString("nextClickUrlEx"), errors.GetError(Field<Label>(form, "updateUrlLabel")));
                }
            });
        }

        [Fact]
        public void InteractiveNewInstallShowsItsProgressRows()
        {
            // Clears the machine folder first, so the form opens as a new install.
            Dispose();
            UiThread.Invoke(() =>
            {
                using (var form = new PiForm())
                {
                    // Load brings the minimized form into view; the progress rows shown after Next must get their windows.
                    form.Show();
                    var row = Field<Panel>(form, "copyConfigPanel");
                    // Showing the row must give both the row and its label window handles; the
                    // check reads IsHandleCreated on each.
                    row.Visible = true;
                    Assert.True(row.IsHandleCreated && Field<Label>(form, "copyConfigLabel").IsHandleCreated);
                    form.Close();
                }
            });
        }

        // A first install: no earlier config, bindings or shortcut; quiet and the values come from the answer file.
        internal static string FreshInstall(string updateUrl = "https://updates.example.test/webscan/", string checkUpdate = "Y")
        {
            // Removing the machine folder and the netsh record makes the run a first install, and
            // stops an earlier run's results from satisfying the asserts.
            if (Directory.Exists(WebScanDir))
                Directory.Delete(WebScanDir, true);
            File.Delete(Path.Combine(Bin, "netsh_http.txt"));

            // The answer file goes in a temp folder passed as /sourcedir. Quiet Y lets the run
            // finish without input, and the two domains are the ones the first test expects.
            string source = Path.Combine(Path.GetTempPath(), "webscan-setup");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "WebScanCapture_Setup.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><root><CheckUpdate>" + checkUpdate + "</CheckUpdate><UpdateURL>" + updateUrl + "</UpdateURL><Quiet>Y</Quiet>" +
                "<Domains><domain>https://a.example.test</domain><domain>https://b.example.test</domain></Domains></root>");
            return RunWizard("/culture=es", "/sourcedir=" + source);
        }

        /// <summary>
        /// Result of the most recent StopWebScan; it is static because RunWizard is static.
        /// </summary>
        static bool webScanRan;

        // Starts the wizard as its README does, with the stand-ins first on PATH, and returns what this run logged.
        static string RunWizard(params string[] args)
        {
            // The log grows across runs, so its length before this run is kept and only the text
            // after that point is returned.
            string logFile = Path.Combine(WebScanDir, "Update", "PostInstall.log");
            int logged = File.Exists(logFile) ? File.ReadAllText(logFile).Length : 0;

            // The wizard executable is started through mono. UseShellExecute must be false for the
            // EnvironmentVariables changes to apply.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "WebScanCapture_PostInstallCA.exe") + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false
            };
            start.EnvironmentVariables["PATH"] = Bin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            // MONO_IOMAP=all makes Mono map Windows-style paths, with backslashes and any letter
            // case, onto the file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process wizard = Process.Start(start))
            {
                // Waits two minutes at most, so a wizard that stops for input fails the test
                // instead of hanging the suite.
                Assert.True(wizard.WaitForExit(120000), "the wizard did not close");
                Assert.Equal(0, wizard.ExitCode);
            }
            webScanRan = StopWebScan();
            return File.ReadAllText(logFile).Substring(logged);
        }

        // The wizard leaves WebScanCapture running, as after an install; the test stops it again, so that it
        // holds no port for the tests after it. True if it was still running after two seconds, within which
        // a start that fails (an assembly not found, the port taken) has ended.
        static bool StopWebScan()
        {
            System.Threading.Thread.Sleep(2000);
            string exe = Path.Combine(Bin, "WebScanCapture.exe");
            bool found = false;
            // Each /proc entry with a numeric name is a process, and its cmdline file holds the
            // arguments separated by NUL characters.
            foreach (string proc in Directory.GetDirectories("/proc"))
            {
                int pid;
                string[] cmdline;
                try { cmdline = File.ReadAllText(Path.Combine(proc, "cmdline")).Split('\0'); }
                catch (IOException) { continue; } // not a process, or one that has just ended
                // Index 0 is the program that was run (mono here), so the executable path must
                // appear as a later argument.
                if (!int.TryParse(Path.GetFileName(proc), out pid) || Array.IndexOf(cmdline, exe) < 1)
                    continue;

                found = true;
                try
                {
                    using (Process webScan = Process.GetProcessById(pid))
                    {
                        // Kill and then wait for the exit, so the port is free before the next
                        // test runs.
                        webScan.Kill();
                        webScan.WaitForExit(10000);
                    }
                }
                catch (ArgumentException) { } // it ended meanwhile
            }
            return found;
        }

        static string Decrypt(string name)
        {
            // CryptoStream decrypts and strips the padding, and StreamReader then decodes the
            // text.
            using (var aes = new AesCryptoServiceProvider { Key = WebScanCaptureLibs.Keys.GetAesKeyByte(), IV = WebScanCaptureLibs.Keys.GetAesVectByte() })
            using (var file = File.OpenRead(Path.Combine(ConfigDir, name)))
            using (var reader = new StreamReader(new CryptoStream(file, aes.CreateDecryptor(), CryptoStreamMode.Read)))
                return reader.ReadToEnd();
        }

        static void Encrypt(string name, string text, byte[] key, byte[] iv)
        {
            // Encrypts ASCII text under a caller-chosen key and IV, so a test can write a file the
            // way an older install would.
            byte[] data = Encoding.ASCII.GetBytes(text);
            using (var aes = new AesCryptoServiceProvider { Key = key, IV = iv })
            using (var file = File.Create(Path.Combine(ConfigDir, name)))
            using (var crypto = new CryptoStream(file, aes.CreateEncryptor(), CryptoStreamMode.Write))
                crypto.Write(data, 0, data.Length);
        }

        static bool InStore(StoreName name, X509Certificate2 cert)
        {
            // Searches the local machine store by thumbprint; the store is closed in the finally
            // block even if the search throws.
            var store = new X509Store(name, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                return store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false).Count > 0;
            }
            finally
            {
                store.Close();
            }
        }

        static T Field<T>(object target, string name)
        {
            // Reads a private instance field by name; a wrong name makes GetField return null, so
            // GetValue throws NullReferenceException.
            return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
        }

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one folder at a time. TrimEnd drops a trailing separator, so
            // GetDirectoryName returns the parent. If no ancestor has the file, the directory
            // becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "WebScanCapture.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }
}
