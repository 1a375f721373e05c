using System;
using System.Configuration;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Cors;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Owin.Cors;
using Microsoft.Owin.Hosting;
using Owin;
using WebScanCaptureLibs;

namespace WebScanCapture
{
    static class Program
    {
        /// <summary>
        /// Starts the tray program: the main form, then the hub's web host at the configured URL.
        /// "/k" (passed by the admin shortcut) is accepted and changes nothing.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            CultureInfo culture = new CultureInfo(CaptureLibs.GetCultureString());
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            WebScanCS main = new WebScanCS();
            GlobalObjects.wscMain = main;

            using (StartHost(HubUrl()))
            {
                Application.Run();
            }
        }

        /// <summary>
        /// Starts the web host with the hub at url + "signalr". Web pages may call it from exactly
        /// the origins that config\domain.xml lists.
        /// </summary>
        internal static IDisposable StartHost(string url)
        {
            CorsPolicy policy = new CorsPolicy { AllowAnyHeader = true, AllowAnyMethod = true, SupportsCredentials = true };
            XmlDocument domains = CaptureLibs.ReadEncryptedConfig("domain.xml");
            if (domains != null)
            {
                foreach (XmlNode domain in domains.DocumentElement.SelectNodes("domain"))
                {
                    policy.Origins.Add(domain.InnerText.Trim().TrimEnd('/'));
                }
            }
            CorsOptions cors = new CorsOptions { PolicyProvider = new CorsPolicyProvider { PolicyResolver = request => Task.FromResult(policy) } };
            return WebApp.Start(url, app => { app.UseCors(cors); app.MapSignalR(); });
        }

        /// <summary>The web host's URL: the "HubUrl" setting, by default what the post-install wizard binds.</summary>
        internal static string HubUrl()
        {
            return ConfigurationManager.AppSettings["HubUrl"] ?? "https://127.0.0.1:58080/";
        }
    }
}
