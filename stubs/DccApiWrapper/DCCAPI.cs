// Stand-in for the Digital Check TellerScan SDK wrapper (DccApiWrapper.DCCAPI).
// This is a stand-in, not the vendor's library: it holds only the members DigitalCheckSorterPage calls.
// It feeds the checks of the stand-in input folder (see StubFeeder.cs), writes their images into memory
// below 2 GB that the page reads through 32-bit handles, and reports the model below as its identity.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using StubScanner;

namespace DccApiWrapper
{
    public static class DCCAPI
    {
        #region Constants and handles
        public const int CFG_FRANK_MODE = 220;

        /// <summary>
        /// Image memory of each side, 0 until MemoryGet allocates it. The value is also the address.
        /// </summary>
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

        #region Stand-in state
        private const int CFG_FEED_LOOP = 160;
        private const int CFG_RO_FRANKER_INSTALLED = 210;
        private const int ERR_INVALID_PARAMETER = -552;
        private const int ERR_NOT_INITIALIZED = -124;
        private const int ERR_NO_MEMORY = -223;
        private const int ERR_BAD_MEMORY = -224;
        private const int ERR_IMAGE_TOO_LONG = -607;
        private const int ERR_NO_CHECKS = -212;

        private const string MODEL = "TS240";
        private const string SERIAL = "SN-240-0042";
        private const int BLOCK_SIZE = 16 << 20;

        private static readonly object sync = new object();
        private static readonly Dictionary<int, int> param = new Dictionary<int, int>();
        private static readonly Dictionary<int, string> paramString = new Dictionary<int, string>();
        private static readonly Dictionary<int, int> pageSize = new Dictionary<int, int>();
        private static bool initialized;
        private static Queue<StubCheck> feeder = new Queue<StubCheck>();
        #endregion

        #region Device
        public static int BUICSetParamString(int id, string value)
        {
            lock (sync)
            {
                paramString[id] = value;
                return 0;
            }
        }

        /// <summary>
        /// CFG_FEED_LOOP 1 starts a feed: the checks of the input folder go into the feeder. This
        /// scanner has no franker, so franking cannot be turned on.
        /// </summary>
        public static int BUICSetParam(int id, int value)
        {
            lock (sync)
            {
                if (id == CFG_FRANK_MODE && value != 0 && BUICGetParam(CFG_RO_FRANKER_INSTALLED) == 0)
                {
                    return ERR_INVALID_PARAMETER;
                }
                param[id] = value;
                if (id == CFG_FEED_LOOP && value == 1)
                {
                    feeder = StubFeeder.Load();
                }
                return 0;
            }
        }

        public static int BUICGetParam(int id)
        {
            lock (sync)
            {
                int value;
                return param.TryGetValue(id, out value) ? value : 0;
            }
        }

        public static int BUICInit()
        {
            lock (sync)
            {
                initialized = true;
                return 0;
            }
        }

        public static int BUICExit()
        {
            lock (sync)
            {
                initialized = false;
                param.Remove(CFG_FEED_LOOP);
                feeder.Clear();
                return 0;
            }
        }

        /// <summary>
        /// The number of checks in the feeder, 0 when it is empty or not feeding.
        /// </summary>
        public static int BUICStatus()
        {
            lock (sync)
            {
                if (!initialized)
                {
                    return ERR_NOT_INITIALIZED;
                }
                if (BUICGetParam(CFG_FEED_LOOP) == 1 && feeder.Count > 0)
                {
                    return feeder.Count;
                }
            }
            // An empty feeder is polled without a pause, so the wait is here.
            Thread.Sleep(20);
            return 0;
        }

        public static int BUICEjectDocument()
        {
            return initialized ? 0 : ERR_NOT_INITIALIZED;
        }

        public static int BUICGetScannerInfo(ref byte scannerModel, ref byte firmwareVer, StringBuilder make,
                                             StringBuilder model, StringBuilder release, int reserved)
        {
            if (!initialized)
            {
                return ERR_NOT_INITIALIZED;
            }
            scannerModel = 24;
            firmwareVer = 1;
            make.Append("Digital Check");
            model.Append(MODEL);
            release.Append("1.0 (stand-in)");
            return 0;
        }

        public static int BUICGetScannerSerialNumber(StringBuilder serial, ref int strLen, ref int bufLen)
        {
            if (!initialized)
            {
                return ERR_NOT_INITIALIZED;
            }
            serial.Append(SERIAL);
            strLen = SERIAL.Length;
            bufLen = serial.Capacity;
            return 0;
        }

        public static int DCCAPIVersion()
        {
            return 100;
        }
        #endregion

        #region Scanning
        /// <summary>
        /// Allocates the side's image memory on first use and hands out its address as the handle.
        /// </summary>
        public static int MemoryGet(ref int memHwnd, ref int handle)
        {
            lock (sync)
            {
                if (memHwnd == 0)
                {
                    memHwnd = AllocLow(BLOCK_SIZE);
                    if (memHwnd == 0)
                    {
                        return ERR_NO_MEMORY;
                    }
                }
                handle = memHwnd;
                return 0;
            }
        }

        /// <summary>
        /// Feeds one check: bitonal TIFFs of both sides into the front and back memory, gray JPEGs into the
        /// two UV memories, the MICR line in device symbols. An empty feeder gives -212.
        /// </summary>
        public static int DCCScan(string front, string back, string frontUV, string backUV, StringBuilder micr,
                                  ref int micrLen, ref int imagesScanned, ref typDocStatus status)
        {
            StubCheck check;
            lock (sync)
            {
                if (!initialized)
                {
                    return ERR_NOT_INITIALIZED;
                }
                if (feeder.Count == 0)
                {
                    return ERR_NO_CHECKS;
                }
                check = feeder.Dequeue();
            }

            int result = Store(front, StubFeeder.BitonalTiff(check.FrontFile));
            if (result == 0) result = Store(back, StubFeeder.BitonalTiff(check.BackFile));
            if (result == 0) result = Store(frontUV, StubFeeder.GrayJpeg(check.FrontFile, 75));
            if (result == 0) result = Store(backUV, StubFeeder.GrayJpeg(check.BackFile, 75));
            if (result < 0)
            {
                return result;
            }

            micr.Append(StubFeeder.ToDeviceSymbols(check.Micr));
            micrLen = micr.Length;
            imagesScanned = 4;
            return 0;
        }

        public static int DCCGetSinglePageSize(int handle)
        {
            lock (sync)
            {
                int size;
                return pageSize.TryGetValue(handle, out size) ? size : 0;
            }
        }

        public static int DCCBatchPrintBMP(string text, int offset, int direction, int seqStart, int seqIncrement,
                                           int fontType, int p7, int p8, int p9, int p10, string font)
        {
            return initialized ? 0 : ERR_NOT_INITIALIZED;
        }
        #endregion

        #region Memory
        /// <summary>
        /// Writes an image into the memory named by an "MD:&lt;handle&gt;" destination.
        /// </summary>
        private static int Store(string destination, byte[] image)
        {
            int handle;
            if (!destination.StartsWith("MD:") || !int.TryParse(destination.Substring(3), out handle)
                || (handle != imgmemhwndFront && handle != imgmemhwndBack && handle != imgmemhwndUV && handle != imgmemhwndUVF)
                || handle == 0)
            {
                return ERR_BAD_MEMORY;
            }
            if (image.Length > BLOCK_SIZE)
            {
                return ERR_IMAGE_TOO_LONG;
            }
            Marshal.Copy(image, 0, (IntPtr)handle, image.Length);
            lock (sync)
            {
                pageSize[handle] = image.Length;
            }
            return 0;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        [DllImport("libc")]
        private static extern int munmap(IntPtr addr, UIntPtr length);

        /// <summary>
        /// Maps memory below 2 GB, asking for each free address from 256 MB up, because the page keeps
        /// the address in an int.
        /// </summary>
        private static int AllocLow(int size)
        {
            const int PROT_READ_WRITE = 3, MAP_PRIVATE_ANONYMOUS = 0x22;
            for (long hint = 0x10000000; hint + size <= 0x80000000L; hint += size)
            {
                IntPtr p = mmap((IntPtr)hint, (UIntPtr)(ulong)size, PROT_READ_WRITE, MAP_PRIVATE_ANONYMOUS, -1, IntPtr.Zero);
                if (p == (IntPtr)(-1))
                {
                    continue;
                }
                if ((long)p > 0 && (long)p + size <= 0x80000000L)
                {
                    return (int)(long)p;
                }
                munmap(p, (UIntPtr)(ulong)size);
            }
            return 0;
        }
        #endregion
    }
}
