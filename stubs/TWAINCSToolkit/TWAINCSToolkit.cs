// Stand-in for the TWAIN Working Group's C# toolkit (TWAINWorkingGroup, TWAINWorkingGroupToolkit)
// together with the TWAIN data source it drives. This is a stand-in, not the toolkit: it holds only
// the members the TWAIN sorter pages call. Its one source is a duplex check scanner whose feeder
// holds the checks of the stand-in input folder (StubFeeder.cs); each MSG_ENABLEDS feeds them all.
// The bitmaps carry the set resolution; pixel type and bit depth are kept and reported, and the
// pictures keep their own colours. WEBSCAN_STUB_TWAIN_REFUSE names a capability whose MSG_SET the
// source refuses (BADVALUE), as a source does with a value it cannot take.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using StubScanner;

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
        /// <summary>What the application answers for each reported image: go on, or drop the rest.</summary>
        public enum MSG
        {
            ENDXFER,
            RESET
        }

        public delegate void RunInUiThreadDelegate(object a_object, Action a_action);
        public delegate MSG ReportImageDelegate(string a_szTag, string a_szDg, string a_szDat, string a_szMsg, TWAIN.STS a_sts,
                                                Bitmap a_bitmap, string a_szFile, string a_szTwimageinfo, byte[] a_abImage, int a_iImageOffset);

        // The source's identity, fields: id, version major, minor, language, country, protocol
        // (API version), groups, version info, family, driver file, manufacturer, product name.
        const string SOURCE_IDENTITY = "1,1,0,ENGLISH_USA,USA,2.4,DG_CONTROL|DG_IMAGE,1.0,Check Scanner,stub.ds,Stand-in Devices,TWAIN Check Scanner";
        const string SOURCE_SERIAL = "TWS-0001";

        readonly ReportImageDelegate reportImage;
        readonly RunInUiThreadDelegate runInUiThread;
        readonly object uiObject;
        string defaultIdentity = SOURCE_IDENTITY;
        Dictionary<string, string> caps;
        volatile bool dsOpen;
        volatile bool dsEnabled;
        bool cleanedUp;
        Form sourceDialog;

        /// <summary>
        /// The pages pass null for the two other callbacks. The stand-in keeps the image callback and
        /// the UI-thread runner with its control; the application's identity is not used.
        /// </summary>
        public TWAINCSToolkit(IntPtr a_intptrHwnd, Delegate a_writeOutput, ReportImageDelegate a_reportimage, Delegate a_setMessageFilter,
                              string a_szManufacturer, string a_szProductFamily, string a_szProductName,
                              ushort a_u16Country, ushort a_u16Language, string[] a_aszSupportedGroups,
                              string a_szCountryName, string a_szVersionInfo, string a_szLanguageName,
                              ushort a_u16MajorNum, ushort a_u16MinorNum, bool a_blFlag1, bool a_blFlag2,
                              RunInUiThreadDelegate a_runinuithreaddelegate, object a_objectRunInUiThread)
        {
            reportImage = a_reportimage;
            runInUiThread = a_runinuithreaddelegate;
            uiObject = a_objectRunInUiThread;
        }

        /// <summary>The identities of the installed sources; a_szDefault gets the default one.</summary>
        public string[] GetDrivers(ref string a_szDefault)
        {
            a_szDefault = defaultIdentity;
            return new string[] { SOURCE_IDENTITY };
        }

        /// <summary>
        /// Runs one DG/DAT/MSG triplet. a_szData carries the triplet's CSV in and, for
        /// MSG_GETCURRENT, the capability's CSV out; a_szStatus gets the reason of a failure.
        /// </summary>
        public TWAIN.STS Send(string a_szDg, string a_szDat, string a_szMsg, ref string a_szData, ref string a_szStatus)
        {
            string triplet = a_szDg + "/" + a_szDat + "/" + a_szMsg;
            if (cleanedUp)
            {
                a_szStatus = "The toolkit has been cleaned up.";
                return TWAIN.STS.SEQERROR;
            }
            if (triplet == "DG_CONTROL/DAT_IDENTITY/MSG_SET")
            {
                defaultIdentity = a_szData;
                return TWAIN.STS.SUCCESS;
            }
            if (triplet == "DG_CONTROL/DAT_IDENTITY/MSG_OPENDS")
            {
                string[] identity = CsvParse(a_szData);
                if (identity.Length < 12 || identity[11] != CsvParse(SOURCE_IDENTITY)[11])
                {
                    a_szStatus = "No such data source: " + a_szData;
                    return TWAIN.STS.FAILURE;
                }
                // As in TWAIN's state machine, an open source cannot be opened again before it is closed.
                if (dsOpen)
                {
                    a_szStatus = "The data source is already open.";
                    return TWAIN.STS.SEQERROR;
                }
                caps = new Dictionary<string, string>
                {
                    { "ICAP_XFERMECH", "TWTY_UINT16,0" },
                    { "CAP_INDICATORS", "TWTY_BOOL,1" },
                    { "ICAP_XRESOLUTION", "TWTY_FIX32,200" },
                    { "ICAP_YRESOLUTION", "TWTY_FIX32,200" },
                    { "ICAP_PIXELTYPE", "TWTY_UINT16,2" },
                    { "ICAP_BITDEPTH", "TWTY_UINT16,24" },
                    { "CAP_DUPLEX", "TWTY_UINT16,1" },
                    { "CAP_DUPLEXENABLED", "TWTY_BOOL,1" },
                    { "CAP_SERIALNUMBER", "TWTY_STR255," + SOURCE_SERIAL }
                };
                dsOpen = true;
                return TWAIN.STS.SUCCESS;
            }
            if (!dsOpen)
            {
                a_szStatus = "No data source is open.";
                return TWAIN.STS.SEQERROR;
            }
            switch (triplet)
            {
                case "DG_CONTROL/DAT_CAPABILITY/MSG_SET":
                    {
                        string[] cap = CsvParse(a_szData);
                        if (!caps.ContainsKey(cap[0]))
                        {
                            return TWAIN.STS.CAPUNSUPPORTED;
                        }
                        if (cap.Length != 4 || cap[1] != "TWON_ONEVALUE" || cap[0] == "CAP_DUPLEX" || cap[0] == "CAP_SERIALNUMBER"
                            || cap[0] == Environment.GetEnvironmentVariable("WEBSCAN_STUB_TWAIN_REFUSE"))
                        {
                            a_szStatus = "Cannot set " + a_szData;
                            return TWAIN.STS.BADVALUE;
                        }
                        caps[cap[0]] = cap[2] + "," + cap[3];
                        return TWAIN.STS.SUCCESS;
                    }
                case "DG_CONTROL/DAT_CAPABILITY/MSG_GETCURRENT":
                    {
                        string name = CsvParse(a_szData)[0];
                        if (!caps.ContainsKey(name))
                        {
                            return TWAIN.STS.CAPUNSUPPORTED;
                        }
                        a_szData = name + ",TWON_ONEVALUE," + caps[name];
                        return TWAIN.STS.SUCCESS;
                    }
                case "DG_CONTROL/DAT_USERINTERFACE/MSG_ENABLEDSUIONLY":
                    return TWAIN.STS.SUCCESS;
                case "DG_CONTROL/DAT_USERINTERFACE/MSG_ENABLEDS":
                    {
                        if (dsEnabled)
                        {
                            a_szStatus = "The data source is already enabled.";
                            return TWAIN.STS.SEQERROR;
                        }
                        // The feeder is filled from the input folder when the feed starts.
                        List<StubCheck> checks = StubFeeder.Load().ToList();
                        if (checks.Count == 0)
                        {
                            a_szStatus = "The feeder is empty.";
                            return TWAIN.STS.NOMEDIA;
                        }
                        dsEnabled = true;
                        if (CsvParse(a_szData)[0] == "1")
                        {
                            ShowSourceDialog(checks);
                        }
                        else
                        {
                            ThreadPool.QueueUserWorkItem(delegate { Feed(checks); });
                        }
                        return TWAIN.STS.SUCCESS;
                    }
                default:
                    a_szStatus = "Not supported: " + triplet;
                    return TWAIN.STS.BADPROTOCOL;
            }
        }

        /// <summary>Disables and closes the open source; closing a closed source does nothing.</summary>
        public void CloseDriver()
        {
            dsOpen = false;
            dsEnabled = false;
            Form dialog = sourceDialog;
            sourceDialog = null;
            if (dialog != null)
            {
                runInUiThread(uiObject, dialog.Close);
            }
        }

        public void Cleanup()
        {
            CloseDriver();
            cleanedUp = true;
        }

        /// <summary>Splits a CSV line; a field in double quotes may hold commas and doubled quotes.</summary>
        public static string[] CsvParse(string a_szCsv)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < a_szCsv.Length; i++)
            {
                char c = a_szCsv[i];
                if (c == '"' && quoted && i + 1 < a_szCsv.Length && a_szCsv[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        /// <summary>
        /// The source's own interface (show-UI 1): a window whose Scan button feeds the checks.
        /// Closing it without scanning ends the session with no images.
        /// </summary>
        void ShowSourceDialog(List<StubCheck> checks)
        {
            Form dialog = new Form { Text = CsvParse(SOURCE_IDENTITY)[11], ClientSize = new Size(240, 80), FormBorderStyle = FormBorderStyle.FixedDialog };
            Button scan = new Button { Name = "scanButton", Text = "Scan", Location = new Point(80, 24) };
            dialog.Controls.Add(scan);
            scan.Click += delegate
            {
                sourceDialog = null;
                dialog.Close();
                ThreadPool.QueueUserWorkItem(delegate { Feed(checks); });
            };
            dialog.FormClosed += delegate
            {
                if (sourceDialog == dialog)
                {
                    sourceDialog = null;
                    dsEnabled = false;
                }
            };
            sourceDialog = dialog;
            runInUiThread(uiObject, () => dialog.Show((IWin32Window)uiObject));
        }

        /// <summary>
        /// Transfers each check's front and, with duplex enabled, its back, at the set resolution,
        /// then makes the closing call with no bitmap. RESET from the application drops the rest.
        /// </summary>
        void Feed(List<StubCheck> checks)
        {
            TWAIN.STS sts = TWAIN.STS.SUCCESS;
            try
            {
                bool duplex = Value("CAP_DUPLEXENABLED") != "0";
                float xres = float.Parse(Value("ICAP_XRESOLUTION"), System.Globalization.CultureInfo.InvariantCulture);
                float yres = float.Parse(Value("ICAP_YRESOLUTION"), System.Globalization.CultureInfo.InvariantCulture);
                foreach (StubCheck check in checks)
                {
                    foreach (string file in duplex ? new[] { check.FrontFile, check.BackFile } : new[] { check.FrontFile })
                    {
                        if (!dsEnabled)
                        {
                            return;
                        }
                        Bitmap bitmap = StubFeeder.Picture(file);
                        bitmap.SetResolution(xres, yres);
                        if (reportImage(null, "DG_IMAGE", "DAT_IMAGEMEMXFER", "MSG_GET", TWAIN.STS.SUCCESS, bitmap, null, null, null, 0) == MSG.RESET)
                        {
                            dsEnabled = false;
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A picture that cannot be read is a failed transfer.
                sts = TWAIN.STS.FAILURE;
            }
            dsEnabled = false;
            reportImage(null, "DG_CONTROL", "DAT_PENDINGXFERS", "MSG_ENDXFER", sts, null, null, null, null, 0);
        }

        string Value(string a_szCap)
        {
            string[] cap = CsvParse(caps[a_szCap]);
            return cap[cap.Length - 1];
        }
    }
}
