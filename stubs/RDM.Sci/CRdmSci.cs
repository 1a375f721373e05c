// Stand-in for RDM's SCI library (RDM.Sci.dll): a plain stand-in, not the vendor's code.
// It plays one check scanner. The checks come from the folder named by WEBSCAN_STUB_ITEMS
// (unset: stubs/items/ beside bin/): check N is N.micr (the MICR line in the host's letters),
// N.front.png and N.back.png. The folder is read when the first operation after a claim starts,
// and the checks are fed in name order. Only the members RdmSorterPage calls are here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace RDM.Sci
{
    /// <summary>Scanner to claim.</summary>
    public enum ScannerType { AnyScanner = 0 }

    /// <summary>How StartOperation feeds: one held item per start, or a whole batch.</summary>
    public enum StartType { StartScanDecisionItem = 2, StartBatch = 3 }

    /// <summary>How CompleteOperation ends a held item or an operation.</summary>
    public enum CompleteType { Accept = 1, Cancel = 4 }

    /// <summary>The SCI interface: requests are plain calls, replies are texts or XML.</summary>
    public class CRdmSci
    {
        const string Success = "Success";
        const int PollMs = 500;

        readonly object sync = new object();
        string claimedBy;           // user id holding the claim, null when free
        Queue<string> hopper;       // checks left (folder path + name), null until the first start
        bool active;                // an operation is running
        StartType mode;
        DateTime deadline;          // when a start that fed nothing reports the idle timeout
        bool held;                  // decision mode: an item waits for CompleteOperation
        bool acceptedDue;           // decision mode: the [Accepted] notice is the next reply

        public string ClaimScanner(string userId, ScannerType scannerType)
        {
            lock (sync)
            {
                if (string.IsNullOrEmpty(userId)) return "Invalid UserId";
                if (claimedBy != null && claimedBy != userId) return "Already Claimed";
                claimedBy = userId;
                Reset();
                return Success;
            }
        }

        public string ReleaseScanner(string userId)
        {
            lock (sync)
            {
                string error = CheckClaim(userId);
                if (error != null) return error;
                claimedBy = null;
                Reset();
                return Success;
            }
        }

        public string GetScannerXml(string userId)
        {
            lock (sync)
            {
                string error = CheckClaim(userId);
                if (error != null) return error;
                return new XElement("ScannerDetail",
                    new XElement("MetaScannerType", "EC9100i"),
                    new XElement("MetaSerialNumber", "STANDIN-0001"),
                    new XElement("VersionSvc", "7.0"),
                    Capability("CapDoubleFeedDetection"),
                    Capability("CapEndorser"),
                    Capability("CapFranker")).ToString(SaveOptions.DisableFormatting);
            }
        }

        public string StartOperation(string userId, StartType startType, string startOperationDetailXml)
        {
            lock (sync)
            {
                string error = CheckClaim(userId);
                if (error != null) return error;
                if (active || !Enum.IsDefined(typeof(StartType), startType)) return "Failed";
                int timeout;
                try
                {
                    XmlDocument detail = new XmlDocument();
                    detail.LoadXml(startOperationDetailXml);
                    XmlNode node = detail.SelectSingleNode("StartOperationDetail/StartTimeout");
                    timeout = node == null ? 12000 : int.Parse(node.InnerText);
                }
                catch (Exception)
                {
                    return "Failed";
                }
                if (hopper == null) hopper = LoadHopper();
                active = true;
                mode = startType;
                deadline = DateTime.Now.AddMilliseconds(timeout);
                return Success;
            }
        }

        public string CompleteOperation(string userId, CompleteType completeType, string completeOperationDetailXml)
        {
            lock (sync)
            {
                string error = CheckClaim(userId);
                if (error != null) return error;
                if (completeType == CompleteType.Accept)
                {
                    if (!held) return "Failed";
                    held = false;
                    acceptedDue = true;
                    return Success;
                }
                if (completeType != CompleteType.Cancel) return "Failed";
                active = false;
                held = false;
                acceptedDue = false;
                return Success;
            }
        }

        /// <summary>
        /// Waits up to half a second for the next reply and returns "" when there is none yet.
        /// </summary>
        public string GetResponseXml(string userId, bool option)
        {
            DateTime until = DateTime.Now.AddMilliseconds(PollMs);
            lock (sync)
            {
                string error = CheckClaim(userId);
                if (error != null) return error;
                while (true)
                {
                    string reply = NextReply();
                    if (reply != null || DateTime.Now >= until) return reply ?? "";
                    Monitor.Wait(sync, 50);
                }
            }
        }

        string CheckClaim(string userId)
        {
            if (string.IsNullOrEmpty(userId)) return "Invalid UserId";
            if (claimedBy != userId) return "Not Claimed";
            return null;
        }

        void Reset()
        {
            hopper = null;
            active = false;
            held = false;
            acceptedDue = false;
        }

        static XElement Capability(string name)
        {
            return new XElement(name, new XElement("Available", "true"));
        }

        string NextReply()
        {
            if (acceptedDue)
            {
                acceptedDue = false;
                active = false;
                return Response(new XElement("Notifications", "[Accepted]"));
            }
            if (!active || held) return null;
            if (hopper.Count > 0)
            {
                string check = hopper.Dequeue();
                string notice = "";
                if (mode == StartType.StartScanDecisionItem)
                {
                    held = true;
                    notice = "[Hold]";
                }
                else if (hopper.Count == 0)
                {
                    active = false;
                    notice = "[HopperEmpty]";
                }
                return Item(check, notice);
            }
            if (DateTime.Now < deadline) return null;
            active = false;
            return Response(new XElement("Exception", new XElement("ExceptionData",
                new XElement("Level", "[Warning]"),
                new XElement("Code", "[Timeout]"),
                new XElement("Description", "No item was fed before the start timeout."),
                new XElement("Action", "Start the operation again."))));
        }

        static string Response(params XElement[] children)
        {
            return new XElement("ResponseData", children).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// One fed check: its MICR line in the scanner's letters (T transit, O on-us, A amount,
        /// D dash) and both sides as Base64 TIFF.
        /// </summary>
        static string Item(string check, string notice)
        {
            string micr = File.ReadAllLines(check + ".micr").FirstOrDefault() ?? "";
            micr = new string(micr.Trim().Select(c => c == 'd' ? 'T' : c == 'c' ? 'O' : c == 'b' ? 'A' : c == '-' ? 'D' : c).ToArray());
            return Response(
                new XElement("Micr", new XElement("MicrLine", micr)),
                new XElement("ImageFront", new XElement("Base64Data", Tiff(check + ".front.png"))),
                new XElement("ImageBack", new XElement("Base64Data", Tiff(check + ".back.png"))),
                new XElement("Notifications", notice));
        }

        static string Tiff(string file)
        {
            using (Image image = Image.FromFile(file))
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Tiff);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        static Queue<string> LoadHopper()
        {
            string folder = StubScanner.StubFeeder.Folder();
            if (!Directory.Exists(folder)) return new Queue<string>();
            return new Queue<string>(Directory.GetFiles(folder, "*.micr")
                .Select(f => Path.Combine(folder, Path.GetFileNameWithoutExtension(f)))
                .OrderBy(f => f, StringComparer.Ordinal));
        }
    }
}
