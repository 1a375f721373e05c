/*
 * Plain message classes that carry scan items, errors, update checks and version replies as public
 * fields. Each constructor only sets defaults: -1 for numbers, empty strings, null buffers, false
 * flags and zero version parts. A receiver can therefore tell a field that was never filled from a
 * real value.
 */
namespace CaptureNET
{
    public class ScanItemMessage
    {
        public long     m_nItemNum;
        public long     m_nSequenceNum;
        public string   m_strMicrLine;
        public byte[]   m_pBWFrontImgBuf;
        public byte[]   m_pBWBackImgBuf;
        public byte[]   m_pGrayFrontImgBuf;
        public byte[]   m_pGrayBackImgBuf;

        public ScanItemMessage()
        {
            // Both numbers start at -1, so a message that was never filled can be told apart from
            // item 0.
            m_nItemNum          = -1;
            m_nSequenceNum      = -1;
            m_strMicrLine       = "";
            // All four image buffers stay null until a caller fills them, so readers must allow
            // for a missing side or a missing grayscale copy.
            m_pBWFrontImgBuf    = null;
            m_pBWBackImgBuf     = null;
            m_pGrayFrontImgBuf  = null;
            m_pGrayBackImgBuf   = null;
        }
    }

    public class ScanErrorMessage
    {
        public long     m_nErr;
        public string   m_strError;

        public ScanErrorMessage()
        {
            // An error code of -1 means no code has been assigned yet.
            m_nErr      = -1;
            m_strError  = "";
        }
    }

    public class CheckUpdateReqMessage
    {
        public string   m_strURL;

        public CheckUpdateReqMessage()
        {
            m_strURL = "";
        }
    }

    public class CheckUpdateRespMessage
    {
        public bool     m_bSuccess;
        public bool     m_bUpdateAvail;
        public bool     m_bIsAdmin;
        public string   m_strCheckUpdateReqStat;

        public CheckUpdateRespMessage()
        {
            // Every flag starts false, so a response left unfilled reads as failed, with no update
            // available and no admin rights.
            m_bSuccess              = false;
            m_bUpdateAvail          = false;
            m_bIsAdmin              = false;
            m_strCheckUpdateReqStat = "";
        }
    }

    public class DownloadUpdateReqMessage
    {
        public string m_strMsg;

        public DownloadUpdateReqMessage()
        {
            m_strMsg = "";
        }
    }

    public class DownloadUpdateRespMessage
    {
        public bool     m_bSuccess;
        public string   m_strDownloadUpdateReqStat;

        public DownloadUpdateRespMessage()
        {
            m_bSuccess                  = false;
            m_strDownloadUpdateReqStat  = "";
        }
    }

    public class GetWebScanVersionRespMessage
    {
        public bool     m_bSuccess;
        public string   m_strGetWebScanVersionReqStat;
        public int      m_nMajor;
        public int      m_nMinor;
        public int      m_nBuild;
        public int      m_nRevision;

        public GetWebScanVersionRespMessage()
        {
            m_bSuccess                      = false;
            m_strGetWebScanVersionReqStat   = "";
            m_nMajor                        = 0;
            m_nMinor                        = 0;
            m_nBuild                        = 0;
            m_nRevision                     = 0;
        }
    }
}
