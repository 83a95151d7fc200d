/*
 * Wraps file and folder choosing for the timer: a folder picker shown directly through the Windows
 * API Code Pack dialog, builders for dialog filter strings, and open and save pickers that forward
 * to delegates held on TimerRoot. When TimerRoot has no delegate set, those pickers complete with
 * null instead of showing anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BellaLin.Framework.Net5.Extensions;
using BridgeTimerControls;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace BellaLin.BridgeTimer.IO
{
    public static class IOUtil
    {
        /// <summary>
        /// Opens the folder picker
        /// </summary>
        /// <param name="defaultFolder">The default folder that should be highlighted</param>
        /// <returns>Selected folder</returns>
        public static string? GetFolder(string? defaultFolder = null)
        {
            var dialog = new CommonOpenFileDialog()
            {
                IsFolderPicker = true,
                InitialDirectory = defaultFolder,
            };

            // Any result other than Ok, such as a cancel, falls through to null.
            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                return dialog.FileName;

            return null;
        }
        public static string CreateFilter(
           string extension,
           string description)
        {
            // A leading dot is dropped so it is not doubled; ".png" with "Images" gives "Images
            // (*.png)|*.png".
            if (extension.StartsWith(".")) extension = extension.Substring(1);
            return $"{description} (*.{extension})|*.{extension}";
        }

        public static string CreateFilter(
            IEnumerable<string> extensions,
            string description)
        {
            var extensionList = extensions.EnsurePrefix(".");
            // After prefixing, each item gets " *" in front and the items are joined by ";", so
            // ".png" and ".jpg" with "Images" give "Images | *.png; *.jpg".
            extensionList = extensionList.Select(item => " *" + item).ToList();
            string extensionListJoined = string.Join(";", extensionList);
            return $"{description} |{extensionListJoined}";
        }
        /// <summary>
        /// Opens the file picker
        /// </summary>
        public static Task<string?> GetFile(
            string title,
            string defaultExtension,
            string filter,
            string? defaultFilePath = null,
            string? defaultFolder = null,
            bool multiselection = false)
        {
            if (!Directory.Exists(defaultFolder))
            {
                defaultFolder = null;
            }


            // The default extension is sent as a one-item collection; a null PickFile yields an
            // already finished task whose result is null.
            return TimerRoot.PickFile?.Invoke([defaultExtension]) ?? Task.FromResult<string?>(null);
        }

        public static Task<string?> GetSavePath(
           string extension,
           string title,
           string proposedFilename = "",
           bool warnIfNotExists = false,
           string filterDescription = "",
           bool overwritePrompt = true)
        {
            // The title travels in a tuple with a one-item extension list, next to the proposed
            // file name; a null PickSaveFile gives a finished task holding null.
            var task = TimerRoot.PickSaveFile?.Invoke(proposedFilename, new ValueTuple<string, List<string>>(title, new List<string>(1) { extension })) ??
            Task.FromResult<string?>(null);
            return task;
        }
    }
}
