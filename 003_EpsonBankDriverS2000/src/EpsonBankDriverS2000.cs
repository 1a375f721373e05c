/*
 * Re-declares the S1000 driver's message, event and error types under the S2000 namespace. Each
 * class derives from its S1000 counterpart with an empty body, so it has exactly the same members.
 */
namespace EpsonBankDriverS2000
{
    // The start-up settings, event data and error codes are the same as the S1000 driver's.
    public class EpsonInitMsg : EpsonBankDriverS1000.EpsonInitMsg { }
    /// <summary>
    /// Because these classes inherit, an S2000 instance can be passed wherever the S1000 base type
    /// is expected.
    /// </summary>
    public class EpsonInitializeEventArgs : EpsonBankDriverS1000.EpsonInitializeEventArgs { }
    public class EpsonScannerInfoEventArgs : EpsonBankDriverS1000.EpsonScannerInfoEventArgs { }
    public class EpsonStartScanEventArgs : EpsonBankDriverS1000.EpsonStartScanEventArgs { }
    public class EpsonStopScanEventArgs : EpsonBankDriverS1000.EpsonStopScanEventArgs { }
    public class EpsonShutdownEventArgs : EpsonBankDriverS1000.EpsonShutdownEventArgs { }
    public class EpsonScanItemReadyEventArgs : EpsonBankDriverS1000.EpsonScanItemReadyEventArgs { }
    public class EpsonScanErrorEventArgs : EpsonBankDriverS1000.EpsonScanErrorEventArgs { }
    public class EpsonWriteLogEventArgs : EpsonBankDriverS1000.EpsonWriteLogEventArgs { }
}
