/*
 * Writes a per-user file association under HKCU\Software\Classes: the extension names the progId,
 * and the progId carries the description, ClickOnce identity, deployment URL, an icon and an open
 * command. CreateSubKey opens keys that already exist, so calling this again overwrites the
 * values.
 */
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RALNONO.Ge.ClickOnce.Core
{
    public static class ExtensionSettings
    {
        /// <summary>
        /// Registers the file type for the current user, so that a file opened from the shell
        /// reaches the ClickOnce application as its activation data.
        /// </summary>
        public static void AttachExtension(string extension, string progId, string description, string iconFileName, string appId, string url)
        {
            using (RegistryKey classes = Registry.CurrentUser.CreateSubKey(@"Software\Classes"))
            {
                using (RegistryKey key = classes.CreateSubKey(extension))
                {
                    key.SetValue(string.Empty, progId);
                }
                using (RegistryKey key = classes.CreateSubKey(progId))
                {
                    key.SetValue(string.Empty, description);
                    key.SetValue("AppId", appId);
                    key.SetValue("DeploymentProviderUrl", url);
                }
                using (RegistryKey key = classes.CreateSubKey(progId + @"\DefaultIcon"))
                {
                    // The icon file is looked up beside the running executable, so it must ship in
                    // the startup folder.
                    key.SetValue(string.Empty, Path.Combine(Application.StartupPath, iconFileName));
                }
                using (RegistryKey key = classes.CreateSubKey(progId + @"\shell\open\command"))
                {
                    // The shell replaces %1 with the opened file's path, and the command joins
                    // that path to the Start-menu appref-ms path with '|'.
                    key.SetValue(string.Empty, "rundll32.exe dfshim.dll,ShOpenVerbShortcut " + ApplicationProperties.Current.MenuApprefPath + "|%1");
                }
            }
        }
    }
}
