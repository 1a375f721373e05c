// Stand-in for MFDevice of Epson's bank driver .NET SDK (com.epson.bank.driver): the check scanner device.
// It is a stand-in, not the SDK: only the members that the drivers (002, 003) call.
namespace com.epson.bank.driver
{
    public class MFDevice
    {
        public delegate void SCNMICRStatusCallbackHandler(int dwTransactionNumber, MainStatus wMainStatus, ErrorCode wSubStatus, string pPortName);
        public delegate void StartEndorsementStatusCallbackHandler(int ulTransactionNumber, string lpcPortName);

        public event SCNMICRStatusCallbackHandler SCNMICRStatusCallback;
        public event StartEndorsementStatusCallbackHandler StartEndorsementStatusCallback;

        public ErrorCode OpenMonPrinter(OpenType type, string name) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode CloseMonPrinter() { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode GetPrnCapability(byte id, out byte[] value) { value = new byte[1]; return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode GetPrnCapability(PrinterCapability id, out byte[] value) { return GetPrnCapability((byte)id, out value); }
        public ErrorCode SCNSelectScanUnit(ScanUnit unit) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNMICRFunctionContinuously(FunctionType function) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNMICRFunctionContinuously(object param, FunctionType function) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNSelectScanFace(ScanSide side) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode MICRClearSpaces(RemoveSpace remove) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SetPrintStation(PrintingStation station) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SetPrintPosition(int x, int y) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SetPrintAlignment(Alignment alignment) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNMICRSetStatusBack() { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNMICRCancelStatusBack() { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode StartEndorsementSetStatusBack() { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNMICRCancelFunction(MfEjectType eject) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode CancelError() { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode GetMicrText(int transaction, MFMicr micr) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SetBehaviorToScnResult(MfEject eject, MfStamp stamp, MfProcessContinue next) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNSetImageQuality(ColorDepth depth, double threshold, Color color, ExOption option) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNSetImageFormat(Format format) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNSetImageTypeOption(ImageTypeOption option) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNSelectScanImage(ImageType type) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode GetScanImage(int transaction, MFScan scan) { return ErrorCode.ESMIC_SUCCESS; }
        public ErrorCode SCNPrintText(uint transaction, string text, MFTrueType font) { return ErrorCode.ESMIC_SUCCESS; }
    }
}
