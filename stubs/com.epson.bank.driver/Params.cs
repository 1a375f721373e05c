// Stand-in for the parameter classes of Epson's bank driver .NET SDK (com.epson.bank.driver).
// It is a stand-in, not the SDK: only the members that the drivers (002, 003) read or set, holding the values that
// MFDevice.SCNMICRFunctionContinuously(object, FunctionType) gets and sets.
using System.Collections.Generic;
using System.IO;

namespace com.epson.bank.driver
{
    public class MFBase
    {
        public MfEjectType ErrorEject;
        public Dictionary<MfBuzzerType, MfBuzzerCount> BuzzerCount = new Dictionary<MfBuzzerType, MfBuzzerCount>();
    }

    /// <summary>One scan face's settings and the last image read for it: Image for 002, Data (encoded) for 003.</summary>
    public class MFScan
    {
        public MfScanDpi Resolution;
        public System.Drawing.Bitmap Image;
        public Stream Data;
    }

    public class MFMicr
    {
        public string MicrStr = "";
        public MfMicrType MicrOcrSelect;
        public MfMicrFont Font;
        public bool Parsing;
    }

    public class MFProcess
    {
        public MfActivateMode ActivationMode;
        public MfPaperType PaperType;
        public int StartWaitTime = 100;
        public MfStamp SuccessStamp;
        public MfErrorSelect PaperMisInsertionErrorSelect, NoiseErrorSelect, DoubleFeedErrorSelect, BaddataErrorSelect, NodataErrorSelect;
        public MfEject PaperMisInsertionErrorEject, NoiseErrorEject, DoubleFeedErrorEject, BaddataErrorEject, NodataErrorEject;
        public MfStamp PaperMisInsertionStamp, NoiseStamp, DoubleFeedStamp, BaddataStamp, NodataStamp;
        public MfCancel PaperMisInsertionCancel, NoiseCancel, DoubleFeedCancel, BaddataCancel, NodataCancel;
        public int BaddataCount;
        public MfNearFullSelect NearFullSelect;
        public MfResult ResultPartialData;
        public MfEndorsePrintMode EndorsePrintMode;
        public MfEject PrnDataLenExceedErrorEject, PrnDataUnreceiveErrorEject;
        public MfCancel PrnDataLenExceedCancel, PrnDataUnreceiveCancel;
    }

    public class MFTrueType
    {
        public System.Drawing.Font Font;
    }
}
