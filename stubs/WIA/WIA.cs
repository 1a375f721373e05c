// Stand-in for Windows Image Acquisition's automation layer (COM, namespace WIA) and the scanner
// behind it. This is a stand-in, not the Windows library: it holds only the members
// WiaFxdSorterPage calls.
using System;
using System.Collections;
using System.Collections.Generic;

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

    public class DeviceInfos : IEnumerable<DeviceInfo>
    {
        readonly List<DeviceInfo> list = new List<DeviceInfo>();

        public IEnumerator<DeviceInfo> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class DeviceInfo
    {
        public string DeviceID { get; private set; }
        public WiaDeviceType Type { get; private set; }
        public Properties Properties { get; private set; }

        public Device Connect()
        {
            return new Device();
        }
    }

    /// <summary>A property list, looked up by name or by property id.</summary>
    public class Properties
    {
        readonly List<Property> list = new List<Property>();

        public Property this[object a_index]
        {
            get { return list.Find(p => p.Name == a_index.ToString() || p.PropertyID.ToString() == a_index.ToString()); }
        }
    }

    public class Property
    {
        public string Name { get; private set; }
        public int PropertyID { get; private set; }
        public object Value { get; set; }
    }

    public class Device
    {
        public Properties Properties { get; private set; }
        public Items Items { get; private set; }
    }

    /// <summary>The device's items, numbered from 1.</summary>
    public class Items
    {
        public Item this[int a_index]
        {
            get { return null; }
        }
    }

    public class Item
    {
        public Properties Properties { get; private set; }

        public object Transfer(string a_formatId)
        {
            return null;
        }
    }

    public class ImageFile
    {
        public Vector FileData { get; private set; }
    }

    public class Vector
    {
        public object BinaryData { get; private set; }
    }
}
