/*
 * Provides shortcut creation through the Windows Script Host object model, and a wait window that
 * keeps a message loop running while work runs on the thread pool.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using IWshRuntimeLibrary;

namespace RALNONO.Ge.ClickOnce.Core
{
    public static class Utilities
    {
        public static void CreateShortcut(string targetPath, string shortcutPath, string workingDirectory, string description, string iconLocation)
        {
            IWshShortcut shortcut = new WshShell().CreateShortcut(shortcutPath);
            shortcut.TargetPath = targetPath;
            shortcut.WorkingDirectory = workingDirectory;
            shortcut.Description = description;
            shortcut.IconLocation = iconLocation;
            shortcut.Save();
        }

        /// <summary>
        /// Shows a small window with the text while the work runs in the background, and rethrows what the work threw.
        /// </summary>
        internal static void ShowWhileRunning(string title, Icon icon, string text, Action work)
        {
            using (Form form = new Form())
            {
                form.Text = title;
                form.Icon = icon;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.ControlBox = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ClientSize = new Size(320, 80);
                form.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });

                Task task = null;
                // Work starts only once the form is shown, so the window handle exists by the time
                // the continuation, running on a pool thread, marshals Close through BeginInvoke.
                form.Shown += delegate
                {
                    task = Task.Run(work);
                    task.ContinueWith(delegate { form.BeginInvoke(new MethodInvoker(form.Close)); });
                };
                Application.Run(form);
                // Application.Run returns once the form closes, and GetResult then rethrows the
                // work's own exception rather than an AggregateException.
                task.GetAwaiter().GetResult();
            }
        }
    }
}
