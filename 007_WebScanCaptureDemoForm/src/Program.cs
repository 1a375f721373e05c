using System;
using System.Windows.Forms;

namespace WebScanCapture_DemoForm
{
    static class Program
    {
        /// <summary>
        /// Starts the demo form. The form sets its own culture and makes its CaptureNET instance on load.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SampleForm());
        }
    }
}
