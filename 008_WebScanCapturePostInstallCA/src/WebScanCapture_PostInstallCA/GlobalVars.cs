namespace WebScanCapture_PostInstallCA
{
    /// <summary>
    /// Values Program.Main takes from the command line before PiForm is created. SetAnswerFileVals
    /// fills the ones still empty from WebScanCapture_Setup.xml in SourceDirString.
    /// </summary>
    static class GlobalVars
    {
        public static string CultureString = "en";
        public static bool isQuiet;
        public static bool quietSet;
        public static string UpdateURL;
        public static string ChkUpdates;
        public static string DomainString;
        public static string SourceDirString;
    }
}
