// Stand-in for MFDevice of Epson's bank driver .NET SDK (com.epson.bank.driver): the check scanner device.
// It is a stand-in, not the SDK: only the members that the drivers (002, 003) call. The checks it feeds are the files of
// the folder named by WEBSCAN_STUB_ITEMS (unset: stubs/items/ beside bin/): check N is N.micr (one line, the MICR line
// in the host's letters d, c, b), N.front.png and N.back.png. A feed function takes the checks not yet fed since the
// device was opened, in name order, reports each through SCNMICRStatusCallback (0xC9, 0xCB, 0xCC) and then reports
// FUNCTION_DONE; a feed function with an empty hopper waits for paper without reporting anything. An empty (0-byte)
// picture file is a face the device read no image of: GetScanImage of that face answers ESMIC_ERR_NO_IMAGE.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace com.epson.bank.driver
{
    public class MFDevice
    {
        #region Callbacks
        public delegate void SCNMICRStatusCallbackHandler(int dwTransactionNumber, MainStatus wMainStatus, ErrorCode wSubStatus, string pPortName);
        public delegate void StartEndorsementStatusCallbackHandler(int ulTransactionNumber, string lpcPortName);

        public event SCNMICRStatusCallbackHandler SCNMICRStatusCallback;
        public event StartEndorsementStatusCallbackHandler StartEndorsementStatusCallback;
        #endregion

        #region Device state
        private readonly object sync = new object();
        private string portName;
        private bool statusBack, endorsementStatusBack;
        private int run;                // advanced by every cancel, so the feed thread of an older function stops
        private Thread feeder;
        private readonly HashSet<string> fed = new HashSet<string>();
        private int transaction;
        private MFProcess process = new MFProcess();

        // the check in the device and the image that GetScanImage reads from it
        private string micrLine;
        private Bitmap front, back;
        private ScanSide face;
        private ColorDepth depth;
        private Format format;
        #endregion

        #region Port
        public ErrorCode OpenMonPrinter(OpenType type, string name)
        {
            lock (sync)
            {
                portName = name;
                fed.Clear();
                transaction = 0;
            }
            return ErrorCode.ESMIC_SUCCESS;
        }

        public ErrorCode CloseMonPrinter()
        {
            SCNMICRCancelFunction(MfEjectType.MF_EJECT_OLD);
            statusBack = endorsementStatusBack = false;
            portName = null;
            return ErrorCode.ESMIC_SUCCESS;
        }

        /// <summary>The device's identity, as text with a terminating NUL.</summary>
        public ErrorCode GetPrnCapability(byte id, out byte[] value)
        {
            string text;
            switch ((MFPrnCharacteristic)id)
            {
                case MFPrnCharacteristic.MF_PRN_CHARACTERISTIC_INFO_MANUFACTURE: text = "EPSON"; break;
                case MFPrnCharacteristic.MF_PRN_CHARACTERISTIC_INFO_DEVICE_NAME: text = portName.Split(',').Last(); break;
                case MFPrnCharacteristic.MF_PRN_CHARACTERISTIC_INFO_SERIAL_NUMBER: text = "STANDIN0001"; break;
                case MFPrnCharacteristic.MF_PRN_CHARACTERISTIC_INFO_FIRM_VERSION: text = "1.00"; break;
                default: value = null; return ErrorCode.ESMIC_ERR_PARAM;
            }
            value = Encoding.Default.GetBytes(text + "\0");
            return ErrorCode.ESMIC_SUCCESS;
        }

        public ErrorCode GetPrnCapability(PrinterCapability id, out byte[] value)
        {
            return GetPrnCapability((byte)id, out value);
        }
        #endregion

        #region Settings
        public ErrorCode SCNSelectScanUnit(ScanUnit unit) { return ErrorCode.ESMIC_SUCCESS; }

        /// <summary>Gets a parameter block's defaults or sets it; the process block's StartWaitTime (ms) delays each feed.</summary>
        public ErrorCode SCNMICRFunctionContinuously(object param, FunctionType function)
        {
            if (function == FunctionType.MF_SET_PROCESS_PARAM)
            {
                process = (MFProcess)param;
            }
            return ErrorCode.ESMIC_SUCCESS;
        }

        public ErrorCode SCNSelectScanFace(ScanSide side) { face = side; return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNSetImageQuality(ColorDepth depth, double threshold, Color color, ExOption option) { this.depth = depth; return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNSetImageFormat(Format format) { this.format = format; return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNSetImageTypeOption(ImageTypeOption option) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNSelectScanImage(ImageType type) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode MICRClearSpaces(RemoveSpace remove) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SetPrintStation(PrintingStation station) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SetPrintPosition(int x, int y) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SetPrintAlignment(Alignment alignment) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SetBehaviorToScnResult(MfEject eject, MfStamp stamp, MfProcessContinue next) { return ErrorCode.ESMIC_SUCCESS; }

        /// <summary>The endorsement has no paper to go on here, so the text is accepted and not kept.</summary>
        public ErrorCode SCNPrintText(uint transaction, string text, MFTrueType font) { return ErrorCode.ESMIC_SUCCESS; }
        #endregion

        #region Feeding
        public ErrorCode SCNMICRSetStatusBack() { statusBack = true; return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNMICRCancelStatusBack() { statusBack = false; return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode StartEndorsementSetStatusBack() { endorsementStatusBack = true; return ErrorCode.ESMIC_SUCCESS; }

        /// <summary>Starts feeding the hopper on its own thread and returns at once.</summary>
        public ErrorCode SCNMICRFunctionContinuously(FunctionType function)
        {
            string dir = StubScanner.StubFeeder.Folder();
            string[] checks = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.micr").OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
            lock (sync)
            {
                if (checks.All(fed.Contains))
                {
                    return ErrorCode.ESMIC_SUCCESS;
                }
                int thisRun = run;
                feeder = new Thread(() => Feed(checks, thisRun)) { IsBackground = true };
                feeder.Start();
            }
            return ErrorCode.ESMIC_SUCCESS;
        }

        /// <summary>Stops the feed function; once it returns no callback of that function follows.</summary>
        public ErrorCode SCNMICRCancelFunction(MfEjectType eject)
        {
            Thread running;
            lock (sync)
            {
                run++;
                running = feeder;
            }
            if (running != null && running != Thread.CurrentThread)
            {
                running.Join();
            }
            return ErrorCode.ESMIC_SUCCESS;
        }

        /// <summary>The device has already stopped at the error; this clears it.</summary>
        public ErrorCode CancelError() { return ErrorCode.ESMIC_SUCCESS; }

        private void Feed(string[] checks, int thisRun)
        {
            Thread.Sleep(process.StartWaitTime);
            int trans = 0;
            foreach (string check in checks)
            {
                lock (sync)
                {
                    if (thisRun != run)
                    {
                        return;
                    }
                    if (!fed.Add(check))
                    {
                        continue;
                    }
                    trans = ++transaction;
                }
                ErrorCode loaded = Load(check.Substring(0, check.Length - ".micr".Length));
                if (loaded != ErrorCode.ESMIC_SUCCESS)
                {
                    Report(thisRun, trans, MainStatus.P_MF_CALLBACK_TYPE_ERROR_STOP, loaded);
                    return;
                }
                var endorse = StartEndorsementStatusCallback;
                if (endorse != null && endorsementStatusBack && thisRun == run)
                {
                    endorse(trans, portName);
                }
                Report(thisRun, trans, MainStatus.P_MF_CALLBACK_TYPE_CHECK_PAPER_PROCESS_START, ErrorCode.ESMIC_SUCCESS);
                Report(thisRun, trans, MainStatus.P_MF_CALLBACK_TYPE_DATA_RECEIVE_DONE, ErrorCode.ESMIC_SUCCESS);
                Report(thisRun, trans, MainStatus.P_MF_CALLBACK_TYPE_CHECK_PAPER_PROCESS_DONE, ErrorCode.ESMIC_SUCCESS);
            }
            Report(thisRun, trans, MainStatus.P_MF_CALLBACK_TYPE_FUNCTION_DONE, ErrorCode.ESMIC_SUCCESS);
        }

        private void Report(int thisRun, int trans, MainStatus status, ErrorCode subStatus)
        {
            var callback = SCNMICRStatusCallback;
            if (callback != null && statusBack && thisRun == run)
            {
                callback(trans, status, subStatus, portName);
            }
        }

        /// <summary>Reads a check's MICR line (turned into the SDK's letters t, o, a) and its two pictures.</summary>
        private ErrorCode Load(string check)
        {
            try
            {
                micrLine = new string(File.ReadAllText(check + ".micr").Trim().Select(c => c == 'd' ? 't' : c == 'c' ? 'o' : c == 'b' ? 'a' : c).ToArray());
                front = Face(check + ".front.png");
                back = Face(check + ".back.png");
                return ErrorCode.ESMIC_SUCCESS;
            }
            catch (Exception)
            {
                return ErrorCode.ESMIC_ERR_IMAGE_FILEREAD;
            }
        }

        private static Bitmap Face(string file)
        {
            if (new FileInfo(file).Length == 0)
            {
                return null;
            }
            using (var picture = Image.FromFile(file))
            {
                return new Bitmap(picture);
            }
        }
        #endregion

        #region Item data
        public ErrorCode GetMicrText(int transaction, MFMicr micr)
        {
            micr.MicrStr = micrLine;
            return micrLine.Length > 0 ? ErrorCode.ESMIC_SUCCESS : ErrorCode.ESMIC_ERR_MICR_NODATA;
        }

        /// <summary>
        /// The selected face of the check in the device at the selected depth, as a 24-bit bitmap (Image) and encoded in
        /// the selected format (Data).
        /// </summary>
        public ErrorCode GetScanImage(int transaction, MFScan scan)
        {
            Bitmap picture = face == ScanSide.MF_SCAN_FACE_BACK ? back : front;
            if (picture == null)
            {
                return ErrorCode.ESMIC_ERR_NO_IMAGE;
            }
            var rect = new Rectangle(0, 0, picture.Width, picture.Height);
            var image = new Bitmap(picture.Width, picture.Height, PixelFormat.Format24bppRgb);
            BitmapData from = picture.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData to = image.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            var pixels = new byte[from.Stride * from.Height];
            var result = new byte[to.Stride * to.Height];
            Marshal.Copy(from.Scan0, pixels, 0, pixels.Length);
            for (int y = 0; y < rect.Height; y++)
            {
                for (int x = 0; x < rect.Width; x++)
                {
                    int p = y * from.Stride + x * 4;
                    int level = (pixels[p] * 114 + pixels[p + 1] * 587 + pixels[p + 2] * 299) / 1000;
                    if (depth == ColorDepth.MF_DEPTH_BI_LEVEL)
                    {
                        level = level < 128 ? 0 : 255;
                    }
                    int q = y * to.Stride + x * 3;
                    result[q] = result[q + 1] = result[q + 2] = (byte)level;
                }
            }
            Marshal.Copy(result, 0, to.Scan0, result.Length);
            picture.UnlockBits(from);
            image.UnlockBits(to);

            var data = new MemoryStream();
            image.Save(data, format == Format.P_FORMAT_JPEG ? ImageFormat.Jpeg : format == Format.MF_FORMAT_PNG ? ImageFormat.Png : ImageFormat.Bmp);
            data.Position = 0;
            scan.Image = image;
            scan.Data = data;
            return ErrorCode.ESMIC_SUCCESS;
        }
        #endregion
    }
}
