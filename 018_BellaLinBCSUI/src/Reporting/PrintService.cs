/*
 * Opens one independent preview window per report, each hosting a WebView2 that shows the report
 * HTML under a toolbar with Print and, when CSV is present, Export buttons. Every window's
 * WebView2 reuses a single CoreWebView2Environment, created lazily under a semaphore, so all
 * previews share one user data folder. The Print button stays disabled until the HTML has finished
 * navigating, and Export writes the CSV to a file chosen in a save picker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.Web.WebView2.Core;
using Windows.UI;
using Microsoft.Windows.Storage.Pickers;
using WinUIEx;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>
/// Opens a non-modal HTML preview window where the user chooses printing or exporting.
/// </summary>
public sealed class PrintService
{
    /// <summary>
    /// Holds a reference to each open preview window; the Closed handler removes it again.
    /// </summary>
    private readonly List<WindowEx> _openWindows = new();
    /// <summary>
    /// Single-slot semaphore guarding the one-time creation of the shared environment.
    /// </summary>
    private readonly SemaphoreSlim _environmentLock = new(1, 1);
    private CoreWebView2Environment? _sharedEnvironment;

    /// <summary>
    /// Shows a generated HTML print preview.
    /// </summary>
    /// <param name="payload">The report HTML and optional CSV.</param>
    public async Task ShowReportAsync(PrintPayload payload)
    {
        // A null payload or empty HTML returns without opening any window.
        if (payload == null || String.IsNullOrEmpty(payload.Html))
        {
            return;
        }

        var window = new WindowEx
        {
            Title = SafeResourceLoader.Instance.GetString("PrintPreview_Title"),
            Width = 900,
            Height = 1040
        };
        var webView = new WebView2();
        // Starts disabled, because printing needs the WebView2 core, which only exists once
        // navigation has finished.
        var printButton = new Button
        {
            Content = IconLabel(Symbol.Print, SafeResourceLoader.Instance.GetString("HandrecordExport_Button_Print")),
            IsEnabled = false
        };
        // Export is hidden when there is no CSV, so its handler normally runs only with data.
        var exportButton = new Button
        {
            Content = IconLabel(Symbol.Save, SafeResourceLoader.Instance.GetString("PrintPreview_Button_Export")),
            Visibility = String.IsNullOrEmpty(payload.Csv) ? Visibility.Collapsed : Visibility.Visible
        };
        var toolbar = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Padding = new Thickness(8),
            Spacing = 8,
            Background = new SolidColorBrush(Color.FromArgb(20, 0, 0, 0))
        };
        toolbar.Children.Add(printButton);
        toolbar.Children.Add(exportButton);
        var root = new Grid
        {
            Background = Application.Current.Resources["ApplicationPageBackgroundThemeBrush"] as Brush
        };
        root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        Grid.SetRow(toolbar, 0);
        Grid.SetRow(webView, 1);
        root.Children.Add(toolbar);
        root.Children.Add(webView);
        window.Content = root;

        // Added before any await, so the window is tracked from the moment it appears.
        _openWindows.Add(window);
        window.Closed += (_, _) => _openWindows.Remove(window);
        exportButton.Click += async (_, _) => await ExportCsvAsync(window, payload);
        window.CenterOnScreen();
        window.Activate();
        window.BringToFront();

        // Completed by the NavigationCompleted handler; TrySetResult keeps any later navigation
        // from throwing on an already-completed task.
        var navigationCompletion = new TaskCompletionSource<bool>();
        // The window is already visible here, so an empty WebView2 shows while the environment and
        // core initialise.
        var environment = await GetOrCreateEnvironmentAsync();
        await webView.EnsureCoreWebView2Async(environment);
        webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
        // Subscribed before NavigateToString so the completion event cannot be missed.
        webView.CoreWebView2.NavigationCompleted += (_, e) => navigationCompletion.TrySetResult(e.IsSuccess);
        webView.CoreWebView2.NavigateToString(payload.Html);
        await navigationCompletion.Task;
        // Only attached after navigation has completed, when CoreWebView2 is guaranteed to be
        // initialised.
        printButton.Click += (_, _) =>
        {
            webView.CoreWebView2.ShowPrintUI(CoreWebView2PrintDialogKind.Browser);
        };
        printButton.IsEnabled = true;
    }

    private async Task<CoreWebView2Environment> GetOrCreateEnvironmentAsync()
    {
        // Fast path without the lock; the null check is repeated inside the lock so two concurrent
        // callers still create only one environment.
        if (_sharedEnvironment != null)
        {
            return _sharedEnvironment;
        }

        await _environmentLock.WaitAsync();
        try
        {
            if (_sharedEnvironment == null)
            {
                var folder = App.PrintPreviewFolderPath;
                // Creates the user data folder if it is missing and does nothing if it already
                // exists.
                Directory.CreateDirectory(folder);
                // An empty browser folder selects the installed WebView2 runtime, and the folder
                // argument is the user data folder.
                _sharedEnvironment = await CoreWebView2Environment.CreateWithOptionsAsync(String.Empty, folder, new CoreWebView2EnvironmentOptions());
            }

            return _sharedEnvironment;
        }
        finally
        {
            _environmentLock.Release();
        }
    }

    /// <summary>
    /// Runs from the Export button, with the picker parented to the preview window that owns that
    /// button.
    /// </summary>
    private static async Task ExportCsvAsync(WindowEx window, PrintPayload payload)
    {
        if (String.IsNullOrEmpty(payload.Csv))
        {
            return;
        }

        var picker = new FileSavePicker(window.AppWindow.Id)
        {
            SuggestedFileName = payload.SuggestedFileName,
            SuggestedStartLocation = PickerLocationId.DocumentsLibrary
        };
        picker.FileTypeChoices.Add(SafeResourceLoader.Instance.GetString("PrintPreview_Picker_FileType"), new List<string> { ".csv" });
        var file = await picker.PickSaveFileAsync();
        // A cancelled picker returns null, so nothing is written.
        if (file?.Path != null)
        {
            // UTF8Encoding(true) puts a byte order mark at the start of the file, and any existing
            // content is overwritten.
            await File.WriteAllTextAsync(file.Path, payload.Csv, new UTF8Encoding(true));
        }
    }
    /// <summary>
    /// Builds button content as a symbol icon followed by its label, spaced 6 pixels apart.
    /// </summary>
    private static StackPanel IconLabel(Symbol symbol, string text)
    {
        var panel = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        panel.Children.Add(new SymbolIcon(symbol));
        panel.Children.Add(new TextBlock { Text = text });
        return panel;
    }
}
