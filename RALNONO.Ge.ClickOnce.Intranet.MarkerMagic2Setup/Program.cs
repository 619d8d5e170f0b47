/*
 * Entry point that lets only one instance run per assembly name and runs the setup with visual
 * styles enabled. It reports failures in message boxes and sets the process exit code. Exceptions
 * from Run are caught and shown in full, while the domain-wide handler reports exceptions that
 * escape that block. Cleanup forces a collection and flushes trace output whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RALNONO.Ge.ClickOnce.Core;
using RALNONO.Ge.ClickOnce.Core.Properties;

namespace RALNONO.Ge.ClickOnce.Intranet.MarkerMagic2Setup
{
    internal class Program
    {
        /// <summary>
        /// Representa el punto de inicio principal para la aplicación.
        /// </summary>
        [STAThread]
        private static void Main() {
            using (Mutex mutex = new Mutex(false, Assembly.GetExecutingAssembly().GetName().Name)) {
                // A zero timeout returns at once, and false means another process holding a mutex
                // with the same assembly name is already running.
                if (!mutex.WaitOne(0, false)) {
                    mutex.Close();
                    MessageBox.Show(string.Format(RALNONO.Ge.ClickOnce.Core.Properties.Resources.Program_cs_001, Path.GetFileName(Assembly.GetEntryAssembly().Location)), Assembly.GetEntryAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                } else {
                    AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                    try {
                        #region Setup
                        Application.EnableVisualStyles();
                        // This must run before any window is created, otherwise Windows Forms
                        // throws.
                        Application.SetCompatibleTextRenderingDefault(false);
                        MarkerMagic2Setup setup = new MarkerMagic2Setup();
                        setup.Run();
                        // The exit code is 0 when Run returns normally and 1 when it throws.
                        Environment.ExitCode = 0;
                        #endregion
                    } catch (Exception ex) {
                        MessageBox.Show(ex.ToString(), Assembly.GetEntryAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Environment.ExitCode = 1;
                    } finally {
                        #region Cleanup
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        Trace.WriteLine(string.Format(RALNONO.Ge.ClickOnce.Core.Properties.Resources.Program_cs_002, Assembly.GetEntryAssembly().GetName().Name));
                        Trace.Flush();
                        #endregion
                    }
                }
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
            Trace.WriteLine("CurrentDomain_UnhandledException");
            Exception ex = e.ExceptionObject as Exception;
            // If the thrown object is not an Exception, only the handler's name is traced and no
            // message is shown.
            if (ex != null) {
                Trace.WriteLine(ex.ToString());
                var message = ex.Message;
                // Only the first inner exception's message is added, on its own line.
                message += (ex.InnerException != null) ? "\n" + ex.InnerException.Message : string.Empty;
                MessageBox.Show(message, Assembly.GetEntryAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
