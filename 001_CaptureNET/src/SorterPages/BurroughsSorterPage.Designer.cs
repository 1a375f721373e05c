namespace CaptureNET.SorterPages
{
    partial class BurroughsSorterPage
    {
        private void InitializeComponent()
        {
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BurroughsSorterPage_FormClosing);
        }
    }
}
