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
    }
}
