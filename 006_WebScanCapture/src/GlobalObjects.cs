namespace WebScanCapture
{
    /// <summary>
    /// State shared by the main form and the hub.
    /// </summary>
    public static class GlobalObjects
    {
        /// <summary>Connection id of the one accepted client; "0" when no client is connected.</summary>
        public static string connID = "0";
        /// <summary>The main form, set once at start-up before the hub can be called.</summary>
        public static WebScanCS wscMain;
        /// <summary>The client session's log file; "" means the next entry starts a new file.</summary>
        public static string logFilePath = "";
    }
}
