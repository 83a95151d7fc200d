#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BellaLin.Framework.Net5.Extensions;
using WinUIEx;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.UI {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public sealed partial class MainWindow : global::WinUIEx.WindowEx
    {

private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService DebugLogger = BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("DebugLogger");

private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService ErrorLogger = BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("ErrorLogger");

private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService CompositeErrorLogger = new BellaLin.Framework.Net5.Logging.CompositeLogger(DebugLogger, ErrorLogger);

private const uint WM_DEVICECHANGE = 0x0219;

private const int DBT_DEVNODES_CHANGED = 0x0007;

private const int DBT_DEVICEARRIVAL = 0x8000;

private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

private readonly global::WinUIEx.Messaging.WindowMessageMonitor _messageMonitor;

private bool _hasActivated;

        public MainWindow()
        {
            InitializeComponent();
            ConfigureTitleBar();
            UpdateTitle();

            // Hook up picker lambdas
            Viewmodel.PickFile = (options) => PickFile(options);
            Viewmodel.PickFolder = (options) => PickFolder(options);
            Viewmodel.PickSaveFile = (options) => PickSaveLocation(options);

            // Hook up report printer lambdas
            Viewmodel.ShowReport = new BellaLin.BCS.UI.Reporting.PrintService().ShowReportAsync;
            BellaLin.BCS.UI.Reporting.ReportPrinter.PrintPairCommand = Viewmodel.PrintPairResultsCommand;
            BellaLin.BCS.UI.Reporting.ReportPrinter.PrintPairsCommand = Viewmodel.PrintPairsResultsCommand;
            BellaLin.BCS.UI.Reporting.ReportPrinter.PrintSectionCommand = Viewmodel.PrintSectionResultsCommand;

            // Set Delegates for use by TimerRoot

            // TimerRoot.PickFile
            BridgeTimerControls.TimerRoot.PickFile = PickFileLegacy;

            // TimerRoot.PickFolder
            BridgeTimerControls.TimerRoot.PickFolder = PickFolderLegacy;

            // TimerRoot.PickSaveFile
            BridgeTimerControls.TimerRoot.PickSaveFile = PickSaveLocationLegacy;

            // Hook up Exporter Delegates for Handrecords
            Viewmodel.SetExportHandrecordsViewmodel();

            // Hook up Importer Delegates for Handrecords
            Viewmodel.SetImportHandrecordsViewmodel();

            // React to database changes
            Viewmodel.DatabaseChanged += (s, e) => UpdateTitle();

            // React to connection-mode changes — surface in title bar.
            Viewmodel.ConnectionModeChanged += (s, e) => UpdateTitle();

            _messageMonitor = new global::WinUIEx.Messaging.WindowMessageMonitor(this);
            _messageMonitor.WindowMessageReceived += _messageMonitor_WindowMessageReceived;

            // Install the window icon.
            this.SetIcon("wireless.ico");
        }

        /// <summary>
        /// Extends the app content into the title bar and styles the caption buttons to match.
        /// Call from the constructor before the window is first shown.
        /// </summary>
        private void ConfigureTitleBar()
        {
            ExtendsContentIntoTitleBar = true;
            SetTitleBar(AppTitleBar);

            var titleBar = AppWindow.TitleBar;

            // Caption button backgrounds: transparent so they sit over the title bar colour.
            titleBar.ButtonBackgroundColor = Microsoft.UI.Colors.Transparent;
            titleBar.ButtonInactiveBackgroundColor = Microsoft.UI.Colors.Transparent;

            // Foreground colours, resolved from app resources.
            titleBar.ButtonForegroundColor = ResourceColor("BcsTextOnDarkColor");
            titleBar.ButtonInactiveForegroundColor = ResourceColor("BcsNavyLightColor");

            // Hover colours.
            titleBar.ButtonHoverBackgroundColor = ResourceColor("BcsNavyMidColor");
            titleBar.ButtonHoverForegroundColor = ResourceColor("BcsTextOnDarkColor");

            // Pressed colours.
            titleBar.ButtonPressedBackgroundColor = ResourceColor("BcsNavyColor");
            titleBar.ButtonPressedForegroundColor = ResourceColor("BcsTextOnDarkColor");
        }

        private static Windows.UI.Color ResourceColor(string key)
        {
            return (Windows.UI.Color)Microsoft.UI.Xaml.Application.Current.Resources[key];
        }

        private void UpdateTitle()
        {
            var eventName = Viewmodel?.EventName ?? string.Empty;
            txtEventName.Text = eventName;
            Title = eventName;
        }

        public BellaLin.BCS.UI.Viewmodels.Viewmodel Viewmodel
        {
            get { return App.Viewmodel; }
        }

        private void Window_Closed(object sender, Microsoft.UI.Xaml.WindowEventArgs args)
        {
            try
            {
                // Add to log
                Viewmodel
                    .AddToLog
                    (
                        "Main window closed",
                        BM3Infrastructure.Enums.B3I_Source.Bridgemate3WinUI,
                        BellaLin.BCS.Net.Application.Common.Interfaces.LogCategory.HostUI,
                        BellaLin.Framework.Net5.Interfaces.LogLevel.Info,
                        null
                    );

                // Release anything held by the Viewmodel, including local host
                Viewmodel.StopLiveRankingsAsync();
                Viewmodel.SignalShutDown();
                DebugLogger.Info($"Background processes cancelled.");

                Viewmodel.Dispose();

                // Start the Kill Process
                var psi = new ProcessStartInfo
                {
                    FileName = "KillVeldaNia\\KillVeldaNia.exe",
                    Arguments = $"--processid {Environment.ProcessId}",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                };

                Process.Start(psi);
                DebugLogger.Info($"KillVeldaNia process launched.");
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
            }
            finally
            {
                DebugLogger.Warn($"Call to App.Current.Exit");
                Microsoft.UI.Xaml.Application.Current.Exit();
            }
        }

        private void Window_Activated(object sender, Microsoft.UI.Xaml.WindowActivatedEventArgs args)
        {
            if (_hasActivated) return;

            // Move focus to the main UI control
            mainUI.Focus(Microsoft.UI.Xaml.FocusState.Programmatic);
            _hasActivated = true;

            // Respond to the minimize startup option
            if (App.StartupOptions?.Minimize ?? false)
            {
                MinimizeWindow();
            }
            else
            {
                MaximizeWindow();
            }

            InitializeNotifier();

            _ = EnforceBetaExpiryAsync();
        }

        public void InitializeNotifier()
        {
            if (Content is Microsoft.UI.Xaml.FrameworkElement root)
            {
                Viewmodel.Notifier = new BellaLin.Framework.WinUI.Dialogs.MessageBoxNotifier(root);
            }

            // Fires when the Options dialog should be opened to a specific pane.
            // Unsubscribe first so repeated calls don't stack handlers.
            Viewmodel.OpenOptionsRequested -= OnOpenOptionsRequested;
            Viewmodel.OpenOptionsRequested += OnOpenOptionsRequested;
        }

        /// <summary>
        /// Opens the app-wide Options dialog on the requested pane.
        /// The event payload is the pane name as a string.
        /// </summary>
        private void OnOpenOptionsRequested(object sender, string pane)
        {
            DispatcherQueue.TryEnqueue(async () =>
            {
                if (Content is Microsoft.UI.Xaml.FrameworkElement root && root.XamlRoot != null)
                {
                    await Controls.OptionsDialogLauncher.ShowAsync(Viewmodel, root.XamlRoot, pane);
                }
            });
        }

        private async Task EnforceBetaExpiryAsync()
        {
            if (!BellaLin.BCS.AppInfo.BcsBuildInfo.HasExpiry) return;
            if (DateTime.Today <= BellaLin.BCS.AppInfo.BcsBuildInfo.ExpiryDate) return;

            // ShowAsync requires an attached XamlRoot. Activated can fire before layout pass, so wait for Loaded if necessary.
            await WaitForXamlRootAsync(mainUI);

            var dialog = new Microsoft.UI.Xaml.Controls.ContentDialog
            {
                Title = BellaLin.Framework.WinUI.Helpers.SafeResourceLoader.Instance.GetString("MainWindow_Title_BetaExpired"),
                Content = string.Format(
                    BellaLin.Framework.WinUI.Helpers.SafeResourceLoader.Instance.GetString("MainWindow_Text_BetaExpired"),
                    BellaLin.BCS.AppInfo.BcsBuildInfo.ExpiryDate),
                CloseButtonText = BellaLin.Framework.WinUI.Helpers.SafeResourceLoader.Instance.GetString("Common_OK"),
                DefaultButton = Microsoft.UI.Xaml.Controls.ContentDialogButton.Close,
                XamlRoot = mainUI.XamlRoot,
            };

            try
            {
                await dialog.ShowAsync();
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
            }

            Microsoft.UI.Xaml.Application.Current.Exit();
        }

        /// <summary>
        /// Returns when the element has an attached XamlRoot (i.e. can host a ContentDialog).
        /// Completes immediately if already attached; otherwise waits for the Loaded event once.
        /// </summary>
        private static Task WaitForXamlRootAsync(Microsoft.UI.Xaml.FrameworkElement element)
        {
            if (element.XamlRoot != null) return Task.CompletedTask;

            var tcs = new TaskCompletionSource();
            void onLoaded(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
            {
                element.Loaded -= onLoaded;
                tcs.TrySetResult();
            }
            element.Loaded += onLoaded;

            // Race guard: if Loaded already fired before we attached, complete now.
            if (element.IsLoaded)
            {
                element.Loaded -= onLoaded;
                tcs.TrySetResult();
            }

            return tcs.Task;
        }

        private void MaximizeWindow()
        {
            WindowState = WinUIEx.WindowState.Maximized;
        }

        private void MinimizeWindow()
        {
            WindowState = WinUIEx.WindowState.Minimized;
        }

        private async Task<string?> PickFile(BellaLin.BCS.UI.Pickers.PickFileOptions options)
        {
            var picker = new Microsoft.Windows.Storage.Pickers.FileOpenPicker(this.AppWindow.Id)
            {
                Title = options.Title,
                SettingsIdentifier = options.SettingsIdentifier,
                SuggestedStartLocation = Microsoft.Windows.Storage.Pickers.PickerLocationId.DocumentsLibrary,
                InitialFileTypeIndex = options.InitialFileTypeIndex,
            };

            if (options.SuggestedFolder is string folder && Directory.Exists(folder))
            {
                picker.SuggestedFolder = folder;
            }

            if (options.FileTypeFilter is not null)
            {
                foreach (var filter in options.FileTypeFilter)
                {
                    picker.FileTypeFilter.Add(filter);
                }
            }

            if (options.FileTypeChoices is not null)
            {
                foreach (var (description, extensions) in options.FileTypeChoices)
                {
                    picker.FileTypeChoices.Add(description, extensions);
                }
            }

            var file = await picker.PickSingleFileAsync();
            return file?.Path;
        }
        
        private async Task<string?> PickFolder(BellaLin.BCS.UI.Pickers.PickFolderOptions options)
        {
            var picker = new Microsoft.Windows.Storage.Pickers.FolderPicker(this.AppWindow.Id)
            {
                Title = options.Title,
                SettingsIdentifier = options.SettingsIdentifier,
                SuggestedStartLocation = Microsoft.Windows.Storage.Pickers.PickerLocationId.DocumentsLibrary,
            };

            if (options.SuggestedFolder is string folder && Directory.Exists(folder))
            {
                picker.SuggestedFolder = folder;
            }

            var selected = await picker.PickSingleFolderAsync();
            return selected?.Path;
        }

        private async Task<string?> PickSaveLocation(BellaLin.BCS.UI.Pickers.PickSaveOptions options)
        {
            var picker = new Microsoft.Windows.Storage.Pickers.FileSavePicker(this.AppWindow.Id)
            {
                Title = options.Title,
                SettingsIdentifier = options.SettingsIdentifier,
                SuggestedFileName = options.SuggestedFileName,
                ShowOverwritePrompt = options.ShowOverwritePrompt,
                SuggestedStartLocation = Microsoft.Windows.Storage.Pickers.PickerLocationId.DocumentsLibrary,
            };

            if (options.SuggestedFolder is string folder && Directory.Exists(folder))
            {
                picker.SuggestedFolder = folder;
            }

            foreach (var (description, extensions) in options.FileTypeChoices)
            {
                picker.FileTypeChoices.Add(description, extensions);
            }

            var file = await picker.PickSaveFileAsync();
            return file?.Path;
        }

        // These legacy methods provide delegates for TimerRoot so that the WinUI stuff does not need to be in the ClassLibrary.

        private Task<string?> PickFileLegacy(IEnumerable<string> filters)
        {
            var options = new BellaLin.BCS.UI.Pickers.PickFileOptions
            {
                Title = BellaLin.Framework.WinUI.Helpers.SafeResourceLoader.Instance.GetString("Picker_Title_OpenFile"),
                SettingsIdentifier = "BCS.Timer.PickFile",
                FileTypeFilter = filters.ToList(),
            };

            return PickFile(options);
        }

        private Task<string?> PickFolderLegacy()
        {
            var options = new BellaLin.BCS.UI.Pickers.PickFolderOptions
            {
                Title = BellaLin.Framework.WinUI.Helpers.SafeResourceLoader.Instance.GetString("Picker_Title_SelectFolder"),
                SettingsIdentifier = "BCS.Timer.PickFolder",
            };
            return PickFolder(options);
        }

        private Task<string?> PickSaveLocationLegacy(string suggestedFileName, (string Description, List<string> FileTypes) fileTypeChoices)
        {
            var options = new BellaLin.BCS.UI.Pickers.PickSaveOptions
            {
                Title = BellaLin.Framework.WinUI.Helpers.SafeResourceLoader.Instance.GetString("Picker_Title_SaveFile"),
                SettingsIdentifier = "BCS.Timer.PickSaveFile",
                SuggestedFileName = suggestedFileName,
                // Ensure all file types begin with '.'
                FileTypeChoices = new Dictionary<string, IList<string>>
                {
                    [fileTypeChoices.Description] = fileTypeChoices.FileTypes.EnsurePrefix(".").ToList()
                }
            };

            return PickSaveLocation(options);
        }

        private async void _messageMonitor_WindowMessageReceived(object? sender, WinUIEx.Messaging.WindowMessageEventArgs e)
        {
            if (e.Message.MessageId == WM_DEVICECHANGE)
            {
                switch ((int)e.Message.WParam)
                {
                    // Device Connected
                    case DBT_DEVICEARRIVAL:
                        await OnUsb_DeviceAddedAsync(e.Message.LParam);
                        break;
                    case DBT_DEVNODES_CHANGED:
                        await OnUsb_DeviceRemovedAsync();
                        await OnUsb_DeviceAddedAsync(e.Message.LParam);
                        break;

                    // Device Disconnected
                    case DBT_DEVICEREMOVECOMPLETE:
                        await OnUsb_DeviceRemovedAsync();
                        break;
                }
            }
        }

        /// <param name="newDeviceHandle">
        /// Handle to the newly connected device.
        /// </param>
        private async Task OnUsb_DeviceAddedAsync(nint newDeviceHandle)
        {
            await Viewmodel.HandleDeviceConnectionAsync(true, "OnUsb_DeviceAddedAsync");
        }

        private async Task OnUsb_DeviceRemovedAsync()
        {
            await Viewmodel.HandleDisconnectedDeviceAsync(true, "OnUsb_DeviceRemovedAsync");

        }
    }
}

#pragma warning restore 1591
