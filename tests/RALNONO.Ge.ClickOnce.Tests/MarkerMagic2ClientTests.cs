using System;
using System.IO;
using System.Windows.Forms;
using RALNONO.Ge.ClickOnce.Core;
using RALNONO.Ge.ClickOnce.Core.Properties;
using RALNONO.Ge.ClickOnce.Intranet.MarkerMagic2Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RALNONO.Ge.ClickOnce.Tests
{
    public class MarkerMagic2ClientTests
    {
        private readonly string apprefPath;

        public MarkerMagic2ClientTests()
        {
            // under Mono the Programs folder is empty: the Start-menu appref-ms lies below the working directory
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            apprefPath = ApplicationProperties.Current.MenuApprefPath;
            Directory.CreateDirectory(Path.GetDirectoryName(apprefPath));
            Directory.CreateDirectory(Path.GetDirectoryName(ApplicationProperties.Current.DesktopApprefPath));
        }

        [Fact]
        public void CreatePlotServerIIShortCut_MakesBothShortcutsThenRefreshesOnlyThoseThatExist()
        {
            string menuShortcut = Path.Combine(Path.GetDirectoryName(apprefPath), "PlotServerII.lnk");
            string desktopShortcut = Path.Combine(Path.GetDirectoryName(ApplicationProperties.Current.DesktopApprefPath), "PlotServerII.lnk");
            File.Delete(desktopShortcut);
            string target = Path.Combine(Application.StartupPath, @"Dll\PlotServerII.exe");
            MarkerMagic2Client client = new MarkerMagic2Client();

            client.CreatePlotServerIIShortCut(onlyAlreadyExist: false);
            string[] lines = File.ReadAllLines(menuShortcut);
            Assert.Equal(target, lines[0]);
            Assert.Equal(Resources.PlotServerDescription, lines[2]);
            Assert.Equal(target + ",0", lines[3]);
            Assert.Equal(lines, File.ReadAllLines(desktopShortcut));

            File.Delete(desktopShortcut);
            File.WriteAllText(menuShortcut, string.Empty);
            client.CreatePlotServerIIShortCut(onlyAlreadyExist: true);
            Assert.Equal(lines, File.ReadAllLines(menuShortcut));
            Assert.False(File.Exists(desktopShortcut));
        }
    }
}
