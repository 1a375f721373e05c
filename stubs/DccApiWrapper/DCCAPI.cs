// Stand-in for the Digital Check TellerScan SDK wrapper (DccApiWrapper.DCCAPI).
// This is a stand-in, not the vendor's library: it holds only the members DigitalCheckSorterPage calls.
using System;
using System.Text;

namespace DccApiWrapper
{
    public static class DCCAPI
    {
        #region Constants and handles
        public const int CFG_FRANK_MODE = 220;

        public static int imgmemhwndFront;
        public static int imgmemhwndBack;
        public static int imgmemhwndUV;
        public static int imgmemhwndUVF;

        public struct typDocStatus
        {
            public int nStatus;

            public static typDocStatus CreateInstance()
            {
                return new typDocStatus();
            }
        }
        #endregion

        #region Device
        public static int BUICSetParamString(int param, string value) { return 0; }
        public static int BUICSetParam(int param, int value) { return 0; }
        public static int BUICGetParam(int param) { return 0; }
        public static int BUICInit() { return 0; }
        public static int BUICExit() { return 0; }
        public static int BUICStatus() { return 0; }
        public static int BUICEjectDocument() { return 0; }

        public static int BUICGetScannerInfo(ref byte scannerModel, ref byte firmwareVer, StringBuilder make,
                                             StringBuilder model, StringBuilder release, int reserved)
        {
            return 0;
        }

        public static int BUICGetScannerSerialNumber(StringBuilder serial, ref int strLen, ref int bufLen) { return 0; }
        public static int DCCAPIVersion() { return 0; }
        #endregion

        #region Scanning
        public static int MemoryGet(ref int memHwnd, ref int handle) { return 0; }

        public static int DCCScan(string front, string back, string frontUV, string backUV, StringBuilder micr,
                                  ref int micrLen, ref int imagesScanned, ref typDocStatus status)
        {
            return -212;
        }

        public static int DCCGetSinglePageSize(int handle) { return 0; }

        public static int DCCBatchPrintBMP(string text, int offset, int direction, int seqStart, int seqIncrement,
                                           int fontType, int p7, int p8, int p9, int p10, string font)
        {
            return 0;
        }
        #endregion
    }
}
