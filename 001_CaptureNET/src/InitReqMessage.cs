namespace CaptureNET {
    /// <summary>Defines the InitReqMessage class</summary>
    public class InitReqMessage {
        /// <summary>Scanner Type(XP = 0, AS = 1, VN = 7)</summary>
        public int m_scannerType;
        /// <summary>Starting sequence number</summary>
        public long m_seqStart;
        /// <summary>Endorsement text string(maximum 48 characters). Specify "" if not used.</summary>
        public string m_endorsementText;
        /// <summary>Endorsement offset value(0 or positive)</summary>
        public long m_endorseOffset;
        /// <summary>Reformat check amount(’$’, ’,’, ’.’) into available format at BAI2(true or false)</summary>
        public bool m_reformatBool;
        /// <summary>Directory containing XP MICR and VirtualAPi configuration files. Specify "" if not used</summary>
        public string m_configFilesDir;
        /// <summary>Specifies whether or not to enable franking(endorsing) the image. (true or false)</summary>
        public bool m_bEnableFranking;
        /// <summary>The length to fill 0s in seq number. Specify -1 for no zero filling.</summary>
        public long m_nZeroFillLength;
        /// <summary>The incrementation value for the sequence number(0 or positive)) </summary>
        public long m_nSequenceIncrement;
        /// <summary>Base url of your capturelc instance</summary>
        public string m_strURL;
        /// <summary>Specifies whether or not the merge the MICR line with OCR for E13B capture data.</summary>
        public bool m_bMicrOcrMerge;
        /// <summary>True for grayscale with color drop out, false for non grayscale with or without color drop out</summary>
        public bool m_bUseGrayscale;
        /// <summary>Defines the InitReqMessage class.</summary>
        public InitReqMessage() {
            // Defaults for every field. The strings start as "" rather than null, and the sequence
            // step starts at 1, so consecutive items are numbered n, n+1 and so on.
            m_scannerType = 0;
            m_seqStart = 0;
            m_endorsementText = "";
            m_endorseOffset = 0;
            m_reformatBool = false;
            m_configFilesDir = "";
            m_bEnableFranking = false;
            // With zero fill length 0 the number is left as it is. -1 is the documented value for
            // no filling.
            m_nZeroFillLength = 0;
            m_nSequenceIncrement = 1;
            m_strURL = "";
            m_bMicrOcrMerge = false;
            m_bUseGrayscale = false;
        }
    }
    /// <summary>Defines the InitRespMessage class</summary>
    public class InitRespMessage {
        /// <summary>Defines whether or not the scanner was successfully initiated(true) or not(false)</summary>
        public bool m_bSuccess;
        /// <summary>If the m_bSuccess is returned with false value, detailed information is displayed in the Edit control</summary>
        public string m_strInitReqStat;
        /// <summary>Defines the InitRespMessage class</summary>
        public InitRespMessage() {
            // Responses start as a failure with an empty status, until the result is filled in.
            m_bSuccess = false;
            m_strInitReqStat = "";
        }
    }
    /// <summary>Defines the ScanInfoRespMessage class</summary>
    public class ScanInfoRespMessage {
        /// <summary>Defines whether or not the Plug-in successfully received Machine information(true) or not(false)</summary>
        public bool m_bSuccess;
        /// <summary>SDK status message</summary>
        public string m_strScanInfoReqStat;
        /// <summary>Manufacturer of scanner</summary>
        public string m_strMake;
        /// <summary>Model number of scanner</summary>
        public string m_nModelNum;
        /// <summary>Serial number of scanner</summary>
        public string m_strSerialNum;
        /// <summary>API version of scanner driver</summary>
        public string m_strApiVersion;
        /// <summary>Release version of operating system</summary>
        public string m_strRelease;
        /// <summary>OS version</summary>
        public string m_strOsVersion;
        /// <summary>Web Service version</summary>
        public string m_strWsVersion;
        /// <summary>Defines the ScanInfoRespMessage class</summary>
        public ScanInfoRespMessage() {
            m_bSuccess = false;
            m_strScanInfoReqStat = "";
            m_strMake = "";
            m_nModelNum = "";
            m_strSerialNum = "";
            m_strApiVersion = "";
            m_strRelease = "";
            m_strOsVersion = "";
            m_strWsVersion = "";
        }
    }
    /// <summary>Defines the StartScanRespMessage class</summary>
    public class StartScanRespMessage {
        /// <summary>Defines whether or not the scanner successfully started the scan process(true) or not(false)</summary>
        public bool m_bSuccess;
        /// <summary>If the m_bSuccess is returned with false value, detailed information is displayed in the Edit control</summary>
        public string m_strStartFeedInitStat;
        /// <summary>Defines the StartScanRespMessage class</summary>
        public StartScanRespMessage() {
            m_bSuccess = false;
            m_strStartFeedInitStat = "";
        }
    }
    /// <summary>Defines the StopScanRespMessage class</summary>
    public class StopScanRespMessage {
        /// <summary>Defines whether or not the scanner successfully stopped the scan process(true) or not(false)</summary>
        public bool m_bSuccess;
        /// <summary>If the m_bSuccess is returned with false value, detailed information is displayed in the Edit control</summary>
        public string m_strTrkStopStat;
        /// <summary>Defines the StopScanRespMessage class</summary>
        public StopScanRespMessage() {
            m_bSuccess = false;
            m_strTrkStopStat = "";
        }
    }
    /// <summary>Defines the ShutdownScanRespMessage class</summary>
    public class ShutdownScanRespMessage {
        /// <summary>Defines whether or not the scanner successfully shut down(true) or not(false)</summary>
        public bool m_bSuccess;
        /// <summary>If the m_bSuccess is returned with false value, detailed information is displayed in the Edit control</summary>
        public string m_strShutDownStat;
        /// <summary>Defines the ShutdownScanRespMessage class</summary>
        public ShutdownScanRespMessage() {
            m_bSuccess = false;
            m_strShutDownStat = "";
        }
    }
}
