/*
 * Gives names to integer codes used with the native calls: two device type ids and the status
 * values that the imports return as Int32.
 */
using System;

namespace CaptureNET
{
    class SsmLibDocProcH
    {
        public const Int32 DPDEVICETYPEID_UNKOWN = 0;
        public const Int32 DPDEVICETYPEID_SMARTSOURCE = 7;

        /// <summary>
        /// Success is zero and every failure code is negative, running contiguously from -1024 up
        /// to -1011, so among these codes any value below zero is a failure.
        /// </summary>
        public const Int32 DPERROR_SUCCESS       =  0;
        public const Int32 DPERROR_BAD_HANDLE         = -1024;
        public const Int32 DPERROR_OTHER              = -1023;
        public const Int32 DPERROR_DATA_TRUNCATION    = -1022;
        public const Int32 DPERROR_SET_STR_TOO_LONG   = -1021;
        public const Int32 DPERROR_PATH_OR_FILE_NOT_FOUND   = -1020;
        public const Int32 DPERROR_ACCESS_DENIED          = -1019; 
        public const Int32 DPERROR_DEVICE_SUPPORT_NOT_FOUND = -1018;
        public const Int32 DPERROR_INVALID_DEVICE           = -1017;
        public const Int32 DPERROR_OBJECT_VERSION_MISMATCH  = -1016;
        public const Int32 DPERROR_COPY_PATCH               = -1015;
        public const Int32 DPERROR_EXTRACT_RESOURCES        = -1014;
        public const Int32 DPERROR_DECOMPRESS_RESOURCES     = -1013;
        public const Int32 DPERROR_WRITE_DATA               = -1012;
        public const Int32 DPERROR_ALREADY_RUNNING          = -1011;
    }
}
