/*
 * Extension methods on a FrameworkElement that build and show a WinUI ContentDialog and await it.
 * The three kinds are a one-button message, a yes/no/cancel confirmation and a single-line text
 * prompt. Each dialog copies the calling element's XamlRoot and ActualTheme before ShowAsync, so
 * it opens in that element's window with its current theme. The short message overload fills in
 * the button text and then delegates to the full overload.
 */
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Text;
using System.Threading.Tasks;

namespace BellaLin.Framework.WinUI.Dialogs
{
    public static class Dialogs
    {
        public static async Task MessageDialogAsync(
                                               this FrameworkElement element,
                                               string title,
                                               string message,
                                               InfoLevel level)
        {

            // The button text comes from the "Common_OK" resource. SafeResourceLoader returns the
            // key itself when no resource holds it, so the button never ends up blank.
            await MessageDialogAsync(element, title, message, SafeResourceLoader.Instance.GetString("Common_OK"), level);
        }

        public static async Task MessageDialogAsync(
                                               this FrameworkElement element,
                                               string title,
                                               string message,
                                               string buttonText,
                                               InfoLevel level)
        {

            Brush background;

            // Error maps to solid red, Warning to yellow at 40% opacity, and every other level,
            // Information included, to light slate gray.
            switch (level)
            {
                case InfoLevel.Error:
                    background = new SolidColorBrush(Microsoft.UI.Colors.Red);
                    break;

                case InfoLevel.Warning:
                    background =
                        new SolidColorBrush(Microsoft.UI.Colors.Yellow) { Opacity = 0.4 };
                    break;

                default:
                    background = new SolidColorBrush(Microsoft.UI.Colors.LightSlateGray);
                    break;
            }

            // Adjust the foreground accordingly.
            Brush foreground;

            // Only Error gets white text, for contrast against the red background. All other
            // levels use black.
            if (level == InfoLevel.Error)
            {
                foreground = new SolidColorBrush(Microsoft.UI.Colors.White);
            }
            else
            {
                foreground = new SolidColorBrush(Microsoft.UI.Colors.Black);
            }
            // Null title, message or button text is replaced with an empty string, so callers may
            // pass null for any of them.
            var messageDialog = new ContentDialog
            {
                Title = title ?? "",
                Content = message ?? "",
                CloseButtonText = buttonText ?? "",
            };
            // ShowAsync needs a XamlRoot in WinUI 3. Taking it from the element ties the dialog to
            // the element's window.
            messageDialog.XamlRoot = element.XamlRoot;
            messageDialog.RequestedTheme = element.ActualTheme;
            await messageDialog.ShowAsync();
        }

        /// <summary>
        /// The result maps the buttons as Primary for yes, Secondary for no, and None for the close
        /// button or any other dismissal.
        /// </summary>
        public static async Task<ContentDialogResult> ConfirmationDialogAsync(
                                                               this FrameworkElement element,
                                                               string title,
                                                               string message,
                                                               string yesButtonText,
                                                               string noButtonText,
                                                               string cancelButtonText)
        {

            var confirmationDialog = new ContentDialog
            {
                Title = title,
                Content = message,
                PrimaryButtonText = yesButtonText,
                SecondaryButtonText = noButtonText,
                CloseButtonText = cancelButtonText

            };
            confirmationDialog.XamlRoot = element.XamlRoot;
            confirmationDialog.RequestedTheme = element.ActualTheme;
            return await confirmationDialog.ShowAsync();
        }

        public static async Task<string> InputStringDialogAsync(
                                                               this FrameworkElement element,
                                                               string title,
                                                               string defaultText,
                                                               string okButtonText,
                                                               string cancelButtonText)
        {
            // Setting SelectionStart to the text length places the caret after the default text,
            // ready for appending.
            var input = new TextBox
            {
                AcceptsReturn = false,
                Height = 32,
                Text = defaultText,
                SelectionStart = defaultText.Length
            }; var dialog = new ContentDialog
            {
                Content = input,
                Title = title,
                IsSecondaryButtonEnabled = true,
                PrimaryButtonText = okButtonText,
                SecondaryButtonText = cancelButtonText
            };
            dialog.XamlRoot = element.XamlRoot;
            dialog.RequestedTheme = element.ActualTheme;
            // Only the primary (OK) button returns the typed text. Cancel or dismissal returns
            // String.Empty, which callers cannot tell apart from an empty entry.
            if (await dialog.ShowAsync() == ContentDialogResult.Primary)
            {
                return input.Text;
            }

            return String.Empty;
        }
    }
}
