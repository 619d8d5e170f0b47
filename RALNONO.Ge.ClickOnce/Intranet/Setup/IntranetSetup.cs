using System.Drawing;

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
        }
    }
}
