/*
 * Carries out notifications as dialogs anchored to one FrameworkElement given at construction. Ask
 * shows a confirmation dialog, AskInput a text prompt and Notify a message dialog, all through the
 * Dialogs extension methods. Button captions the caller leaves null come from SafeResourceLoader
 * resources.
 */
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Threading.Tasks;

namespace BellaLin.Framework.WinUI.Dialogs
{
    /// <summary>
    /// Implementation of abstract notifier.
    /// </summary>
    public class MessageBoxNotifier : INotify
    {
        readonly FrameworkElement _xamlRoot;
        readonly SafeResourceLoader resourceLoader;

        /// <summary>
        /// Initializes a new instance of MessageBoxNotifier class.
        /// </summary>
        /// <param name="xamlRoot">XamlRoot</param>
        public MessageBoxNotifier(FrameworkElement xamlRoot)
        {
            // Every dialog borrows this element's XamlRoot and theme, so a null element is
            // rejected here instead of on the first dialog.
            _xamlRoot = xamlRoot ?? throw new System.ArgumentNullException(nameof(xamlRoot));
            resourceLoader = SafeResourceLoader.Instance;
        }

        /// <inheritdoc />
        public async Task<ContentDialogResult> Ask(string message, string title = null, string yesButtonText = null, string noButtonText = null, string cancelButtonText = null, ContentDialogResult defaultResult = ContentDialogResult.None, bool addCancel = false, string confirmationCode = null)
        {
            // Yes and No fall back to the resource captions. When addCancel is false the close
            // button text is empty, which leaves the dialog with only yes and no buttons.
            return await _xamlRoot.ConfirmationDialogAsync(
                title,
                message,
                yesButtonText ?? resourceLoader.GetString("Common_Yes"),
                noButtonText ?? resourceLoader.GetString("Common_No"),
                addCancel ? cancelButtonText ?? resourceLoader.GetString("Common_Cancel") : string.Empty);
        }

        /// <inheritdoc />
        public async Task<string> AskInput(string defaultInput, string title = null, int maxLength = 40)
        {
            // OK and Cancel captions always come from resources. A cancelled prompt yields
            // String.Empty.
            return await _xamlRoot.InputStringDialogAsync(title, defaultInput, resourceLoader.GetString("Common_OK"), resourceLoader.GetString("Common_Cancel"));
        }

        /// <inheritdoc />
        public async Task Notify(string message = "", string title = "", InfoLevel level = InfoLevel.Information, bool askAcknowledgemet = false, bool soundOnly = false)
        {
            // The message dialog's single button uses the "Common_OK" resource caption.
            await _xamlRoot.MessageDialogAsync(title, message, level);
        }
    }
}
