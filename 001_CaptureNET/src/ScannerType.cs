namespace CaptureNET
{
    /// <summary>
    /// Scanner type codes of InitReqMessage.m_scannerType that the pages compare by name.
    /// </summary>
    internal enum ScannerType
    {
        ST_TS_5_Series = 18     // Digital Check TS 5 series
    }
}
