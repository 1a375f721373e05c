using System;

namespace WebScanCaptureLibs
{
    /// <summary>
    /// AES key and IV of the encrypted config files (update.xml, domain.xml) that the post-install
    /// wizard writes and WebScanCapture reads. The byte pair is the current one; the ASCII string
    /// pair is the legacy one, still accepted when an older file is read.
    /// </summary>
    public static class Keys
    {
        private static readonly byte[] aesKey =
        {
            0xCB, 0x9C, 0x64, 0xBF, 0xE3, 0x25, 0x0B, 0x49, 0xB0, 0x08, 0x2F, 0x8E, 0xD7, 0x25, 0x17, 0xE2,
            0x47, 0x18, 0x3D, 0x1D, 0x4B, 0x2D, 0xAA, 0xA9, 0x0E, 0xBD, 0x33, 0xDA, 0xE1, 0xEF, 0x5F, 0x84
        };

        private static readonly byte[] aesVect =
        {
            0xDE, 0x5F, 0x96, 0x5A, 0x8D, 0xCE, 0x45, 0x27, 0xBE, 0x22, 0x40, 0x0F, 0x47, 0xB6, 0x00, 0xF1
        };

        [Obsolete("Key material: use it only to encrypt or decrypt the config files.")]
        public static byte[] GetAesKeyByte()
        {
            return (byte[])aesKey.Clone();
        }

        [Obsolete("Key material: use it only to encrypt or decrypt the config files.")]
        public static byte[] GetAesVectByte()
        {
            return (byte[])aesVect.Clone();
        }

        public static string GetAesKeyString()
        {
            return "k6xS1vaHJORqfYRdzdy1eFa1KFVor9xk";
        }

        public static string GetAesVectString()
        {
            return "oVHcDf6dOWbHhX66";
        }
    }
}
