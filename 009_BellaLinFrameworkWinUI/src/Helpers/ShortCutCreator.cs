using System.IO;
using IWshRuntimeLibrary;

namespace BellaLin.Framework.WinUI.Helpers
{
    /// <summary>
    /// Helper class to create Windows Explorer shortcuts programmatically using the IWshRuntimeLibrary.
    /// </summary>
    public static class ShortCutCreator
    {
        /// <summary>
        /// Creates a shortcut at specific path.
        /// </summary>
        /// <param name="shortcutPath">The shortcut file path.</param>
        /// <param name="targetPath">Target file.</param>
        /// <param name="shortcutName">The shortcut's name.</param>
        /// <returns>True if the shortcut is created; otherwise false.</returns>
        public static bool CreateShortcut(string shortcutPath, string targetPath, string shortcutName)
        {
            try
            {
                WshShell shell = new WshShell();
                // The WSH shortcut is written only by Save; the path needs the .lnk extension or
                // CreateShortcut throws.
                IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutPath);
                shortcut.TargetPath = targetPath;
                // GetDirectoryName returns null for a root path, and null for a null targetPath.
                shortcut.WorkingDirectory = Path.GetDirectoryName(targetPath);
                shortcut.Description = shortcutName;
                shortcut.Save();
            }

            // Nothing to do, just return false.
            catch
            {
                // Every failure, including a bad path, a COM error or no permission, is reduced to
                // false with no detail.
                return false;
            }

            return true;
        }
    }
}
