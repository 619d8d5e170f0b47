// Stand-in for the Windows Script Host object model (the COM library IWshRuntimeLibrary),
// which can't be had here: only the members that Core calls. Save() writes the shortcut file
// at its path with its four properties as text lines, in place of a Windows .lnk.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }

        string WorkingDirectory { get; set; }

        string Description { get; set; }

        string IconLocation { get; set; }

        void Save();
    }

    public class WshShell
    {
        public IWshShortcut CreateShortcut(string pathLink)
        {
            // Starts empty even over an existing file; WSH loads an existing shortcut.
            return new WshShortcut(pathLink);
        }

        private class WshShortcut : IWshShortcut
        {
            private readonly string pathLink;

            public WshShortcut(string pathLink)
            {
                this.pathLink = pathLink;
            }

            public string TargetPath { get; set; }

            public string WorkingDirectory { get; set; }

            public string Description { get; set; }

            public string IconLocation { get; set; }

            public void Save()
            {
                File.WriteAllLines(pathLink, new[] { TargetPath, WorkingDirectory, Description, IconLocation });
            }
        }
    }
}
