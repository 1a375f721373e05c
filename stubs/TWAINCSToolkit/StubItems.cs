// Stand-in helper (no vendor code), compiled into the TWAINCSToolkit and WIA stand-ins: it reads the
// checks of the stand-in input folder (shared/CONVENTIONS.md: N.micr, N.front.png, N.back.png).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace StubDevice
{
    /// <summary>One check of the input folder: its two picture files.</summary>
    internal sealed class StubCheck
    {
        public string FrontFile;
        public string BackFile;
    }

    internal static class StubItems
    {
        /// <summary>The folder named by WEBSCAN_STUB_ITEMS, else stubs/items beside the bin folder.</summary>
        public static string Folder()
        {
            string dir = Environment.GetEnvironmentVariable("WEBSCAN_STUB_ITEMS");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Path.GetDirectoryName(typeof(StubItems).Assembly.Location), "..", "stubs", "items");
            }
            return dir;
        }

        /// <summary>The checks in the folder, in name order; a missing folder is an empty feeder.</summary>
        public static List<StubCheck> Load()
        {
            string dir = Folder();
            if (!Directory.Exists(dir))
            {
                return new List<StubCheck>();
            }
            return Directory.GetFiles(dir, "*.micr")
                .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(f => f.Substring(0, f.Length - ".micr".Length))
                .Select(stem => new StubCheck { FrontFile = stem + ".front.png", BackFile = stem + ".back.png" })
                .ToList();
        }

        /// <summary>A picture as a Bitmap that holds no lock on its file and lives as long as the caller keeps it.</summary>
        public static Bitmap Picture(string file)
        {
            return new Bitmap(new MemoryStream(File.ReadAllBytes(file)));
        }
    }
}
