/*
 * Reads machine-wide config under the common application data folder: a plain XML file giving a
 * culture code, and other XML files stored AES-encrypted. GetCultureString returns "en" whenever
 * the file, its first root child or the parse fails. ReadEncryptedConfig decrypts through the
 * shared Decrypt helper, first with the byte key, then on CryptographicException with ASCII bytes
 * of the string key, and parses the resulting text.
 */
using System;
using System.Resources;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace WebScanCaptureLibs
{
    public static class CaptureLibs
    {
        public static string GetCultureString()
        {
            string documents;
            try
            {
                documents = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                documents += "\\WELSAVO\\WebScan\\config\\WebScanConfig.xml";

                if (!File.Exists(documents))
                    return "en";

                XmlDocument rXmlDocument = new XmlDocument();

                XmlReaderSettings rSettings = new XmlReaderSettings();
                // With DTDs prohibited and no resolver, a file containing a DTD throws and ends in
                // the "en" fallback.
                rSettings.DtdProcessing = DtdProcessing.Prohibit;
                rSettings.XmlResolver = null;
                XmlNode rNode;

                using (XmlReader rXmlReader = XmlReader.Create(documents, rSettings))
                {
                    rXmlDocument.Load(rXmlReader);
                }

                // Takes the root's first child of any kind; the indexer gives null when the root
                // has no children.
                rNode = rXmlDocument.DocumentElement.ChildNodes[0];
                if (rNode == null)
                    return "en";

                return rNode.InnerText;
            }
            catch (System.Exception)
            {
                return "en";
            }
        }

        /// <summary>
        /// Reads an encrypted config file that the post-install wizard wrote (update.xml, domain.xml)
        /// from CommonApplicationData\WELSAVO\WebScan\config: AES with the Keys bytes, or, for an
        /// older file, with the legacy Keys strings. Null when the file is missing.
        /// </summary>
        public static XmlDocument ReadEncryptedConfig(string fileName)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WELSAVO", "WebScan", "config", fileName);
            if (!File.Exists(path))
                return null;

            string text;
            try
            {
#pragma warning disable 618
                // A wrong key usually surfaces as a CryptographicException, such as bad padding,
                // when the stream is read to the end.
                text = Decrypt(path, Keys.GetAesKeyByte(), Keys.GetAesVectByte());
#pragma warning restore 618
            }
            catch (CryptographicException)
            {
                // If this retry also fails, its exception reaches the caller.
                text = Decrypt(path, Encoding.ASCII.GetBytes(Keys.GetAesKeyString()), Encoding.ASCII.GetBytes(Keys.GetAesVectString()));
            }

            XmlDocument document = new XmlDocument();
            // Malformed decrypted text throws XmlException, which is not caught here.
            document.LoadXml(text);
            return document;
        }

        private static string Decrypt(string path, byte[] key, byte[] iv)
        {
            using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider { Key = key, IV = iv })
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (CryptoStream cs = new CryptoStream(fs, aes.CreateDecryptor(), CryptoStreamMode.Read))
            using (StreamReader sr = new StreamReader(cs))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
