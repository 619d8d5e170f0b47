/*
 * Checks that MarkerMagic2Setup.Run passes rundll32 dfshim's ShOpenVerbApplication verb with the
 * install URL of the edition matching the process bitness.
 */
using System;
using System.IO;
using RALNONO.Ge.ClickOnce.Intranet.MarkerMagic2Setup;
using Xunit;

namespace RALNONO.Ge.ClickOnce.Tests
{
    public class MarkerMagic2SetupTests
    {
        [Fact]
        public void Run_AsksClickOnceToInstallTheEditionOfThisBitness()
        {
            // the rundll32.exe stand-in beside the tests records its arguments in the temp folder
            string log = Path.Combine(Path.GetTempPath(), "rundll32.log");
            // Removing an old log leaves only this run's arguments to compare.
            File.Delete(log);
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            new MarkerMagic2Setup().Run();

            // A 64-bit process expects the "(x64)" edition.
            string edition = Environment.Is64BitProcess ? "MarkerMagic II(x64)" : "MarkerMagic II";
            Assert.Equal(new[] { "dfshim.dll,ShOpenVerbApplication http://deploy.intranet.example/Home/Application/MarkerMagic2/" + edition + ".application" }, File.ReadAllLines(log));
        }
    }
}
