// Stand-in for the TWAIN Working Group's C# toolkit (TWAINWorkingGroup, TWAINWorkingGroupToolkit)
// together with the TWAIN data source it drives. This is a stand-in, not the toolkit: it holds only
// the members the TWAIN sorter pages call.
using System;
using System.Drawing;

namespace TWAINWorkingGroup
{
    public class TWAIN
    {
        /// <summary>Status of a triplet: TWRC return codes and TWCC condition codes in one list.</summary>
        public enum STS
        {
            SUCCESS,
            FAILURE,
            CAPUNSUPPORTED,
            BADVALUE,
            SEQERROR,
            BADPROTOCOL,
            NOMEDIA
        }
    }
}

namespace TWAINWorkingGroupToolkit
{
    using TWAINWorkingGroup;

    public class TWAINCSToolkit
    {
        /// <summary>What the application answers for each reported image.</summary>
        public enum MSG
        {
            ENDXFER,
            RESET
        }

        public delegate void RunInUiThreadDelegate(object a_object, Action a_action);
        public delegate MSG ReportImageDelegate(string a_szTag, string a_szDg, string a_szDat, string a_szMsg, TWAIN.STS a_sts,
                                                Bitmap a_bitmap, string a_szFile, string a_szTwimageinfo, byte[] a_abImage, int a_iImageOffset);

        /// <summary>
        /// The pages pass null for both callbacks and the two flags; the stand-in keeps the
        /// application identity and the image and UI-thread callbacks.
        /// </summary>
        public TWAINCSToolkit(IntPtr a_intptrHwnd, Delegate a_writeOutput, ReportImageDelegate a_reportimage, Delegate a_setMessageFilter,
                              string a_szManufacturer, string a_szProductFamily, string a_szProductName,
                              ushort a_u16Country, ushort a_u16Language, string[] a_aszSupportedGroups,
                              string a_szCountryName, string a_szVersionInfo, string a_szLanguageName,
                              ushort a_u16MajorNum, ushort a_u16MinorNum, bool a_blFlag1, bool a_blFlag2,
                              RunInUiThreadDelegate a_runinuithreaddelegate, object a_objectRunInUiThread)
        {
        }

        public string[] GetDrivers(ref string a_szDefault)
        {
            return null;
        }

        public TWAIN.STS Send(string a_szDg, string a_szDat, string a_szMsg, ref string a_szData, ref string a_szStatus)
        {
            return TWAIN.STS.BADPROTOCOL;
        }

        public void CloseDriver()
        {
        }

        public void Cleanup()
        {
        }

        public static string[] CsvParse(string a_szCsv)
        {
            return a_szCsv.Split(',');
        }
    }
}
