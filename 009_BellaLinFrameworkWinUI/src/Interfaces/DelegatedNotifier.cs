/*
 * Passes every INotify call, with all of its arguments, to another INotify implementation supplied
 * at construction and returns that implementation's task unchanged. This lets callers hold one
 * notifier while the actual implementation behind it is picked elsewhere.
 */
using Microsoft.UI.Xaml.Controls;
using System.Threading.Tasks;

namespace BellaLin.Framework.WinUI.Interfaces
{
    /// <summary>
    /// Forwards all notifications to the notifier implementation given at construction.
    /// </summary>
    public class DelegatedNotifier : INotify
    {
        private readonly INotify _notifier;

        /// <inheritdoc />
        public DelegatedNotifier(INotify notifier)
        {
            _notifier = notifier;
        }

        /// <inheritdoc />
        public Task<ContentDialogResult> Ask(string message, string title = null, string yesButtonText = null, string noButtonText = null, string cancelButtonText = null, ContentDialogResult defaultResult = ContentDialogResult.None, bool addCancel = false, string confirmationCode = null)
        {
            // The task is returned directly rather than awaited, so results and exceptions arrive
            // exactly as the inner notifier produces them.
            return _notifier.Ask(message, title, yesButtonText, noButtonText, cancelButtonText, defaultResult, addCancel, confirmationCode);
        }

        /// <inheritdoc />
        public Task<string> AskInput(string defaultInput, string title = null, int maxLength = 40)
        {
            return _notifier.AskInput(defaultInput, title, maxLength);
        }

        /// <inheritdoc />
        public Task Notify(string message = "", string title = "", InfoLevel level = InfoLevel.Information, bool askAcknowledgemet = false, bool soundOnly = false)
        {
            // Flags such as askAcknowledgemet and soundOnly are forwarded as given. What they do
            // is left to the inner notifier.
            return _notifier.Notify(message, title, level, askAcknowledgemet, soundOnly);
        }
    }
}
