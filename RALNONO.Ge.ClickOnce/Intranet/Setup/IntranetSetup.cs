/*
 * Base class for an intranet installer. A subclass supplies the names, icon and install URI, and
 * Run hands the URI through rundll32 to dfshim's ShOpenVerbApplication while the wait window stays
 * up.
 */
using System.Diagnostics;
using System.Drawing;
using RALNONO.Ge.ClickOnce.Core;
using RALNONO.Ge.ClickOnce.Core.Properties;

namespace RALNONO.Ge.ClickOnce.Intranet.Setup
{
    /// <summary>
    /// Installs a ClickOnce application from the intranet through the ClickOnce runtime.
    /// </summary>
    public abstract class IntranetSetup
    {
        protected abstract string ApplicationName { get; }

        protected abstract string DisplayName { get; }

        protected abstract Icon Icon { get; }

        protected abstract string InstallUri { get; }

        protected abstract string SetupName { get; }

        public void Run()
        {
            Utilities.ShowWhileRunning(SetupName, Icon, string.Format(Resources.IntranetSetup_cs_001, ApplicationName, DisplayName), delegate
            {
                using (Process process = Process.Start("rundll32.exe", "dfshim.dll,ShOpenVerbApplication " + InstallUri))
                {
                    // The window stays up until rundll32 exits, and a failure to start the process
                    // surfaces from Run.
                    process.WaitForExit();
                }
            });
        }
    }
}
