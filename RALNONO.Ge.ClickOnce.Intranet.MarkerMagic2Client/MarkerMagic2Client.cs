/*
 * Sets up an IntranetClient subclass for MarkerMagicII. Its overrides supply the argument pipe
 * name, the loader and main executable paths, the main icon and the .md2 file association. It also
 * writes Windows shortcuts to PlotServerII.exe in the Dll folder beside the menu and desktop
 * appref files, which Program calls before Run.
 */
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using RALNONO.Ge.ClickOnce.Core;
using RALNONO.Ge.ClickOnce.Intranet.Client;
using RALNONO.Ge.ClickOnce.Intranet.MarkerMagic2Client.Properties;

namespace RALNONO.Ge.ClickOnce.Intranet.MarkerMagic2Client
{
    class MarkerMagic2Client : IntranetClient
    {
        protected override string ArgumentPipeName
        {
            get
            {
                return "MarkerMagicII.dorlatix-ralnono";
            }
        }

        /// <summary>
        /// Registers .md2 with a fixed type name, a resource description and an icon file, together
        /// with the application id and URL the caller passes in.
        /// </summary>
        protected override void AttachExtention(string appId, string url)
        {
            ExtensionSettings.AttachExtension(
                            ".md2",
                            "CREACOMPOII_MR",
                            Core.Properties.Resources.MarkerMagic2Client_cs_001,
                            "file_Marker.ico",
                            appId,
                            url);
        }

        protected override string LoaderExeName
        {
            get
            {
                return "MarkerMagicIILoader.exe";
            }
        }

        protected override string MainExeName
        {
            get
            {
                return @"DLL\MarkerMagicII.exe";
            }
        }

        protected override Icon MainIcon
        {
            get
            {
                return Properties.Resources.Marker;
            }

        }

        /// <summary>
        /// With onlyAlreadyExist false, both shortcuts are written whether or not they exist. With
        /// true, each is rewritten only if its .lnk file is already present, so a shortcut the user
        /// removed stays removed. Each shortcut uses the executable's folder as its working
        /// directory, and the icon location ",0" selects the first icon in that executable.
        /// </summary>
        internal void CreatePlotServerIIShortCut(bool onlyAlreadyExist = false)
        {
            string linkPath = Path.Combine(Application.StartupPath, @"Dll\PlotServerII.exe");
            string shortcutPath = Path.Combine(Path.GetDirectoryName(ApplicationProperties.Current.MenuApprefPath), "PlotServerII.lnk");
            string desktopShortcutPath = Path.Combine(Path.GetDirectoryName(ApplicationProperties.Current.DesktopApprefPath), "PlotServerII.lnk");
            string workingDirectoryPath = Path.GetDirectoryName(linkPath);

            if (!onlyAlreadyExist || File.Exists(shortcutPath))
            {
                Utilities.CreateShortcut(linkPath, shortcutPath, workingDirectoryPath,
                    Core.Properties.Resources.PlotServerDescription, linkPath + ",0");
            }
            if (!onlyAlreadyExist || File.Exists(desktopShortcutPath))
            {
                Utilities.CreateShortcut(linkPath, desktopShortcutPath, workingDirectoryPath,
                    Core.Properties.Resources.PlotServerDescription, linkPath + ",0");
            }
        }
    }
}
