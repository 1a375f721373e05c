/*
 * Exposes the native VisionAPI.dll to C# as static P/Invoke methods, together with the structs and
 * enums that cross that boundary. Every extern binds by an exact exported symbol with stdcall and
 * ANSI strings. Callers pass device ids, StringBuilder or byte buffers they have sized themselves,
 * and ref structs that the native side fills. Image results arrive as structs holding a pointer to
 * an array of CompressedImage entries; the CompImage properties walk that array, and GetBytes
 * copies each buffer into managed memory before it becomes a Bitmap or a file. Struct field order
 * and marshaling attributes define the native memory layout, so both must follow the native
 * declarations exactly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CaptureNET
{
    internal class VisionAPI
    {
        /// <summary>
        /// Every import below names this library. The loader resolves it on the first call to any
        /// extern, so a missing DLL shows up as DllNotFoundException at that first call rather than
        /// at startup.
        /// </summary>
        public const string APIRefLib = "VisionAPI.dll";


        /// <summary>
        /// EntryPoint holds the exported symbol itself, so the managed method name can be anything
        /// but the string must match the export character for character; if the export changes, the
        /// first call fails with EntryPointNotFoundException.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?OnLine@@YGHK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OnLine(UInt32 lngDeviceID);
        /// <summary>
        /// StartUp is the only import that takes a window handle and a message number; its UInt32
        /// result has the same type as the device id argument that the other calls take.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?StartUp@@YGKPAUHWND__@@I@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 StartUp(IntPtr Handle, Int32 SorterMessage);
        [DllImport(APIRefLib, EntryPoint = "?ShutDown@@YGHK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ShutDown(UInt32 lngDeviceID);
        [DllImport(APIRefLib, EntryPoint = "?ChangeParameters@@YGHK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ChangeParameters(UInt32 lngDeviceID);
        [DllImport(APIRefLib, EntryPoint = "?StartFeeding@@YGHK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int StartFeeding(UInt32 lngDeviceID);
        [DllImport(APIRefLib, EntryPoint = "?StopFeeding@@YGHK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int StopFeeding(UInt32 lngDeviceID);
        /// <summary>
        /// The three ref arguments let the native side write back a pointer, a length and a Devices
        /// struct; that struct's StringDesc field travels as a pointer to an ANSI string.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?GetIDCardDescription@@YGHKPAPADPAHPAU_tagDevices@@@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetIDCardDescription(UInt32 lngDeviceID, ref IntPtr pstrDescription, ref Int32 lngMaxLen, ref Devices pDevicesStruct);
        /// <summary>
        /// This overload and the later one that takes the id as UInt32 bind the same export; C#
        /// chooses between them by the type of the second argument, so an int literal selects this
        /// overload.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?GetSorterParameter@@YGHKGPAU_AParameter@@@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetSorterParameter(UInt32 lngDeviceID, Int32 intParamId, ref AParameter pParamStruct);

        /// <summary>
        /// The text getters share one pattern: the caller creates a StringBuilder whose capacity is
        /// at least MaxLen, the marshaler hands the native side a buffer of that capacity, and the
        /// text up to the first null comes back in the builder.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?GetApiRelease@@YGHPADE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetApiRelease(StringBuilder sVersion, Int32 MaxLen);
        [DllImport(APIRefLib, EntryPoint = "?GetDriverRelease@@YGHPADE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDriverRelease(StringBuilder sVersion, Int32 MaxLen);
        [DllImport(APIRefLib, EntryPoint = "?GetFwVersion@@YGHKPADE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetFwVersion(UInt32 DeviceID, StringBuilder sVersion, Int32 MaxLen);

        /// <summary>
        /// Each ...Error call writes a numeric code through its ref UInt32, and each ...ErrorString
        /// call fills a StringBuilder that is sized as described above.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?GetApiError@@YGHPAK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetApiError(ref UInt32 Error);
        [DllImport(APIRefLib, EntryPoint = "?GetApiErrorString@@YGHPADH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetApiErrorString(StringBuilder ErrorString, Int32 MaxLen);
        [DllImport(APIRefLib, EntryPoint = "?GetUsbError@@YGHKPAK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetUsbError(UInt32 DeviceID, ref UInt32 Error);
        [DllImport(APIRefLib, EntryPoint = "?GetUsbErrorString@@YGHKPADH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetUsbErrorString(UInt32 DeviceID, StringBuilder ErrorString, Int32 MaxLen);
        [DllImport(APIRefLib, EntryPoint = "?GetDeviceError@@YGHKPAK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDeviceError(UInt32 DeviceID, ref UInt32 Error);
        [DllImport(APIRefLib, EntryPoint = "?GetDeviceErrorString@@YGHKPADH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDeviceErrorString(UInt32 DeviceID, StringBuilder ErrorString, Int32 MaxLen);
        [DllImport(APIRefLib, EntryPoint = "?GetSorterError@@YGHKPAK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetSorterError(UInt32 DeviceID, ref UInt32 Error);
        [DllImport(APIRefLib, EntryPoint = "?GetSorterErrorString@@YGHKPADH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetSorterErrorString(UInt32 DeviceID, StringBuilder ErrorString, Int32 MaxLen);

        /// <summary>
        /// Here MaxLen is a short rather than the Int32 the other text getters take, so the limit
        /// must fit in 16 bits.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?GetSerialNumber@@YGHKPADE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetSerialNumber(UInt32 DeviceID, StringBuilder SerialNumber, short MaxLen);
        /// <summary>
        /// With [Out], the bytes the native side writes into the array become visible after the
        /// call, and Len is passed in both directions. The array must already be allocated with
        /// enough room.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?ReadCryptedIDCard@@YGHKPAE0@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadCryptedIDCard(UInt32 DeviceID, [Out] byte[] IDCard, ref short Len);
        [DllImport(APIRefLib, EntryPoint = "?UpgradeIDCard@@YGHKPAEK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int UpgradeIDCard(UInt32 DeviceID, byte[] IDCardUpgrade, UInt32 Len);
        [DllImport(APIRefLib, EntryPoint = "?SetMaxDPM@@YGHKH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetMaxDPM(UInt32 DeviceID, Int32 Dpm);
        [DllImport(APIRefLib, EntryPoint = "?GetMaxDPM@@YGHKPAH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetMaxDPM(UInt32 DeviceID, ref Int32 Dpm);
        [DllImport(APIRefLib, EntryPoint = "?GetAvailablePockets@@YGHKPAE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetAvailablePockets(UInt32 DeviceID, ref byte Pockets);
        [DllImport(APIRefLib, EntryPoint = "?SetMaxPocket@@YGHKE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetMaxPocket(UInt32 DeviceID, Int16 Pocket);
        [DllImport(APIRefLib, EntryPoint = "?SetHandDropDly@@YGHKK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetHandDropDly(UInt32 DeviceID, UInt32 Delay);
        [DllImport(APIRefLib, EntryPoint = "?SetAGPLines@@YGHKE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetAGPLines(UInt32 DeviceID, Byte Lines);
        [DllImport(APIRefLib, EntryPoint = "?SetFeederLimit@@YGHKE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetFeederLimit(UInt32 DeviceID, byte Limit);
        /// <summary>
        /// ParamID and Paramvalue are both UInt32. SorterParameterEnum members, which are numbered
        /// from 0 in declaration order, must be cast to UInt32 before they are passed.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?SetSorterParameter@@YGHKGG@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetSorterParameter(UInt32 DeviceID, UInt32 ParamID, UInt32 Paramvalue);
        [DllImport(APIRefLib, EntryPoint = "?GetSorterParameter@@YGHKGPAU_AParameter@@@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetSorterParameter(UInt32 DeviceID, UInt32 ParamID, ref AParameter ParamData);
        /// <summary>
        /// SetDeviceParameters passes the struct by value, so the marshaler copies every field,
        /// including the ten-entry Snippets array, into native layout for the call.
        /// GetDeviceParameters takes it by ref and writes the fields back.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?SetDeviceParameters@@YGHKU_DeviceParameters@@@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetDeviceParameters(UInt32 DeviceID, DeviceParameters DeviceParams);
        [DllImport(APIRefLib, EntryPoint = "?GetDeviceParameters@@YGHKPAU_DeviceParameters@@@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDeviceParameters(UInt32 DeviceID, ref DeviceParameters DeviceParams);
        [DllImport(APIRefLib, EntryPoint = "?GetDeviceState@@YGHKPAK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDeviceState(UInt32 DeviceID, ref UInt32 DevState);
        [DllImport(APIRefLib, EntryPoint = "?GetDeviceStateString@@YGHKPADH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDeviceStateString(UInt32 DeviceID, StringBuilder DeviceStateString, Int32 MaxLen);
        [DllImport(APIRefLib, EntryPoint = "?IsFeederEmpty@@YGHKPAH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int IsFeederEmpty(UInt32 DeviceID, ref Int32 Flag);
        [DllImport(APIRefLib, EntryPoint = "?FreeTrack@@YGHKE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int FreeTrack(UInt32 DeviceID, byte Pocket);
        [DllImport(APIRefLib, EntryPoint = "?SetPocket@@YGHKKE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetPocket(UInt32 DeviceID, UInt32 docID, byte Pocket);
        [DllImport(APIRefLib, EntryPoint = "?GetDocumentLength@@YGHKKPAK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDocumentLength(UInt32 DeviceID, UInt32 DocID, ref UInt32 Length);
        /// <summary>
        /// MaxLen is a UInt32 here, and the StringBuilder capacity must cover it just as with the
        /// other text getters.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?GetMicrCodeline@@YGHKPADK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetMICRCodeline(UInt32 DeviceID, StringBuilder MICRResult, UInt32 MaxLen);
        [DllImport(APIRefLib, EntryPoint = "?GetOCRCodeline@@YGHKPAEPADKHH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetOCRCodeline(UInt32 DeviceID, byte[] Bmp, StringBuilder OCRResult, UInt32 Length, UInt32 Font, Int32 Threshold);
        /// <summary>
        /// LogFont is passed by value, so the whole 60-byte font record is copied for the call.
        /// ImgPath is a raw IntPtr, so any path text must be placed in unmanaged memory by the
        /// caller and kept alive until the call returns.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?SendPrinterData@@YGHKKUtagLOGFONTA@@PADK1KK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SendPrinterData(UInt32 DeviceID, UInt32 Head, LogFont lfFont, StringBuilder Text, UInt32 TextPosition, IntPtr ImgPath, UInt32 ImagePosition, UInt32 SrcType);
        /// <summary>
        /// Byte arrays, Bitmaps and files made earlier through GetBytes hold managed copies, so
        /// they do not depend on the native image buffers after these calls.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?FreeImagesBuffer@@YGHPAU_ImagesStruct@@@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int FreeImagesBuffer(ref ImagesStruct ImageStruct);
        [DllImport(APIRefLib, EntryPoint = "?FreeSnippetBuffer@@YGHPAU_ImagesStruct@@@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int FreeSnippetBuffer(ref SnippetImagesStruct ImageStruct);
        [DllImport(APIRefLib, EntryPoint = "?SetImageAdjustment@@YGHKHHH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetImageAdjustment(UInt32 DeviceID, Int32 Contrast, Int32 Brightness, Int32 Front);
        [DllImport(APIRefLib, EntryPoint = "?Rs232SetBaud@@YGHKI@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Rs232SetBaud(UInt32 DeviceID, UInt32 Baudrate);
        /// <summary>
        /// Length is a byte, so one Rs232Write or Rs232Read moves at most 255 bytes, and Buffer
        /// must hold at least Length bytes. [In] on the write avoids copying the array back, and
        /// [Out] on the read makes the filled bytes visible.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?Rs232Write@@YGHKPAEE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Rs232Write(UInt32 DeviceID, [In] byte[] Buffer, byte Length);
        [DllImport(APIRefLib, EntryPoint = "?Rs232GetLen@@YGHKPAE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Rs232GetLen(UInt32 DeviceID, ref byte Length);
        [DllImport(APIRefLib, EntryPoint = "?Rs232Read@@YGHKPAEE@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Rs232Read(UInt32 DeviceID, [Out] byte[] Buffer, byte Length);
        [DllImport(APIRefLib, EntryPoint = "?ReadPrinterDropsCounter@@YGHKPAK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadPrinterDropsCounter(UInt32 DeviceID, ref UInt32 DropsCount);
        [DllImport(APIRefLib, EntryPoint = "?ResetPrinterDropsCounter@@YGHK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ResetPrinterDropsCounter(UInt32 DeviceID);
        [DllImport(APIRefLib, EntryPoint = "?GetPrinterCartridgeInfo@@YGHKPAHPAK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPrinterCartridgeInfo(UInt32 DeviceID, ref Int32 Inserted, ref UInt32 CartridgeID);

        /// <summary>
        /// The VApi calls return Int32. VApiGetError takes no arguments, and VApiGetErrorString
        /// writes the text for a code into a StringBuilder that the caller has sized.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?VApiGetVersion@@YGKPADK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 VApiGetVersion(StringBuilder Version, UInt32 MaxLen);
        [DllImport(APIRefLib, EntryPoint = "?VApiSetDeviceEngine@@YGKK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 VApiSetDeviceEngine(UInt32 EngineSelector);

        [DllImport(APIRefLib, EntryPoint = "?VApiGetError@@YGKXZ", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 VApiGetError();
        [DllImport(APIRefLib, EntryPoint = "?VApiGetErrorString@@YGKKPADH@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 VApiGetErrorString(Int32 ErrorCode, StringBuilder ErrorString, Int32 MaxLen);

        /// <summary>
        /// retBuffer is passed by reference, so whatever pointer-sized value the native side writes
        /// there replaces the caller's IntPtr.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?GetDeviceFeature@@YGHKKPAXK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 GetDeviceFeature(UInt32 deviceID, UInt32 featureID, ref IntPtr retBuffer, UInt32 bufferSize);
        /// <summary>
        /// result is a raw IntPtr, so the caller must allocate bufferLen bytes of unmanaged memory,
        /// read the text out after the call, and free that memory itself.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?GetMagCardResult@@YGHKPADK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 GetMagCardResult(UInt32 deviceID, IntPtr result, UInt32 bufferLen);

        /// <summary>
        /// pDevList is raw memory sized by the caller. A DeviceListStruct takes 28 bytes, so the
        /// eight entries of NativeDeviceListStruct need 224 bytes; the count comes back through
        /// DetectedDevices.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?VApiGetDeviceList@@YGKPAU_DeviceListStruct@@KPAK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 VApiGetDeviceList(IntPtr pDevList, UInt32 Length, ref UInt32 DetectedDevices);
        /// <summary>
        /// Under CharSet.Ansi the char[] is converted to single-byte characters on the way in.
        /// </summary>
        [DllImport(APIRefLib, EntryPoint = "?VApiSelectDevice@@YGKPADK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 VApiSelectDevice(char[] SerialNumber, UInt32 DeviceType);

        [DllImport(APIRefLib, EntryPoint = "?EnableFranking@@YGHKKK@Z", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EnableFranking(UInt32 deviceID, UInt32 trailAlignment, UInt32 startPos);

        /// <summary>
        /// Mirrors one native image entry: a pointer to compressed bytes, followed by their count.
        /// In a 32-bit process this is 8 bytes; in a 64-bit process padding after the int makes it
        /// 16 bytes.
        /// </summary>
        public struct CompressedImage
        {
            public IntPtr Buffer;
            public int Length;

            /// <summary>
            /// Copies Length bytes one at a time from Buffer into a new managed array, so Buffer
            /// must point at Length readable bytes. A Length of 0 returns an empty array without
            /// reading Buffer, and a negative Length throws OverflowException at the allocation.
            /// </summary>
            public byte[] GetBytes()
            {
                byte[] b = new byte[Length];
                for(int i = 0; i < Length; i++)
                {
                    b[i] = Marshal.ReadByte(Buffer, i);
                }

                return b;
            }

            /// <summary>
            /// Decodes a managed copy through GDI+. The MemoryStream is left open because a Bitmap
            /// built from a stream needs it for the image's lifetime, and an empty or undecodable
            /// buffer makes the constructor throw ArgumentException.
            /// </summary>
            public Bitmap ToBitmap()
            {
                return new Bitmap(new MemoryStream(GetBytes()));
            }

            /// <summary>
            /// FileMode.Create replaces any existing file. The bytes are written unchanged, still
            /// compressed, and a Length of 0 leaves an empty file.
            /// </summary>
            public void WriteImage(string filename)
            {
                BinaryWriter reader = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));
                reader.Write(GetBytes());
                reader.Flush();
                reader.Close();
            }
        }
        /// <summary>
        /// The native layout is DocNumber, then the Images pointer, then SnippetFront, in field
        /// order. The property and the methods take no space in that layout, but reordering the
        /// fields would change it.
        /// </summary>
        public struct ImagesStruct
        {
            public UInt32 DocNumber;
            /// <summary>
            /// Points at a contiguous array of five CompressedImage entries and must be non-null
            /// before CompImage is read. Because it is private, callers reach the entries only
            /// through the members of this struct.
            /// </summary>
            IntPtr Images;

            public CompressedImage[] CompImage
            {
                get
                {
                    // Every read marshals all five entries again, advancing ptr by the marshaled
                    // size of one entry. In a 32-bit process that step is 8 bytes, so the entries
                    // start at offsets 0, 8, 16, 24 and 32 from Images.
                    CompressedImage[] imgs = new CompressedImage[5];
                    IntPtr ptr = Images;
                    for (int i = 0; i < 5; i++)
                    {
                        imgs[i] = (CompressedImage)Marshal.PtrToStructure(ptr, typeof(CompressedImage));
                        // DestroyStructure releases only memory owned by reference-type fields.
                        // CompressedImage holds just an IntPtr and an int, so Buffer and the image
                        // bytes stay in place.
                        Marshal.DestroyStructure(ptr, typeof(CompressedImage));
                        ptr = ptr + Marshal.SizeOf<CompressedImage>(imgs[i]);
                    }
                    return imgs;
                }
            }

            /// <summary>
            /// Indexes a fresh copy of all five entries, so every call repeats the walk. An index
            /// outside 0 to 4 throws IndexOutOfRangeException, and an entry with Length 0 yields
            /// null.
            /// </summary>
            public Bitmap GetImage(int index)
            {
                CompressedImage ci = CompImage[index];
                if (ci.Length == 0) { return null; }

                return new Bitmap(new MemoryStream(ci.GetBytes()));
            }

            /// <summary>
            /// Unlike GetImage, this method still creates the file when the entry's Length is 0,
            /// leaving it empty.
            /// </summary>
            public void WriteImage(int index, string filename)
            {
                CompressedImage ci = CompImage[index];
                BinaryWriter reader = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));
                reader.Write(ci.GetBytes());
                reader.Flush();
                reader.Close();
            }

            /// <summary>
            /// Although it is declared after the methods, this is still the third field in native
            /// order.
            /// </summary>
            public int SnippetFront;
        }
        /// <summary>
        /// Same shape and members as ImagesStruct, but with ten entries, matching
        /// SnippetEnum.MAX_SNIPPETS and the SizeConst of DeviceParameters.Snippets. In a 32-bit
        /// process the last entry starts 9 × 8 = 72 bytes past Images.
        /// </summary>
        public struct SnippetImagesStruct
        {
            public UInt32 DocNumber;
            IntPtr Images;

            public CompressedImage[] CompImage
            {
                get
                {
                    CompressedImage[] imgs = new CompressedImage[10];
                    IntPtr ptr = Images;
                    for (int i = 0; i < 10; i++)
                    {
                        imgs[i] = (CompressedImage)Marshal.PtrToStructure(ptr, typeof(CompressedImage));
                        Marshal.DestroyStructure(ptr, typeof(CompressedImage));
                        ptr = ptr + Marshal.SizeOf<CompressedImage>(imgs[i]);
                    }
                    return imgs;
                }
            }

            /// <summary>
            /// Valid indexes here run from 0 to 9, and an entry with Length 0 yields null.
            /// </summary>
            public Bitmap GetImage(int index)
            {
                CompressedImage ci = CompImage[index];
                if (ci.Length == 0) { return null; }

                return new Bitmap(new MemoryStream(ci.GetBytes()));
            }

            public void WriteImage(int index, string filename)
            {
                CompressedImage ci = CompImage[index];
                BinaryWriter reader = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));
                reader.Write(ci.GetBytes());
                reader.Flush();
                reader.Close();
            }

            public int SnippetFront;
        }
        /// <summary>
        /// With ANSI marshaling each char in the ByValArray fields takes one byte, so the two text
        /// fields occupy 35 + 5 = 40 bytes and the UInt16 values follow at offsets 40, 42, 44 and
        /// 46, for 48 bytes in all. The arrays keep their null padding, so text should be cut at
        /// the first '\0'.
        /// </summary>
        public struct AParameter
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 35)]
            public char[] sDescription;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public char[] sUnit;
            public UInt16 intValue;
            public UInt16 intDefault;
            public UInt16 intMin;
            public UInt16 intMax;
        }
        /// <summary>
        /// ByValTStr reserves 10 bytes including the terminator, so at most 9 serial characters
        /// survive. Two padding bytes follow, putting the later fields at offsets 16, 20 and 24;
        /// Boolean marshals as a 4-byte Win32 BOOL, giving 28 bytes per entry.
        /// </summary>
        public struct DeviceListStruct
        {
            public Int32 DeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string DeviceSerialNumber;
            public Int32 DeviceID;
            public Int32 InternalDeviceID;
            public Boolean Connected;
        }
        /// <summary>
        /// nRejectSymbol marshals as one byte, and the UInt32 after it aligns to 4, leaving 3
        /// padding bytes. When the struct is passed in, Snippets must hold exactly 10 entries,
        /// because a ByValArray of any other length fails to marshal.
        /// </summary>
        public struct DeviceParameters
        {
            public Int32 bMICREnable;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 nMICRFont;
            public Int32 bMICRSaveSamples;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 nMICRSpaces;
            [MarshalAs(UnmanagedType.U1)]
            public char nRejectSymbol;
            public UInt32 nReserved;
            public Int32 bReserved;
            /// <summary>
            /// The four ImageProperties blocks of 20 bytes each are embedded inline rather than
            /// referenced by pointers.
            /// </summary>
            public ImageProperties Front1;
            public ImageProperties Front2;
            public ImageProperties Rear1;
            public ImageProperties Rear2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public SnippetProperties[] Snippets;
            public Int32 bPrintEnable;
            public Int32 bOneDoc;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 nFeedingMode;
        }
        /// <summary>
        /// SerialNum holds 11 one-byte chars. StringDesc is a plain string field, so it marshals as
        /// a pointer to ANSI text and takes pointer size in the layout rather than holding inline
        /// characters.
        /// </summary>
        public struct Devices
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
            public char[] SerialNum;
            /// <summary>
            /// FeederLimit and MaxDPM are single bytes, so padding comes before MicrE13B aligns to
            /// 4; InkJetLines is likewise followed by padding before ImageFront.
            /// </summary>
            public byte FeederLimit;
            public byte MaxDPM;
            public Int32 MicrE13B;
            public Int32 MicrCMC7;
            public Int32 MicrAUTO;
            public Int32 Inkjet;
            public Int32 InkjetMultiline;
            public Int32 InkjetGraphic;
            public byte InkJetLines;
            public Int32 ImageFront;
            public Int32 ImageFrontClr;
            public Int32 ImageFrontDropOut;
            public Int32 ImageRear;
            public Int32 ImageRearClr;
            public Int32 ImageRearDropOut;
            public Int32 OcrAB;
            public Int32 OcrMicr;
            public Int32 OcrBarcode1D;
            public Int32 OcrBarcode2D;
            public String StringDesc;
        }
        /// <summary>
        /// Five 32-bit fields, 20 bytes per block; the U4 attributes match the size that UInt32
        /// already has.
        /// </summary>
        public struct ImageProperties
        {
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 Format;
            public UInt32 Paging;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 Resolution;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 ColorDepth;
            public UInt32 Threshold;
        }
        /// <summary>
        /// The LOGFONTA layout field for field: five Int32 values, eight bytes, then a 32-char face
        /// name, 60 bytes in all. faceName must hold exactly 32 chars when marshaled, so a shorter
        /// name is padded with '\0'.
        /// </summary>
        public struct LogFont
        {
            public Int32 height;
            public Int32 width;
            public Int32 escapement;
            public Int32 orientation;
            public Int32 weight;
            public byte italic;
            public byte underline;
            public byte strikeOut;
            public byte charSet;
            public byte outPrecision;
            public byte clipPrecision;
            public byte quality;
            public byte pitchAndFamily;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] faceName;
        }

        /// <summary>
        /// Eight inline DeviceListStruct entries, 8 × 28 = 224 bytes, a shape that
        /// Marshal.PtrToStructure can read from a buffer of that size.
        /// </summary>
        public struct NativeDeviceListStruct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public VisionAPI.DeviceListStruct[] devices;
        }
        /// <summary>
        /// Eight 32-bit fields, 32 bytes. SnippetProperties puts two Int32 values in front of it
        /// for 40 bytes, so the ten Snippets in DeviceParameters take 400 bytes.
        /// </summary>
        public struct Snippet
        {
            public UInt32 Xposition;
            public UInt32 Yposition;
            public UInt32 Width;
            public UInt32 Height;
            public UInt32 Orientation;
            public UInt32 Color;
            public UInt32 Compression;
            public Int32 Millimeters;
        }
        public struct SnippetProperties
        {
            public Int32 Enable;
            public Int32 Front;
            public Snippet Properties;
        }

        /// <summary>
        /// Values the page hands to the native side or reads back from it. Where VapiInterfaceH
        /// holds a value, the member takes it from there.
        /// </summary>
        public enum WmParUNotificationEnum { WMPAR_SORTER_CONNECTED, WMPAR_SORTER_DISCONNECTED, WMPAR_SORTER_NEW_DOCUMENT, WMPAR_SORTER_MICR_AVAILABLE, WMPAR_SET_DOWNSTREAM_OPTIONS, WMPAR_SORTER_SET_ITEM_OUTPUT, WMPAR_IMAGES_READY, WMPAR_DOC_COMPLETED, WMPAR_SORTER_EXCEPTION }
        /// <summary>
        /// A member without an initializer takes its value by position starting at 0, so
        /// DEVSTATE_BUSY is 0, and the native side sees exactly that number.
        /// </summary>
        public enum DevStateEnum { DEVSTATE_BUSY }
        public enum DevFeatureEnum { DFI_PRINTER_PRESENCE = VapiInterfaceH.DEVICE_FEATURE_PRINTER_TYPE }
        public enum excpErrCodeEnum { SORTER_EXCP_FATAL_CAM_CALIBRATION }
        public enum DeviceClassEnum { TWAIN_X }
        /// <summary>
        /// Members assigned from VapiInterfaceH take those constants' values, so the constants must
        /// be compile-time integers that fit in int.
        /// </summary>
        public enum DeviceTypeEnum { DEVTYPE_SCAN_VISIONPLUS_200 = VapiInterfaceH.DEVICE_IDEAL, DEVTYPE_SCAN_VISIONPLUS_300 = VapiInterfaceH.DEVICE_WIDEAL }
        public enum OnOffEnum { OFF = VapiInterfaceH.FALSE, ON = VapiInterfaceH.TRUE }
        /// <summary>
        /// Numbered by position, from SPI_DF_ENABLE = 0 through SPI_MAXIT = 6 to SPI_MAX_LENGTH =
        /// 8; inserting or reordering a member changes the id sent to SetSorterParameter.
        /// </summary>
        public enum SorterParameterEnum { SPI_DF_ENABLE, SPI_DF_POWER, SPI_DF_DELAY, SPI_DF_CONFIDENCE, SPI_HOLE_FILTER, SPI_ENDORSE_DELAY, SPI_MAXIT, SPI_MIN_LENGTH, SPI_MAX_LENGTH }
        public enum MicrFontEnum { MICR_CMC7_E13B = VapiInterfaceH.MICR_FONT_AUTO, MICR_OCR = VapiInterfaceH.MICR_FONT_E13B_OCR }
        public enum FormatEnum { PIM_1, PIM_1_5 }
        public enum PagingEnum { MULTIPAGE = VapiInterfaceH.PAGING_ONLY_MULTI }
        public enum ResolutionEnum { PIM_200DPI = VapiInterfaceH.RESOLUTION_200 }
        public enum ColorDepthEnum { PIM_256COL }
        /// <summary>
        /// MAX_SNIPPETS = 10 matches the Snippets SizeConst and the ten-entry walk in
        /// SnippetImagesStruct, so all three must change together.
        /// </summary>
        public enum SnippetEnum { MAX_SNIPPETS = 10 }
        public enum FeedingModeEnum { AUTOMATIC = VapiInterfaceH.HOPPER_FEED }
        /// <summary>
        /// Goes into the Int32 LogFont.weight without narrowing.
        /// </summary>
        public enum FontWeightEnum { FW_HEAVY = VapiInterfaceH.FW_HEAVY }
        // The LOGFONTA byte fields take the Win32 values.
        public enum CharacterSetEnum { ANSI_CHARSET = 0 }
        /// <summary>
        /// Each value is cast to byte for the LogFont field of the matching name, clipPrecision or
        /// outPrecision.
        /// </summary>
        public enum PrecisionEnum { CLIP_STROKE_PRECIS = 2, OUT_STROKE_PRECIS = 3 }
        public enum QualityEnum { DRAFT_QUALITY = 1 }
        /// <summary>
        /// pitchAndFamily holds the pitch in its low bits and the family in its high nibble, so
        /// FIXED_PITCH | FF_MODERN gives 0x31 before the cast to byte.
        /// </summary>
        public enum PitchFamilyEnum { FIXED_PITCH = 1, FF_MODERN = 0x30 }
        public enum PrinterParameterType { PPD_TEXT }
        public enum VisionApiErrIdEnum { VSAPIERR_DEVICE = VapiInterfaceH.API_ERR_DEVICE, VSAPIERR_USB = VapiInterfaceH.API_ERR_USB }
        public enum DeviceErrIdEnum { DEVERR_USB = VapiInterfaceH.DEVICE_ERR_USB }

    }
}
