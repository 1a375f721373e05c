/*
 * Exposes the WSErrorTypes values as int constants, so error numbers can be passed as plain ints.
 * Each constant casts its enum member, which keeps the number equal to the enum's and lets it
 * follow any renumbering of WSErrorTypes. Being const, each value is fixed into the calling code
 * when it is built.
 */
namespace CaptureNET
{
    /// <summary>
    /// Error codes the RDM page raises, numbered as their WSErrorTypes counterparts.
    /// </summary>
    internal static class ErrorCodes
    {
        /// <summary>
        /// The GEN_ group covers stages of the scan cycle: initialize, scan info, start and stop
        /// feed, shutdown, endorse and feeding.
        /// </summary>
        public const int GEN_INITIALIZE = (int)WSErrorTypes.ET_GEN_INITIALIZE;
        public const int GEN_GET_SCAN_INFO = (int)WSErrorTypes.ET_GEN_GET_SCAN_INFO;
        public const int GEN_START_FEED = (int)WSErrorTypes.ET_GEN_START_FEED;
        public const int GEN_STOP_FEED = (int)WSErrorTypes.ET_GEN_STOP_FEED;
        public const int GEN_SHUTDOWN = (int)WSErrorTypes.ET_GEN_SHUTDOWN;
        public const int GEN_ENDORSE = (int)WSErrorTypes.ET_GEN_ENDORSE;
        public const int GEN_FEEDING = (int)WSErrorTypes.ET_GEN_FEEDING;
        /// <summary>
        /// The RDM_ group covers connection and claim states, start failures, timeouts, and faults
        /// of the scanner, track, MICR, image, device and MSR.
        /// </summary>
        public const int RDM_GEN = (int)WSErrorTypes.ET_RDM_GEN;
        public const int RDM_NO_SERVICE = (int)WSErrorTypes.ET_RDM_NO_SERVICE;
        public const int RDM_INVALID_USER_ID = (int)WSErrorTypes.ET_RDM_INVALID_USER_ID;
        public const int RDM_ALREADY_CLAIMED = (int)WSErrorTypes.ET_RDM_ALREADY_CLAIMED;
        public const int RDM_NOT_CONNECTED = (int)WSErrorTypes.ET_RDM_NOT_CONNECTED;
        public const int RDM_CLAIM_FAILED = (int)WSErrorTypes.ET_RDM_CLAIM_FAILED;
        public const int RDM_NOT_CLAIMED = (int)WSErrorTypes.ET_RDM_NOT_CLAIMED;
        public const int RDM_START_FAILED = (int)WSErrorTypes.ET_RDM_START_FAILED;
        public const int RDM_UNABLE = (int)WSErrorTypes.ET_RDM_UNABLE;
        public const int RDM_EXCEPTION = (int)WSErrorTypes.ET_RDM_EXCEPTION;
        public const int RDM_SCANNER_FAULT = (int)WSErrorTypes.ET_RDM_SCANNER_FAULT;
        public const int RDM_TRACK_FAULT = (int)WSErrorTypes.ET_RDM_TRACK_FAULT;
        public const int RDM_MICR_FAULT = (int)WSErrorTypes.ET_RDM_MICR_FAULT;
        public const int RDM_IMAGE_FAULT = (int)WSErrorTypes.ET_RDM_IMAGE_FAULT;
        public const int RDM_DEVICE_FAULT = (int)WSErrorTypes.ET_RDM_DEVICE_FAULT;
        public const int RDM_MSR_FAULT = (int)WSErrorTypes.ET_RDM_MSR_FAULT;
        public const int RDM_TIMEOUT = (int)WSErrorTypes.ET_RDM_TIMEOUT;
    }
}
