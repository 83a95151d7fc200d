/*
 * Presents pager settings, USB client configuration and the current TD calls to the UI, on top of
 * a PagerManager that holds the actual state. USB client lists are stored as indented JSON files.
 * LoadUsbClients and ImportPagerConfigfile read them through Deserialize into the manager, and
 * SaveUsbClients and ExportPagerConfigFile write them through Serialize. Injected picker factories
 * supply a location whenever a path is missing or the user must choose one. UsbClients builds new
 * wrappers on every read and wires their save and delete events back into SaveUsbClients, so
 * notifying that property is how the list refreshes. Every property change also re-evaluates
 * command availability.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Windows.Input;

using BellaLin.BCS.Net.Application.Net.Pagers;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.BCS.UI.Pickers;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class PagersViewmodel : NotifyingObjectWithLogging
{
    #region Fields

    /// <summary>
    /// Holds the pager state itself; the viewmodel keeps only wrappers around it, and the
    /// constructor rejects null here.
    /// </summary>
    private readonly PagerManager _pagerManager;

    /// <summary>
    /// File type offered by both the import and the export pickers.
    /// </summary>
    public const string PagersConfigExtension = ".pagers";
    /// <summary>
    /// Appended to any folder chosen in a folder picker, and suggested as the export file name.
    /// </summary>
    public readonly string UsbClientsFilename = "pagers.pagers";
    /// <summary>
    /// Set once in the constructor from the manager's settings location, and used as the default
    /// target for loading and saving.
    /// </summary>
    public readonly string DefaultUsbClientConfigPath;

    private readonly IErrorHandler _errorHandler;
    private bool _isUsbTransmitterConnected;
    /// <summary>
    /// Draft USB client shown for entry before it is added; its SaveRequested is subscribed only
    /// while it is the draft.
    /// </summary>
    private ObservablePager _newClient;

    #endregion

    #region Constructor

    /// <summary>
    /// The picker arguments are factories, invoked at the moment a picker is needed rather than
    /// captured as pickers here; a factory that yields null makes the dependent action throw.
    /// </summary>
    public PagersViewmodel(PagerManager pagerManager,
                           Func<Func<PickFolderOptions, Task<string>>> folderPicker,
                           Func<Func<PickFileOptions, Task<string>>> getFilePicker,
                           Func<Func<PickSaveOptions, Task<string>>> getSaveFilePicker,
                           ILoggingService debugLogger,
                           ILoggingService errorLogger,
                           ILoggingService performanceLogger)
                         : base(debugLogger, errorLogger, performanceLogger)
    {
        GetFolderPicker = folderPicker;
        GetFilePicker = getFilePicker;
        GetSaveFilePicker = getSaveFilePicker;

        _pagerManager = pagerManager ?? throw new ArgumentNullException(nameof(pagerManager));
        Pagers = new RangeObservableCollection<ObservablePager>();
        // Shared by the async commands so that exceptions escaping them go to the error log.
        _errorHandler = new ErrorLogger(ErrorLogger);
        LoadUsbClientsCommand = CommandManager.CreateAsyncCommand<string>(LoadUsbClients, CanLoadUsbClients, _errorHandler);
        SaveUsbClientsCommand = CommandManager.CreateAsyncCommand<(string? filepath, bool refresh)>(SaveUsbClients, CanSaveUsbClients, _errorHandler);
        AddUsbClientCommand = CommandManager.CreateUndoableCommand(AddUsbClient, null, CanAddUsbClient, null, true);
        ExportPagerConfigFileCommand = CommandManager.CreateAsyncCommand(ExportPagerConfigFile, () => true, _errorHandler);
        // Only the import command gets the extra arguments, including resource texts for a tooltip
        // and a confirmation.
        ImportPagerConfigfileCommand = CommandManager.CreateAsyncCommand(ImportPagerConfigfile,
                                                                         () => true,
                                                                         _errorHandler,
                                                                         true,
                                                                         "",
                                                                         SafeResourceLoader.Instance.GetString("Pagers_ToolTip_Import"),
                                                                         SafeResourceLoader.Instance.GetString("Pagers_Confirm_Import"));
        // Reads the manager's settings, so it must come after the null check above.
        DefaultUsbClientConfigPath = Path.Combine(pagerManager.Settings.UsbClientsConfigLocation, UsbClientsFilename);
        DebugLogger.Debug($"{nameof(PagersViewmodel)}.ctor: {nameof(DefaultUsbClientConfigPath)} set to '{DefaultUsbClientConfigPath}'.");
    }

    #endregion

    #region IUsePagers support

    public event EventHandler<bool>? PagerUseChanged;
    
    /// <summary>
    /// Stored directly in the manager's settings. Assigning the current value does nothing, so
    /// neither the notification nor PagerUseChanged fires for it.
    /// </summary>
    public bool UsePagers
    {
        get => _pagerManager.Settings.UsePagers;
        set
        {
            if (value == _pagerManager.Settings.UsePagers)
                return;
            _pagerManager.Settings.UsePagers = value;
            OnPropertyChanged();
            PagerUseChanged?.Invoke(this, value);
        }
    }

    #endregion

    #region Transmitter handling

    /// <summary>
    /// Activity is derived from this flag, so any change also notifies Activity.
    /// </summary>
    public bool IsUsbTransmitterConnected
    {
        get => _isUsbTransmitterConnected;
        set
        {
            if (_isUsbTransmitterConnected == value)
                return;
            _isUsbTransmitterConnected = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(Activity));
        }
    }

    #endregion

    #region Pagers in the settings

    public RangeObservableCollection<ObservablePager> Pagers { get; }

    /// <summary>
    /// Every read copies the manager's clients into new wrappers sorted by Id, each given a
    /// snapshot of the used pager ids. A view therefore sees changes only after this property is
    /// notified.
    /// </summary>
    public RangeObservableCollection<ObservablePager> UsbClients
    {
        get
        {
            List<string> usedPagerIds = _pagerManager.GetUsedPagerIds();
            RangeObservableCollection<ObservablePager> usbClients = new(_pagerManager.UsbClients
                                                                                     .OrderBy(pager => pager.Id)
                                                                                     .Select(pager => new ObservablePager(pager,
                                                                                                                          SectionModelMapping.AllowedSectionLetters,
                                                                                                                          usedPagerIds,
                                                                                                                          DebugLogger,
                                                                                                                          ErrorLogger,
                                                                                                                          PerformanceLogger)));
            foreach (var client in usbClients)
            {
                // Saves to the default path, and rebuilds the list only when the wrapper has
                // stopped editing, so wrappers are not replaced in the middle of an edit.
                client.SaveRequested += (s, e) =>
                                        {
                                            if (s is ObservablePager touchedClient)
                                                SaveUsbClients((DefaultUsbClientConfigPath, !touchedClient.IsEditing));
                                        };
                client.EditRequested += (s, e) =>
                                        {
                                        };
                // Removes the client from the manager, then saves and refreshes, so the rebuilt
                // list no longer contains it.
                client.DeleteRequested += (s, e) =>
                                          {
                                              RemoveUSBClient(client.Id);
                                              SaveUsbClients((DefaultUsbClientConfigPath, true));
                                          };
            }

            return usbClients;
        }
    }

    #endregion

    #region Pagers activity

    /// <summary>
    /// Off whenever no transmitter is connected, whatever the calls. Otherwise it is Busy while at
    /// least one TD call is current, and Ready when there are none.
    /// </summary>
    public LEDStatus Activity
    {
        get
        {
            if (!IsUsbTransmitterConnected)
                return LEDStatus.Off;
            return CurrentTdCalls.Any()
                       ? LEDStatus.Busy
                       : LEDStatus.Ready;
        }
    }

    /// <summary>
    /// Only the folder picker factory is private; the file and save picker factories can be
    /// replaced from outside.
    /// </summary>
    private Func<Func<PickFolderOptions, Task<string>>> GetFolderPicker { get; set; }
    public Func<Func<PickFileOptions, Task<string>>> GetFilePicker { get; set; }
    public Func<Func<PickSaveOptions, Task<string>>> GetSaveFilePicker { get; set; }

    #endregion

    #region Pagers management
    
    public bool HasCalls => CurrentTdCalls.Any();

    /// <summary>
    /// A new collection copied from the manager on each read, so callers must notify this property
    /// after calls change.
    /// </summary>
    public RangeObservableCollection<TDCallModel> CurrentTdCalls
    {
        get => new(_pagerManager.CurrentTDCalls);
    }

    public ObservablePager? NewClient
    {
        get => _newClient;
        set
        {
            _newClient = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Loads from the default path; if its directory does not exist, LoadUsbClients falls back to
    /// the folder picker.
    /// </summary>
    public void SignalFolderPickerLoaded()
    {
        LoadUsbClients(DefaultUsbClientConfigPath);
    }

    /// <summary>
    /// The three notifications are raised before the manager's activation is awaited.
    /// </summary>
    public async Task AddUsbPager(Pager pager)
    {
        OnPropertyChanged(nameof(HasCalls));
        OnPropertyChanged(nameof(CurrentTdCalls));
        OnPropertyChanged(nameof(UsbClients));
        await _pagerManager.ActivateUsbPager(pager);
    }

    public void RemoveUsbPager()
    {
        _pagerManager.DeactivateUsbPager();
    }

    /// <summary>
    /// While pagers are off, returns false without contacting the manager. Otherwise returns true
    /// when the manager reports at least one launched call.
    /// </summary>
    public bool LaunchPager(string sectionLetters,
                            int tableNumber,
                            int roundNumber)
    {
        if (!UsePagers)
            return false;
        bool callLaunched = _pagerManager.LaunchCall(sectionLetters, tableNumber, roundNumber).Any();
        NotifyCurrentCallsChanged();
        return callLaunched;
    }

    /// <summary>
    /// Not gated by UsePagers, so calls can still be retracted after pagers are switched off. The
    /// default round of -1 is passed to the manager unchanged.
    /// </summary>
    public bool RetractCall(string sectionLetters,
                            int tableNumber,
                            int roundNumber = -1)
    {
        bool callRetracted = _pagerManager.RetractCall(sectionLetters, tableNumber, roundNumber).Any();
        NotifyCurrentCallsChanged();
        return callRetracted;
    }

    /// <summary>
    /// HasCalls, CurrentTdCalls and Activity all derive from the manager's current calls, so they
    /// are notified together.
    /// </summary>
    private void NotifyCurrentCallsChanged()
    {
        OnPropertyChanged(nameof(HasCalls));
        OnPropertyChanged(nameof(CurrentTdCalls));
        OnPropertyChanged(nameof(Activity));
    }

    /// <summary>
    /// When the manager refuses the pager, the listed wrapper with the same Id is refreshed and
    /// returned, or null if none is listed. Otherwise a new wrapper is appended to Pagers.
    /// </summary>
    public ObservablePager? AddPager(Pager pager)
    {
        if (!_pagerManager.AddPager(pager))
        {
            ObservablePager? existingPager = Pagers.FirstOrDefault(p => p.Id == pager.Id);
            existingPager?.RaiseAllPropertiesChanged(false);
            return existingPager;
        }
        ObservablePager observablePager = new(pager,
                                              SectionModelMapping.AllowedSectionLetters,
                                              _pagerManager.GetUsedPagerIds(),
                                              DebugLogger,
                                              ErrorLogger,
                                              PerformanceLogger);
        Pagers.Add(observablePager);
        return observablePager;
    }

    /// <summary>
    /// A pager the manager does not know counts as removed and returns true. False comes only from
    /// a refusal by the manager, and Pagers is then left untouched.
    /// </summary>
    public bool RemovePager(Pager pager)
    {
        if (!_pagerManager.HasPager(pager.Id))
            return true;
        if (!_pagerManager.RemovePager(pager))
            return false;
        Pagers.Remove(Pagers.FirstOrDefault(p => p.Id == pager.Id)!);
        return true;
    }

    /// <summary>
    /// Returns the manager's result directly and neither saves nor refreshes UsbClients; the delete
    /// handler above does both afterwards.
    /// </summary>
    public bool RemoveUSBClient(string id)
    {
        return _pagerManager.RemoveUsbClient(id);
    }

    #endregion

    #region Settings LoadUsbClients management

    public AsyncCommand
        ExportPagerConfigFileCommand { get; set; }

    /// <summary>
    /// A missing save picker throws before the try, so the exception leaves this method. Cancelling
    /// the picker returns quietly, and write errors are only logged.
    /// </summary>
    private async Task ExportPagerConfigFile()
    {
        Func<PickSaveOptions, Task<string>>? picker = GetSaveFilePicker?.Invoke();
        if (picker is null)
            throw new NullReferenceException(nameof(GetSaveFilePicker));
        string? result = await picker(new PickSaveOptions
                                       {
                                           Title = SafeResourceLoader.Instance.GetString("Pagers_Picker_Export"),
                                           SettingsIdentifier = "BCS.PagerConfigFile",
                                           SuggestedFileName = UsbClientsFilename,
                                           FileTypeChoices = new Dictionary<string, IList<string>>
                                                             {
                                                                 { SafeResourceLoader.Instance.GetString("Pagers_Picker_FileType"), new[] { PagersConfigExtension } }
                                                             }
                                       });
        if (result.IsNullOrWhiteSpace())
            return;
        try
        {
            Serialize(result);
        }
        catch (Exception exception)
        {
            CompositeErrorLogger.Error(exception);
        }
    }

    public AsyncCommand
        ImportPagerConfigfileCommand { get; set; }

    /// <summary>
    /// Unlike a plain load, import replaces the clients even when the file holds an empty list,
    /// then writes them to the default path. No refresh is requested because Deserialize has
    /// already notified UsbClients.
    /// </summary>
    private async Task ImportPagerConfigfile()
    {
        Func<PickFileOptions, Task<string>>? picker = GetFilePicker?.Invoke();
        if (picker is null)
            throw new NullReferenceException(nameof(GetFilePicker));
        try
        {
            string? path = await picker(new PickFileOptions
                                         {
                                             Title = SafeResourceLoader.Instance.GetString("Pagers_Picker_Import"),
                                             SettingsIdentifier = "BCS.PagerConfigFile",
                                             FileTypeFilter = new[] { PagersConfigExtension }
                                         });
            if (path.IsNullOrWhiteSpace())
                return;
            Deserialize(path, true);
            SaveUsbClients((DefaultUsbClientConfigPath, false));
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
    }

    public AsyncCommand<string> LoadUsbClientsCommand { get; set; }

    /// <summary>
    /// A null path also takes the picker route, since Path.GetDirectoryName yields null and
    /// Directory.Exists(null) is false. A missing file is skipped without a message, and exceptions
    /// are logged rather than rethrown.
    /// </summary>
    private async Task LoadUsbClients(string? path)
    {
        DebugLogger.Debug($"Enter {nameof(LoadUsbClients)}, {nameof(path)}='{path}'.");
        try
        {
            string? directory = Path.GetDirectoryName(path);
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                DebugLogger.Warn($"Directory '{directory}' for the usb clients config file not found. Resorting to the folder picker.");
                Func<PickFolderOptions, Task<string>>? picker = GetFolderPicker?.Invoke();
                if (picker is null)
                    throw new NullReferenceException(nameof(GetFolderPicker));
                path = await picker(new PickFolderOptions
                                    {
                                        Title = SafeResourceLoader.Instance.GetString("Pagers_Picker_Locate"),
                                        SettingsIdentifier = "BCS.UsbPagerConfig"
                                    });
                if (path.IsNullOrWhiteSpace())
                    return;
                path = Path.Combine(path, UsbClientsFilename);
            }

            if (!File.Exists(path))
                return;
            Deserialize(path, false);
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
    }

    private bool CanLoadUsbClients(string? path)
    {
        return true;
    }

    public AsyncCommand<(string? filepath, bool refresh)>
        SaveUsbClientsCommand { get; set; }

    /// <summary>
    /// Falls back to the folder picker when the path is blank or its directory is missing. Because
    /// the refresh sits in finally, it still happens after a cancelled picker or a failed write.
    /// </summary>
    private async Task SaveUsbClients((string? filepath, bool refresh) param)
    {
        var (filepath, refresh) = param;
        try
        {
            if (filepath.IsNullOrWhiteSpace() || !Directory.Exists(Path.GetDirectoryName(filepath)))
            {
                string? path = await GetFolderPicker.Invoke()?.Invoke(new PickFolderOptions
                                                                       {
                                                                           Title = SafeResourceLoader.Instance.GetString("Pagers_Picker_SaveTo"),
                                                                           SettingsIdentifier = "BCS.UsbPagerConfig"
                                                                       })!;
                if (path.IsNullOrWhiteSpace())
                    return;
                filepath = Path.Combine(path, UsbClientsFilename);
            }

            Serialize(filepath);
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
        finally
        {
            if (refresh)
                OnPropertyChanged(nameof(UsbClients));
        }
    }

    private bool CanSaveUsbClients((string? filepath, bool) param)
    {
        return true;
    }

    /// <summary>
    /// When the manager's set reports the pager as already present, the draft shows the id-exists
    /// message and nothing is saved. On success the clients are saved with a refresh and the draft
    /// shows the added message.
    /// </summary>
    private void ÓnNewUsbClientSavingRequested(object sender, EventArgs e)
    {
        bool added = _pagerManager.UsbClients.Add(NewClient!.Pager);
        if (!added)
        {
            NewClient.StatusMessage = string.Format(SafeResourceLoader.Instance.GetString("Pagers_Text_IdExists"), NewClient.Id);
            return;
        }
        SaveUsbClients((DefaultUsbClientConfigPath, true));
        NewClient.StatusMessage = SafeResourceLoader.Instance.GetString("Pagers_Text_Added");
    }

    public UndoableCommand
        AddUsbClientCommand { get; set; }

    /// <summary>
    /// Unsubscribes the old draft first, so it cannot add itself once it has been replaced.
    /// </summary>
    private void AddUsbClient(ICommand? command, object? parameter = null)
    {
        if (NewClient is not null)
        {
            NewClient.SaveRequested -= ÓnNewUsbClientSavingRequested;
            NewClient = null;
        }
        CreateNewClient();
    }

    private void CreateNewClient()
    {
        // The draft starts with the first free preconfigured id and a snapshot of the used pager
        // ids taken at this moment.
        NewClient = new ObservablePager(new Pager(FindFirstUnusedPreconfiguredId()),
                                        SectionModelMapping.AllowedSectionLetters,
                                        _pagerManager.GetUsedPagerIds(),
                                        DebugLogger,
                                        ErrorLogger,
                                        PerformanceLogger);
        NewClient.SaveRequested += ÓnNewUsbClientSavingRequested;
    }

    private bool CanAddUsbClient(object? parameter = null)
    {
        return true;
    }

    /// <summary>
    /// FileMode.Create truncates an existing file, so the file afterwards holds exactly the
    /// manager's current clients as indented JSON.
    /// </summary>
    private void Serialize(string path)
    {
        using FileStream stream = new(path, FileMode.Create);
        JsonSerializerOptions options = new()
                                        {
                                            WriteIndented = true
                                        };
        JsonSerializer.Serialize(stream, _pagerManager.UsbClients, options);
    }

    /// <summary>
    /// A blank file leaves everything unchanged. With reset false an empty list is also ignored, so
    /// a plain load never clears the clients, while import passes true to allow it. A fresh draft
    /// is then created so its default id takes the loaded clients into account.
    /// </summary>
    private void Deserialize(string path, bool reset)
    {
        string json = File.ReadAllText(path);
        if (json.IsNullOrWhiteSpace())
            return;
        HashSet<Pager> pagers = JsonSerializer.Deserialize<HashSet<Pager>>(json) ?? new HashSet<Pager>();
        if (!reset && !pagers.Any())
            return;
        _pagerManager.UsbClients = pagers;
        CreateNewClient();
        OnPropertyChanged(nameof(UsbClients));
    }

    /// <summary>
    /// Tries multiples of 11 formatted as seven zero-padded digits: i=1 gives "0000011", i=2 gives
    /// "0000022", and i=99 gives "0001089". It returns the first candidate no USB client uses, or
    /// "0" when all 99 are taken.
    /// </summary>
    private string FindFirstUnusedPreconfiguredId()
    {
        for (int i = 1; i < 100; i++)
        {
            string tentativeId = $"{11 * i:0000000}";
            if (_pagerManager.UsbClients.Any(pager => pager.Id == tentativeId))
                continue;
            return tentativeId;
        }
        return "0";
    }

    /// <summary>
    /// Accepts only text that parses as an integer from 8 through 2097150 inclusive; any
    /// non-numeric id fails.
    /// </summary>
    private bool HasNewPagerValidId()
    {
        if (!int.TryParse(NewClient!.Id, out int numericId))
            return false;
        if (numericId < 8 || numericId >= 2097151)
            return false;
        return true;
    }

    #endregion

    #region NotifyingObject overrides
    
    /// <summary>
    /// Raises CanExecuteChanged for the commands before the base notification, so any property
    /// change can enable or disable commands.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null, bool skipHasChanges = false)
    {
        CommandManager.RaiseCanExecuteChanged();
        base.OnPropertyChanged(propertyName, skipHasChanges);
    }

    #endregion
}
