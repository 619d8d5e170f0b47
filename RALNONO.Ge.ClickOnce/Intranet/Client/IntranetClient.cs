using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Windows.Forms;
using RALNONO.Ge.ClickOnce.Core;
using RALNONO.Ge.ClickOnce.Core.Properties;

namespace RALNONO.Ge.ClickOnce.Intranet.Client
{
    /// <summary>
    /// The program that ClickOnce starts: it registers the file type, then starts the main program or hands it the files.
    /// </summary>
    public abstract class IntranetClient
    {
        /// <summary>
        /// This is 30 000 ms, or 30 s, for the freshly started main program to open its pipe.
        /// </summary>
        private const int StartTimeout = 30000;

        protected abstract string ArgumentPipeName { get; }

        protected abstract string LoaderExeName { get; }

        protected abstract string MainExeName { get; }

        protected abstract Icon MainIcon { get; }

        protected abstract void AttachExtention(string appId, string url);

        public void Run()
        {
            ApplicationProperties properties = ApplicationProperties.Current;
            // Without an appref-ms, meaning the program was not started through ClickOnce, no file
            // type is registered.
            if (properties.AppId != null)
            {
                AttachExtention(properties.AppId, properties.Url);
            }

            // a file opened from the shell comes as ClickOnce's activation data
            var activation = AppDomain.CurrentDomain.SetupInformation.ActivationArguments;
            // ActivationData is null when no file was opened. In that case the command line is
            // used, minus the program path at index 0.
            string[] files = activation != null && activation.ActivationData != null
                ? activation.ActivationData
                : Environment.GetCommandLineArgs().Skip(1).ToArray();

            // A timeout of 0 succeeds only if the main program is already listening; then the
            // files go to it and nothing new is started. An empty list still connects and writes
            // nothing.
            if (SendFiles(files, 0))
            {
                return;
            }

            // The loader gets the main program's full path in quotes, because the path may contain
            // spaces.
            Process.Start(Path.Combine(Application.StartupPath, LoaderExeName), "\"" + Path.Combine(Application.StartupPath, MainExeName) + "\"");
            // The result of this SendFiles call is not checked, so the window closes after the
            // send or after 30 s, either way.
            Utilities.ShowWhileRunning(Application.ProductName, MainIcon, string.Format(Resources.IntranetClient_cs_001, Application.ProductName),
                delegate { SendFiles(files, StartTimeout); });
        }

        /// <summary>
        /// Writes the files to the running main program's pipe, one path a line; false when the pipe doesn't answer in time.
        /// </summary>
        private bool SendFiles(string[] files, int timeout)
        {
            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", ArgumentPipeName, PipeDirection.Out))
            {
                try
                {
                    // Only a timeout gives false; other connection errors propagate to the caller.
                    pipe.Connect(timeout);
                }
                catch (TimeoutException)
                {
                    return false;
                }
                // Disposing the writer flushes it and closes the pipe, which ends the reader's
                // ReadLine loop with null.
                using (StreamWriter writer = new StreamWriter(pipe))
                {
                    foreach (string file in files)
                    {
                        writer.WriteLine(file);
                    }
                }
                return true;
            }
        }
    }
}
