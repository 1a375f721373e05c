// Stand-in for Windows Image Acquisition's automation layer (COM, namespace WIA) and the scanner
// behind it. This is a stand-in, not the Windows library: it holds only the members
// WiaFxdSorterPage calls. Its one device is a duplex check scanner whose feeder holds the checks of
// the stand-in input folder (StubFeeder.cs); a transfer scans the side that Document Handling
// Select names, of the check in the scanner, scaled to the item's extent at its resolution.
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using StubScanner;

namespace WIA
{
    public enum WiaDeviceType
    {
        ScannerDeviceType = 1
    }

    /// <summary>Format GUIDs that Item.Transfer takes.</summary>
    public static class FormatID
    {
        public const string wiaFormatBMP = "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}";
    }

    public class DeviceManager
    {
        public DeviceInfos DeviceInfos { get { return new DeviceInfos(); } }
    }

    /// <summary>The installed devices: the stand-in's one scanner.</summary>
    public class DeviceInfos : IEnumerable<DeviceInfo>
    {
        readonly List<DeviceInfo> list = new List<DeviceInfo> { new DeviceInfo() };

        public IEnumerator<DeviceInfo> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class DeviceInfo
    {
        public string DeviceID { get { return "{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\0000"; } }
        public WiaDeviceType Type { get { return WiaDeviceType.ScannerDeviceType; } }
        public Properties Properties { get; private set; }

        public DeviceInfo()
        {
            Properties = new Properties(new Property("Manufacturer", 3, "Stand-in Devices"),
                                        new Property("Description", 4, "WIA Check Scanner"),
                                        new Property("Name", 7, "WIA Check Scanner"),
                                        new Property("WIA Version", 14, "2.0"),
                                        new Property("Driver Version", 15, "1.0.0.0"));
        }

        public Device Connect()
        {
            return new Device();
        }
    }

    /// <summary>A property list, looked up by name or by property id.</summary>
    public class Properties
    {
        readonly List<Property> list;

        internal Properties(params Property[] a_properties)
        {
            list = new List<Property>(a_properties);
        }

        public Property this[object a_index]
        {
            get
            {
                Property p = list.Find(x => x.Name == a_index.ToString() || x.PropertyID.ToString() == a_index.ToString());
                if (p == null)
                {
                    throw new COMException("Property not found: " + a_index, unchecked((int)0x80070490));
                }
                return p;
            }
        }
    }

    public class Property
    {
        public string Name { get; private set; }
        public int PropertyID { get; private set; }
        public object Value { get; set; }

        internal Property(string a_name, int a_id, object a_value)
        {
            Name = a_name;
            PropertyID = a_id;
            Value = a_value;
        }
    }

    public class Device
    {
        internal const int FEEDER = 0x001, FRONT_ONLY = 0x020, BACK_ONLY = 0x040;

        public Properties Properties { get; private set; }
        public Items Items { get; private set; }

        internal Device()
        {
            Properties = new Properties(new Property("Document Handling Select", 3088, FEEDER | FRONT_ONLY));
            Items = new Items(new Item(this));
        }
    }

    /// <summary>The device's items, numbered from 1.</summary>
    public class Items
    {
        readonly Item[] items;

        internal Items(params Item[] a_items)
        {
            items = a_items;
        }

        public Item this[int a_index]
        {
            get { return items[a_index - 1]; }
        }
    }

    public class Item
    {
        // The feeder, shared by every connection: loaded from the input folder when a transfer
        // needs a check and it is not loaded, dropped once it has reported empty.
        static List<StubCheck> feeder;
        static int nextCheck;
        static StubCheck inScanner;
        static bool backScanned;

        readonly Device device;

        public Properties Properties { get; private set; }

        internal Item(Device a_device)
        {
            device = a_device;
            Properties = new Properties(new Property("Horizontal Resolution", 6147, 200),
                                        new Property("Vertical Resolution", 6148, 200),
                                        new Property("Horizontal Extent", 6151, 1200),
                                        new Property("Vertical Extent", 6152, 550));
        }

        /// <summary>
        /// Scans one side as a BMP ImageFile. A front asked for after the check's back was scanned
        /// feeds the next check; with none left the feeder reports empty (WIA_ERROR_PAPER_EMPTY).
        /// </summary>
        public object Transfer(string a_formatId)
        {
            if (a_formatId != FormatID.wiaFormatBMP)
            {
                throw new COMException("Unsupported format " + a_formatId, unchecked((int)0x80070057));
            }
            int width = Convert.ToInt32(Properties["6151"].Value);
            int height = Convert.ToInt32(Properties["6152"].Value);
            if (width <= 0 || height <= 0)
            {
                throw new COMException("The scan area is empty.", unchecked((int)0x80070057));
            }
            bool front = (Convert.ToInt32(device.Properties["3088"].Value) & Device.BACK_ONLY) == 0;

            lock (typeof(Item))
            {
                if (inScanner == null || (front && backScanned))
                {
                    if (feeder == null)
                    {
                        feeder = StubFeeder.Load().ToList();
                        nextCheck = 0;
                    }
                    if (nextCheck >= feeder.Count)
                    {
                        feeder = null;
                        inScanner = null;
                        throw new COMException("The document feeder is empty.", unchecked((int)0x80210003));
                    }
                    inScanner = feeder[nextCheck++];
                    backScanned = false;
                }
                backScanned |= !front;
            }

            using (Bitmap picture = StubFeeder.Picture(front ? inScanner.FrontFile : inScanner.BackFile))
            using (Bitmap scan = new Bitmap(width, height))
            using (MemoryStream ms = new MemoryStream())
            {
                // A check lying across the asked-for orientation is scanned turned.
                if ((picture.Width > picture.Height) != (width > height))
                {
                    picture.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                using (Graphics g = Graphics.FromImage(scan))
                {
                    g.DrawImage(picture, 0, 0, width, height);
                }
                scan.SetResolution(Convert.ToSingle(Properties["6147"].Value), Convert.ToSingle(Properties["6148"].Value));
                scan.Save(ms, ImageFormat.Bmp);
                return new ImageFile { FileData = new Vector { BinaryData = ms.ToArray() } };
            }
        }
    }

    public class ImageFile
    {
        public Vector FileData { get; internal set; }
    }

    public class Vector
    {
        public object BinaryData { get; internal set; }
    }
}
