namespace CaptureNET.SorterParams
{
    // Configuration the sorter pages read. The defaults are the values each page falls back to
    // when a setting is empty or out of range.

    /// <summary>Burroughs and SmartSource (DocProc): folders and ini files; empty means the page's own fallback.</summary>
    public static class BurroughsSorterParams
    {
        public static string trkBaseWrite = "";
        public static string trkBaseConfig = "";
        public static string readerIniPath = "";
        public static string endorseIniPath = "";
        public static string imageIniPath = "";
    }

    /// <summary>Canon: double-feed detection.</summary>
    public static class CanonSorterParams
    {
        public static bool DoubleFeedEnable = false;
    }

    /// <summary>Digital Check: folder of BUICSCAN.INI when the host gives none; empty means the program folder.</summary>
    public static class DigitalCheckSorterParams
    {
        public static string ConfigFilesDir = "";
    }

    /// <summary>RDM: double-feed detection and its sensitivity.</summary>
    public static class RdmSorterParams
    {
        public static bool DoubleFeedEnable = false;
        public static int DoubleFeedSensitivity = 100;
    }

    /// <summary>Panini: sorter parameters, each at the value the page sends when out of range.</summary>
    public static class PaniniSorterParams
    {
        public static int DoubleFeedEnable = 0;
        public static int DoubleFeedPower = 5;
        public static int DoubleFeedDelay = 50;
        public static int DoubleFeedConfidence = 7;
        public static int HoleFilter = 5;
        public static int EndorseDelay = 0;
        public static int MaxSymbolsMicr = 80;
        public static int MinLength = 80;
        public static int MaxLength = 240;
    }
}
