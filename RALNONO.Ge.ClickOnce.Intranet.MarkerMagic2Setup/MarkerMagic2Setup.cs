/*
 * Configures the intranet setup for one ClickOnce application by supplying the values that the
 * IntranetSetup base class reads through overridden properties. The constructor picks the
 * deployment manifest URI by process bitness and derives the display name from it. The other
 * properties return fixed text or an embedded icon.
 */
using System.Drawing;
using System.IO;
using RALNONO.Ge.ClickOnce.Core;
using RALNONO.Ge.ClickOnce.Intranet.Setup;
using RALNONO.Ge.ClickOnce.Intranet.MarkerMagic2Setup.Properties;

namespace RALNONO.Ge.ClickOnce.Intranet.MarkerMagic2Setup
{
    internal class MarkerMagic2Setup : IntranetSetup
    {
        private const string InstallUri32 = "http://deploy.intranet.example/Home/Application/MarkerMagic2/MarkerMagic II.application";
        private const string InstallUri64 = "http://deploy.intranet.example/Home/Application/MarkerMagic2/MarkerMagic II(x64).application";

        private string applicationName = string.Empty;
        private string displayName = string.Empty;
        private string installUri = string.Empty;

        public MarkerMagic2Setup() {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so the bitness of this
            // setup process decides which manifest is installed, not the bitness of the operating
            // system.
            if (System.IntPtr.Size == 4) {
                installUri = InstallUri32;
            } else {
                installUri = InstallUri64;
            }
            // The display name is the manifest's file name without extension, e.g. "MarkerMagic
            // II(x64).application" yields "MarkerMagic II(x64)".
            displayName = Path.GetFileNameWithoutExtension(installUri);
        }

        #region Properties override
        protected override string ApplicationName {
            get {
                return "MarkerMagic II";
            }
        }

        protected override string DisplayName {
            get {
                return displayName;
            }
        }

        protected override Icon Icon {
            get {
                return Resources.Marker;
            }
        }

        protected override string InstallUri
        {
            get {
                return installUri;
            }
        }

        protected override string SetupName {
            get {
                return "MarkerMagic II Setup";
            }
        }
        #endregion
    }
}
