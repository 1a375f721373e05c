// Stand-in for the Windows Script Host shell object (IWshRuntimeLibrary.WshShell, a COM class):
// a plain stand-in, not Windows code. It is compiled into WebScanCapture_PostInstallCA beside the
// IWshShortcut interface it hands back. Save writes the shortcut as a small text file naming its
// target, arguments and icon.
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public IWshShortcut CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        public WshShortcut(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public string Arguments { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }
        public string TargetPath { get; set; }

        /// <summary>
        /// The Start Menu folder is made here, as an installer would have made it on Windows.
        /// </summary>
        public void Save()
        {
            string path = FullName.Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, new[]
            {
                "TargetPath=" + TargetPath,
                "Arguments=" + Arguments,
                "IconLocation=" + IconLocation,
                "Description=" + Description
            });
        }
    }
}
