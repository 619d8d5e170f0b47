using System.Drawing;

namespace RALNONO.Ge.ClickOnce.Intranet.Client
{
    /// <summary>
    /// The program that ClickOnce starts: it registers the file type, then starts the main program or hands it the files.
    /// </summary>
    public abstract class IntranetClient
    {
        protected abstract string ArgumentPipeName { get; }

        protected abstract string LoaderExeName { get; }

        protected abstract string MainExeName { get; }

        protected abstract Icon MainIcon { get; }

        protected abstract void AttachExtention(string appId, string url);

        public void Run()
        {
        }
    }
}
