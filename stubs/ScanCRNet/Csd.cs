// Stand-in for the Canon CR scanner SDK wrapper (ScanCRNet.Csd and the scan callback).
// This is a stand-in, not the vendor's library: it holds only the members CanonSorterPage calls.
// It feeds the checks of the stand-in input folder (see ../DccApiWrapper/StubFeeder.cs), four pages a
// check, and reports as its model the one named by WEBSCAN_STUB_CANON_MODEL (default CR-190).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ScanCRNet.Base;
using StubScanner;

namespace ScanCRNet
{
    public delegate void LPFNSCANCALLBACK(int dwReason, int lParam, int nStatus);

    public static class Csd
    {
        #region Stand-in state
        private const int CSD_OK = 0;
        private const int CSDERR_BADFILE = 4;
        private const int CSDERR_NOPAPER = 6;
        private const int CSDERR_NOTREADY = 16;

        private const int PAR_MICR = 133;
        private const int PAR_FEEDER_LOADED = 198;
        private const int PAR_CALLBACK = 269;
        private const int PAR_SERIAL = 290;
        private const int PAR_API_VERSION = 386;
        private const int CALLBACK_POCKET = 4;

        private const string SERIAL = "CR306500";

        private static readonly object sync = new object();
        private static readonly Dictionary<int, string> param = new Dictionary<int, string>();
        private static LPFNSCANCALLBACK callback;
        private static bool probed;
        private static bool scanning;
        /// <summary>
        /// Filled from the input folder at the first feeder poll after ProbeEx; null before.
        /// </summary>
        private static Queue<StubCheck> feeder;
        private static StubCheck current;
        /// <summary>
        /// Next page of the current check: 0 front bitonal, 1 front gray, 2 back bitonal, 3 back gray.
        /// </summary>
        private static int page;
        #endregion

        #region Device
        public static int ProbeEx()
        {
            lock (sync)
            {
                probed = true;
                scanning = false;
                feeder = null;
                page = 0;
                return CSD_OK;
            }
        }

        public static int Terminate()
        {
            lock (sync)
            {
                probed = false;
                scanning = false;
                feeder = null;
                callback = null;
                param.Clear();
                return CSD_OK;
            }
        }

        public static int GetScannerInfo(StringBuilder info)
        {
            string model = Environment.GetEnvironmentVariable("WEBSCAN_STUB_CANON_MODEL");
            info.Append(string.IsNullOrEmpty(model) ? "CR-190" : model);
            return CSD_OK;
        }

        public static int GetDriverInfo(StringBuilder driver, StringBuilder release)
        {
            driver.Append("ScanCRNet (stand-in)");
            release.Append("1.0");
            return CSD_OK;
        }

        public static int FormatString(int code, StringBuilder message, ref int size)
        {
            message.Append("Scanner error " + code + ".");
            size = message.Length;
            return CSD_OK;
        }
        #endregion

        #region Parameters
        /// <summary>
        /// Text parameters: the serial number, the API version, the MICR line of the check being read
        /// (in device symbols), else what ParSet stored.
        /// </summary>
        public static int ParGet(int id, StringBuilder value)
        {
            lock (sync)
            {
                string text;
                if (id == PAR_SERIAL)
                    text = SERIAL;
                else if (id == PAR_API_VERSION)
                    text = "1.0";
                else if (id == PAR_MICR)
                    text = current == null ? "" : StubFeeder.ToDeviceSymbols(current.Micr);
                else if (!param.TryGetValue(id, out text))
                    text = "";
                value.Append(text);
                return CSD_OK;
            }
        }

        /// <summary>
        /// The feeder-loaded poll answers 0 while checks are left and 6 when the feeder is empty.
        /// </summary>
        public static int ParGet(int id, ref int value)
        {
            lock (sync)
            {
                if (!probed)
                {
                    return CSDERR_NOTREADY;
                }
                if (id != PAR_FEEDER_LOADED)
                {
                    int.TryParse(param.TryGetValue(id, out string text) ? text : "0", out value);
                    return CSD_OK;
                }
                if (feeder == null)
                {
                    feeder = StubFeeder.Load();
                }
                value = feeder.Count > 0 ? 1 : 0;
                if (value == 1)
                {
                    return CSD_OK;
                }
            }
            // An empty feeder is polled without a pause, so the wait is here.
            Thread.Sleep(20);
            return CSDERR_NOPAPER;
        }

        public static int ParSet(int id, int value)
        {
            return ParSet(id, value.ToString());
        }

        public static int ParSet(int id, string value)
        {
            lock (sync)
            {
                param[id] = value;
                return CSD_OK;
            }
        }

        public static int ParSet(int id, LPFNSCANCALLBACK cb)
        {
            lock (sync)
            {
                if (id == PAR_CALLBACK)
                {
                    callback = cb;
                }
                return CSD_OK;
            }
        }
        #endregion

        #region Scanning
        public static int StartScan(LPFNSCANCALLBACK cb, IntPtr p1, IntPtr p2)
        {
            lock (sync)
            {
                if (!probed)
                {
                    return CSDERR_NOTREADY;
                }
                scanning = true;
                page = 0;
                return CSD_OK;
            }
        }

        /// <summary>
        /// The scan ends before the next check: its first read answers 6.
        /// </summary>
        public static int StopScan()
        {
            lock (sync)
            {
                scanning = false;
                return CSD_OK;
            }
        }

        /// <summary>
        /// Reads the next page of the check in the format asked for (nCompType 4 or nFileType 2: gray
        /// JPEG, else bitonal TIFF). The first read of a check takes it from the feeder, asks the
        /// registered callback for its pocket, and answers 6 when the feeder is empty or the scan stopped.
        /// A picture that cannot be read answers 4.
        /// </summary>
        public static int ReadPage2(ref CEIIMAGEINFO2 info)
        {
            string file;
            lock (sync)
            {
                if (page == 0)
                {
                    if (!scanning || feeder == null || feeder.Count == 0)
                    {
                        scanning = false;
                        return CSDERR_NOPAPER;
                    }
                    current = feeder.Dequeue();
                    if (callback != null)
                    {
                        callback(CALLBACK_POCKET, 0, 0);
                    }
                }
                file = page < 2 ? current.FrontFile : current.BackFile;
                page = (page + 1) % 4;
            }

            byte[] image;
            try
            {
                image = info.nCompType == 4 || info.nFileType == 2
                    ? StubFeeder.GrayJpeg(file, info.nJpegQuality > 0 ? info.nJpegQuality : 75)
                    : StubFeeder.BitonalTiff(file);
            }
            catch (Exception)
            {
                return CSDERR_BADFILE;
            }
            info.lpImage = Marshal.AllocHGlobal(image.Length);
            Marshal.Copy(image, 0, info.lpImage, image.Length);
            info.tImageSize = (IntPtr)image.Length;
            return CSD_OK;
        }

        public static int ReleaseImage(ref CEIIMAGEINFO2 info)
        {
            if (info.lpImage != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(info.lpImage);
            }
            info.lpImage = IntPtr.Zero;
            info.tImageSize = IntPtr.Zero;
            return CSD_OK;
        }
        #endregion
    }
}
