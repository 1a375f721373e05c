namespace CaptureNET
{
    /// <summary>
    /// Constants from the DocProc header. DPDEVICETYPEID_SMARTSOURCE is the value passed as
    /// deviceTypeId to DPOpenHandleEx.
    /// </summary>
    class LibDocProcH
    {
        public const int DPDEVICETYPEID_UNKOWN = 0;
        public const int DPDEVICETYPEID_SMARTSOURCE = 7;

        /// <summary>
        /// Error Codes
        /// </summary>
        public const int DPERROR_SUCCESS = 0;                             // success.

        /// <summary>
        /// All errors are negative, running from -1024 up to -1011, and zero is success. Callers
        /// can therefore treat any negative return as a failure.
        /// </summary>
        public const int DPERROR_BAD_HANDLE = (-1024);                       // invalid device handle.
        public const int DPERROR_OTHER = (-1023);                         // generic/other error.
        public const int DPERROR_DATA_TRUNCATION = (-1022);                 // user data was truncated
        public const int DPERROR_SET_STR_TOO_LONG = (-1021);                // set string is too large.
        public const int DPERROR_PATH_OR_FILE_NOT_FOUND = (-1020);          // path or file not found.
        public const int DPERROR_ACCESS_DENIED = (-1019);                 // access denied.
        public const int DPERROR_DEVICE_SUPPORT_NOT_FOUND = (-1018);        // device support file (.so) not found.
        public const int DPERROR_INVALID_DEVICE = (-1017);                // invalid device (can't find configuration).
        public const int DPERROR_OBJECT_VERSION_MISMATCH = (-1016);         // object version mismatch.

        public const int DPERROR_COPY_PATCH = (-1015);
        /* driver syscall interface & message error codes */
        public const int DPERROR_EXTRACT_RESOURCES = (-1014);
        public const int DPERROR_DECOMPRESS_RESOURCES = (-1013);

        public const int DPERROR_WRITE_DATA = (-1012);                    // unable to write driver file.

        public const int DPERROR_ALREADY_RUNNING = (-1011);
    }


}
