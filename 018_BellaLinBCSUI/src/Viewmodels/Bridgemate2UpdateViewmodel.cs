/*
 * Walks the user through a Bridgemate II firmware update. A picked file is read and unpacked into
 * program entries shown as Infos, the chosen entry is uploaded to the server with progress fed
 * into UploadPercentage, and a broadcast is then started and stopped with progress fed into
 * TransmissionPercentage. Most progress state lives in the FirmwareUpdater, and the commands'
 * can-execute checks combine it with IsBroadcasting and whether the parent has an event loaded.
 * Every property notification re-queries all commands, so buttons follow state changes. Reset
 * clears everything and may reset and reboot the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BellaLin.Bridgemate2.Client;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Dialogs;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class Bridgemate2UpdateViewmodel : NotifyingObjectWithLogging
{
    private readonly FirmwareUpdater _firmwareUpdater;
    private readonly Progress<(bool isError, bool isFinished, int percentageDone)> _uploadProgress;
    private readonly Progress<(bool isError, bool isFinished, int percentageDone)> _transmissionProgress;
    private readonly FilePickerWrapper _filePicker;
    private bool _doContinuousBroadcast;
    private List<Bridgemate2FirmwareInfo> _infos;
    private Bridgemate2FirmwareInfo _selectedInfo;
    private string _firmwareFilePath;
    private bool _isBroadcasting;
    private int _uploadPercentage;
    private int _transmissionPercentage;

    public Bridgemate2UpdateViewmodel(FirmwareUpdater firmwareUpdater, FilePickerWrapper filePicker,
                ILoggingService debugLogger, ILoggingService errorLogger, ILoggingService performanceLogger) 
                : base(debugLogger, errorLogger, performanceLogger)
    {
        // Both the file picker and the updater are required; a null argument fails construction at
        // once.
        _filePicker = filePicker ?? throw new ArgumentNullException(nameof(filePicker));
        _transmissionProgress = new Progress<(bool isError, bool isFinished, int percentageDone)>();
        _firmwareUpdater = firmwareUpdater ?? throw new ArgumentNullException(nameof(firmwareUpdater));
        _infos = new List<Bridgemate2FirmwareInfo>();

        // Defaults to continuous broadcast; StartBroadcast passes the negation of this flag to the
        // updater.
        DoContinuousBroadcast = true;

        SelectFirmwareFileCommand = CommandManager.CreateAsyncCommand(
            SelectFirmwareFile,
            CanSelectFirmwareFile,
            AsyncCommandErrorHandler);

        UploadFirmwareCommand = CommandManager.CreateAsyncCommand(
            UploadFirmware,
            CanUploadFirmware,
            AsyncCommandErrorHandler);

        StartBroadcastCommand = CommandManager.CreateAsyncCommand(
            StartBroadcast,
            CanStartBroadcast,
            AsyncCommandErrorHandler);

        // Only the stop command gets the extra arguments, which include the stop-broadcast button
        // text and the confirmation text read from resources.
        var confirmText = SafeResourceLoader.Instance.GetString("Firmware_Confirm_StopBroadcast");
        StopBroadcastCommand = CommandManager.CreateAsyncCommand(
            StopBroadcast,
            CanStopBroadcast,
            AsyncCommandErrorHandler,
            true,
            "",
            SafeResourceLoader.Instance.GetString("Firmware_Button_StopBroadcast"),
            confirmText,
            null);
    }

    public ObservableBridgemate2Server? Parent { get; set; }

    /// <summary>
    /// IsActive and HasUploadedFirmware read the updater directly and raise no notifications
    /// themselves, so callers raise them by hand after updater calls.
    /// </summary>
    public bool IsActive => _firmwareUpdater.IsActive;

    public bool HasUploadedFirmware => _firmwareUpdater.IsUploadComplete;

    /// <summary>
    /// Kept current by the IsBroadcasting setter and by UploadFirmware, which both raise this name.
    /// </summary>
    public bool CanSetContinousBroadCast => HasUploadedFirmware && !IsBroadcasting;
    public bool DoContinuousBroadcast
    {
        get => _doContinuousBroadcast;
        set
        {
            if (value == _doContinuousBroadcast) return;
            _doContinuousBroadcast = value;
            OnPropertyChanged();
        }
    }

    public List<Bridgemate2FirmwareInfo> Infos
    {
        get => _infos;
        set
        {
            _infos = value;
            OnPropertyChanged();
        }
    }

    public Bridgemate2FirmwareInfo? SelectedInfo
    {
        get => _selectedInfo;
        set
        {
            if (ReferenceEquals(_selectedInfo, value)) return;
            _selectedInfo = value;
            OnPropertyChanged();
        }
    }

    public string FirmwareFilePath
    {
        // While no file has been chosen, the path shown is a prompt text instead.
        get => _firmwareFilePath ?? "Select a Bridgemate 2 firmware file (.bm2)";
        private set
        {
            if (_firmwareFilePath == value) return;
            _firmwareFilePath = value;
            OnPropertyChanged();
        }
    }

    public bool IsBroadcasting
    {
        get => _isBroadcasting;
        set
        {
            if (value == _isBroadcasting) return;
            _isBroadcasting = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(CanSetContinousBroadCast));
        }
    }

    public int UploadPercentage
    {
        get => _uploadPercentage;
        set
        {
            if (value == _uploadPercentage) return;
            _uploadPercentage = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(UploadPercentageDescription));
        }
    }
    public string UploadPercentageDescription => $"{UploadPercentage}%";

    public int TransmissionPercentage
    {
        get => _transmissionPercentage;
        set
        {
            if (value == _transmissionPercentage) return;
            _transmissionPercentage = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(TransmissionPercentageDescription));
        }
    }

    public string TransmissionPercentageDescription => $"{TransmissionPercentage}%";

    /// <summary>
    /// The method is async void, so callers cannot await it; every failure is caught and logged
    /// here. Local state and the updater are cleared first, and only then is the server touched.
    /// </summary>
    public async void Reset(bool resetServer)
    {
        try
        {
            UploadPercentage = 0;
            TransmissionPercentage = 0;
            SelectedInfo = null;
            FirmwareFilePath = null;
            Infos = new List<Bridgemate2FirmwareInfo>();
            _firmwareUpdater.Reset();
            if (resetServer && Parent != null)
            {
                // With an event loaded, the server is not rebooted; a warning is logged and shown
                // through the parent's notifier instead.
                if (IsEventLoaded)
                {
                    var kHint =
                        "The Bridgemate II server was not reset after the firmware update, because an event is loaded. Close the event and reset the server before using it.";
                    CompositeErrorLogger.Warn(kHint);
                    await Parent.Notifier.Notify(kHint, "Firmware update", InfoLevel.Warning);
                }
                else
                {
                    await Parent.ResetAndRebootAsync();
                }
            }
            // Re-raises every property so derived values such as HasUploadedFirmware refresh after
            // the updater reset.
            this.OnAllPropertiesChanged(true);
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
    }

    public AsyncCommand SelectFirmwareFileCommand { get; set; }
    private async Task SelectFirmwareFile()
    {
        var file = await _filePicker.GetFile();
        // A cancelled or blank pick returns early, keeping the previous file and entries.
        if (file.IsNullOrWhiteSpace()) return;

        FirmwareFilePath = file;
        OnPropertyChanged(nameof(FirmwareFilePath));
        // The whole file is read into memory and unpacked. Read or unpack failures are not caught
        // here and go to the command's error handler.
        var rawdata = File.ReadAllBytes(file);
        var updater = _firmwareUpdater.UnpackFirmwareFile(rawdata);
        Infos = updater.Select(i => new Bridgemate2FirmwareInfo(i)).ToList();
    }

    /// <summary>
    /// False unless both parent levels exist and report a loaded event.
    /// </summary>
    private bool IsEventLoaded => Parent?.Parent?.HasEventBeenLoaded == true;

    private bool CanSelectFirmwareFile() => !IsActive && !IsEventLoaded;

    public AsyncCommand UploadFirmwareCommand { get; set; }

    private async Task UploadFirmware()
    {
        // Without a selected entry the upload is a silent no-op.
        if (SelectedInfo == null) return;

        try
        {
            if (Parent != null) Parent.IsFirmwareUpdateInProgress = true;

            // Progress<T> posts callbacks to the synchronization context current when it is
            // constructed, so the percentage is set on that context rather than on the upload's
            // thread.
            var uploadProgress = new Progress<(bool isError, bool isFinished, int percentageDone)>();
            uploadProgress.ProgressChanged += (s, e) =>
            {
                UploadPercentage = e.percentageDone;
            };

            await _firmwareUpdater.UploadFirmwareToServer(SelectedInfo.Info, uploadProgress);

            // The updater reports completion without notifying, so the dependent properties are
            // raised here.
            OnPropertyChanged(nameof(HasUploadedFirmware));
            OnPropertyChanged(nameof(CanSetContinousBroadCast));
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
    }

    private bool CanUploadFirmware() => SelectedInfo != null && !IsBroadcasting && !IsEventLoaded;

    public AsyncCommand StartBroadcastCommand { get; set; }
    public AsyncCommand StopBroadcastCommand { get; set; }

    private async Task StartBroadcast()
    {
        var transmistionProgress = new Progress<(bool isError, bool isFinished, int percentageDone)>();
        // An async lambda event handler cannot be awaited by the raiser; the automatic stop on
        // completion therefore catches and logs its own errors.
        transmistionProgress.ProgressChanged += async (s, e) =>
        {
            TransmissionPercentage = e.percentageDone;
            if (e.isFinished)
            {
                try
                {
                    await StopBroadcast();
                }
                catch (Exception ex)
                {
                    CompositeErrorLogger.Error(ex);
                }
            }
        };

        // The argument is the negated flag, so continuous mode passes false. The updater's
        // returned value becomes the broadcasting state.
        var newIsBroadcastingValue = await _firmwareUpdater.StartTransmitFirmware(!DoContinuousBroadcast, transmistionProgress);
        IsBroadcasting = newIsBroadcastingValue;
        CommandManager.RaiseCanExecuteChanged();
    }

    private async Task StopBroadcast()
    {
        // True from the updater means the stop succeeded: broadcasting clears and the percentage
        // goes back to 0. On false, the broadcast is still considered running.
        var result = await _firmwareUpdater.StopTransmitFirmware();
        IsBroadcasting = !result;
        if (result) TransmissionPercentage = 0;
        CommandManager.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// A broadcast needs firmware already uploaded, no broadcast running and no event loaded.
    /// </summary>
    private bool CanStartBroadcast() => !IsBroadcasting && HasUploadedFirmware && !IsEventLoaded;

    private bool CanStopBroadcast() => IsBroadcasting;

    public void RaiseCommandsCanExecuteChanged() => CommandManager.RaiseCanExecuteChanged();

    /// <summary>
    /// Every property change, including each progress percentage step, makes all commands
    /// re-evaluate whether they can run.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null, bool skipHasChanges = false)
    {
        base.OnPropertyChanged(propertyName, skipHasChanges);
        CommandManager.RaiseCanExecuteChanged();
    }

}
