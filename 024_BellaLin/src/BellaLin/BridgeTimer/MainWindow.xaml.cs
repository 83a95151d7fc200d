/*
 * Builds the timer viewmodel around a stopwatch-based interval timer and a sound notification,
 * then takes the time host name and port from settings when the app has not already set them.
 * Depending on the remote control mode, it either connects to a host as a consumer, or launches
 * the timer host and connects to it as a producer. It routes the viewmodel's requests for
 * settings, closing, the title bar and full screen to this window, and gives the timer control
 * delegates for picking files and folders. The window's overlapped presenter is kept so the title
 * bar can be toggled. While a settings window is open, activating this window brings the settings
 * window forward again.
 */
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Windows.Graphics;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Viewmodels;
using BellaLin.InterProcessCommunicationLibrary;
using BridgeTimerControls;
using BridgeTimerControls.DomainTypes;
using BridgeTimerControls.Interfaces;
using BridgeTimerControls.Resources;
using BridgeTimerControls.Services;
using BridgeTimerControls.Settings;
using BridgeTimerControls.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.Windows.Storage.Pickers;
using System.Text.Json;
using Windows.UI;
using Windows.UI.ViewManagement;
using WinUIEx;
using WinRT.Interop;

namespace BellaLin.BridgeTimer;

public sealed partial class MainWindow
{
    public MainWindow(BridgeTimerSettings settings, ITimeProvision timeProvider)
    {
        var currentTime = timeProvider.GetCurrentTime();
        var timer = new StopwatchBasedIntervalCountingTimer(interval: 1000);

        BridgeTimerViewmodel.TimeHostExeFolder = "TimeHost";
        Viewmodel =
            new BridgeTimerViewmodel(
                new List<BridgeTimerViewmodel.IThresholdNotification>
                {
                    new SoundThresholdNotificator(settings.SettingsSubFolder)
                },
                timer, settings);

        // Values already set on App win; settings only fill a port that is zero or negative, or a
        // name that is null or empty.
        if (App.TimeHostPortNumber <= 0)
            App.TimeHostPortNumber = settings.TimeHostPortNumber;
        if (App.TimeHostName.IsNullOrEmpty())
            App.TimeHostName = settings.TimeHostName;

        // Client mode only connects. Host mode creates a producer only when automatic start is on.
        // In any other case no polling client is assigned here.
        if (settings.SelectedRemoteControlMode == BridgeTimerSettings.RemoteControlMode.Client)
        {
            Viewmodel.PollingClient =
                new ConsumerClient(App.TimeHostName, App.TimeHostPortNumber, nameof(ConsumerClient));

            // The connection is started but not awaited, so the constructor carries on while it
            // runs.
            Viewmodel.PollingClient.ConnectAsync().FireAndForgetSafeAsync(this);
        }
        else if (settings.SelectedRemoteControlMode == BridgeTimerSettings.RemoteControlMode.Host
                 && settings.StartTimeHostAutomatically)
        {
            Viewmodel.PollingClient =
                new ProducerClient(App.TimeHostName, App.TimeHostPortNumber,  nameof(ProducerClient));

            // The host launch is requested before the producer starts connecting.
            Viewmodel.LaunchTimerHost();

            Viewmodel.PollingClient.ConnectAsync().FireAndForgetSafeAsync(this);
        }

        Viewmodel.SettingsRequested += EditSettings;
        Viewmodel.CloseRequested += (s, e) => Close();
        Viewmodel.ShowTopBarRequested += (s, show) => ShowTopBar(show);
        Viewmodel.FullScreenRequested += (s, full) => SetToWindowlessFullScreen(full);

        TimerRoot.PickFile = PickFile;
        TimerRoot.PickFolder = PickFolder;
        TimerRoot.PickSaveFile = PickSaveLocation;

        this.InitializeComponent();

        Title = Resources.Title;

        var hwnd = WindowNative.GetWindowHandle(this);
        var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(hwnd);
        var appWindow = AppWindow.GetFromWindowId(windowId);
        // The `as` cast gives null when the presenter is not overlapped, and ShowTopBar then does
        // nothing.
        _presenter = appWindow.Presenter as OverlappedPresenter;

        if (Viewmodel.StartMaximized)
            SetToWindowlessFullScreen(setToFullScreen: true);
    }

    private readonly OverlappedPresenter? _presenter;

    private SettingsWindow? _settingsWindow;
    public BridgeTimerViewmodel Viewmodel { get; set; }

    private bool _isSettingsWindowOpen = false;

    private void EditSettings(object sender, BridgeTimerViewmodel.SettingsRequestedEventArgs e)
    {
        // Each request builds a new window, and the field keeps only the latest one.
        _settingsWindow = new SettingsWindow();
        // The settings window shares the viewmodel that raised the event, or gets null if the
        // sender is not one.
        _settingsWindow.Viewmodel = sender as BridgeTimerViewmodel;
        // Subscribe to the Closed event
        _settingsWindow.Closed += (s, args) => { _isSettingsWindowOpen = false; Activate(); };
        _settingsWindow.Activate();
        // Root_Activated reads this flag. The Closed handler clears it and reactivates the main
        // window.
        _isSettingsWindowOpen = true;
    }

    #region Workaround for use of WindowsAppSDK

    /// <summary>
    /// Leaving full screen always returns to the overlapped presenter, not to any earlier state.
    /// </summary>
    private void SetToWindowlessFullScreen(bool setToFullScreen)
    {
        if (setToFullScreen)
        {
            this.SetWindowPresenter(AppWindowPresenterKind.FullScreen);
        }
        else
        {
            this.SetWindowPresenter(AppWindowPresenterKind.Overlapped);
        }
    }

    private void ShowTopBar(bool show)
    {
        if (_presenter == null)
            return;

        // One flag turns resizing, maximize, minimize, the border and the title bar on or off
        // together.
        _presenter.IsResizable = show;
        _presenter.IsMaximizable = show;
        _presenter.IsMinimizable = show;


        _presenter.SetBorderAndTitleBar(show, show);
    }

    #endregion Workaround for use of WindowsAppSDK

    private async Task<string> PickFile(IEnumerable<string> filters)
    {
        // Each picker has its own SettingsIdentifier, so the three keep their remembered state
        // apart.
        FileOpenPicker openPicker = new(AppWindow.Id)
        {
            Title = "Open file",
            SettingsIdentifier = "BT.PickFile",
            SuggestedStartLocation = PickerLocationId.DocumentsLibrary,
        };

        foreach (var filter in filters)
            openPicker.FileTypeFilter.Add(filter);

        var file = await openPicker.PickSingleFileAsync();

        // Gives null when the user cancels, even though the declared type is a plain string.
        return file?.Path;
    }

    private async Task<string> PickFolder()
    {
        FolderPicker folderPicker = new(AppWindow.Id)
        {
            Title = "Select folder",
            SettingsIdentifier = "BT.PickFolder",
            SuggestedStartLocation = PickerLocationId.DocumentsLibrary,
        };

        var folder = await folderPicker.PickSingleFolderAsync();

        // Gives null when no folder is chosen.
        return folder?.Path;
    }

    private async Task<string> PickSaveLocation(string suggestedFileName, (string typeDescription, List<string> suffixes) fileTypeChoices)
    {
        FileSavePicker savePicker = new(AppWindow.Id)
        {
            Title = "Save file",
            SettingsIdentifier = "BT.PickSaveFile",
            SuggestedFileName = suggestedFileName,
            SuggestedStartLocation = PickerLocationId.DocumentsLibrary
        };
        
        // Only one file-type choice is offered, and its suffixes go through EnsurePrefix(".")
        // first.
        savePicker.FileTypeChoices.Add(fileTypeChoices.typeDescription, fileTypeChoices.suffixes .EnsurePrefix(".").ToList());

        var file = await savePicker.PickSaveFileAsync();

        return file?.Path;
    }

    private void Root_Activated(object sender, WindowActivatedEventArgs args)
    {
        // While the settings window is open, focus is sent back to it each time this window is
        // activated.
        if (_isSettingsWindowOpen)
        {
            _settingsWindow?.Activate();
        }
    }
}
