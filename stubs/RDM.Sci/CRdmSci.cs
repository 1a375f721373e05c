// Stand-in for RDM's SCI library (RDM.Sci.dll): a plain stand-in, not the vendor's code.
// Only the members RdmSorterPage calls are here.
using System;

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
        public string ClaimScanner(string userId, ScannerType scannerType) { throw new NotImplementedException(); }

        public string ReleaseScanner(string userId) { throw new NotImplementedException(); }

        public string GetScannerXml(string userId) { throw new NotImplementedException(); }

        public string StartOperation(string userId, StartType startType, string startOperationDetailXml) { throw new NotImplementedException(); }

        public string CompleteOperation(string userId, CompleteType completeType, string completeOperationDetailXml) { throw new NotImplementedException(); }

        public string GetResponseXml(string userId, bool wait) { throw new NotImplementedException(); }
    }
}
