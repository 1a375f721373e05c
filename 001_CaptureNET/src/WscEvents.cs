/*
 * Turns results reported by scanner operations into public events, delivered through a stored
 * SynchronizationContext, and keeps static busy and state flags in step with those results. Each
 * internal result method updates the flags, copies its arguments into an EventArgs object and
 * calls the matching On method. That method snapshots the subscribers and posts the call to
 * SyncContext rather than invoking it directly. A result whose status text contains
 * OP_ERROR_STRING leaves the flags untouched, so a refused call cannot end the operation still
 * running.
 */
using System;
using System.Threading;

namespace CaptureNET {
    /// <summary>
    /// Fields are public and filled in by the result methods after construction; unlike the
    /// response message classes, which start strings as empty, these start them as null.
    /// </summary>
    public class InitializeCompleteEventArgs : EventArgs
    {
        public bool m_bSuccess;
        public string m_strInitReqStat;
    }
    /// <summary>
    /// Carries the same fields as ScanInfoRespMessage except the web service version, so
    /// subscribers never receive that value.
    /// </summary>
    public class ScannerInfoReadyEventArgs : EventArgs
    {
        public bool m_bSuccess;
        public string m_strScanInfoReqStat;
        public string m_strMake;
        public string m_nModelNum;
        public string m_strSerialNum;
        public string m_strApiVersion;
        public string m_strRelease;
        public string m_strOsVersion;
    }
    public class StartScanCompleteEventArgs : EventArgs
    {
        public bool m_bSuccess;
        public string m_strStartFeedInitStat;
    }
    public class StopScanCompleteEventArgs : EventArgs
    {
        public bool m_bSuccess;
        public string m_strTrkStopStat;
    }
    public class ShutdownCompleteEventArgs : EventArgs
    {
        public bool m_bSuccess;
        public string m_strShutDownStat;
    }
    /// <summary>
    /// The image arrays are stored as passed in, so every handler sees the same array objects the
    /// capture code supplied, including any null it passed.
    /// </summary>
    public class ScanItemReadyEventArgs : EventArgs
    {
        public long m_nItemNum;
        public long m_nSequenceNum;
        public string m_strMicrLine;
        public byte[] m_pBWFrontImgBuf;
        public byte[] m_pBWBackImgBuf;
        public byte[] m_pGrayFrontImgBuf;
        public byte[] m_pGrayBackImgBuf;
    }
    public class ScanErrorEventArgs : EventArgs
    {
        public long m_nErr;
        public string m_strError;
    }
    public class WriteLogEventArgs : EventArgs
    {
        public LogCategory m_nCode;
        public string m_strMsg;
    }
    public static class WscEvents
    {
        /// <summary>
        /// Used in this class only by the posted CloseSorterPage calls, so it must be set before a
        /// failed initialization or a successful shutdown is reported.
        /// </summary>
        static internal CaptureNET captureNet;
        /// <summary>
        /// Dereferenced whenever an event has a subscriber and for every CloseSorterPage post, so
        /// if it is null those paths throw NullReferenceException.
        /// </summary>
        static internal SynchronizationContext SyncContext;
        /// <summary>
        /// Cleared by any init, scanner info, start, stop or shutdown result that is not a refusal;
        /// item, error and log results never change it.
        /// </summary>
        static internal bool isProcessingBool;
        static internal bool instanceInitializedBool = false;
        /// <summary>
        /// Cleared on a failed start, a successful stop, a successful shutdown, and on a scan error
        /// arriving while no stop is in progress; nothing in this class sets it to true.
        /// </summary>
        static internal bool isFeedingBool = false;
        static internal bool isStoppingBool = false;
        /// <summary>
        /// A null status text makes the IndexOf check in the result methods throw, so callers must
        /// pass at least an empty string.
        /// </summary>
        static internal string OP_ERROR_STRING = "another operation is already processing";
        public static event EventHandler<InitializeCompleteEventArgs> InitializeCompleteEvent;
        public static event EventHandler<ScannerInfoReadyEventArgs> ScannerInfoReadyEvent;
        public static event EventHandler<StartScanCompleteEventArgs> StartScanCompleteEvent;
        public static event EventHandler<StopScanCompleteEventArgs> StopScanCompleteEvent;
        public static event EventHandler<ShutdownCompleteEventArgs> ShutdownCompleteEvent;
        public static event EventHandler<ScanItemReadyEventArgs> ScanItemReadyEvent;
        public static event EventHandler<ScanErrorEventArgs> ScanErrorEvent;
        public static event EventHandler<WriteLogEventArgs> WriteLogEvent;

        static internal void InitEvent(object sender, bool m_bSuccess, string m_strInitReqStat)
        {
            // Example: a failure with status "timeout" clears isProcessingBool, leaves
            // instanceInitializedBool as it was, and leads to the sorter page close being posted.
            // A failure containing the refusal phrase changes no flag and posts only the handler.
            if (m_strInitReqStat.IndexOf(OP_ERROR_STRING) == -1)
            {
                if (m_bSuccess)
                {
                    instanceInitializedBool = true;
                }
                isProcessingBool = false;
            }

            var e = new InitializeCompleteEventArgs();
            e.m_bSuccess = m_bSuccess;
            e.m_strInitReqStat = m_strInitReqStat;
            OnInitializeComplete(sender, e);
        }
        static internal void ScanInfoEvent(object sender, bool m_bSuccess, string m_strScanInfoReqStat, string m_strMake, string m_nModelNum, string m_strSerialNum, string m_strApiVersion, string m_strRelease, string m_strOsVersion)
        {
            if (m_strScanInfoReqStat.IndexOf(OP_ERROR_STRING) == -1)
            {
                isProcessingBool = false;
            }
            var e = new ScannerInfoReadyEventArgs();
            e.m_bSuccess = m_bSuccess;
            e.m_strScanInfoReqStat = m_strScanInfoReqStat;
            e.m_strMake = m_strMake;
            e.m_nModelNum = m_nModelNum;
            e.m_strSerialNum = m_strSerialNum;
            e.m_strApiVersion = m_strApiVersion;
            e.m_strRelease = m_strRelease;
            e.m_strOsVersion = m_strOsVersion;
            OnScannerInfoReady(sender, e);
        }
        static internal void StartScanEvent(object sender, bool m_bSuccess, string m_strStartFeedInitStat)
        {
            if (m_strStartFeedInitStat.IndexOf(OP_ERROR_STRING) == -1)
            {
                // A successful start leaves isFeedingBool as it is; only a failed start clears it.
                if (!m_bSuccess)
                {
                    isFeedingBool = false;
                }
                isProcessingBool = false;
            }
            var e = new StartScanCompleteEventArgs();
            e.m_bSuccess = m_bSuccess;
            e.m_strStartFeedInitStat = m_strStartFeedInitStat;
            OnStartScanComplete(sender, e);
        }
        static internal void StopScanEvent(object sender, bool m_bSuccess, string m_strTrkStopStat)
        {
            if (m_strTrkStopStat.IndexOf(OP_ERROR_STRING) == -1)
            {
                // isStoppingBool and isProcessingBool are cleared even when the stop fails, but
                // isFeedingBool only on success, so after a failed stop the scanner still counts
                // as feeding.
                if (m_bSuccess)
                {
                    isFeedingBool = false;
                }
                isStoppingBool = false;
                isProcessingBool = false;
            }
            var e = new StopScanCompleteEventArgs();
            e.m_bSuccess = m_bSuccess;
            e.m_strTrkStopStat = m_strTrkStopStat;
            OnStopScanComplete(sender, e);
        }
        static internal void ShutdownEvent(object sender, bool m_bSuccess, string m_strShutDownStat)
        {
            if (m_strShutDownStat.IndexOf(OP_ERROR_STRING) == -1)
            {
                // A failed shutdown keeps isFeedingBool and instanceInitializedBool, so the
                // instance still counts as initialized.
                if (m_bSuccess)
                {
                    isFeedingBool = false;
                    instanceInitializedBool = false;
                }
                isProcessingBool = false;
            }
            var e = new ShutdownCompleteEventArgs();
            e.m_bSuccess = m_bSuccess;
            e.m_strShutDownStat = m_strShutDownStat;
            OnShutdownComplete(sender, e);
        }
        static internal void ItemCapturedEvent(object sender, long m_nItemNum, long m_nSequenceNum, string m_strMicrLine, byte[] m_pBWFrontImgBuf, byte[] m_pBWBackImgBuf, byte[] m_pGrayFrontImgBuf, byte[] m_pGrayBackImgBuf)
        {
            // Item results change no flags, so items are forwarded even while a stop or another
            // operation is pending.
            var e = new ScanItemReadyEventArgs();
            e.m_nItemNum = m_nItemNum;
            e.m_nSequenceNum = m_nSequenceNum;
            e.m_strMicrLine = m_strMicrLine;
            e.m_pBWFrontImgBuf = m_pBWFrontImgBuf;
            e.m_pBWBackImgBuf = m_pBWBackImgBuf;
            e.m_pGrayFrontImgBuf = m_pGrayFrontImgBuf;
            e.m_pGrayBackImgBuf = m_pGrayBackImgBuf;
            OnScanItemReady(sender, e);
        }
        static internal void ErrorEvent(object sender, long m_nErr, string m_strError)
        {
            // During a stop the error leaves isFeedingBool for the stop result to clear.
            // isProcessingBool is not touched, so a pending operation keeps it until its own
            // result arrives.
            if (!isStoppingBool)
            {
                isFeedingBool = false;
            }
            var e = new ScanErrorEventArgs();
            e.m_nErr = m_nErr;
            e.m_strError = m_strError;
            OnScanError(sender, e);
        }
        static internal void WriteLog(object sender, LogCategory m_nCat, string m_strMsg)
        {
            var e = new WriteLogEventArgs();
            e.m_nCode = m_nCat;
            e.m_strMsg = m_strMsg;
            OnWriteLog(sender, e);
        }
        static internal void OnInitializeComplete(object sender, InitializeCompleteEventArgs e)
        {
            // A failed initialization closes the sorter page, unless it is a call refused while
            // another operation runs. This is posted before the handler, so it runs first on the
            // UI thread.
            if (!e.m_bSuccess && e.m_strInitReqStat.IndexOf(OP_ERROR_STRING) == -1)
            {
                SyncContext.Post(o =>
                {
                    captureNet.CloseSorterPage();
                }, null);
            }
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null delegate. The posted code uses that copy,
            // so subscribers added later miss this event, and with no subscribers the event is
            // dropped, not queued.
            EventHandler<InitializeCompleteEventArgs> handler = InitializeCompleteEvent;
            if (handler != null)
            {
                // Post queues the call and returns at once, so the result method finishes before
                // any handler runs, and a handler reading the static flags sees them as they are
                // at that later moment.
                SyncContext.Post(delegate (object state)
                {
                    handler(sender, e);
                }, null);
            }
        }
        static internal void OnScannerInfoReady(object sender, ScannerInfoReadyEventArgs e)
        {
            EventHandler<ScannerInfoReadyEventArgs> handler = ScannerInfoReadyEvent;
            if (handler != null)
            {
                SyncContext.Post(delegate (object state)
                {
                    handler(sender, e);
                }, null);
            }
        }
        static internal void OnStartScanComplete(object sender, StartScanCompleteEventArgs e)
        {
            EventHandler<StartScanCompleteEventArgs> handler = StartScanCompleteEvent;
            if (handler != null)
            {
                SyncContext.Post(delegate (object state)
                {
                    handler(sender, e);
                }, null);
            }
        }
        static internal void OnStopScanComplete(object sender, StopScanCompleteEventArgs e)
        {
            EventHandler<StopScanCompleteEventArgs> handler = StopScanCompleteEvent;
            if (handler != null)
            {
                SyncContext.Post(delegate (object state)
                {
                    handler(sender, e);
                }, null);
            }
        }
        static internal void OnShutdownComplete(object sender, ShutdownCompleteEventArgs e)
        {
            // Only m_bSuccess is checked here, so a successful shutdown closes the sorter page
            // even if its status text contains the refusal phrase, and a failed one never does.
            if (e.m_bSuccess)
            {
                SyncContext.Post(o =>
                {
                    captureNet.CloseSorterPage();
                }, null);
            }
            EventHandler<ShutdownCompleteEventArgs> handler = ShutdownCompleteEvent;
            if (handler != null)
            {
                SyncContext.Post(delegate (object state)
                {
                    handler(sender, e);
                }, null);
            }
        }
        static internal void OnScanItemReady(object sender, ScanItemReadyEventArgs e)
        {
            EventHandler<ScanItemReadyEventArgs> handler = ScanItemReadyEvent;
            if (handler != null)
            {
                SyncContext.Post(delegate (object state)
                {
                    handler(sender, e);
                }, null);
            }
        }
        static internal void OnScanError(object sender, ScanErrorEventArgs e)
        {
            EventHandler<ScanErrorEventArgs> handler = ScanErrorEvent;
            if (handler != null)
            {
                SyncContext.Post(delegate (object state)
                {
                    handler(sender, e);
                }, null);
            }
        }
        static internal void OnWriteLog(object sender, WriteLogEventArgs e)
        {
            EventHandler<WriteLogEventArgs> handler = WriteLogEvent;
            if (handler != null)
            {
                SyncContext.Post(delegate (object state)
                {
                    handler(sender, e);
                }, null);
            }
        }
    };
}
