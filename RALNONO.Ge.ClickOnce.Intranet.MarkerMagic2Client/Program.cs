/*
 * Starts the MarkerMagicII client as a single instance per entry-assembly name. Main deletes an
 * unreadable per-user configuration file and takes a named mutex. It then creates or refreshes the
 * PlotServerII shortcuts according to a saved user setting, before handing control to
 * MarkerMagic2Client.Run. Errors are shown in message boxes, and trace output is flushed on every
 * way out of the try block.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using RALNONO.Ge.ClickOnce.Intranet.Client;
using System.Diagnostics;
using RALNONO.Ge.ClickOnce.Core;
using System.Configuration;

namespace RALNONO.Ge.ClickOnce.Intranet.MarkerMagic2Client
{
    internal class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            try
            {
                // Must run before Properties.Settings is first read below, or a corrupt user
                // config could make loading PlotServerShortcutCreated throw. Any failure here is
                // ignored so startup continues.
                DeleteErrorConfig();
            }
            catch
            {
            }

            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                using (Mutex m = new Mutex(false, Assembly.GetEntryAssembly().GetName().Name))
                {
                    // A zero timeout means the call does not block. False means another process
                    // holds the mutex, so this one shows an error and returns, still passing
                    // through the finally block.
                    if (!m.WaitOne(0, false))
                    {
                        m.Close();
                        MessageBox.Show(string.Format(Core.Properties.Resources.Program_cs_001, Path.GetFileName(Assembly.GetEntryAssembly().Location)), Assembly.GetEntryAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    MarkerMagic2Client app = new MarkerMagic2Client();

                    // MarkerMagic2 がアクティブになるたび
                    // ショートカットアイコンを生成しにいかなくするためのフラグ
                    var shortcutcreated = false;
                    // On the first run both shortcuts are forced, and afterwards only existing
                    // ones are refreshed. The flag is saved only after creation succeeds, so after
                    // a failure the first-run branch is tried again on the next start.
                    if (!Properties.Settings.Default.PlotServerShortcutCreated)
                    {
                        // いままで生成してなかったら強制的にショートカットを生成
                        try
                        {
                            app.CreatePlotServerIIShortCut(onlyAlreadyExist: false);
                            shortcutcreated = true;

                            // フラグをたてる
                            Properties.Settings.Default.PlotServerShortcutCreated = shortcutcreated;
                            Properties.Settings.Default.Save();
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.ToString());
                        }
                    }
                    else
                    {
                        // 生成してるのが確認できたらショートカットをつくりにいく
                        try
                        {
                            app.CreatePlotServerIIShortCut(onlyAlreadyExist: true);
                            shortcutcreated = true;

                            // フラグをたてる
                            Properties.Settings.Default.PlotServerShortcutCreated = shortcutcreated;
                            Properties.Settings.Default.Save();
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.ToString());
                        }

                    }

                    // Run executes inside the using block, so the mutex stays held for the whole
                    // session.
                    app.Run();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), Assembly.GetEntryAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Makes pending finalizers run before the closing trace line is written and
                // flushed.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                Trace.WriteLine(string.Format(Core.Properties.Resources.Program_cs_002, Assembly.GetEntryAssembly().GetName().Name));
                Trace.Flush();
            }
        }

        /// <summary>
        /// Logs every unhandled exception but shows a box only for Exception objects, with the
        /// message and the first inner exception's message only.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Trace.WriteLine("CurrentDomain_UnhandledException");

            Exception ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                Trace.WriteLine(ex.ToString());

                var message = ex.Message;
                message += ex.InnerException != null ? "\n" + ex.InnerException.Message : string.Empty;

                MessageBox.Show(message,
                    Assembly.GetEntryAssembly().GetName().Name,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private static void DeleteErrorConfig()
        {
            try
            {
                // The result is discarded; opening the configuration only checks that the per-user
                // files parse.
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }
            catch (ConfigurationException ex)
            {
                // The file name comes from the exception or, if that is null, from an inner
                // ConfigurationErrorsException. Exceptions of other types propagate to the empty
                // catch in Main.
                string filename = ex.Filename;
                if (filename == null
                    && ex.InnerException != null
                    && ex.InnerException as ConfigurationErrorsException != null)
                {
                    filename = (ex.InnerException as ConfigurationErrorsException).Filename;
                }

                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
        }
    }
}
