using System;
using System.Threading.Tasks;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Helpers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// Hosts <see cref="OptionsDialogControl"/> inside a modal <see cref="ContentDialog"/>.
/// When the control requests closing with apply, its changes are committed; otherwise
/// they are reverted.
/// </summary>
internal static class OptionsDialogLauncher
{
    /// <summary>
    /// Shows the options control modally and, once the dialog closes, either commits or reverts its
    /// changes; returns at once without a viewmodel or root.
    /// </summary>
    public static async Task ShowAsync(Viewmodel viewmodel, XamlRoot xamlRoot, string? pane = null)
    {
        if (viewmodel is null || xamlRoot is null)
        {
            return;
        }

        OptionsDialogControl control = new() { Viewmodel = viewmodel };

        Windows.Foundation.Size rootSize = xamlRoot.Size;
        // Width is the root width less 160, clamped to 640..980; a 1400-wide root gives 980, an
        // 800-wide root gives 640.
        double width = Math.Min(980, Math.Max(640, rootSize.Width - 160));
        // Height has only a lower bound of 420, so a 900-high root gives 700.
        double height = Math.Max(420, rootSize.Height - 200);
        control.Width = width;
        control.Height = height;

        if (pane is not null)
        {
            control.NavigateTo(pane);
        }

        ContentDialog dialog = new()
        {
            XamlRoot = xamlRoot,
            Title = SafeResourceLoader.Instance.GetString("Ribbon_Button_Options"),
            Content = control
        };

        // Allow the embedded form to be as wide/tall as the host root permits.
        dialog.Resources["ContentDialogMaxWidth"] = width + 60;
        dialog.Resources["ContentDialogMaxHeight"] = height + 160;

        // Closing by any path other than CloseRequested leaves this false, so the changes are
        // reverted.
        bool apply = false;
        control.CloseRequested += (_, doApply) =>
        {
            apply = doApply;
            dialog.Hide();
        };

        await dialog.ShowAsync();

        if (apply)
        {
            control.Commit();
        }
        else
        {
            control.Revert();
        }
    }
}
