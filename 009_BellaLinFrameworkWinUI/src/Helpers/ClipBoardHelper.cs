using Windows.ApplicationModel.DataTransfer;

namespace BellaLin.Framework.WinUI.Helpers
{
    /// <summary>
    /// Helper class for using Windows 10 Clipboard to copy and paste text strings.
    /// </summary>
    public static class ClipBoardHelper
    {
        /// <summary>
        /// Copies a specified text string to the clipboard.
        /// </summary>
        /// <param name="text">The text string to copy to the clipboard.</param>
        public static void CopyToClipboard(string text)
        {
            DataPackage dataPackage = new DataPackage();
            // SetText rejects a null string, so callers need to pass an empty string instead.
            dataPackage.SetText(text);
            Clipboard.SetContent(dataPackage);
            // Flush keeps the text on the clipboard after the app exits, and it can throw if the
            // clipboard is locked by another process.
            Clipboard.Flush();
        }
    }
}
