using System;
using System.Resources;
using System.IO;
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
                rSettings.DtdProcessing = DtdProcessing.Prohibit;
                rSettings.XmlResolver = null;
                XmlNode rNode;

                using (XmlReader rXmlReader = XmlReader.Create(documents, rSettings))
                {
                    rXmlDocument.Load(rXmlReader);
                }

                rNode = rXmlDocument.FirstChild.ChildNodes[0];
                if (rNode == null)
                    return "en";

                return rNode.InnerText;
            }
            catch (System.Exception)
            {
                return "en";
            }
        }
    }
}
