// Stand-in helper (no vendor code), compiled into the managed scanner stand-ins: it reads the checks of the
// stand-in input folder and turns their pictures into the image formats those SDKs hand out.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace StubScanner
{
    /// <summary>
    /// One check of the input folder: its MICR line in the host's letters and its two picture files.
    /// </summary>
    internal sealed class StubCheck
    {
        public string Micr;
        public string FrontFile;
        public string BackFile;
    }

    internal static class StubFeeder
    {
        /// <summary>
        /// The folder named by WEBSCAN_STUB_ITEMS, else stubs/items beside the bin folder this assembly is in.
        /// </summary>
        public static string Folder()
        {
            string dir = Environment.GetEnvironmentVariable("WEBSCAN_STUB_ITEMS");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Path.GetDirectoryName(typeof(StubFeeder).Assembly.Location), "..", "stubs", "items");
            }
            return dir;
        }

        /// <summary>
        /// The checks in the folder, in name order. A missing folder is an empty feeder.
        /// </summary>
        public static Queue<StubCheck> Load()
        {
            var checks = new Queue<StubCheck>();
            string dir = Folder();
            if (!Directory.Exists(dir))
            {
                return checks;
            }
            foreach (string micrFile in Directory.GetFiles(dir, "*.micr").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal))
            {
                string stem = micrFile.Substring(0, micrFile.Length - ".micr".Length);
                checks.Enqueue(new StubCheck
                {
                    Micr = File.ReadLines(micrFile).FirstOrDefault() ?? "",
                    FrontFile = stem + ".front.png",
                    BackFile = stem + ".back.png"
                });
            }
            return checks;
        }

        /// <summary>A picture as a Bitmap that holds no lock on its file and lives as long as the caller keeps it.</summary>
        public static Bitmap Picture(string file)
        {
            return new Bitmap(new MemoryStream(File.ReadAllBytes(file)));
        }

        /// <summary>
        /// The host's MICR letters as the device's symbols, the reverse of the pages' mapping.
        /// </summary>
        public static string ToDeviceSymbols(string micr)
        {
            return micr.Replace('d', ':').Replace('c', '<').Replace('b', ';').Replace('-', '=').Replace('!', '@');
        }

        /// <summary>
        /// The picture as a bitonal TIFF: one bit a pixel, uncompressed, 200 dpi, a set bit is black.
        /// </summary>
        public static byte[] BitonalTiff(string file)
        {
            int w, h;
            byte[] gray = Gray(file, out w, out h);
            int stride = (w + 7) / 8;
            byte[] bits = new byte[stride * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    if (gray[y * w + x] < 128)
                    {
                        bits[y * stride + x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
            }

            const int entries = 12;
            int resolution = 8 + 2 + entries * 12 + 4;
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write((ushort)0x4949);
            bw.Write((ushort)42);
            bw.Write(8);
            bw.Write((ushort)entries);
            // tag, type (3 short, 4 long, 5 rational), value or offset; tags in ascending order
            int[,] ifd =
            {
                { 256, 4, w }, { 257, 4, h }, { 258, 3, 1 }, { 259, 3, 1 }, { 262, 3, 0 }, { 273, 4, resolution + 8 },
                { 277, 3, 1 }, { 278, 4, h }, { 279, 4, bits.Length }, { 282, 5, resolution }, { 283, 5, resolution }, { 296, 3, 2 }
            };
            for (int i = 0; i < entries; i++)
            {
                bw.Write((ushort)ifd[i, 0]);
                bw.Write((ushort)ifd[i, 1]);
                bw.Write(1);
                bw.Write(ifd[i, 2]);
            }
            bw.Write(0);
            bw.Write(200);
            bw.Write(1);
            bw.Write(bits);
            bw.Flush();
            return ms.ToArray();
        }

        /// <summary>
        /// The picture in shades of gray as a JPEG of the given quality.
        /// </summary>
        public static byte[] GrayJpeg(string file, int quality)
        {
            int w, h;
            byte[] gray = Gray(file, out w, out h);
            using (var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                byte[] row = new byte[data.Stride];
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        row[x * 3] = row[x * 3 + 1] = row[x * 3 + 2] = gray[y * w + x];
                    }
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
                }
                bmp.UnlockBits(data);

                ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                var parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                var ms = new MemoryStream();
                bmp.Save(ms, jpeg, parameters);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The luminance of each pixel of the picture, row by row.
        /// </summary>
        private static byte[] Gray(string file, out int w, out int h)
        {
            using (var bmp = new Bitmap(file))
            {
                w = bmp.Width;
                h = bmp.Height;
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] argb = new byte[data.Stride * h];
                Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                bmp.UnlockBits(data);

                byte[] gray = new byte[w * h];
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        int p = y * data.Stride + x * 4;
                        gray[y * w + x] = (byte)((argb[p + 2] * 299 + argb[p + 1] * 587 + argb[p] * 114) / 1000);
                    }
                }
                return gray;
            }
        }
    }
}
