using System;
using System.Drawing;
using System.Threading;

namespace EpsonBankDriverS1000
{
    /// <summary>
    /// Start-up settings for the scanner. Every field is public and mutable, so ranges noted below
    /// are not checked here.
    /// </summary>
    public class EpsonInitMsg
    {
        public int m_scannerType;
        public long m_seqStart; // Specify the Sequence Number starting
        public string m_endorsementText; // Specify the Text to endorse
        public long m_endorseOffset; // Specify the Offset point to endorse
        public bool m_reformatBool; // Specify the Reformat Flag
        public string m_configFilesDir; // Specify the path of the memory card of the endorser
        public bool m_bEnableFranking; //Specify true or false for Franking
        public long m_nZeroFillLength; //0-13, configure the SequenceNumber
        public long m_nSequenceIncrement; //1-20    value added for each item read
        public string m_strURL; //Specify the url of where the images get saved to <server IP Address>:<port>
        public bool m_bMicrOcrMerge; //Specify true or false for OCR (Optical Character Reader)
        public bool m_bUseGrayscale; //Specify true or false to print Grayscale
        public bool m_bEnableDoubleFeed; //Specify true or false to print double feed

        //Default Initialization
        public EpsonInitMsg()
        {
            // The constructor gives every field a value so a new message can be used without
            // setting each one.
            m_scannerType = 0;
            // Sequence numbering starts from this value and advances by m_nSequenceIncrement for
            // each item.
            m_seqStart = 0;
            m_endorsementText = "";
            m_endorseOffset = 0;
            m_reformatBool = false;
            m_configFilesDir = "";
            m_bEnableFranking = false;
            // Starts at 0, the low end of its stated 0-13 range.
            m_nZeroFillLength = 0;
            // Starts at 1, inside its stated 1-20 range. With a start of 0, the first items read
            // would then be numbered 0, 1, 2.
            m_nSequenceIncrement = 1;
            m_strURL = "";
            m_bMicrOcrMerge = false;
            m_bUseGrayscale = false;
            // The only flag that starts true. A caller must clear it explicitly to turn
            // double-feed handling off.
            m_bEnableDoubleFeed = true;
        }
    }


    // Declare user define class, event and delegate from this point forward:
    public class EpsonInitializeEventArgs : EventArgs
    {
        /// <summary>
        /// When false, m_strInitReqStat carries the reason. When true it may be left unset.
        /// </summary>
        public Boolean m_bSuccess;           //If m_success = true, then success otherwise error occurred
        public string m_strInitReqStat;      //If error occurred what was it
    }


    public class EpsonScannerInfoEventArgs : EventArgs
    {
        public Boolean m_bSuccess;              //true success, false failure

        public string m_strScanInfoReqStat;     //Error ScannerInfo Request Status

        public string m_strMake;           //Scanner make name
        /// <summary>
        /// Held as a string despite its n prefix, so model names that are not numeric are kept as
        /// given.
        /// </summary>
        public string m_nModelNum;         //Scanner model
        public string m_strSerialNum;      //Serial Number
        public string m_strApiVersion;     //Epson Bank Driver API Version
        public string m_strRelease;        //Linux OS version
        public string m_strOsVersion;      //Epson Scanner version
    }


    //Epson Start Scanner event
    public class EpsonStartScanEventArgs : EventArgs
    {
        public Boolean m_bSuccess;               //true success, false failure

        public string m_strStartFeedInitStat;    //If something wrong here is error status
    }


    //Epson Scan Stop event
    public class EpsonStopScanEventArgs : EventArgs
    {
        public Boolean m_bSuccess;          //true success, false failure

        public string m_strTrkStopStat;     //If something wrong here is error status
    }


    //Epson Shut Down event
    public class EpsonShutdownEventArgs : EventArgs
    {
        public Boolean m_bSuccess;          //true success, false failure

        public string m_strShutDownStat;    //If something wrong here is error status
    }


    //Scanning item Ready event
    public class EpsonScanItemReadyEventArgs : EventArgs
    {
        public long m_nItemNum;                  //Item counter number
        public long m_nSequenceNum;              //Item Sequence Number

        public string m_strMicrLine;             //Item Micr Data

        /// <summary>
        /// Any of the four buffers may be null when that side or colour mode was not captured, so
        /// each needs its own null check.
        /// </summary>
        public byte[] m_pBWFrontImgBuf;           //BW and Gray Images buffer pointer
        public byte[] m_pBWBackImgBuf;
        public byte[] m_pGrayFrontImgBuf;
        public byte[] m_pGrayBackImgBuf;
    }


    //Track Scan Error event
    public class EpsonScanErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Held as long while WSErrorTypes is int-backed, so comparing it with a member needs a
        /// cast.
        /// </summary>
        public long m_nErr;              //Epson Error Return status - see Appendix 8.2
        public string m_strError;        //Error in string format
    }


    //write Log event
    public class EpsonWriteLogEventArgs : EventArgs
    {
        /// <summary>
        /// Held as int while m_nErr in EpsonScanErrorEventArgs is long, so a code passed between
        /// the two needs a conversion.
        /// </summary>
        public int m_nCode;              //Code
        public string m_strMsg;          //Error message
    }


    /// <summary>
    /// Members after an explicit value count up from it, so ET_GEN_GET_SCAN_INFO is 201 and
    /// ET_GEN_OP_PROCESSING is 207. Inserting or reordering a member shifts every implicit value
    /// after it, up to the next explicit one.
    /// </summary>
    internal enum WSErrorTypes
    {
        /// <summary>
        /// Zero is the default of an unset WSErrorTypes value, so an unassigned code reads as
        /// ET_NULL.
        /// </summary>
        ET_NULL = 0,

        //API
        ET_NO_API = 100,       /* api null... initializing error*/ //This does not happen with .NET
        ET_NO_SCANNER = 101,        /* no scanner */
        ET_NO_INIT = 102,        /* not initialized...*/
        ET_SCAN_TIME_OUT = 103,        /* timeout the item insert*/
        ET_NO_FEED = 104,        /* the checks are not fed*/
        ET_DOUBLE_FEED = 105,        /* Double fed*/
        ET_PAPER_JAM = 106,        /* Paper Jaming*/
        ET_TS2_GENERIC = 107,        /*something wrong*/
        ET_TS2_OPEN_DEVICE = 108,        /*Open device failed*/
        ET_POCKET_FULL = 109,        /* TS 2 * 15 items*/
        ET_FEEDER_LIMIT = 110,        /* TS 2 * 25 items*/
        ET_ERR_USB = 111,
        ET_ERR_DEVICE = 112,
        ET_ERR_PENDING = 113,
        ET_SEND_PRINT_DATA = 114,
        ET_NO_MEMORY = 115,
        ET_POWER_ON = 116,        /* Printer ON */
        ET_GENERAL = 117,        /* General printer error */
        ET_NO_PRINT = 118,        /* App's error */
        ET_READ_FAIL = 119,

        /* API errors */
        ET_GEN_INITIALIZE = 200,      /* Initializing error  */
        ET_GEN_GET_SCAN_INFO,      /* Get device error*/
        ET_GEN_START_FEED,      /* Starting Feed Error*/
        ET_GEN_STOP_FEED,      /* Stopping Feed Error err*/
        ET_GEN_SHUTDOWN,      /* Shutdown Feed Error err*/
        ET_GEN_ENDORSE,      /* Endorse Item Error*/
        ET_GEN_FEEDING,      /* Feeding Item Error*/
        ET_GEN_OP_PROCESSING, /* App. in another process */
        /// <summary>
        /// The run restarts here, so ET_ERR_TYPE is 5001 and ET_ERR_OPENED is 5002. Any code
        /// matched against these numbers depends on the order of the lines below staying as it is.
        /// </summary>
        ET_ERR_UNKNOWN = 5000, /* Unknown error */
        ET_ERR_TYPE,           /* Invalid printer name */
        ET_ERR_OPENED,         /* Already opened */
        ET_ERR_NO_PRINTER,         /* No printer installed */
        ET_ERR_NO_TARGET,      /* No printer at connection designated */
        ET_ERR_NO_MEMORY,      /* Memory allocation error */
        ET_ERR_HANDLE,         /* Invalid printer handle */
        ET_ERR_TIMEOUT,        /* Function execution is timed out */
        ET_ERR_ACCESS,         /* Cannot access the file/memory */
        ET_ERR_PARAM,      /* Invalid parameter. */
        ET_ERR_NOT_SUPPORT,    /* Not supported function forspecified printer. */
        ET_ERR_OFFLINE,        /* Printer is offline ( power‐OFF/paper‐empty/cover‐open),but it can be communicatedvia I/F re‐connection. */
        ET_ERR_NOT_EPSON,      /* Not supported Serial/ParallelI/F Epson printer */
        ET_ERR_WITHOUT_CB,     /* not-registered optional callbackfunction, or registered callback function is NULL */
        ET_ERR_BUFFER_OVER_FLOW,   /* The amount of output data is too largefor output buffer size. */
        ET_ERR_REGISTRY,       /* Registry error */
        ET_ERR_ENABLE,         /* Function is disabled. */
        ET_ERR_DISK_FULL,      /* No disk space. */
        ET_ERR_NO_IMAGE,       /* No image. */
        ET_ERR_ENTRY_OVER,     /* Settings entries exceed the limit. */
        ET_ERR_CROPAREAID,     /* Cropping area ID specified bysetting information file is invalid. */
        ET_ERR_EXIST,          /* The resource already exists. */
        ET_ERR_NOT_FOUND,      /*The resource is not found. */
        ET_ERR_IMAGE_FILEOPEN,     /* File open error */
        ET_ERR_IMAGE_UNKNOWNFORMAT,   /* Cannot support the specifiedimage file format */
        ET_ERR_IMAGE_FAILED,       /*Failed processing of theexternal image file */
        ET_ERR_WORKAREA_NO_MEMORY,    /* Memory alloc. failed forworking area*/
        ET_ERR_WORKAREA_UNKNOWNFORMAT,    /* Cannot handle theimage file saved inthe raster memory*/
        ET_ERR_WORKAREA_FAILED,    /* Failed processing theimage file saved inthe raster memory*/
        ET_ERR_IMAGE_FILEREAD,     /* file read error */
        ET_ERR_PAPERINSERT_TIMEOUT,    /* paper insert timeout */
        ET_ERR_EXEC_FUNCTION,      /* function execution error, perhapsnot supported */
        ET_ERR_EXEC_MICR,      /* MICR execution error */
        ET_ERR_EXEC_SCAN,      /* SCAN execution error */
        ET_ERR_SS_NOT_EXIST,       /* SS not exists in targeted printer */
        ET_ERR_SPL_NOT_EXIST,      /* SPL not exists in targeted printer */
        ET_ERR_SPL_PAUSED,     /* The feeder unit of checks not installed. */ /* UNUSED */
        ET_ERR_RESET,          /* Device had been reset */
        ET_ERR_THREAD,         /* Thread error occurred */
        ET_ERR_ABORT,          /* Operation is aborted */
        ET_ERR_MICR,           /* MICR error */
        ET_ERR_SCAN,           /* SCAN error */
        ET_ERR_LINE_OVERFLOW,      /* MICR Line overflow */
        ET_ERR_NOT_EXEC,           /* Not executed */
        ET_ERR_DATA_INVALID,       /* Invalid data */
        ET_ERR_SIZE,           /* Scanning size error */
        ET_ERR_PAPER_PILED,        /* Paper remains on the output tray */
        ET_ERR_PAPER_JAM,      /* Paper jammed */
        ET_ERR_COVER_OPEN,         /* Cover is open */
        ET_ERR_MICR_NODATA,        /* No MICR data */
        ET_ERR_MICR_BADDATA,       /* Unreadable MICR data */
        ET_ERR_MICR_PARSE,         /* MICR data parse error */
        ET_ERR_MICR_NOISE,         /* MICR data is filtered as a noise */
        ET_ERR_SCN_COMPRESS,       /* Scan data compression error */
        ET_ERR_PAPER_EXIST,        /* Paper exist on the paper feeder slot */
        ET_ERR_PAPER_INSERT,       /* Invalid calling timming of insert paper */
        ET_ERR_LESS_CHECKS,        /* Required checks number to eject*/
        ET_ERR_SCN_IQA,        /* Scan Quality Error */
        ET_ERR_BARCODE_NODATA,     /* No Barcode(QR code) data */
        ET_ERR_UNLOCKED,       /* A certification has not been cleared */
        ET_ERR_NET_CONNECTED,      /* Couldn't connect to the network */
        ET_ERR_MSRW_NODATA,        /* Couldn't read magnetic card data */
        ET_ERR_IMAGE_FILEREMOVE,       /* Couldn't delete the image file */
        ET_ERR_PRINT_DATA_LENGTH_EXCEED,   /* Size of the print data exceeded the limit*/
        ET_ERR_PRINT_DATA_UNRECEIVE,       /* Print data does not reach */
        ET_ERR_INK_STATUS,     /* Ink status error */
        ET_ERR_EXEC_SCAN_CHECK_CONTINUOUS, /* Exec failed for SCAN_CHECK_CONTINUOUS */
        ET_ERR_EXEC_SCAN_CHECK_ONEBYONE,   /* Exec failed for SCAN_CHECK_ONEBYONE */
        ET_ERR_EXEC_SCAN_IDCARD,       /* Exec failed for SCAN_IDCARD */
        ET_ERR_EXEC_PRINT_ROLLPAPER,       /* Exec failed for PRINT_ROLLPAPER */
        ET_ERR_EXEC_PRINT_VALIDATION,      /* Exec failed for SCAN_VALIDATION */
        /// <summary>
        /// Always one above the last real code, because it follows ET_ERR_EXEC_PRINT_VALIDATION
        /// implicitly. New codes must go above it to keep that.
        /// </summary>
        ET_THE_END
    }
}
