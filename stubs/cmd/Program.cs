// Stand-in for cmd.exe running "netsh http" (the Windows HTTP.sys configuration): a plain stand-in,
// not Windows code. It runs only "/c netsh http show sslcert", "add sslcert", "delete sslcert" and
// "add urlacl", keeps the SSL bindings and URL reservations in netsh_http.txt beside itself (one
// "sslcert IP:PORT HASH APPID" or "urlacl URL USER" line each) and prints netsh's kind of report.
// Put its folder (bin/) first on PATH so that programs starting "cmd.exe" find it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CmdStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            string command = string.Join(" ", args.Take(5));
            var values = args.Skip(5).Where(a => a.Contains("="))
                             .ToDictionary(a => a.Substring(0, a.IndexOf('=')).ToLower(), a => a.Substring(a.IndexOf('=') + 1));
            string store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "netsh_http.txt");
            var lines = File.Exists(store) ? File.ReadAllLines(store).ToList() : new List<string>();

            switch (command.ToLower())
            {
                case "/c netsh http show sslcert":
                    Write("", "SSL Certificate bindings:", "-------------------------", "");
                    foreach (string[] b in lines.Select(l => l.Split(' ')).Where(b => b[0] == "sslcert"))
                        Write("    IP:port                 : " + b[1], "    Certificate Hash        : " + b[2], "    Application ID          : " + b[3], "");
                    return 0;

                case "/c netsh http add sslcert":
                    if (lines.Any(l => l.StartsWith("sslcert " + values["ipport"] + " ")))
                        return Fail("SSL Certificate add failed, Error: 183", "Cannot create a file when that file already exists.");
                    lines.Add("sslcert " + values["ipport"] + " " + values["certhash"] + " " + values["appid"]);
                    File.WriteAllLines(store, lines);
                    Write("", "SSL Certificate successfully added", "");
                    return 0;

                case "/c netsh http delete sslcert":
                    if (lines.RemoveAll(l => l.StartsWith("sslcert " + values["ipport"] + " ")) == 0)
                        return Fail("SSL Certificate deletion failed, Error: 2", "The system cannot find the file specified.");
                    File.WriteAllLines(store, lines);
                    Write("", "SSL Certificate successfully deleted", "");
                    return 0;

                case "/c netsh http add urlacl":
                    if (lines.Any(l => l.StartsWith("urlacl " + values["url"] + " ")))
                        return Fail("Url reservation add failed, Error: 183", "Cannot create a file when that file already exists.");
                    lines.Add("urlacl " + values["url"] + " " + values["user"]);
                    File.WriteAllLines(store, lines);
                    Write("", "URL reservation successfully added", "");
                    return 0;

                default:
                    return Fail("The stand-in does not run: " + string.Join(" ", args));
            }
        }

        // netsh ends its lines with CRLF, which the wizard splits the output on.
        static void Write(params string[] lines)
        {
            foreach (string line in lines)
                Console.Out.Write(line + "\r\n");
        }

        static int Fail(params string[] lines)
        {
            Write(lines);
            return 1;
        }
    }
}
