namespace CaptureNET.SorterPages
{
    /// <summary>
    /// A networked Panini device, reached through the same VisionAPI as the desk scanners.
    /// </summary>
    internal class PaniniNetworkSorterPage : PaniniSorterPage
    {
    }
}
