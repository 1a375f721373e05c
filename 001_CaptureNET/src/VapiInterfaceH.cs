/*
 * Holds the integer constants used with the VX sorter API: device feature indices, device type
 * codes, feed, MICR, OCR, printer, image format, paging, resolution and snippet settings, and four
 * separate lists of error codes. The class has no methods or state; every member is a compile-time
 * const, so each use copies the value in. Most groups are plain lists counting up from 0. The
 * printer, image format and snippet groups instead mix small mode numbers with power-of-two flag
 * values whose bits sit above them.
 */
using System;

namespace CaptureNET
{
    /// <summary>
    /// Declared without an access modifier, so it is internal and only code in this assembly can
    /// use these constants.
    /// </summary>
    class VapiInterfaceH
    {
        /*Interface File for the VX sorter API*/

        public const int FALSE = 0;
        /// <summary>
        /// FALSE and TRUE are int rather than bool, so they compare directly with integer values
        /// such as DEVICE_FEATURE_NO and DEVICE_FEATURE_YES, which use the same 0 and 1.
        /// </summary>
        public const int TRUE = 1;

        // Family Flags
        public const int FW_DONTCARE = 0;
        /// <summary>
        /// The FW_ values run from 100 to 900 in steps of 100, the same scale Windows GDI uses for
        /// font weight, and FW_DONTCARE at 0 leaves the weight unspecified.
        /// </summary>
        public const int FW_THIN = 100;
        public const int FW_EXTRALIGHT = 200;
        public const int FW_LIGHT = 300;
        public const int FW_NORMAL = 400;
        public const int FW_MEDIUM = 500;
        public const int FW_SEMIBOLD = 600;
        public const int FW_BOLD = 700;
        public const int FW_EXTRABOLD = 800;
        public const int FW_HEAVY = 900;
        /////////////////////
        //Device Properties//
        /////////////////////

        // Device Properties
    public const int DEVICE_FEATURE_BASE = 0;
    /// <summary>
    /// Feature indices count up by one from 0, so DEVICE_FEATURE_BASE and
    /// DEVICE_FEATURE_DEVICE_TYPE share 0, and each later feature's value is its position in the
    /// list.
    /// </summary>
    public const int DEVICE_FEATURE_DEVICE_TYPE = 0;
    public const int DEVICE_FEATURE_SN = 1;
    public const int DEVICE_FEATURE_SN_IDCARD = 2;
    public const int DEVICE_FEATURE_EXTERNAL_IDCARD = 3;
    public const int DEVICE_FEATURE_SN_EXTERNAL_IDCARD = 4;
    public const int DEVICE_FEATURE_DPM = 5;
    public const int DEVICE_FEATURE_FEEDER_LIMIT = 6;
    public const int DEVICE_FEATURE_FEEDER_SD = 7;
    //MICR OCR ENGINE
    public const int DEVICE_FEATURE_MICR_E13B = 8;
    /// <summary>
    /// These feature positions are not the MICR_FONT_ mode numbers below: CMC7 is feature 9 but
    /// font mode 0.
    /// </summary>
    public const int DEVICE_FEATURE_MICR_CMC7 = 9;
    public const int DEVICE_FEATURE_MICR_AUTO = 10;
    public const int DEVICE_FEATURE_MICR_OCR_E13B = 11;
    public const int DEVICE_FEATURE_MICR_OCR_CMC7 = 12;
    //PRINTER
    public const int DEVICE_FEATURE_PRINTER_TYPE = 13;
    public const int DEVICE_FEATURE_PRINTER_LINES = 14;
    public const int DEVICE_FEATURE_PRINTER_BITMAP = 15;
    public const int DEVICE_FEATURE_PRINTER_BITMAP_HEIGHT = 16;
    //IMAGE FRONT
    public const int DEVICE_FEATURE_IMAGE_FRONT = 17; 
    public const int DEVICE_FEATURE_IMAGE_FRONT_FAST_COLOR =18;
    public const int DEVICE_FEATURE_IMAGE_FRONT_TRUE_COLOR =19;
    public const int DEVICE_FEATURE_IMAGE_FRONT_FAST_DROPOUT =20;
    public const int DEVICE_FEATURE_IMAGE_FRONT_DPI = 21;
    public const int DEVICE_FEATURE_IMAGE_FRONT_FAST_DROPOUT_IR = 22;    
    //IMAGE REAR
    public const int DEVICE_FEATURE_IMAGE_REAR =23; 
    /// <summary>
    /// Rear image features repeat the front ones in the same order, so each rear index is the
    /// matching front index plus 6, e.g. FRONT_DPI 21 and REAR_DPI 27; the UV pair further down, 49
    /// and 50, does not follow this.
    /// </summary>
    public const int DEVICE_FEATURE_IMAGE_REAR_FAST_COLOR =24;
    public const int DEVICE_FEATURE_IMAGE_REAR_TRUE_COLOR =25;
    public const int DEVICE_FEATURE_IMAGE_REAR_FAST_DROPOUT =26;
    public const int DEVICE_FEATURE_IMAGE_REAR_DPI =27;
    public const int DEVICE_FEATURE_IMAGE_REAR_FAST_DROPOUT_IR =28;
    //OCR ENGINE
    public const int DEVICE_FEATURE_OCR_AB =29;
    public const int DEVICE_FEATURE_OCR_MICR =30;
    public const int DEVICE_FEATURE_OCR_BARCODE_1D =31;
    public const int DEVICE_FEATURE_OCR_BARCODE_2D =32;
    
    public const int DEVICE_FEATURE_IQA =33;    
    public const int DEVICE_FEATURE_POCKETS =34;
    
    public const int DEVICE_FEATURE_ROHS_COMPLIANT =35;
    public const int DEVICE_FEATURE_SMART_JET =36;    
    public const int DEVICE_FEATURE_MAGCARD =37;
    
    public const int DEVICE_FEATURE_OCR_ENGINE =38;
    public const int DEVICE_FEATURE_BARCODE_1D_ENGINE =39;
    public const int DEVICE_FEATURE_BARCODE_2D_ENGINE =40;
    public const int DEVICE_FEATURE_MICR_OCR_ENGINE =41;
    public const int DEVICE_FEATURE_ULTRASONIC_DFD =42;
    public const int DEVICE_FEATURE_CARDS =43;
    public const int DEVICE_FEATURE_FRANKING =44;
    public const int DEVICE_FEATURE_FRANKING_LENGTH =45;
    
    public const int DEVICE_FEATURE_PAGES =46;
    public const int DEVICE_FEATURE_OCR_PAGE =47;
    public const int DEVICE_FEATURE_PHYSICAL_POCKETS =48;
    
    public const int DEVICE_FEATURE_IMAGE_FRONT_UV = 49; 
    public const int DEVICE_FEATURE_IMAGE_REAR_UV =50;
    
    public const int DEVICE_FEATURE_ADF =51;

    public const int DEVICE_FEATURE_RESERVED_1 =52;

    /// <summary>
    /// DEVICE_FEATURE_LAST equals the highest index, RESERVED_1, so the range is inclusive: 0
    /// through 52 is 53 positions, and a loop over all features must include 52.
    /// </summary>
    public const int DEVICE_FEATURE_LAST = 52;

	/// <summary>
	/// Device type codes 0 to 7 are numbered separately from the feature indices; DEVICE_VN at 7
	/// matches the value the m_scannerType comment in InitReqMessage gives for VN.
	/// </summary>
	public const int DEVICE_MYVISIONX =0; //!< MyVisionX Device        
    public const int DEVICE_VISIONX = 1; //!< VisionX Device
    public const int DEVICE_VISIONS = 2; //!< VisionS Device
    public const int DEVICE_IDEAL = 3; //!< Ideal Device
    public const int DEVICE_WIDEAL = 4; //!< WideExtended Device
    public const int DEVICE_VXA4 = 5; //!< VisionX - A4 device
    public const int DEVICE_RESERVED1 = 6; //!< Reserved
    public const int DEVICE_VN = 7; //!< VisionStream Nano

    public const int DEVICE_SN_BUFFER_LEN = 11;
    /// <summary>
    /// These 0 to 2 values are separate from the PRINTER_ mode values further down, where 1 means
    /// leading-edge printing rather than a single-line printer.
    /// </summary>
    public const int DEVICE_PRINTER_DISABLED = 0;
    public const int DEVICE_PRINTER_SINGLE_LINE = 1;
    public const int DEVICE_PRINTER_AGP = 2;

    //It used to be the feature of Mutlifeed detector reset
    public const int DEVICE_FEATURE_NO = 0;
    public const int DEVICE_FEATURE_YES = 1;

    /////////////
    //TRK Feed///
    /////////////

	public const int HOPPER_FEED = 0;

    public const int DROP_FEED = 1;   

    //////////////
    //MICR Modes//
    //////////////

    public const int MICR_FONT_CMC7 = 0;
    //! String A on E13B.

    public const int MICR_FONT_E13B = 1;
    //! String T on CMC-7.

    public const int MICR_FONT_AUTO = 2;
    //! Auto Detect

    public const int MICR_FONT_E13B_OCR = 3;
    //! Only OCR engine is required - E13B

    public const int MICR_FONT_CMC7_OCR = 4;
    //! Only OCR engine is required - CMC7

    public const int MICR_FONT_AUTO_OCR = 5;
    //! Only OCR engine is required - AUTO DETECT


    //////////////////
    //OCR Parameters//
    //////////////////

    public const int SPACES_NONE = 0;
    /// <summary>
    /// SPACES_NONE, SPACES_ONE and SPACES_ALL are a plain list of 0, 1 and 2; combining ONE and ALL
    /// with OR gives 3, which has no constant.
    /// </summary>
    public const int SPACES_ONE = 1;           
    public const int SPACES_ALL = 2;

    ///////////////
    //Print Modes//
    ///////////////

    public const int PRINTER_DISABLE = 0;
    /// <summary>
    /// PRINTER_ENABLE_TRAILING_EDGE is 3, binary 11, so it contains the LEADING_EDGE bit 1; a
    /// bitwise AND test for leading-edge printing also matches trailing-edge.
    /// </summary>
    public const int PRINTER_ENABLE_LEADING_EDGE = 1;
    public const int PRINTER_ENABLE_TRAILING_EDGE = 3;

    public const int PRINTER_AGP_QUALITY_NORMAL = 0;
    /// <summary>
    /// The quality values are multiples of 256, so their bits lie above the edge modes. For
    /// example, LEADING_EDGE plus HIGHQ is 1 + 256 = 257, and each part can be read back from its
    /// own bits; NORMAL is 0 and adds nothing.
    /// </summary>
    public const int PRINTER_AGP_QUALITY_HIGHQ = 256;
    public const int PRINTER_AGP_QUALITY_DRAFT = 512;
 

    /// <summary>
    /// SMART_JET is 0x10000 and PRINTER_VIRTUAL_ENABLE is 0x1000000. Each is a single bit above the
    /// quality and edge values, so neither overlaps any other print constant.
    /// </summary>
    public const int PRINTER_ENABLE_SMART_JET = 65536;

    public const int PRINTER_VIRTUAL_ENABLE = 16777216;
    

    ///////////////////
    //Rermad formats //
    ///////////////////
    public const int FORMAT_NONE = 0;
    /// <summary>
    /// Format numbers 0 to 19 form a plain list; all of them fit below 32, far under the
    /// FRANKED_IMAGE and COMP_IMAGE_FOR_DECISION bits.
    /// </summary>
    public const int FORMAT_GIV = 1; // Gray scale image.
    public const int FORMAT_JPEG = 2;
    public const int FORMAT_BMP = 3;
    public const int FORMAT_NATIVE_BMP = 4; // Binary image.
    public const int FORMAT_BMP_COLOR = 5;
    public const int FORMAT_JPEG_COLOR = 6; // Color image.
    /// <summary>
    /// The grayscale drop-out formats 7 to 9 and the true-color ones 12 to 14 list red, green and
    /// blue in the same order, so each true-color code is the grayscale code plus 5, e.g. green is
    /// 8 and 13.
    /// </summary>
    public const int FORMAT_GIV_DROP_OUT_RED = 7; // Grayscale image with  Red color drop out.
    public const int FORMAT_GIV_DROP_OUT_GREEN = 8;  // Grayscale image with Green color drop out.
    public const int FORMAT_GIV_DROP_OUT_BLUE = 9;  // Grayscale image with Blue color drop out.
    public const int FORMAT_BMP_TRUE_COLOR = 10;
    public const int FORMAT_JPEG_TRUE_COLOR = 11;
    public const int FORMAT_GIV_DOR_TRUE_COLOR = 12; // Color image with  Red color drop out.
    public const int FORMAT_GIV_DOG_TRUE_COLOR = 13; // Color image with Green color drop out.
    public const int FORMAT_GIV_DOB_TRUE_COLOR = 14; // Color image with Blue  color drop out.
    public const int FORMAT_GIV_DROP_OUT_IR = 15;  // Grayscale image with IR color drop out.
    
    public const int FORMAT_RESERVED_1 = 16;
    public const int FORMAT_JPEG_UV = 17;
    public const int FORMAT_RESERVED_2 = 18;
    public const int FORMAT_RESERVED_3 = 19;

    /// <summary>
    /// FRANKED_IMAGE is 0x10000 and COMP_IMAGE_FOR_DECISION 0x20000, single bits above every format
    /// number. A format with these added stays in the low bits: FORMAT_JPEG_COLOR 6 + 65536 =
    /// 65542, and 65542 AND 0xFFFF gives 6 back.
    /// </summary>
    public const int FRANKED_IMAGE = 65536; // Franked image.

    public const int COMP_IMAGE_FOR_DECISION = 131072; // Compressed image

    ////////////////////
    //System Paramemters
    ///////////////////
    public const int PAGING_ONLY_SINGLE	= 0;
	/// <summary>
	/// The paging modes are alternatives: PAGING_SINGLE_MULTI 2 is its own value, not SINGLE ORed
	/// with MULTI, which would give 1.
	/// </summary>
	public const int PAGING_ONLY_MULTI	= 1;
	public const int PAGING_SINGLE_MULTI = 2;


    public const int RESOLUTION_100 = 100;
	public const int RESOLUTION_200 = 200;    
	public const int RESOLUTION_300 = 300;


    ///////////////////
    //Snippet and IQA//
    ///////////////////	
	public const int SNIPPET_ENABLE = 1;
	/// <summary>
	/// SNIPPET_ENABLE_FOR_DECISION is 257, which is SNIPPET_ENABLE 1 plus the 0x100 bit (256 + 1),
	/// so a test of the low bit treats it as enabled too.
	/// </summary>
	public const int SNIPPET_ENABLE_FOR_DECISION = 257;	
	public const int SNIPPET_DISABLE = 0;

	/// <summary>
	/// Orientations 4 to 7 are 0 to 3 with VERTICAL_MIRROR 4 added: CCW_90 1 + 4 = 5, UPSIDE_DOWN 2
	/// + 4 = 6, CW_90 3 + 4 = 7. The low two bits hold the rotation and the value 4 holds the
	/// mirror.
	/// </summary>
	public const int SNIPPET_ORIENTATION_NORMAL = 0;
	public const int SNIPPET_ORIENTATION_CCW_90_DEG_ROT = 1;
	public const int SNIPPET_ORIENTATION_UPSIDE_DOWN = 2;
	public const int SNIPPET_ORIENTATION_CW_90_DEG_ROT = 3;
	public const int SNIPPET_ORIENTATION_VERTICAL_MIRROR = 4;
	public const int SNIPPET_ORIENTATION_CCW_90_DEG_ROT_VERT_MIR = 5;
	public const int SNIPPET_ORIENTATION_UPSIDE_DOWN_VERT_MIRROR = 6;
	public const int SNIPPET_ORIENTATION_CW_90_DEG_ROT_VERT_MIR = 7;

	public const int SNIPPET_COLOR_GREY_LEVEL  = 0;
	public const int SNIPPET_COLOR_BLACK_WHITE = 1;
	public const int SNIPPET_COLOR_COLOR = 2;

    //////////////////
    //ERROR MESSAGES//
    //////////////////

    public const int ERROR_MIN_STR_LEN = 256;

    /// <summary>
    /// Each error list below uses 0 for no error, so RET_OK equals the none value of the VAPI, API,
    /// DEVICE and USB codes alike.
    /// </summary>
    public const int RET_OK = 0;        //!< Equal to VAPI_ERR_NONE


    //////////////
    //VAPI Layer//
    //////////////

    public const int VAPI_ERR_NONE = 0;
    /// <summary>
    /// Each error layer reuses the same small numbers, so a code alone does not show which layer it
    /// came from: 3 is VAPI_ERR_INVALID_PARAM and also API_ERR_POLLING_THREAD.
    /// </summary>
    public const int VAPI_ERR_BASE = 0;

    public const int VAPI_ERR_ENGINE_LOAD_FAILED = 1;
    public const int VAPI_ERR_FUNCTION_NOT_SUPPORTED = 2;
    public const int VAPI_ERR_INVALID_PARAM = 3;
    public const int VAPI_ERR_INTERNAL = 4;
    public const int VAPI_ERR_DEVICEID = 5;

    public const int VAPI_ERR_API_LOCKED = 6;

    /// <summary>
    /// _VAPI_ERR_LENGTH is 7, one more than the highest VAPI code 6, which is the size of a table
    /// with one entry per code starting at 0.
    /// </summary>
    public const int _VAPI_ERR_LENGTH = 7;

    /////////
    //API  //
    /////////

    public const int API_ERR_NONE = 0;
    public const int API_ERR_DEVICE_CREATE = 1;           

    public const int API_ERR_BRIDGE_THREAD = 2;           
    public const int API_ERR_POLLING_THREAD = 3;

    public const int API_ERR_COMPRESSION_THREAD = 4;      

    public const int API_ERR_OCR_MANAGER = 5;          
    public const int API_ERR_OCR_NOT_ENABLED = 6;      

    public const int API_ERR_BUFF_ALLOC = 7;           
    public const int API_ERR_NO_USB_PORT_AVAILABLE = 8;   

    public const int API_ERR_LOG = 9;                    

    public const int API_ERR_INVALID_DEV_ID = 10;          
    public const int API_ERR_INVALID_DEV_OBJ = 11;        

    public const int API_ERR_INVALID_PARAM = 12;            
    public const int API_ERR_INVALID_STATE = 13;         

    public const int API_ERR_DEVICE = 14;

    public const int API_ERR_USB = 15;                 

    public const int API_ERR_FPGA_PROGRAMMING = 16;    

    public const int API_ERR_E2PROM_WRITE = 17;        
    public const int API_ERR_E2PROM_READ = 18;           
    public const int API_ERR_SET_TIME_LEDS = 19;           
    public const int API_ERR_SET_GAINS = 20;
    public const int API_ERR_SET_OFFSETS = 21;          

    public const int API_ERR_SERIAL_PORT = 22;

    public const int API_ERR_SEND_SERIAL_COMMAND = 23;   

    public const int API_ERR_NOT_AVAILABLE_DEVICE = 24;       

    public const int API_ERR_TRANSFER_THREAD = 25;

    public const int API_ERR_INTERNAL = 26;         
    public const int API_ERR_IQA = 27;


    /// <summary>
    /// As with the other _LENGTH values, this is the highest API code 27 plus one, and every value
    /// from 0 to 27 has a constant here.
    /// </summary>
    public const int _API_ERR_LENGTH = 28;

    /////////////
    //Device  //
    /////////////

    public const int DEVICE_ERR_NONE = 0;
    public const int DEVICE_ERR_UNKNOWN_SORTER_ERROR = 1;
    public const int DEVICE_ERR_USB = 2;
    public const int DEVICE_ERR_USB_RX_CRC = 3;
    public const int DEVICE_ERR_WAIT_FEED_DONE_TIMEOUT = 4;
    public const int DEVICE_ERR_WAIT_LAST_DOC_POCKETED_TIMEOUT = 5;
    public const int DEVICE_ERR_READ_SORTER_STATUS = 6;
    public const int DEVICE_ERR_SORTER_ERROR_PENDING = 7;
    public const int DEVICE_ERR_COMMUNICATION_FAILURE = 8;
    public const int DEVICE_ERR_FEED_FAILURE = 9;
    public const int DEVICE_ERR_FULL_POCKET = 10;
    public const int DEVICE_ERR_SAFETY = 11;
    public const int DEVICE_ERR_GET_LAST_DOC_POCKETED_ID = 12;
    public const int DEVICE_ERR_FEED_DOCUMENT = 13;
    public const int DEVICE_ERR_TRACK_NOT_CLEAR = 14;
    public const int DEVICE_ERR_SET_POCKET = 15;
    public const int DEVICE_ERR_GET_LAST_DOC_ID = 16;
    public const int DEVICE_ERR_READ_MICR_SIZE = 17;
    public const int DEVICE_ERR_READ_MICR_WAVEFORM_CHUNK = 18;
    public const int DEVICE_ERR_DIFFERENT_MICR_SIZE = 19;
    public const int DEVICE_ERR_MICR_BUFFER_OVERFLOW = 20;
    public const int DEVICE_ERR_MICR_READING = 21;
    public const int DEVICE_ERR_ACQUISITION_FAILED = 22;
    public const int DEVICE_ERR_COMPRESSION_ERR = 23;
    public const int DEVICE_ERR_READ_ERROR = 24;
    public const int DEVICE_ERR_CREATE_COMPENSATION_TABLES = 25;
    public const int DEVICE_ERR_ID_CARD = 26;
    public const int DEVICE_ERR_DEVICE_ENABLING = 27;
    public const int DEVICE_ERR_LOADING_OCR = 28;
    public const int DEVICE_ERR_CONNECTION_TIMEOUT = 29;
    public const int DEVICE_ERR_FEEDER_EMPTY = 30;
    public const int DEVICE_ERR_FREE_TRACK_FAILED = 31;
    public const int DEVICE_ERR_SOFTWARE_OVERLOAD = 32;
    public const int DEVICE_ERR_STANDBY = 33;
    public const int DEVICE_ERR_NOT_COMPATIBLE_FW = 34;
    public const int DEVICE_ERR_INVALID_SEND_PRINTER = 35;
    public const int DEVICE_ERR_UNSUPPORTED_ID_CARD = 36;
    public const int DEVICE_ERR_INVALID_PARAMETERS = 37;
    public const int DEVICE_ERR_FEEDER_LIMIT = 38;
    public const int DEVICE_ERR_WAITING_FEEDER_EMPTY = 39;
    public const int DEVICE_ERR_FEEDER_LIMIT_RESET = 40;
    public const int DEVICE_ERR_NOT_AVAILABLE_MAX_DPM = 41;
    public const int DEVICE_ERR_NOT_CALIBRATED_IMAGE = 42;
    public const int DEVICE_ERR_UPGRADE_UNSUCCESSFUL = 43;
    public const int DEVICE_ERR_NO_PREREQUISITE_FOR_UPGRADE = 44;
    /// Obsolete!
    public const int DEVICE_ERR_BUTTON_STOP = 47;
    /// Obsolete!
    public const int DEVICE_ERR_BUTTON_JAM = 48;


    /// <summary>
    /// Codes 45 and 46 have no constant, and 47 and 48 are marked obsolete, so device codes are not
    /// contiguous and a lookup by code must allow for the gaps.
    /// </summary>
    public const int DEVICE_ERR_INVALID_STATE = 49;
    public const int DEVICE_ERR_DEFAULT_POCKET = 50;

    public const int DEVICE_ERR_US_DFD_SELF_TEST = 51;

    public const int DEVICE_ERR_MISSING_FRANKING = 52;
    public const int DEVICE_ERR_FRANKING_FAILED = 53;
    //A custom print function was called before setting an extended printing.
    public const int DEVICE_ERR_EXTENDED_PARMS = 54;

    /// <summary>
    /// This is the highest device code 54 plus one, not a count of the defined codes, because of
    /// the gap at 45 and 46.
    /// </summary>
    public const int _DEVICE_ERR_LENGTH = 55;

    /////////
    //USB  //
    /////////

    public const int USB_ERR_NONE = 0;
    public const int USB_ERR_INVALID_DEVICE_NAME = 1;
    public const int USB_ERR_OPEN_DRIVER = 2;
    public const int USB_ERR_CLOSE_DRIVER = 3;
    public const int USB_ERR_GET_PIPE_INFO = 4;
    public const int USB_ERR_GET_DEVICE_DESCRIPTOR = 5;
    public const int USB_ERR_DEVICE_IO_CONTROL = 6;
    public const int USB_ERR_WRITE_BULK = 7;
    public const int USB_ERR_READ_BULK = 8;
    public const int USB_ERR_WRITE_CONTROL = 9;
    public const int USB_ERR_READ_CONTROL = 10;
    public const int USB_ERR_GET_LINK_STATE = 11;
    public const int USB_ERR_SEND_LINK_MESSAGE = 12;
    public const int USB_ERR_RECEIVE_LINK_MESSAGE = 13;
    public const int USB_ERR_PROGRAM_FPGA = 14;
    public const int USB_ERR_CHECK_FPGA = 15;
    public const int USB_ERR_WRITE_E2PROM = 16;
    public const int USB_ERR_READ_E2PROM = 17;
    public const int USB_ERR_SET_TIME_LEDS = 18;
    public const int USB_ERR_SET_GAINS = 19;
    public const int USB_ERR_SET_OFFSETS = 20;
    public const int USB_ERR_WRITE_DMA_BULK = 21;
    public const int USB_ERR_READ_DMA_BULK_PARAM = 22;
    public const int USB_ERR_READ_DMA_BULK_SETUP = 23;
    public const int USB_ERR_READ_DMA_BULK_PHASE1 = 24;
    public const int USB_ERR_READ_DMA_BULK_PHASE2 = 25;
    public const int USB_ERR_READ_DMA_BULK_CLEAR = 26;
    public const int USB_ERR_READ_ID_CARD = 27;
    public const int USB_ERR_WRITE_ID_CARD = 28;

    public const int USB_ERR_SET_DPM = 29;     

    public const int USB_INVALID_PARAM = 30;
    public const int USB_INVALID_DEVICE = 31;

    public const int USB_SYSTEM_ERROR = 32;

    /// <summary>
    /// This is the highest USB code, USB_SYSTEM_ERROR 32, plus one.
    /// </summary>
    public const int _USB_ERR_LENGTH = 33;

    };
}
