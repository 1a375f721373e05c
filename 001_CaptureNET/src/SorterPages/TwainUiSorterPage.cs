namespace CaptureNET.SorterPages
{
    /// <summary>
    /// The TWAIN DLM page with the data source's own user interface shown: MSG_ENABLEDS is sent
    /// with the show-UI flag 1, so the driver's dialog drives the scan.
    /// </summary>
    internal class TwainUiSorterPage : TwainDlmSorterPage
    {
        protected override string showUiFlag { get { return "1"; } }
    }
}
