// Stand-in for the RDM network check scanner (SCI over HTTP): a plain stand-in, not the device's firmware.
// It listens on a loopback URL prefix (argument 1, default http://127.0.0.1:18080/) and answers the form
// posts RdmNetworkSorterPage sends (Function=...&UserId=...&Parameter=...&Data=...) through the RDM.Sci
// stand-in, which reads the checks from WEBSCAN_STUB_ITEMS. Start it with: mono bin/RdmNetworkScanner.exe
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using RDM.Sci;

namespace RdmNetworkScanner
{
    public static class Program
    {
        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:18080/";
            Start(prefix);
            Console.WriteLine("RDM network scanner stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts serving on the prefix; stopping the listener ends the server.</summary>
        public static HttpListener Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            CRdmSci scanner = new CRdmSci();
            new Thread(() => Serve(listener, scanner)) { IsBackground = true, Name = "RdmNetworkScanner" }.Start();
            return listener;
        }

        static void Serve(HttpListener listener, CRdmSci scanner)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.ASCII))
                {
                    body = reader.ReadToEnd();
                }
                // The body is not URL-encoded and Data is raw XML, so only the first three '&' split fields.
                string[] fields = body.Split(new[] { '&' }, 4);
                string reply = Answer(scanner, Field(fields, 0, "Function"), Field(fields, 1, "UserId"), Field(fields, 2, "Parameter"), Field(fields, 3, "Data"));
                context.Response.StatusCode = reply == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "Unknown Function");
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static string Field(string[] fields, int index, string name)
        {
            return index < fields.Length && fields[index].StartsWith(name + "=") ? fields[index].Substring(name.Length + 1) : "";
        }

        static string Answer(CRdmSci scanner, string function, string userId, string parameter, string data)
        {
            int number;
            int.TryParse(parameter, out number);
            switch (function)
            {
                case "ClaimScanner": return scanner.ClaimScanner(userId, (ScannerType)number);
                case "ReleaseScanner": return scanner.ReleaseScanner(userId);
                case "GetScannerXml": return scanner.GetScannerXml(userId);
                case "StartOperation": return scanner.StartOperation(userId, (StartType)number, data);
                case "CompleteOperation": return scanner.CompleteOperation(userId, (CompleteType)number, data);
                case "GetResponseXml": return scanner.GetResponseXml(userId, number == 1);
                default: return null;
            }
        }
    }
}
