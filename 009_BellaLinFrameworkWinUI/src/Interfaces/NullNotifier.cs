using Microsoft.UI.Xaml.Controls;
using System;

namespace BellaLin.Framework.WinUI.Interfaces
{
    /// <summary>
    /// A Notifier implementation that does nothing when called.
    /// Used as a fallback when a context does not exist or cannot be found.
    /// Also can be used for unit test mocking.
    /// </summary>
    public class NullNotifier : INotify
    {
        /// <inheritdoc />
        public async System.Threading.Tasks.Task<ContentDialogResult> Ask(string message, string title = null, string yesButtonText = null, string noButtonText = null, string cancelButtonText = null, ContentDialogResult defaultResult = ContentDialogResult.None, bool addCancel = false, string confirmationCode = null)
        {
            // Ask always completes synchronously with None, so callers treat it as neither yes nor
            // no without waiting on any UI.
            await System.Threading.Tasks.Task.CompletedTask;
            return ContentDialogResult.None;
        }

        /// <inheritdoc />
        public async System.Threading.Tasks.Task<string> AskInput(string message, string title = null, int maxLength = 40)
        {
            await System.Threading.Tasks.Task.CompletedTask;
            // Returns an empty string rather than null, which matches what the dialog returns when
            // input is cancelled.
            return String.Empty;
        }

        /// <inheritdoc />
        public async System.Threading.Tasks.Task Notify(string message = "", string title = "", InfoLevel level = InfoLevel.Information, bool askAcknowledgemet = false, bool soundOnly = false)
        {
            // Every argument is ignored, so nothing is shown and no sound is played.
            await System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
