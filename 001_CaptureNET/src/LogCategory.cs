namespace CaptureNET
{
    /// <summary>
    /// Category of a log entry raised through WscEvents.WriteLog. The host writes it beside each message.
    /// </summary>
    public enum LogCategory
    {
        General,
        Info,
        Error,
        Init,
        ScanInfo,
        StartFeed,
        StopFeed,
        Shutdown,
        ItemScanned,
        InitSequence,
        FeedSequence,
        StopFeedSequence,
        ShutdownSequence
    }
}
