/*
 * Works out where the program's Start-menu and desktop appref-ms shortcuts lie. When the
 * Start-menu one exists, it reads the deployment URL and application identity from it; otherwise
 * both stay null. Current builds a new instance on every access, so each read sees the file as it
 * is at that moment.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RALNONO.Ge.ClickOnce.Core
{
    /// <summary>
    /// The ClickOnce identity of the running program and the places of its appref-ms shortcuts.
    /// </summary>
    public class ApplicationProperties
    {
        private ApplicationProperties()
        {
            string apprefName = Application.ProductName + ".appref-ms";
            MenuApprefPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), Application.CompanyName, apprefName);
            DesktopApprefPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), apprefName);

            // <deployment url>#<application identity>, written by ClickOnce as UTF-16
            if (File.Exists(MenuApprefPath))
            {
                // Splitting into at most two parts keeps any later '#' inside the identity:
                // "u#a#b" gives Url "u" and AppId "a#b", and with no '#' AppId is null.
                string[] parts = File.ReadAllText(MenuApprefPath).Trim().Split(new[] { '#' }, 2);
                Url = parts[0];
                AppId = parts.Length > 1 ? parts[1] : null;
            }
        }

        public static ApplicationProperties Current
        {
            get
            {
                return new ApplicationProperties();
            }
        }

        public string MenuApprefPath { get; private set; }

        public string DesktopApprefPath { get; private set; }

        public string Url { get; private set; }

        public string AppId { get; private set; }
    }
}
