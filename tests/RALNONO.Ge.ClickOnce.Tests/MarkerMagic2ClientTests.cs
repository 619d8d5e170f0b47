/*
 * xUnit tests for MarkerMagic2Client, covering its PlotServerII shortcuts and Run's .md2
 * registration and hand-off of files over the named pipe. The tests share the current directory,
 * the registry keys and the pipe name, which is why parallel runs are disabled for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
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

        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts in a fresh random temp
        /// folder with the shortcut folders present and no .md2 or CREACOMPOII_MR keys. Passing
        /// false makes deleting an absent key a no-op.
        /// </summary>
        public MarkerMagic2ClientTests()
        {
            // under Mono the Programs folder is empty: the Start-menu appref-ms lies below the working directory
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            apprefPath = ApplicationProperties.Current.MenuApprefPath;
            Directory.CreateDirectory(Path.GetDirectoryName(apprefPath));
            Directory.CreateDirectory(Path.GetDirectoryName(ApplicationProperties.Current.DesktopApprefPath));
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\.md2", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\CREACOMPOII_MR", false);
        }

        [Fact]
        public void CreatePlotServerIIShortCut_MakesBothShortcutsThenRefreshesOnlyThoseThatExist()
        {
            string menuShortcut = Path.Combine(Path.GetDirectoryName(apprefPath), "PlotServerII.lnk");
            string desktopShortcut = Path.Combine(Path.GetDirectoryName(ApplicationProperties.Current.DesktopApprefPath), "PlotServerII.lnk");
            File.Delete(desktopShortcut);
            string target = Path.Combine(Application.StartupPath, @"Dll\PlotServerII.exe");
            MarkerMagic2Client client = new MarkerMagic2Client();

            // With onlyAlreadyExist false both shortcuts are written, and the test reads the
            // target, description and icon from the file's first, third and fourth lines; ",0"
            // selects icon index 0 of the executable.
            client.CreatePlotServerIIShortCut(onlyAlreadyExist: false);
            string[] lines = File.ReadAllLines(menuShortcut);
            Assert.Equal(target, lines[0]);
            Assert.Equal(Resources.PlotServerDescription, lines[2]);
            Assert.Equal(target + ",0", lines[3]);
            Assert.Equal(lines, File.ReadAllLines(desktopShortcut));

            File.Delete(desktopShortcut);
            // Emptying the menu shortcut and deleting the desktop one shows that onlyAlreadyExist
            // true rewrites only the file that still exists.
            File.WriteAllText(menuShortcut, string.Empty);
            client.CreatePlotServerIIShortCut(onlyAlreadyExist: true);
            Assert.Equal(lines, File.ReadAllLines(menuShortcut));
            Assert.False(File.Exists(desktopShortcut));
        }

        [Fact]
        public void Run_RegistersMd2AndHandsTheFilesToTheRunningMarkerMagic()
        {
            // Written as UTF-16 with '#' between deployment URL and identity, the form that
            // ApplicationProperties parses.
            File.WriteAllText(apprefPath, "http://deploy.intranet.example/MarkerMagic II.application#MarkerMagic II.application, Culture=neutral", Encoding.Unicode);

            // The expected files are the test process's own arguments after the first, the
            // command-line fallback used when there is no ClickOnce activation data.
            Assert.Equal(Environment.GetCommandLineArgs().Skip(1), RunWithMarkerMagicRunning());
            using (RegistryKey classes = Registry.CurrentUser.OpenSubKey(@"Software\Classes"))
            {
                Assert.Equal("CREACOMPOII_MR", classes.OpenSubKey(".md2").GetValue(string.Empty));
                RegistryKey progId = classes.OpenSubKey("CREACOMPOII_MR");
                Assert.Equal("MarkerMagic II.application, Culture=neutral", progId.GetValue("AppId"));
                Assert.Equal("http://deploy.intranet.example/MarkerMagic II.application", progId.GetValue("DeploymentProviderUrl"));
                Assert.Equal(Path.Combine(Application.StartupPath, "file_Marker.ico"), progId.OpenSubKey("DefaultIcon").GetValue(string.Empty));
                Assert.Equal("rundll32.exe dfshim.dll,ShOpenVerbShortcut " + apprefPath + "|%1", progId.OpenSubKey(@"shell\open\command").GetValue(string.Empty));
            }
        }

        /// <summary>
        /// Without an appref-ms file AppId stays null, so Run must skip registration yet still hand
        /// its files over.
        /// </summary>
        [Fact]
        public void Run_WithoutAppref_RegistersNothing()
        {
            RunWithMarkerMagicRunning();

            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\.md2"));
        }

        /// <summary>
        /// The server pipe exists before Run starts, so the client's first, zero-timeout connect
        /// can succeed without the loader being started. Result waits until the client's writer is
        /// disposed and the read loop reaches end of stream.
        /// </summary>
        private static List<string> RunWithMarkerMagicRunning()
        {
            using (NamedPipeServerStream pipe = new NamedPipeServerStream("MarkerMagicII.dorlatix-ralnono", PipeDirection.In))
            {
                Task<List<string>> received = Task.Run(() =>
                {
                    pipe.WaitForConnection();
                    List<string> lines = new List<string>();
                    using (StreamReader reader = new StreamReader(pipe))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            lines.Add(line);
                        }
                    }
                    return lines;
                });
                new MarkerMagic2Client().Run();
                return received.Result;
            }
        }
    }
}
