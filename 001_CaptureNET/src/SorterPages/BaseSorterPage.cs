/*
 * Abstract minimized form that sorter pages extend, declaring the initialize, scanner-info, start,
 * stop and shutdown operations a caller drives.
 */
using System.Windows.Forms;

namespace CaptureNET.SorterPages
{
    internal abstract partial class BaseSorterPage : Form
    {
        public abstract void Initialize(InitReqMessage msg);
        public abstract void GetScanInfo();
        public abstract void StartScan();
        public abstract void StopScan();
        public abstract void Shutdown();

        public BaseSorterPage()
        {
            InitializeComponent();
        }
    }
}
