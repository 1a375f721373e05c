// Stand-in for the Canon CR scanner SDK wrapper (ScanCRNet.Csd and the scan callback).
// This is a stand-in, not the vendor's library: it holds only the members CanonSorterPage calls.
using System;
using System.Text;
using ScanCRNet.Base;

namespace ScanCRNet
{
    public delegate void LPFNSCANCALLBACK(int dwReason, int lParam, int nStatus);

    public static class Csd
    {
        #region Device
        public static int ProbeEx() { return 0; }
        public static int Terminate() { return 0; }
        public static int GetScannerInfo(StringBuilder info) { return 0; }
        public static int GetDriverInfo(StringBuilder driver, StringBuilder release) { return 0; }
        public static int FormatString(int code, StringBuilder message, ref int size) { return 0; }
        #endregion

        #region Parameters
        public static int ParGet(int id, StringBuilder value) { return 0; }
        public static int ParGet(int id, ref int value) { return 0; }
        public static int ParSet(int id, int value) { return 0; }
        public static int ParSet(int id, string value) { return 0; }
        public static int ParSet(int id, LPFNSCANCALLBACK callback) { return 0; }
        #endregion

        #region Scanning
        public static int StartScan(LPFNSCANCALLBACK callback, IntPtr p1, IntPtr p2) { return 0; }
        public static int StopScan() { return 0; }
        public static int ReadPage2(ref CEIIMAGEINFO2 info) { return 6; }
        public static int ReleaseImage(ref CEIIMAGEINFO2 info) { return 0; }
        #endregion
    }
}
