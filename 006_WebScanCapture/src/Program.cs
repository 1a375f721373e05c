using System;
using System.Configuration;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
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

        /// <summary>Starts the web host with the hub at url + "signalr".</summary>
        internal static IDisposable StartHost(string url)
        {
            return WebApp.Start(url, app => app.MapSignalR());
        }

        /// <summary>The web host's URL: the "HubUrl" setting, by default what the post-install wizard binds.</summary>
        internal static string HubUrl()
        {
            return ConfigurationManager.AppSettings["HubUrl"] ?? "https://127.0.0.1:58080/";
        }
    }
}
