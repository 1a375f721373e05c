using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace CaptureNET
{
    /// <summary>
    /// List of error types.
    /// </summary>
    enum WSErrorTypes
    {
        /// <summary>
        /// Zero is the default value of this enum, so an unassigned field or a fresh array element
        /// reads as "no error" until something sets it. Keep no failure on zero, or unset values
        /// would be reported as that failure.
        /// </summary>
        ET_NULL =                               0,      // No error
        /// <summary>
        /// Every member has an explicit value, so adding or moving a name never renumbers the
        /// others. The values here may be stored or compared as plain integers elsewhere, so an
        /// existing number should never be reassigned. C# accepts two names with the same value
        /// without warning, but then ToString and Enum.GetName may return either name. Each new
        /// member needs an unused number.
        /// </summary>
        ET_NO_API =                             100,    // API doesn't exist on PC
        ET_NO_SCANNER =                         101,    // Scanner disconnected or powered off
        ET_NO_INIT =                            102,    // WiaScan was not initialized
        ET_SCAN_TIME_OUT =                      103,    // Request to WIA timed out
        ET_NO_FEED =                            104,    // WIA couldn't sense a document
        ET_DOUBLE_FEED =                        105,    // WIA sensed multiple docs
        ET_PAPER_JAM =                          106,    // Jam occurred
        ET_TS2_GENERIC =                        107,    // Generic scanning error
        ET_TS2_OPEN_DEVICE =                    108,    // Unable to open communication with TS2 device
        ET_POCKET_FULL =                        109,    // Pocket is full
        ET_FEEDER_LIMIT =                       110,    // Reached max number of feeding documents allowed by the device (FW 1.4.3)
        ET_ERR_USB =                            111,    // Lost connection with scanner
        ET_ERR_DEVICE =                         112,    // Lost connection with device
        ET_ERR_PENDING =                        113,    // Other errors such as over temperature
        ET_SEND_PRINT_DATA =                    114,    // Transferring printer data
        ET_NO_MEMORY =                          115,    // Memory allocation failure
        ET_POWER_ON =                           116,    // USB cable is not providing power to the device
        ET_GENERAL =                            117,    // General Error
        ET_NO_PRINT =                           118,    // Usb Cable not supplied with printer
        ET_READ_FAIL =                          119,    // Read Failed because Scanner was offline or disconnected during a read operation
        /// <summary>
        /// The 200 block follows the 100 block with a gap after 119. Codes 120 to 199 are unused,
        /// so the first block can grow without colliding with the general errors below.
        /// </summary>
        ET_GEN_INITIALIZE =                     200,    // General Error: During Initialize
        ET_GEN_GET_SCAN_INFO =                  201,    // General Error: During Scan Info
        ET_GEN_START_FEED =                     202,    // General Error: During Feed
        ET_GEN_STOP_FEED =                      203,    // General Error: During Stop Feed
        ET_GEN_SHUTDOWN =                       204,    // General Error: During Shutdown
        ET_GEN_ENDORSE =                        205,    // General Error: During Endorse
        ET_GEN_FEEDING =                        206,    // General Error: During Feeding
        ET_GEN_OP_PROCESSING =                  207,    // General Error: During Operator Processing / Converting
        /// <summary>
        /// A new range starts at 1000 and runs without gaps to 1145. Values between 208 and 999 are
        /// unnamed. Casting such an integer to this enum does not throw, and Enum.IsDefined returns
        /// false for it.
        /// </summary>
        ET_BUIC_ERROR =                         1000,   // General SemTek Error
        ET_BUIC_ERROR_NODEVICE =                1001,   // Error Function due to No Device 
        ET_BUIC_ERROR_OLDMANAGER =              1002,   // Error Function due to Old Manager 
        ET_BUIC_ERROR_ILLEGALMODE =             1003,   // Error Function due to Illegal Mode
        ET_BUIC_ERROR_NOMANAGER =               1004,   // Error Function due to No Manager
        ET_BUIC_ERROR_NOINIT =                  1005,   // Error Function due to Not Initialized
        ET_BUIC_ERROR_BADJOB =                  1006,   // Error bad job 
        ET_BUIC_ERROR_BADPARAM =                1007,   // Error bad Parameter 
        ET_BUIC_ERROR_BADFILENAME =             1008,   // Error bad file name 
        ET_BUIC_ERROR_IMAGE_TYPE =              1009,   // Error Function due to TIFF-G4 lib
        ET_BUIC_ERROR_FILE_OPEN =               1010,   // File open Error
        ET_BUIC_ERROR_MEMORY_ALLOC =            1011,   // Memory allocation failure
        ET_BUIC_ERROR_FILE_IO =                 1012,   // Error File I/O
        ET_BUIC_INV_WINDOW =                    1013,   // Error inval window handle
        ET_BUIC_OPEN_WINDOW =                   1014,   // Error open window failed
        ET_BUIC_CREATE_WINDOW =                 1015,   // Error create window failed
        ET_BUIC_CLOSE_WINDOW =                  1016,   // Error close window failed
        ET_BUIC_DISPLAY_IMAGE =                 1017,   // Error display image failed
        ET_BUIC_ERROR_MEMORY_DEALLOC =          1018,   // Error memory deallocation failed
        ET_E_OPEN_BMP_FILE =                    1019,   // Error open bmp file failed
        /// <summary>
        /// The name and the comment point different ways here. The code only fixes the value at
        /// 1020, so match on the value, not on what the name suggests.
        /// </summary>
        ET_E_TS400_NO_INIT =                    1020,   // Scanner already Initialized
        ET_BUIC_NOT_INIT =                      1021,   // Scanner was not Successfully Initialized
        ET_E_NO_SCANNER =                       1022,   // Check connection with the scanner
        ET_E_NO_DCC_SCANNER =                   1023,   // Check connection with the scanner
        ET_B1000_START_ACQ =                    1024,   // Start Acq Cmd returns abort
        ET_B1000_CLR_ERR =                      1025,   // Clr Err Cmd returns Abort
        ET_B1000_BADGE =                        1026,   // Error function due to bad seek
        ET_B1000_GET_DOC =                      1027,   // Getting the Doc error
        ET_B1000_SCSI_ACQ =                     1028,   // Acquiring SCSI Error
        ET_B1000_TIME_OUT =                     1029,   // Time out error
        ET_B1000_DMA_TRANSFER =                 1030,   // DMA Error
        ET_B1000_MAGN_READER =                  1031,   // Magnetic Ink Reader Error
        ET_B1000_SEND_CONFIG =                  1032,   // Error while sending the configuration table
        ET_B1000_NO_CHEQUES =                   1033,   // No Cheques loaded
        ET_B1000_NO_LOOP =                      1034,   // No loop capacity
        ET_B1000_NO_FEED =                      1035,   // No Feed Sent
        ET_B1000_DOUBLE_FEED =                  1036,   // Double Feed Check
        ET_B1000_TMPFILE_ERR =                  1037,   // Error While Opening Temporary File
        ET_B1000_DANGEROUS =                    1038,   // Dangerous read (Multiple documents)
        ET_B1000_PAPER_JAM =                    1039,   // Document Jammed
        ET_B1000_DISK_READ =                    1040,   // Error while opening image file
        ET_B1000_MEM_ALLOC =                    1041,   // No Memory Allocated
        ET_B1000_MEM_NOT_AVAILABLE =            1042,   // Not enough memory available or available space is larger than 4 GB
        ET_MICR_PARSE_ERROR =                   1043,   // MICR string is not valid
        ET_B1000_GRAYFILE =                     1044,   // Gray File Error
        ET_B1000_ROTATE =                       1045,   // Rotation error, file earsed and reset ret code to good
        ET_B1000_USI_COMPRESS =                 1046,   // Error while compresing
        ET_B1000_DISK_WRITE =                   1047,   // Error in saving the image file
        ET_B1000_USI_ROTATE =                   1048,   // Error in rotating the image file
        ET_BUIC_ERROR_GET_MICR =                1049,   // Error in getting the required Micr field
        ET_BUIC_ERROR_IMAGETYPE =               1050,   // Error in invalid image type
        ET_BUIC_ERROR_SETTING_MICR_TAG =        1051,   // Error in setting micr tag
        ET_BUIC_ERROR_SAME_FILENAME =           1052,   // Error in same file name given for front and back files, for one sided scanning
        ET_BUIC_ERROR_SET_MICR =                1053,   // Error in setting Micr field values
        ET_SCAN_GET_DOC =                       1054,   // this error get returns when it is unable to receive a document
        ET_FAIL_PMEC =                          1055,   // Error in PMEC hardware
        ET_SCSICMD_ERR =                        1056,   // Error in passing control blocks to scanner
        ET_ERR_LIGHTCAL =                       1057,   // Light calibration failed ( value out range )
        ET_ERR_BLACKLEVCAL =                    1058,   // Black Level calibration failed ( value out of range )
        ET_ERR_WHITELEVCAL =                    1059,   // White Level Calibration failed ( value out of range )
        ET_MICRRD_ERR =                         1060,   // MICR ( Magnetic Ink Reader ) Error
        ET_BADINSERT_ERR =                      1061,   // Bad Document insertion Error
        /// <summary>
        /// This member, and 1082 to 1087 below, carry no description of their own. Any text shown
        /// to the operator for them has to come from outside this enum.
        /// </summary>
        ET_SCAN_ERRFLASH =                      1062,
        ET_BAD_MICR =                           1063,   // Good but the data read is not required
        ET_CLEARPRT_ERR =                       1064,   // Clear Print Error
        ET_LOADPRT_ERR =                        1065,   // Print loading Error
        ET_EEREAD_ERR =                         1066,   // EEPROM reading Error
        ET_EEUPDATE_ERR =                       1067,   // EEPROM Update Error
        ET_GETDOC_ERR =                         1068,   // Get Document Error
        ET_ENDDOC_ERR =                         1069,   // End Document Error
        ET_SETDOCPOS_ERR =                      1070,   // Setting Document Position Error
        ET_EJECT_ERR =                          1071,   // Eject Cmd Error
        ET_FAIL_TMPCFG =                        1072,   // Failed to recieve a response from temporary Config file
        ET_TMPCFG_REJECTED =                    1073,   // Temporary config file is rejected
        ET_FAIL_ACQPAR =                        1074,   // Failed to recieve a response from ACQUISITION PARAMETERS
        ET_ACQPAR_REJECT =                      1075,   // ACQUISITION PARAMETERS file is rejected
        ET_PMEC_REJECTED =                      1076,   // PMEC rejected
        ET_GETSTATUS_ERR =                      1077,   // Unable to Get status
        ET_CLRERR_ERR =                         1078,   // Error Due to Clear Error
        ET_ACQTIME_OUT =                        1079,   // Time out while scanning
        ET_MICRTIME_OUT =                       1080,   // Time Out while Reading the MICR
        ET_BAD_PARAM_ERR =                      1081,   // Bad Parameter Error
        ET_E_NO_PRINT_HEAD =                    1082,
        ET_E_NO_DPI100_BW =                     1083,
        ET_E_BITS_PER_PIXEL =                   1084,
        ET_E_EXCEEDS_MAX =                      1085,
        ET_E_INIFILEPATH =                      1086,
        ET_E_CFGFILEPATH =                      1087,
        ET_E_OPEN_FONT_FILE =                   1088,   // Error opening font file
        ET_FONTFILE_ERR =                       1089,   // Font file error
        ET_ERR_DESTSELECT =                     1090,   // Destination Select Error
        ET_E_ERR_FLASH =                        1091,   // Error flash
        ET_E_HOSTSORT_TIMEOUT =                 1092,   // Time out while HOSTSORT
        ET_NOT_SUPPORTED =                      1093,   // Error function not supported
        ET_ERR_CFGCREATION =                    1094,   // General cfg creation failure
        /// <summary>
        /// The 70 inch limit in the comment is a device limit. No check in this enum enforces it.
        /// </summary>
        ET_IMAGE_TOO_LONG =                     1095,   // Document's height is larger than maximum value of Height ( 70 inches )
        ET_TS2_CALLBACK_FULL =                  1096,   // Callback buffers exceeds its limitation
        ET_FORMAT_ERR =                         1097,   // Format error
        ET_NO_DATA_AVAIL =                      1098,   // No data available
        ET_E_POST =                             1099,   // Microcode loading failure
        ET_TS2_ERR_GENERIC =                    1100,   // Generic scanning error
        ET_TS2_ERR_DEVID_NOTVALID =             1101,   // Device ID is not valid for Open2 API
        ET_TS2_ERR_NOPORTAVAILABLE =            1102,   // No port device available to communicate with TS2 device
        ET_TS2_ERR_OPENDEVICE =                 1103,   // Unable to open communication with TS2 device
        ET_TS2_ERR_NOCONNECTION =               1104,   // Device is not connected
        ET_TS2_ERR_INVALID_FUNCTION =           1105,   // Scanner might be power off
        ET_TS2_ERR_FILE_NOT_FOUND =             1106,   // Communication driver is missing
        ET_TS2_ERR_ACCESS_DENIED =              1107,   // No permission to access I/O port device
        ET_TS2_ERR_INVALID_HANDLE =             1108,   // Handle to I/O port driver invalid
        ET_TS2_NOT_ENOUGH_MEMORY =              1109,   // Not enough memory to complete the requested action or callback is bigger than maximum driver buffer allowed
        ET_TS2_ERR_INVALID_ACCESS =             1110,   // No permission to overlapped I/O device specified
        ET_TS2_ERR_INVALID_DATA =               1111,   // Data from I/O port device is not valid
        ET_TS2_ERR_BAD_UNIT =                   1112,   // Unknown unit
        ET_TS2_ERR_NOT_READY =                  1113,   // Scanner is busy or it's not connected
        ET_TS2_ERR_BAD_COMMAND =                1114,   // No valid scanner command
        ET_TS2_ERR_BAD_LENGTH =                 1115,   // No valid length for scanner command
        ET_TS2_ERR_WRITE_FAULT =                1116,   // Unable to write to I/O port device
        ET_TS2_ERR_READ_FAULT =                 1117,   // Unable to read from I/O port device or no activity on the device
        ET_TS2_ERR_GEN_FAILURE =                1118,   // No successful on device, not supported, etc
        ET_TS2_ERR_INVALID_PARAMETER =          1119,   // Parameter is not valid for this operation
        ET_TS2_ERR_IO_DEVICE =                  1120,   // Unable to write/read from/to device
        ET_TS2_ERR_INVALID_DLL =                1121,   // Not compatible communication driver
        ET_TS2_ERR_DLL_NOT_FOUND =              1122,   // Can't find the required communication driver
        ET_TS2_ERR_DEVICE_REINITIALIZATION_NEEDED =     1123,   // Scanner requires that the SDK re-initializes
        ET_TS2_ERR_DEVICE_NOT_CONNECTED =       1124,   // Device not connected
        ET_TS2_ERR_DEVICE_REINITIALIZATION_ATTEMPTED =  1125,   // SDK is re-initializing the scanner
        ET_TS2_ERR_NO_MORE_DEVICES =            1126,   // All devices already initialized and connected
        ET_TS4_UNABLE_TO_LOAD_TS4DLL =          1127,   // Unable to load printer dinamic library (.DLL)
        ET_TS2_ERR_FRANKER =                    1128,   // Franker failure
        ET_DP_UNABLE_TO_LOAD_DOCPDLL =          1129,   // Unable to load data printing dynamic library (.DLL)
        ET_USER_HALTED =                        1130,   // User requested stop feeding documents, usually by pressing "stop button"
        ET_TS2_ERR_POCKETFULL =                 1131,   // Pocket is full, may be not full but the scanner doen not have space for this document
        ET_TS2_ERR_OTHER =                      1132,   // Some error codes that apply as well
        ET_TS5_VOLTAGE_FAULT =                  1133,   // Voltage fault
        ET_TS5_SENSORBLOCKED =                  1134,   // Sensors are blocked
        ET_TS5_UNABLE_TO_LOAD_TS5DLL =          1135,   // Unable to load the required communication driver (.DLL)
        ET_TS5_AUTOALIGNMENT_FAULT =            1136,   // Unable to do auto digital alignment
        ET_CHECKENDORSEMENT_PARAM_ERROR =       1137,   // Error in the check endorsement API parameter
        ET_CHECKENDORSEMENT_MEMORY_ERROR =      1138,   // Error in the check endorsement API memory
        ET_CHECKENDORSEMENT_ROTATE_ERROR =      1139,   // Error in the check endorsement API while rotating
        ET_CHECKENDORSEMENT_BMP_FILE_ERROR =    1140,   // Error in the check endorsement API while opening the bmp file
        ET_CHECKENDORSEMENT_MIRROR_ERROR =      1141,   // Error in the check endorsement API while mirroring
        ET_CHECKENDORSEMENT_TEXT_CONVERT_ERROR =     1142,   // Special characters found in endorsement string, can not convert to font string
        ET_E_OPEN_STAT_FILE =                   1143,   // Error openning statistic file
        ET_E_READ_STAT_FILE =                   1144,   // Error reading statistic file
        ET_E_WRITE_STAT_FILE =                  1145,   // Error writing statistic file
        /// <summary>
        /// The next range starts at 2101 rather than 2100. Values 1146 to 2100 are unnamed, and
        /// each later block also starts at its hundred plus one.
        /// </summary>
        ET_API_ERR_DEVICE_CREATE =              2101,   // Error while creating the device
        ET_API_ERR_BRIDGE_THREAD =              2102,   // Error while creating the bridge thread
        ET_API_ERR_POLLING_THREAD =             2103,   // Error while creating the polling thread
        ET_API_ERR_COMPRESSION_THREAD =         2104,   // Error while creating the compression thread
        ET_API_ERR_OCR_MANAGER =                2105,   // Error while creating the OCR manager
        ET_API_ERR_OCR_NOT_ENABLED =            2106,   // Error OCR engine is not enabled
        ET_API_ERR_BUFF_ALLOC =                 2107,   // Error while allocating internal buffers
        ET_API_ERR_NO_USB_PORT_AVAILABLE =      2108,   // Error no USB port available
        ET_API_ERR_LOG =                        2109,   // Error while creating the log file
        ET_API_ERR_INVALID_DEV_ID =             2110,   // Error invalid device ID
        ET_API_ERR_INVALID_DEV_OBJ =            2111,   // Error invalid device object
        ET_API_ERR_INVALID_PARAM =              2112,   // Error API with invalid parameter
        ET_API_ERR_INVALID_STATE =              2113,   // Error API with invalid state
        ET_API_ERR_DEVICE =                     2114,   // Error device
        ET_API_ERR_USB =                        2115,   // Error USB communication
        ET_API_ERR_FPGA_PROGRAMMING =           2116,   // Error while FPGA programming
        ET_API_ERR_E2PROM_WRITE =               2117,   // Error while writing in the E2PROM
        ET_API_ERR_E2PROM_READ =                2118,   // Error while reading from E2PROM
        ET_API_ERR_SET_TIME_LEDS =              2119,   // Error while setting time leds
        ET_API_ERR_SET_GAINS =                  2120,   // Error while sending gains tables
        ET_API_ERR_SET_OFFSETS =                2121,   // Error while sending offsets tables
        ET_API_ERR_SERIAL_PORT =                2122,   // Error opening serial port
        ET_API_ERR_SEND_SERIAL_COMMAND =        2123,   // Error sending command over serial port
        ET_API_ERR_NOT_AVAILABLE_DEVICE =       2124,   // Error not available device
        ET_API_ERR_TRANSFER_THREAD =            2125,   // Error while creating the transfer thread
        ET_API_ERR_INTERNAL =                   2126,   // Abnormal internal error
        ET_API_ERR_IQA =                        2127,   // Error IQA
        /// <summary>
        /// The device range starts at 2201 and ends at 2252, leaving 2128 to 2200 free for the
        /// range above.
        /// </summary>
        ET_DEVICE_ERR_UNKNOWN_SORTER_ERROR =    2201,   // Error sorter with no error state
        ET_DEVICE_ERR_USB =                     2202,   // Error no communication with the USB port device
        ET_DEVICE_ERR_USB_RX_CRC =              2203,   // Error corrupted data received over the USB port device
        ET_DEVICE_ERR_WAIT_FEED_DONE_TIMEOUT =  2204,   // Error feed done event time-out
        ET_DEVICE_ERR_WAIT_LAST_DOC_POCKETED_TIMEOUT =  2205,   // Error last document pocketed event time-out
        ET_DEVICE_ERR_READ_SORTER_STATUS =      2206,   // Error sorter status reading
        ET_DEVICE_ERR_SORTER_ERROR_PENDING =    2207,   // Pending sorter error
        ET_DEVICE_ERR_COMMUNICATION_FAILURE =   2208,   // Error communication with the sorter
        ET_DEVICE_ERR_FEED_FAILURE =            2209,   // Error while feeding a document
        ET_DEVICE_ERR_FULL_POCKET =             2210,   // Error document pocket full
        ET_DEVICE_ERR_SAFETY =                  2211,   // Error safety
        ET_DEVICE_ERR_GET_LAST_DOC_POCKETED_ID =        2212,   // Error while reading the last document pocketed ID
        ET_DEVICE_ERR_FEED_DOCUMENT =           2213,   // Error while calling the feed document command
        ET_DEVICE_ERR_TRACK_NOT_CLEAR =         2214,   // Error track is not clear
        ET_DEVICE_ERR_SET_POCKET =              2215,   // Error set pocket
        ET_DEVICE_ERR_GET_LAST_DOC_ID =         2216,   // Error while reading the last document ID
        ET_DEVICE_ERR_READ_MICR_SIZE =          2217,   // Error while reading MICR size
        ET_DEVICE_ERR_READ_MICR_WAVEFORM_CHUNK =        2218,   // Error while reading a MICR waveform chunk
        ET_DEVICE_ERR_DIFFERENT_MICR_SIZE =     2219,   // Error different MICR size between MICR chunks
        ET_DEVICE_ERR_MICR_BUFFER_OVERFLOW =    2220,   // Error MICR buffer overflow
        ET_DEVICE_ERR_MICR_READING =            2221,   // Error MICR reading
        ET_DEVICE_ERR_ACQUISITION_FAILED =      2222,   // Error while acquiring the image in the device
        ET_DEVICE_ERR_COMPRESSION_ERR =         2223,   // Error while compressing the image
        ET_DEVICE_ERR_READ_ERROR =              2224,   // Error while reading the image
        ET_DEVICE_ERR_CREATE_COMPENSATION_TABLES =      2225,   // Error while creating the compensation tables
        ET_DEVICE_ERR_ID_CARD =                 2226,   // Error ID card
        ET_DEVICE_ERR_DEVICE_ENABLING =         2227,   // Error while enabling device
        ET_DEVICE_ERR_LOADING_OCR =             2228,   // Error while loading OCR
        ET_DEVICE_ERR_CONNECTION_TIMEOUT =      2229,   // Error connection timeout
        ET_DEVICE_ERR_FEEDER_EMPTY =            2230,   // Error feeder empty
        ET_DEVICE_ERR_FREE_TRACK_FAILED =       2231,   // Error while freeing tracks
        ET_DEVICE_ERR_SOFTWARE_OVERLOAD =       2232,   // Error software overload
        ET_DEVICE_ERR_STANDBY =                 2233,   // Error entering standby mode
        ET_DEVICE_ERR_NOT_COMPATIBLE_FW =       2234,   // Error firmware not compatible
        ET_DEVICE_ERR_INVALID_SEND_PRINTER =    2235,   // Error printer data not received before printing
        ET_DEVICE_ERR_UNSUPPORTED_ID_CARD =     2236,   // Error unsupported ID card
        ET_DEVICE_ERR_INVALID_PARAMETERS =      2237,   // Error invalid parameters
        ET_DEVICE_ERR_FEEDER_LIMIT =            2238,   // Error feeder limit exceeded
        ET_DEVICE_ERR_WAITING_FEEDER_EMPTY =    2239,   // Error waiting feeder empty
        ET_DEVICE_ERR_FEEDER_LIMIT_RESET =      2240,   // Error resetting feeder limit
        ET_DEVICE_ERR_NOT_AVAILABLE_MAX_DPM =   2241,   // Error maximum DPM value not available
        ET_DEVICE_ERR_NOT_CALIBRATED_IMAGE =    2242,   // Error not calibrated image
        ET_DEVICE_ERR_UPGRADE_UNSUCCESSFUL =    2243,   // Error while upgrading the device
        ET_DEVICE_ERR_NO_PREREQUISITE_FOR_UPGRADE =     2244,   // Error no prerequisites for upgrade
        ET_DEVICE_ERR_BUTTON_STOP =             2245,   // Error stop button detected
        ET_DEVICE_ERR_BUTTON_JAM =              2246,   // Error jam button detected
        ET_DEVICE_ERR_INVALID_STATE =           2247,   // Error set jam &/or stop command requested while device is in invalid state
        /// <summary>
        /// After this error the device pockets are back at their defaults. A caller that set its
        /// own pocket list cannot assume that list is still in force.
        /// </summary>
        ET_DEVICE_ERR_DEFAULT_POCKET =          2248,   // Error set list of pockets to be used, but some or all of the pocket numbers are not valid.  All pockets are back to the default values.
        ET_DEVICE_ERR_US_DFD_SELF_TEST =        2249,   // Error no additional prerequisites required to perform the devices ultrasonics self test.
        /// <summary>
        /// Documents processed after this error are missing only the franking part of the printed
        /// line, so they are not rejected for that reason alone.
        /// </summary>
        ET_DEVICE_ERR_MISSING_FRANKING =        2250,   // Error franker expectd, but not found by the printer.  All doc processed during the run that encounter this error will not have the Franking portion of the printed line identifiers
        ET_DEVICE_ERR_FRANKING_FAILED =         2251,   // The printer detected a failure to franking, doc is send to reject pocket.
        /// <summary>
        /// Despite its comment, this member has a value of its own, 2252, and can be returned and
        /// matched like any other.
        /// </summary>
        ET_DEVICE_ERR_EXTENDED_PARMS =          2252,   // The ET_DEVICE_ERR_EXTENDED_PARMS error code is missing from the SDK RN19844
        /// <summary>
        /// The USB range runs from 2301 to 2332.
        /// </summary>
        ET_USB_ERR_INVALID_DEVICE_NAME =        2301,   // Error invalid device name
        ET_USB_ERR_OPEN_DRIVER =                2302,   // Error while opening the USB driver
        ET_USB_ERR_CLOSE_DRIVER =               2303,   // Error while closing the USB driver
        ET_USB_ERR_GET_PIPE_INFO =              2304,   // Error while reading pipe information
        ET_USB_ERR_GET_DEVICE_DESCRIPTOR =      2305,   // Error while reading the device descriptor
        ET_USB_ERR_DEVICE_IO_CONTROL =          2306,   // Function DeviceIOControl returns an error
        ET_USB_ERR_WRITE_BULK =                 2307,   // Error writing in BULK transfer
        ET_USB_ERR_READ_BULK =                  2308,   // Error reading in BULK transfer
        ET_USB_ERR_WRITE_CONTROL =              2309,   // Error writing in CONTROL transfer
        ET_USB_ERR_READ_CONTROL =               2310,   // Error reading in CONTROL transfer
        ET_USB_ERR_GET_LINK_STATE =             2311,   // Error in reading the USB link state
        ET_USB_ERR_SEND_LINK_MESSAGE =          2312,   // Error in sending a message with the IOT protocol
        ET_USB_ERR_RECEIVE_LINK_MESSAGE =       2313,   // Error in receiving a message with the IOT protocol
        ET_USB_ERR_PROGRAM_FPGA =               2314,   // Error in programming the FPGA in the device
        ET_USB_ERR_CHECK_FPGA =                 2315,   // Error checking the FPGA after the programming sequence
        ET_USB_ERR_WRITE_E2PROM =               2316,   // Error while writing in E2PROM
        ET_USB_ERR_READ_E2PROM =                2317,   // Error while reading from E2PROM
        ET_USB_ERR_SET_TIME_LEDS =              2318,   // Error while setting the time for the leds
        ET_USB_ERR_SET_GAINS =                  2319,   // Error while sending gain tables
        ET_USB_ERR_SET_OFFSETS =                2320,   // Error while sending offset tables
        ET_USB_ERR_WRITE_DMA_BULK =             2321,   // Error while writing bulk using DMA
        ET_USB_ERR_READ_DMA_BULK_PARAM =        2322,   // Error while sending the read parameters
        ET_USB_ERR_READ_DMA_BULK_SETUP =        2323,   // Error before the data phase (ZLPi and/or Data Ready)
        ET_USB_ERR_READ_DMA_BULK_PHASE1 =       2324,   // Error while reading data (Stage 1)
        ET_USB_ERR_READ_DMA_BULK_PHASE2 =       2325,   // Error while reading data (Stage 2)
        ET_USB_ERR_READ_DMA_BULK_CLEAR =        2326,   // Error while doing data clear (to discard data in the FIFO)
        ET_USB_ERR_READ_ID_CARD =               2327,   // Error while reading the ID indicator
        ET_USB_ERR_WRITE_ID_CARD =              2328,   // Error while writing the ID indicator
        ET_USB_ERR_SET_DPM =                    2329,   // Error while setting the DPM
        ET_USB_INVALID_PARAM =                  2330,   // Error Coms with payload of wrong size
        ET_USB_INVALID_DEVICE =                 2331,   // Error trying to send data to shutdown device
        ET_USB_SYSTEM_ERROR =                   2332,   // MS Driver error (ERROR_GEN_FAILURE)
        /// <summary>
        /// This block starts at 3000, on the round thousand, unlike the blocks in the 2000s. Values
        /// 2333 to 2999 are unnamed.
        /// </summary>
        ET_CSD_NODEVICE =                       3000,   // Cannot find print device
        ET_CSD_BADFILE =                        3001,   // Configuration file does not exist/not proper configuration file/Memory full
        ET_CSD_BADPARM =                        3002,   // Incompatible parameters or values
        ET_CSD_NOPAPER =                        3003,   // Printer out of paper or ribbon
        ET_CSD_JAM =                            3004,   // Printer ribbon jammed
        ET_CSD_COVEROPEN =                      3005,   // Printer ribbon chassis not closed
        ET_CSD_NOTREADY =                       3006,   // Printer is turned off
        ET_CSD_HARDERROR =                      3007,   // Fan problem or hardware inconsistency
        ET_CSD_NOTSELECTED =                    3008,   // Cannot find device
        ET_CSD_DOUBLEFEED =                     3009,   // Printer failed to feed or failed to hold single doc
        ET_CSD_NOMEM =                          3010,   // No memory
        ET_CSD_UNKNOWN =                        3011,   // API, configuration, or driver error
        ET_CSD_CANCEL =                         3012,   // Printer cancelled
        ET_CSD_NOCARTRIDGE =                    3013,   // Printer cartridge not found
        ET_CSD_DELIVERYFULL =                   3014,   // Output full
        ET_CSD_TIMEOUT =                        3015,   // Time-out
        ET_CSD_SOFTWARE =                       3016,   // Software fault
        ET_CSD_NOTFINDMODULE =                  3017,   // In functionsDLL cannot find module
        ET_CSD_DRIVERBUSY =                     3018,   // Driver or API internally error
        /// <summary>
        /// This block has only five codes, 4000 to 4004. Several of its comments are operator
        /// instructions, not descriptions of the failure.
        /// </summary>
        ET_EP_TRACK_ERROR =                     4000,   // Check that the document path is clear
        ET_EP_START_UP =                        4001,   // This could be a driver mismatch, or a hardware problem
        ET_EP_GENERAL =                         4002,   // General Error.
        /// <summary>
        /// This code has the same meaning as ET_CSD_JAM (3004) but a different number. Code that
        /// treats all jams alike must test both values, and ET_PAPER_JAM, ET_B1000_PAPER_JAM and
        /// ET_ERR_PAPER_JAM as well.
        /// </summary>
        ET_EP_PAPER_JAM =                       4003,   // Printer ribbon jammed
        ET_EP_POCKET_FULL =                     4004,   // Remove documents from the pocket
        /// <summary>
        /// The 5000 block starts with its own "unknown" code. It is separate from ET_GENERAL (117)
        /// and ET_TS2_GENERIC (107), so a catch-all check must name each one.
        /// </summary>
        ET_ERR_UNKNOWN =                        5000,   // Unknown error
        ET_ERR_TYPE =                           5001,   // Error device type
        ET_ERR_OPENED =                         5002,   // Error already device opened
        ET_ERR_NO_PRINTER =                     5003,   // Error not installed printer driver
        ET_ERR_NO_TARGET =                      5004,   // Error no target
        ET_ERR_NO_MEMORY =                      5005,   // Error could not allocate memory
        ET_ERR_HANDLE =                         5006,   // Error device handle
        ET_ERR_TIMEOUT =                        5007,   // Error time out error
        ET_ERR_ACCESS =                         5008,   // Error specified device exclusively, temporary error
        ET_ERR_PARAM =                          5009,   // Error parameters
        ET_ERR_NOT_SUPPORT =                    5010,   // Error not supported
        ET_ERR_OFFLINE =                        5011,   // Error printer offline
        ET_ERR_NOT_EPSON =                      5012,   // Error not Epson endorsable printer (Epson standard commands not supported)
        ET_ERR_WITHOUT_CB =                     5013,   // Error callback not registered
        ET_ERR_BUFFER_OVER_FLOW =               5014,   // Error Request is out of buffer size
        ET_ERR_REGISTRY =                       5015,   // Error registry
        ET_ERR_ENABLE =                         5016,   // Error function not enabled
        /// <summary>
        /// Despite the name, the comment says this is about the image buffer, not the disk.
        /// </summary>
        ET_ERR_DISK_FULL =                      5017,   // Error image buffer full
        ET_ERR_NO_IMAGE =                       5018,   // Error no image
        ET_ERR_ENTRY_OVER =                     5019,   // Error maximum number of entries is already entered
        ET_ERR_CROPAREAID =                     5020,   // Error area ID is already used
        ET_ERR_EXIST =                          5021,   // Error exists already
        ET_ERR_NOT_FOUND =                      5022,   // Error can not found the specified data
        ET_ERR_IMAGE_FILEOPEN =                 5023,   // Error failed to file open
        ET_ERR_IMAGE_UNKNOWNFORMAT =            5024,   // Error unknown file format
        ET_ERR_IMAGE_FAILED =                   5025,   // Error failed conversion processing
        ET_ERR_WORKAREA_NO_MEMORY =             5026,   // Error failed memory allocation for conversion processing
        ET_ERR_WORKAREA_UNKNOWNFORMAT =         5027,   // Error failed transmit and receive window message
        /// <summary>
        /// This member has no description. It sits between two codes about the conversion work
        /// area.
        /// </summary>
        ET_ERR_WORKAREA_FAILED =                5028,
        /// <summary>
        /// The comment repeats the one on ET_ERR_IMAGE_FILEOPEN, but the value here is 5029, not
        /// 5023. Keep the two apart when mapping codes to messages.
        /// </summary>
        ET_ERR_IMAGE_FILEREAD =                 5029,   // Error failed to file open
        ET_ERR_PAPERINSERT_TIMEOUT =            5030,   // Error collating time-out
        ET_ERR_EXEC_FUNCTION =                  5031,   // Error insert function is executed already
        ET_ERR_EXEC_MICR =                      5032,   // Error reading micro line is executed already
        ET_ERR_EXEC_SCAN =                      5033,   // Error reading image is executed already
        ET_ERR_SS_NOT_EXIST =                   5034,   // Error spool session or spool file make failure
        ET_ERR_SPL_NOT_EXIST =                  5035,   // Error spool file doesnt exist
        ET_ERR_SPL_PAUSED =                     5036,   // Error spooler was already been suspended
        ET_ERR_RESET =                          5037,   // Error reset action
        ET_ERR_THREAD =                         5038,   // Error thread end in unusual
        ET_ERR_ABORT =                          5039,   // Error abort action
        ET_ERR_MICR =                           5040,   // Error MICR line error (Generic)
        ET_ERR_SCAN =                           5041,   // Error paper error (Generic)
        ET_ERR_LINE_OVERFLOW =                  5042,   // Error printing area over
        ET_ERR_NOT_EXEC =                       5043,   // Error environment is not ready (Not execute printed or GetStatusEx)
        ET_ERR_DATA_INVALID =                   5044,   // Error data is invalid
        ET_ERR_SIZE =                           5045,   // Error size is invalid
        ET_ERR_PAPER_PILED =                    5046,   // Error no paper on paper hopper
        ET_ERR_PAPER_JAM =                      5047,   // Error paper jam
        ET_ERR_COVER_OPEN =                     5048,   // Error cover open
        ET_ERR_MICR_NODATA =                    5049,   // Error paper transportation no data
        ET_ERR_MICR_BADDATA =                   5050,   // Error paper transportation error
        ET_ERR_MICR_PARSE =                     5051,   // Error MICR line analysis error
        ET_ERR_MICR_NOISE =                     5052,   // Error MICR line reading error
        ET_ERR_SCN_COMPRESS =                   5053,   // Error compression of scanned image
        ET_ERR_PAPER_EXIST =                    5054,   // Error paper is not set
        ET_ERR_PAPER_INSERT =                   5055,   // Error paper insertion error
        ET_ERR_LESS_CHECKS =                    5056,   // Error number of cheque is not correspondence
        /// <summary>
        /// This code is tied to image quality inspection and sits apart from ET_API_ERR_IQA (2127)
        /// and ET_PN_ERR_IQA_INTERN (7038).
        /// </summary>
        ET_ERR_SCN_IQA =                        5057,   // SP-11001 Error performing IQA inspection
        ET_ERR_BARCODE_NODATA =                 5058,   // Error paper transportation no data
        ET_ERR_UNLOCKED =                       5059,   // Error Thread is running
        /// <summary>
        /// This member has no description.
        /// </summary>
        ET_ERR_NET_CONNECTED =                  5060,
        ET_ERR_MSRW_NODATA =                    5061,   // Error Magnetic stripe is not written
        ET_ERR_IMAGE_FILEREMOVE =               5062,   // Error image buffer or image file cannot delete
        ET_ERR_PRINT_DATA_LENGTH_EXCEED =       5063,   // Error The printed data is larger than the print image format (ScanMode)
        ET_ERR_PRINT_DATA_UNRECEIVE =           5064,   // Error endorse the printed data of scan image without receiving in advance
        ET_ERR_INK_STATUS =                     5065,   // Error ink empty, please replace. Printing stop.
        ET_ERR_EXEC_SCAN_CHECK_CONTINUOUS =     5066,   // Error check image reading operation is already executed (continuous)
        ET_ERR_EXEC_SCAN_CHECK_ONEBYONE =       5067,   // Error check image reading operation is already executed (one by one)
        ET_ERR_EXEC_SCAN_IDCARD =               5068,   // Error item image reading operation is already executed
        ET_ERR_EXEC_PRINT_ROLLPAPER =           5069,   // Error roll paper printing is already executed
        ET_ERR_EXEC_PRINT_VALIDATION =          5070,   // Error validation printing is already executed
        // *** Remote Deposit Manager Specific ***          
        ET_RDM_GEN =                            6000,   // Common Error with detailed code
        /// <summary>
        /// The block headed above starts at 6000, the general code that comes with a detailed code
        /// of its own, and runs to 6016. Values 5071 to 5999 are unnamed.
        /// </summary>
        ET_RDM_NO_SERVICE =                     6001,   // service is inactive
        ET_RDM_INVALID_USER_ID =                6002,   // invalid client guid
        ET_RDM_ALREADY_CLAIMED =                6003,   // Another user already claimed device
        ET_RDM_NOT_CONNECTED =                  6004,   // Operation is invalid because of connection state
        ET_RDM_CLAIM_FAILED =                   6005,   // Claim device failed.
        ET_RDM_NOT_CLAIMED =                    6006,   // Release device failed.
        ET_RDM_START_FAILED =                   6007,   // Start operation failed
        ET_RDM_UNABLE =                         6008,   // Generic RDM Error
        /// <summary>
        /// This member has no description. The general failure in this block is ET_RDM_UNABLE,
        /// 6008.
        /// </summary>
        ET_RDM_EXCEPTION =                      6009,
        /// <summary>
        /// The fault codes 6010 to 6015 follow the result blob ids 40 to 45 in order. For example,
        /// id 42 maps to 6012 (6010 + 42 - 40). If one of these is renumbered or a new one is put
        /// in the middle, that one-to-one pairing is lost.
        /// </summary>
        ET_RDM_SCANNER_FAULT =                  6010,   // Error in result blob, sequence32 id 40 indicates scanner fault error
        ET_RDM_TRACK_FAULT =                    6011,   // Error in result blob, sequence32 id 41 indicates track fault error
        ET_RDM_MICR_FAULT =                     6012,   // Error in result blob, sequence32 id 42 indicates micr reader fault error
        ET_RDM_IMAGE_FAULT =                    6013,   // Error in result blob, sequence32 id 43 indicates image fault error
        ET_RDM_DEVICE_FAULT =                   6014,   // Error in result blob, sequence32 id 44 indicates device fault error
        ET_RDM_MSR_FAULT =                      6015,   // Error in result blob, sequence32 id 45 indicates msr fault error
        ET_RDM_TIMEOUT =                        6016,   // Device operation timed out
        // *** Pure Network Specific ***        
        ET_PN_ERR_OK =                          7000,   // Operation ok
        /// <summary>
        /// The block headed above starts with ET_PN_ERR_OK at 7000, which its comment calls
        /// "Operation ok". It is not zero, so a test for success against ET_NULL alone will treat
        /// 7000 as an error.
        /// </summary>
        ET_PN_ERR_NOT_CONNECTED =               7001,   // Not connected to PN 
        ET_PN_ERR_GUID_SET =                    7002,   // GUID already setted for client
        ET_PN_ERR_NO_GUID =                     7003,   // No GUID setted for client
        ET_PN_ERR_BAD_GUID =                    7004,   // Not valid GUID
        ET_PN_ERR_BAD_PARAM =                   7005,   // Not valid parameters
        ET_PN_ERR_FILE =                        7006,   // File open or read/write error
        ET_PN_ERR_MEM =                         7007,   // General memory error
        ET_PN_ERR_LINK =                        7008,   // Link busy
        /// <summary>
        /// The suffix 1 keeps this name apart from ET_PN_ERR_INV_STATE2 (7086). Both are described
        /// as an invalid state but have different numbers.
        /// </summary>
        ET_PN_ERR_INV_STATE1 =                  7009,   // Not valid state
        ET_PN_ERR_INV_XML =                     7010,   // Not valid format file
        ET_PN_ERR_INV_DOCID =                   7011,   // Not valid doc ID
        ET_PN_ERR_DEV_FAIL =                    7012,   // Failed on DLL device
        ET_PN_ERR_BRIDGE_FAIL =                 7013,   // Failed on bridge thread
        ET_PN_ERR_POLL_FAIL =                   7014,   // Failed on poll thread
        ET_PN_ERR_COMP_THREAD_CONN =            7015,   // Failed on compensation thread for connection with DLL device
        ET_PN_ERR_OCR_GEN =                     7016,   // General OCR error
        ET_PN_ERR_OCR_FONT =                    7017,   // OCR font file error
        ET_PN_ERR_BUF =                         7018,   // General buffer error
        ET_PN_ERR_NO_USB =                      7019,   // No available USB port
        ET_PN_ERR_FUNC_WRITE =                  7020,   // Failed in create addr file function
        ET_PN_ERR_API_METHOD =                  7021,   // API method error
        ET_PN_ERR_INV_DEV =                     7022,   // Not valid based device
        ET_PN_ERR_INV_API_PARAM =               7023,   // Not valid parameters for API
        ET_PN_ERR_INV_API_STATE =               7024,   // Not valid state for API
        ET_PN_ERR_DEV_METHOD =                  7025,   // Device method error
        ET_PN_ERR_DEV_METHOD_USB =              7026,   // Device method error with USB
        ET_PN_ERR_FPGA =                        7027,   // Failed on FPGA
        ET_PN_ERR_E2PROM_WRITE =                7028,   // Error on E2PROM write
        ET_PN_ERR_E2PROM_READ =                 7029,   // Error on E2PROM read
        ET_PN_ERR_SET_LED =                     7030,   // Error on setting LED params
        ET_PN_ERR_SET_GAINS =                   7031,   // Error on setting gains params
        ET_PN_ERR_SET_OFFSETS =                 7032,   // Error on setting offsets params
        ET_PN_ERR_SERIAL =                      7033,   // Generic error on serial port
        ET_PN_ERR_SERIAL_PORT =                 7034,   // Error in open serial port
        ET_PN_ERR_NO_DEV_FEATURE =              7035,   // Not available device feature
        ET_PN_ERR_TRANSFER =                    7036,   // Error in transfer thread
        ET_PN_ERR_API_INTERN =                  7037,   // General internal API error
        ET_PN_ERR_IQA_INTERN =                  7038,   // Internal IQA error
        ET_PN_ERR_FUNCTION =                    7039,   // General device error
        ET_PN_ERR_UNK_SORTER =                  7040,   // Unknown sorter error
        ET_PN_ERR_COM =                         7041,   // USB communication error
        ET_PN_ERR_CRC =                         7042,   // USB data crc error
        ET_PN_ERR_FEED_DONE_TIMEOUT =           7043,   // Timeout of received feeed done event
        ET_PN_ERR_LAST_DOC_TIMEOUT =            7044,   // Timeout of received last doc event
        ET_PN_ERR_SORTER_STAT =                 7045,   // Error reading sorter status
        /// <summary>
        /// Codes 7046 to 7050 and 7053 are the "pending" errors in this block. They are spread
        /// across the range, not grouped, so a range test will not pick them out alone.
        /// </summary>
        ET_PN_ERR_JAM =                         7046,   // Pending error -- JAM
        ET_PN_ERR_SORTER_COMM =                 7047,   // Pending error -- sorter communication failure
        ET_PN_ERR_FEED =                        7048,   // Pending error -- feed failure
        ET_PN_ERR_FULL_POCKET =                 7049,   // Pending error -- full pocket
        ET_PN_ERR_COVER_OPEN =                  7050,   // Pending error -- snifter open
        ET_PN_ERR_LAST_POCKET_ID =              7051,   // Error reading last doc poketed id
        ET_PN_ERR_FEED_COMMAND =                7052,   // Error sorter feed document
        ET_PN_ERR_TRACK_CLEAR =                 7053,   // Pending error -- track not clear to feed
        ET_PN_ERR_SET_POCKET =                  7054,   // Error setting pocket to be used
        ET_PN_ERR_LAST_ID =                     7055,   // Error reading last doc id
        ET_PN_ERR_MICR_SIZE =                   7056,   // Error reading micr size
        ET_PN_ERR_MICR_CHUNK =                  7057,   // Error reading micr file chunk
        ET_PN_ERR_MICR_RET_SIZE =               7058,   // Error in micr returned data size
        ET_PN_ERR_MICR_BUFF =                   7059,   // Error in micr buffer behavior
        ET_PN_ERR_MICR_READ =                   7060,   // Error reading micr
        ET_PN_ERR_NO_IMAGE =                    7061,   // Not avaible image
        ET_PN_ERR_COMP_THREAD =                 7062,   // Error in compenstation thread
        ET_PN_ERR_SORTER_READ =                 7063,   // Error reading data from sorter from FPGA
        ET_PN_ERR_COMP_TABLE =                  7064,   // Error creating compensation tables
        ET_PN_ERR_ID_DECODE =                   7065,   // Error decoding ID card
        ET_PN_ERR_APP_NOT_AVAIL =               7066,   // Application no available function
        ET_PN_ERR_OCR_ENGINE =                  7067,   // Error OCR engine fail
        ET_PN_ERR_TIMEOUT =                     7068,   // Device fail connecting, feeding time out
        ET_PN_ERR_FEED_EMPTY =                  7069,   // No document was not feeded
        ET_PN_ERR_TRACK_FAIL =                  7070,   // Attempt to clear paper path failed
        ET_PN_ERR_SOFTWARE =                    7071,   // Attempt to feed document during poll thread rate but above software limitations
        ET_PN_ERR_STANDBY =                     7072,   // Error entering standby mode
        ET_PN_ERR_FIRMWARE =                    7073,   // Firmware error
        ET_PN_ERR_INV_PRINTER_DATA =            7074,   // Printer data is not transferred to sorter
        ET_PN_ERR_BAD_ID_CARD =                 7075,   // Error while capturing ID card image
        ET_PN_ERR_INV_DEV_PARAM =               7076,   // Not supported in device parameter
        ET_PN_ERR_FEED_LIMIT =                  7077,   // Feed limit error
        ET_PN_ERR_FEED_EMPTY_WAIT =             7078,   // Wainting for feed empty error
        ET_PN_ERR_FEED_RESET =                  7079,   // Feed counter reset error
        ET_PN_ERR_NO_MAX_DPM =                  7080,   // Max DPM error
        ET_PN_ERR_NO_CAL =                      7081,   // Calibration error
        ET_PN_ERR_UPGRADE_FAIL =                7082,   // Error upgrade
        ET_PN_ERR_UPGRADE_PREREQ =              7083,   // Error with prereq to upgrade
        ET_PN_ERR_BUTTON_STOP =                 7084,   // Stop button error
        ET_PN_ERR_BUTTON_JAM =                  7085,   // Jam button error
        ET_PN_ERR_INV_STATE2 =                  7086,   // Not valid state error
        ET_PN_ERR_POCKET =                      7087,   // Error for set list of pockets to be used, but some or all of the pocket numbers are not valid.  All pockets are back to the default values.
        ET_PN_ERR_DFD_TEST_FAIL =               7088,   // No prerequisite errors where found, but failures to perform US DFD self test relate to the devices transports.
        ET_PN_ERR_FRANK_CALL =                  7089,   // Franker call fail
        ET_PN_ERR_FRANK_FAIL =                  7090,   // Franker error
        ET_PN_ERR_EXT_PARAM =                   7091,   // Device with no support for extended params
        /// <summary>
        /// This member has no description.
        /// </summary>
        ET_PN_ERR_LIFT_MOVE =                   7092,
        ET_PN_ERR_XML =                         7093,   // XMl error (pn)
        ET_PN_ERR_SYS_FILE =                    7094,   // System file fail
        ET_PN_ERR_MEM_MAP =                     7095,   // System memory map fail
        ET_PN_ERR_INIT_MAIL =                   7096,   // System monitor could not init the MAILSLOT interface
        ET_PN_ERR_INV_POINT =                   7097,   // System Invalid application pointer
        ET_PN_ERR_MEM_ALLOC =                   7098,   // System Failed to allocate memory
        ET_PN_ERR_WRITE_MAIL =                  7099,   // API could not write MAILSLOT
        ET_PN_ERR_TIMEOUT_MAIL =                7100,   // API timeout on writing MAILSLOT
        ET_PN_ERR_READ_MAIL =                   7101,   // System could not open MAILSLOT read fail
        ET_PN_ERR_FIFO_MAIL =                   7102,   // System could not get current MAILSLOT maximum size message
        ET_PN_ERR_WRITE_MAIL_ACK =              7103,   // MAILSLOT write ok but GetlastError is different for 0 (file change)
        ET_PN_ERR_COM_DEV =                     7104,   // Device communication fail
        ET_PN_ERR_INV_PARAM =                   7105,   // Invalid parameter values
        /// <summary>
        /// The 32768 byte limit in the comment is a device limit. It is not checked by this enum.
        /// </summary>
        ET_PN_ERR_DATA_LENGTH =                 7106,   // Sum of line lengths in document exceeds 32768 bytes
        /// <summary>
        /// This member sits one above the highest real code, 7106. Any new code must go below it,
        /// or it will no longer be the largest value. It has no description of a failure.
        /// </summary>
        ET_THE_END =                            7107
    }
}
