// Keys is shared with WebScanCapture through WebScanCaptureLibs; this alias makes PiForm's Keys
// name it rather than System.Windows.Forms.Keys.
global using Keys = WebScanCaptureLibs.Keys;

using System;
using System.Windows.Forms;

namespace WebScanCapture_PostInstallCA
{
    static class Program
    {
        /// <summary>
        /// Arguments: /culture=NAME /quiet[=Y|N] /updateurl=URL /chkupdates=Y|N /domains=URL|URL
        /// /sourcedir=FOLDER (the folder of WebScanCapture_Setup.xml). /quiet decides quiet mode
        /// for the run, so the answer file's quiet value is then ignored.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                string name = (eq < 0 ? arg : arg.Substring(0, eq)).TrimStart('/').ToLower();
                string value = eq < 0 ? "" : arg.Substring(eq + 1);

                switch (name)
                {
                    case "culture": GlobalVars.CultureString = value; break;
                    case "quiet": GlobalVars.quietSet = true; GlobalVars.isQuiet = value.ToUpper() != "N"; break;
                    case "updateurl": GlobalVars.UpdateURL = value; break;
                    case "chkupdates": GlobalVars.ChkUpdates = value; break;
                    case "domains": GlobalVars.DomainString = value; break;
                    case "sourcedir": GlobalVars.SourceDirString = value; break;
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new PiForm());
        }
    }
}
