// Stand-in for the Canon CR scanner SDK wrapper: the image record ReadPage2 fills.
// This is a stand-in, not the vendor's library.
using System;
using System.Runtime.InteropServices;

namespace ScanCRNet.Base
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CEIIMAGEINFO2
    {
        public IntPtr cbSize;
        public int nCompType;
        public int nFileType;
        public int nJpegQuality;
        public IntPtr tImageSize;
        public IntPtr lpImage;
    }
}
