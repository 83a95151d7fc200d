/*
 * A viewmodel for one Bridgemate3 server that fills in the generic ObservableServer base. It sets
 * fixed capability flags and routes commands through the communicator, which is exposed as
 * BM3Communicator. It also owns two child viewmodels: one for Wi-Fi management and one for bar
 * orders. It keeps settings profiles as a list that holds both registry-stored application
 * profiles and one external profile loaded from the database. It imports and exports these
 * profiles as .cfg files, queries and drives timers per section, and runs the server software
 * update. That update stops the parent's timers and checks registration and Wi-Fi first. It then
 * takes server access, checks for an update, asks the user and installs, and always restores the
 * parent's state afterwards.
 */
namespace BellaLin.BCS.UI.Viewmodels;

using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.BCS.Net.UI;
using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Pickers;
using BellaLin.BCS.UI.Settings;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml.Controls;
using Bm3Enums = BM3Infrastructure.Enums;

public class ObservableBridgemate3Server : ObservableServer
{
  /// <summary>
  /// Loads the database settings. It is only called inside the loader that
  /// RefreshServerOptionsAsync hands on, so the database is read when that loader runs, not at
  /// construction.
  /// </summary>
  private readonly Func<Task<IBridgemate3Settings>> _getSettings;

  private readonly IBridgemateSettingsProvision<IBridgemate3Settings> _settingsProvider;

  /// <summary>
  /// Backing fields for the two panel flags and the export message. Each setter stores the value
  /// and then raises a property change.
  /// </summary>
  private bool _showWifiManagement;
  private bool _showBarOrdersControl;
  private string _exportResult;

  public ObservableBridgemate3Server(
    Viewmodel parent,
    ServerInfo info,
    Bridgemate3Communicator communicator,
    ApplicationSettingsManager applicationSettingsManager,
    IBridgemateSettingsProvision<IBridgemate3Settings> settingsProvider,
    Func<ServerInfo.BridgemateServerType, Task> reinitialize,
    Func<Task> refreshAction,
    IErrorHandler errorHandler,
    Func<INotify>? getNotifier,
    Func<Task<IBridgemate3Settings>> getSettings,
    Func<IBridgemate3Settings, Task<bool>> pushSettingsToServer) :
    base(parent, info, communicator, applicationSettingsManager, reinitialize, refreshAction, errorHandler,
      getNotifier)
  {
    // Both delegates are required, so passing null fails at once with ArgumentNullException
    // instead of failing later during a refresh.
    _getSettings = getSettings ?? throw new ArgumentNullException(nameof(getSettings));
    _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));

    // BM3Communicator casts the ServerCommunicator held by the base. This works here because the
    // base constructor has already run when this body executes.
    WifiManagementViewmodel = new WifiManagementViewmodel(new CurrentWifiNetworkInfo(), BM3Communicator.BM3,
      DebugLogger, ErrorLogger, new EmptyLogger());
    // The pickers are passed as lambdas, so the parent's current PickFile and PickSaveFile are
    // read each time they are used, not captured once here.
    BarOrdersManagementViewmodel = new BarOrdersManagementViewmodel(BM3Communicator.BM3,
      () => parent.PickFile,
      () => parent.PickSaveFile,
      DebugLogger, ErrorLogger, new EmptyLogger());
    // The event's tuple carries the connected flag in Item1 and the access point name in Item2.
    // When disconnected, the name is cleared to null. Commands are then re-evaluated, because
    // UpdateServer refuses to run without a Wi-Fi connection unless EnableMTP is set.
    WifiManagementViewmodel.WifiStateChanged += (s, accessPointInfo) =>
    {
      // A parent without a Wi-Fi connections viewmodel ignores state changes completely, including
      // the command refresh.
      if (parent.WifiConnectionsViewmodel == null)
      {
        return;
      }

      parent.WifiConnectionsViewmodel.IsConnected = accessPointInfo.Item1;
      parent.WifiConnectionsViewmodel.ConnectedAccesspointName = accessPointInfo.Item1 ? accessPointInfo.Item2 : null;
      RaiseCommandsCanExecuteChanged();
    };
  }

  /// <summary>
  /// The cast throws if ServerCommunicator holds another communicator type. The constructor only
  /// accepts a Bridgemate3Communicator.
  /// </summary>
  public Bridgemate3Communicator BM3Communicator =>
    (Bridgemate3Communicator)ServerCommunicator;

  /// <summary>
  /// Fixed capability flags for this server type. Closing of rounds and device firmware updates are
  /// reported as unsupported.
  /// </summary>
  public override bool SupportsSettingsImportExport => true;
  public override bool SupportsDownloadOfData => true;
  public override bool SupportsDeletionOfTables => true;
  public override bool SupportsLoggingOffOfTables => true;
  public override bool SupportsClosingOfRounds => false;
  public override bool SupportsResets => true;
  public override bool SupportsPairNames => true;
  public override bool SupportsDoubleDummy => true;
  public override bool SupportsDeviceFirmwareUpdate => false;
  public override bool SupportsMTP => true;
  public override bool SupportsEndpoints => true;

  public override ServerInfo.BridgemateServerType ServerType =>
    ServerInfo.BridgemateServerType.Bridgemate3;

  /// <summary>
  /// The port text is always "USB". Assigned values are ignored.
  /// </summary>
  public override string PortDescription
  {
    get => "USB";
    set { }
  }

  /// <summary>
  /// The Wi-Fi config timer is only toggled here while the management panel is closed.
  /// ShowWifimanagement stores its field before it sets this property to false, so opening
  /// management does not stop the timer it has just started.
  /// </summary>
  public override bool ShowWifiControl
  {
    get => base.ShowWifiControl;
    set
    {
      base.ShowWifiControl = value;

      if (ShowWifimanagement == false)
      {
        if (value)
        {
          // The command is started without awaiting it, and ErrorHandler is handed to the
          // fire-and-forget extension.
          WifiManagementViewmodel?.StartWifiConfigTimerCommand.ExecuteAsync()
            .FireAndForgetSafeAsync(this, ErrorHandler);
        }
        else
        {
          WifiManagementViewmodel?.StopWifiConfigTimerCommand.ExecuteAsync()
            .FireAndForgetSafeAsync(this, ErrorHandler);
        }
      }
    }
  }

  public override bool ShowWifimanagement
  {
    get => _showWifiManagement;
    set
    {
      // The field must be assigned before the side effects below, because the nested
      // ShowWifiControl setter reads ShowWifimanagement to decide whether to stop the timer.
      _showWifiManagement = value;
      OnPropertyChanged(nameof(ShowWifimanagement));

      bool showWifi = value;
      // Opening management starts four commands without awaiting them, so they run in no
      // guaranteed order. It then hides the other panels. Setting ShowBarOrdersControl to false
      // only stores the value and raises the notification.
      if (showWifi)
      {
        WifiManagementViewmodel?.StartWifiConfigTimerCommand.ExecuteAsync()
          .FireAndForgetSafeAsync(this, ErrorHandler);
        WifiManagementViewmodel?.GetCurrentWifiNetworkConfigCommand.ExecuteAsync()
          .FireAndForgetSafeAsync(this, ErrorHandler);
        WifiManagementViewmodel?.GetKnownWifiNetworksCommand.ExecuteAsync()
          .FireAndForgetSafeAsync(this, ErrorHandler);
        WifiManagementViewmodel?.GetWifiNetworkServerVariablesCommand.ExecuteAsync()
          .FireAndForgetSafeAsync(this, ErrorHandler);
        ShowAppSettingsControl = false;
        ShowBridgematePlayControl = false;
        ShowChannelControl = false;
        ShowDeviceFirmwareUpdateControl = false;
        ShowHandrecords = false;
        ShowRegistrationControl = false;
        ShowResultsPerBoard = false;
        ShowResultsPerParticipant = false;
        ShowResultsPerTable = false;
        ShowWifiControl = false;
        ShowBarOrdersControl = false;
      }
      else
      {
        // Closing management stops the timer that opening it started.
        WifiManagementViewmodel?.StopWifiConfigTimerCommand.ExecuteAsync()
          .FireAndForgetSafeAsync(this, ErrorHandler);
      }
    }
  }

  /// <summary>
  /// Only opening the bar orders panel has side effects: a refresh that is not awaited, and hiding
  /// every other panel. Closing it just stores the value and notifies.
  /// </summary>
  public override bool ShowBarOrdersControl
  {
    get => _showBarOrdersControl;
    set
    {
      _showBarOrdersControl = value;
      OnPropertyChanged(nameof(ShowBarOrdersControl));

      if (value)
      {
        BarOrdersManagementViewmodel?.RefreshCommand.ExecuteAsync()
          .FireAndForgetSafeAsync(this, ErrorHandler);
        ShowAppSettingsControl = false;
        ShowBridgematePlayControl = false;
        ShowChannelControl = false;
        ShowDeviceFirmwareUpdateControl = false;
        ShowHandrecords = false;
        ShowPlayerExportControl = false;
        ShowRegistrationControl = false;
        ShowResultsPerBoard = false;
        ShowResultsPerParticipant = false;
        ShowResultsPerTable = false;
        ShowWifiControl = false;
        // This goes through the ShowWifimanagement setter with false, so the Wi-Fi config timer is
        // stopped as well.
        ShowWifimanagement = false;
        DoShowPlayerData = false;
      }
    }
  }

  /// <summary>
  /// The server always reports itself as enabled. Assigned values are ignored.
  /// </summary>
  public override bool IsEnabled
  {
    get => true;
    set { }
  }

  public override string TypeDescription => Bm3Description;

  /// <summary>
  /// The flag is stored in ApplicationSettings for this server type rather than in the viewmodel.
  /// </summary>
  public override bool UseApplicationSettings
  {
    get => ApplicationSettings.UseApplicationSettingsForBridgemate3;
    set
    {
      // Returning on an unchanged value avoids repeated notifications and a needless reselection
      // of the profile. Import and copy set this to true every time, and most of those calls
      // change nothing.
      if (value == ApplicationSettings.UseApplicationSettingsForBridgemate3)
      {
        return;
      }

      ApplicationSettings.UseApplicationSettingsForBridgemate3 = value;
      OnPropertyChanged(nameof(UseApplicationSettings));
      OnPropertyChanged(nameof(NotDeletedSettingProfiles), true);
      Parent.RaisePropertyChanged(nameof(Parent.CanSetAutoShutDown));
      UpdateSelectedProfile();
    }
  }

  /// <summary>
  ///   Initiate reboot of the server while keeping the data.
  /// </summary>
  /// <param name="enableMTP">
  ///   A value indicating whether or not the MTP service must be enabled at the next reboot.
  /// </param>
  public override async Task RebootAsync(bool enableMTP)
  {
    // The log entry is only written after the base reboot completes. If the base throws, nothing
    // is logged.
    await base.RebootAsync(enableMTP);
    Parent.AddToLog(
      $"Reboot server (retaining data) {ServerType}.");
  }

  /// <summary>
  ///   Discard data and initiate reboot of the server.
  /// </summary>
  public override async Task ResetAndRebootAsync()
  {
    // Item2 of the result is the result code and Item3 is the message. Only ResetAndRebootGood
    // clears the local player data and sets the sync status to Unknown. Any other code leaves
    // local state untouched and only logs the message.
    var result = await BM3Communicator.ResetAndRebootAsync();
    if (result.Item2 == Bm3Enums.ResultCode.ResetAndRebootGood)
    {
      PlayerData.Clear();
      SyncStatus = Bm3Enums.ServerSyncStatus.Unknown;
      Parent.AddToLog("Serverdata was fully wiped; rebooted");
    }
    else
    {
      Parent.AddToLog(
        $"Attempt to wipe server datae failed with message: '{result.Item3}'.");
    }
  }

  public override async Task SoftResetAsync()
  {
    // The paused flag and unknown sync status are set before the request is sent. They already
    // hold while the call is awaited, and they remain if it throws.
    IsPaused = true;
    SyncStatus = Bm3Enums.ServerSyncStatus.Unknown;
    // ConfigureAwait(true) resumes on the captured context, so ResetServerContent and the log
    // write run there.
    await ServerCommunicator.SoftResetAsync(SoftResetMask).ConfigureAwait(true);
    ResetServerContent();
    // The mask is printed as two hex digits, for example 5 becomes "0x05" and 200 becomes "0xC8".
    Parent.AddToLog($"Soft reset (drop mask 0x{SoftResetMask:X2}) {ServerType}.");
  }

  /// <summary>
  /// A full cleanup is exactly a reset and reboot, so its result handling and logging apply here
  /// too.
  /// </summary>
  public override Task FullyCleanupAsync() => ResetAndRebootAsync();

  public override async Task RefreshServerOptionsAsync()
  {
    await base.RefreshServerOptionsAsync();

    var converter = new Bridgemate3SettingsViewmodelCreator(SafeResourceLoader.Instance);
    // Edited external profiles are captured before the list is rebuilt, so the rebuild below does
    // not overwrite them before the restore step sees them.
    var edited = CaptureEditedExternalProfiles();
    var registrySettings = RegistryBridgemate3SettingsManager.Instance.GetSettings();
    var registryViewmodels = converter.GetBridgemate3SettingsViewmodels(registrySettings);
    InitializeApplicationBasedBridgemateSettingProfiles(registryViewmodels);

    // The database is only read if RestoreOrRefreshExternalProfilesAsync invokes the loader. The
    // loaded profile is named "Database" and its default flag is set to true.
    await RestoreOrRefreshExternalProfilesAsync(edited,
      async () =>
      {
        var dbSettings = await _getSettings();
        return converter.GetBridgemate3SettingsViewmodels([("Database", true, dbSettings)]);
      });

    // Bindings are refreshed last, after both application and external profiles are in place.
    UpdateProfileBindings();
  }

  protected override async Task PushSettingsToServer()
  {
    DebugLogger.Debug("PushSettingsToServer()");

    // Pushing requires a selected profile. Without one the caller gets an
    // InvalidOperationException.
    if (SelectedProfile == null)
    {
      throw new InvalidOperationException("No selected settings profile.");
    }

    // Only the selected profile is converted. Single throws if conversion yields no entry or
    // several. For example, a selected profile marked deleted is filtered out, leaves an empty
    // list and makes Single throw.
    var bm3SettingTuples = ConvertBridgemate3Settings(SelectedProfile.Name);
    var result = new ServerInitializationResult(ServerType,
        Bm3Enums.ResultCode.Failure,
        false)
      { };

    result = await BM3Communicator.InitializeBridgemate3SettingsAsync(bm3SettingTuples.Single().Settings);
    // A failed push is logged as a warning and not thrown, so callers cannot tell failure from
    // success by an exception.
    if (!result.Success)
    {
      CompositeErrorLogger.Warn($"Push of settings failed: '{result.ResultCode}'.");
    }

    if (result.Success)
    {
      DebugLogger.Trace("Settings pushed to server");
    }
  }

  #region Viewmodels.Settings.ObservableBridgemate3Server abstracts

  /// <summary>
  /// The outcome is returned as text either way. A failure inside the registry manager becomes the
  /// exception message instead of an exception.
  /// </summary>
  protected override string RenameProfile(string oldProfileName, string newProfileName)
  {
    try
    {
      var settingsManager = RegistryBridgemate3SettingsManager.Instance;
      settingsManager.RenameProfile(oldProfileName, newProfileName);
      return $"Profile '{oldProfileName}' renamed to '{newProfileName}'.";
    }
    catch (Exception exception)
    {
      return exception.Message;
    }
  }

  protected override async Task SaveBridgemateOptions()
  {
    // External profiles, such as the database one, are never written to the registry.
    var profiles = SettingProfiles.Where(profile => !profile.IsExternal);
    foreach (var profile in profiles)
    {
      var profileName = profile.Name;
      var bm3SettingTuples = ConvertBridgemate3Settings(profileName);
      // A profile that converts to other than one entry is skipped. A deleted profile yields zero
      // entries, and two profiles with the same name yield two.
      if (bm3SettingTuples.Count != 1)
      {
        continue;
      }

      // Deleted-profile cleanup and the base save run once for every profile that is saved, not
      // once per call.
      SaveSettings(bm3SettingTuples);
      RemoveDeletedProfiles();
      await base.SaveBridgemateOptions();
    }
  }

  protected override async Task ExportProfile()
  {
    try
    {
      if (SelectedProfile == null)
      {
        return;
      }

      // Single throws if the selected profile is deleted or its name is shared. The catch below
      // then logs the error and reports "Error".
      var (_, _, settings) = ConvertBridgemate3Settings(SelectedProfile.Name).Single();
      var configLines = Bridgemate3SettingsConfigFileHandler.CreateConfigFile(settings);

      var parent = Parent;
      Dictionary<string, IList<string>> names = new Dictionary<string, IList<string>>();
      string key = SafeResourceLoader.Instance.GetString("Bm3Settings_Picker_FileType");
      // The picker offers a single .cfg file type, labelled with a localized resource string.
      names[key] = new[] { ".cfg" };
      var pickSaveOptions = new PickSaveOptions
      {
        Title = string.Format(SafeResourceLoader.Instance.GetString("Bm3Settings_Picker_Export"), SelectedProfile.Name),
        SettingsIdentifier = "BCS.Bm3SettingsExport",
        SuggestedFileName = SelectedProfile.Name,
        FileTypeChoices = names
      };
      var file = await parent.PickSaveFile(pickSaveOptions);
      // Nothing is written when the picker is cancelled or the chosen folder no longer exists.
      // ExportResult then keeps its previous text.
      if (!file.IsNullOrWhiteSpace() && Directory.Exists(Path.GetDirectoryName(file)))
      {
        File.WriteAllLines(file, configLines.ToArray());
        ExportResult = $"Settings '{SelectedProfile.Name}' exported to '{file}'";
        configLines = null;
      }
    }
    catch (Exception exception)
    {
      // Any failure, including the file write, is logged and turned into the "Error" result rather
      // than thrown.
      CompositeErrorLogger.Error(exception);
      ExportResult = "Error";
    }
  }

  public string ExportResult
  {
    get => _exportResult;
    set
    {
      _exportResult = value;
      OnPropertyChanged(nameof(ExportResult));
    }
  }

  #region implementation of abstracts

  /// <summary>
  /// Writes the given tuples to the registry settings manager.
  /// </summary>
  private void SaveSettings(
    List<(string profileName, bool isDefault, IBridgemate3Settings Settings)> bm3SettingTuples)
  {
    var settingsManager = RegistryBridgemate3SettingsManager.Instance;
    settingsManager.SaveSettings(bm3SettingTuples);
  }

  /// <summary>
  /// With no name, every profile that is not deleted is converted. With a name, only non-deleted
  /// profiles that match it are converted. Callers that pass a name rely on exactly one match.
  /// </summary>
  private List<(string profileName, bool isDefault, IBridgemate3Settings Settings)>
    ConvertBridgemate3Settings(string? profileName = null)
  {
    var converter = new Bridgemate3SettingsViewmodelCreator(
      SafeResourceLoader.Instance);

    var viewmodels = SettingProfiles
      .Where(profile => !profile.IsDeleted)
      .Where(profile => profileName == null || profile.Name == profileName)
      .ToList();
    return converter.CreateBridgemate3Settings(viewmodels);
  }

  #endregion
  #endregion

  #region Viewmodels.Settings.ObservableBridgemate3Server override

  protected override async Task ImportProfile()
  {
    try
    {
      // The previous result is cleared first, so a cancelled picker leaves an empty result instead
      // of a stale one.
      ImportResult = string.Empty;

      var settingsFile = await Parent.PickFile(new PickFileOptions
      {
        Title = SafeResourceLoader.Instance.GetString("Bm3Settings_Picker_Import"),
        SettingsIdentifier = "BCS.Bm3SettingsImport",
        FileTypeFilter = [".cfg"]
      });
      if (settingsFile.IsNullOrWhiteSpace())
      {
        return;
      }

      var lines = File.ReadAllLines(settingsFile);
      // Each line is split on '=', with the first part as the key and the last as the value, both
      // trimmed. "Timer = 7" gives ("Timer", "7"). "a=b=c" gives ("a", "c"). A line without '='
      // uses its whole text as both key and value. A repeated key, including two blank lines,
      // makes ToDictionary throw, and the catch reports this as invalid values.
      var keyValues = lines
        .Select((record) => record
          .Split('='))
        .ToDictionary((kvp) => kvp.First().Trim(), (kvp) => kvp.Last().Trim());
      var settings = Bridgemate3SettingsConfigFileHandler.ParseToSettings(keyValues);

      // The profile name comes from the file name without its extension, so "club.cfg" becomes
      // "club", and it is then made unique among the existing profiles.
      var name = GetUniqueProfileName(Path.GetFileNameWithoutExtension(settingsFile));
      var converter = new Bridgemate3SettingsViewmodelCreator(SafeResourceLoader.Instance);
      var viewmodel = converter.GetBridgemate3SettingsViewmodels([(name, isDefault: false, settings)]).Single();
      // Events are hooked before the profile joins the list. It is saved to the registry
      // immediately, and HasChanges is cleared because the stored copy now matches.
      SetEventsForProfile(viewmodel);
      RegistryBridgemate3SettingsManager.Instance.SaveSettings(converter.CreateBridgemate3Settings([viewmodel]));
      viewmodel.HasChanges = false;
      SettingProfiles.Add(viewmodel);

      // The setter only notifies and reselects when the flag actually changes, so
      // NotDeletedSettingProfiles is raised here explicitly as well.
      UseApplicationSettings = true;
      OnPropertyChanged(nameof(NotDeletedSettingProfiles));

      SelectedProfile = viewmodel;
      // Yielding once lets the new selection be handled before name editing is switched on for it.
      await Task.Delay(1);
      SelectedProfile.NameEditingInProgress = true;

      ImportResult = $"Imported settings from '{Path.GetFileName(settingsFile)}' as '{name}'";
    }
    catch (Exception exception)
    {
      CompositeErrorLogger?.Error(exception);
      // Marking the command as cancelled signals that the import did not complete. The error is
      // logged and not rethrown.
      ImportProfileCommand.HasBeenCancelled = true;
      ImportResult = "Import failed due to invalid values.";
    }
  }

  /// <summary>
  /// Removes registry entries both for deleted profiles and for the old names of renamed profiles,
  /// so a rename does not leave a second entry under the previous name.
  /// </summary>
  protected override void RemoveDeletedProfiles()
  {
    var settingsManager = RegistryBridgemate3SettingsManager.Instance;
    foreach (var settingProfile in SettingProfiles.Where(profile => profile.IsDeleted))
    {
      settingsManager.DeleteProfile(settingProfile.Name);
    }

    var deletedProfileNames =
      SettingProfiles.Where(static p => p.HasBeenRenamed).Select(static p => p.PreviousName!);
    foreach (var name in deletedProfileNames)
    {
      settingsManager.DeleteProfile(name);
    }
  }

  /// <summary>
  /// Clears the default flag on every profile whose name differs from the sender's. The sender's
  /// own flag is left as the sender set it, and profiles sharing its name are also left unchanged.
  /// </summary>
  protected override void OnDefaultProfileChanged(object? sender, EventArgs e)
  {
    if (sender is not SettingsProfileViewmodel settingProfile)
    {
      return;
    }

    var currentProfileName = settingProfile.Name;
    foreach (var profile in SettingProfiles)
    {
      if (profile.Name != currentProfileName)
      {
        profile.IsDefault = false;
      }
    }
  }

  protected override async Task CopyProfile()
  {
    if (SelectedProfile == null)
    {
      return;
    }

    var originalName = SelectedProfile.Name;

    var converter = new Bridgemate3SettingsViewmodelCreator(SafeResourceLoader.Instance);
    // The copy's name comes from a localized format filled with the original name and is then made
    // unique. The copy never starts as the default profile.
    var copy = converter.Clone(SelectedProfile,
      GetUniqueProfileName(string.Format(SafeResourceLoader.Instance.GetString("Servers_Text_ProfileCopyName"), originalName)), isDefault: false);
    SetEventsForProfile(copy);
    var settingProfileManager = RegistryBridgemate3SettingsManager.Instance;
    var converter1 =
      new Bridgemate3SettingsViewmodelCreator(SafeResourceLoader.Instance);
    var bm3SettingTuples = converter1.CreateBridgemate3Settings([copy]);
    // Like an import, the copy is written to the registry at once and marked unchanged. It is then
    // selected with name editing turned on after one yield.
    settingProfileManager.SaveSettings(bm3SettingTuples);
    copy.HasChanges = false;
    SettingProfiles.Add(copy);
    UseApplicationSettings = true;
    OnPropertyChanged(nameof(NotDeletedSettingProfiles));

    SelectedProfile = copy;
    await Task.Delay(1);
    SelectedProfile.NameEditingInProgress = true;
    CopySettingsResult = "Profile " + originalName + " renamed to " + copy.Name;
  }

  #endregion Viewmodels.Settings.ObservableBridgemate3Server override

  #region External

  #region Changing external DLL settings

  public override async Task<Bm3Enums.ResultCode> ResetTimers(
    IEnumerable<string> sectionLetters,
    byte timerDuration,
    byte timerWarning,
    byte timerBreak)
  {
    // Default timer settings are only sent when the reset returns ResetTimersGood. The code of the
    // last step run is returned, so a failed reset returns its own code and the defaults are never
    // sent.
    var (result, _) = await BM3Communicator.ResetTimers(sectionLetters);
    if (result == Bm3Enums.ResultCode.ResetTimersGood)
    {
      (result, _) = await BM3Communicator.SetBridgeTimerDefaultSettings(
        sectionLetters, timerDuration, timerWarning, timerBreak);
    }

    return result;
  }

  public override async Task<Bm3Enums.ResultCode> ResumeTimers(
    int currentRound, int remainingTime, bool isInBreak, IEnumerable<string>? sectionLetters = null)
  {
    // Forwards to the communicator and returns only the result code, discarding the second element
    // of the reply.
    var (result, _) = await BM3Communicator.ResumeTimers(
      currentRound, remainingTime, isInBreak, sectionLetters);
    return result;
  }

  public override async Task<Bm3Enums.ResultCode> PauseTimers(
    int currentRound, int remainingTime, bool isInBreak, IEnumerable<string>? sectionLetters = null)
  {
    var (result, _) = await BM3Communicator.PauseTimers(
      currentRound, remainingTime, isInBreak, sectionLetters);
    return result;
  }

  public override async
    Task<TimerStateListModel> GetTimerStatuses(IEnumerable<string>? sectionLetters = null)
  {
    var sessions = Parent.DatabaseSessions;
    // Sections are collected from every database session. When no letters are given, all of their
    // letters are queried.
    var sections = sessions.SelectMany(static (ses) => ses.Sections).ToList();
    sectionLetters ??= sections.Select(static (sct) => sct.Letter).ToList();
    var communicator = (Bridgemate3Communicator)ServerCommunicator;
    var statuses = new TimerStateListModel();
    // Each letter is queried on its own and awaited in turn, using the lowest table number in that
    // section. For example, a section with tables 3, 5 and 7 is queried with table 3. Letters with
    // no matching section or no tables are skipped.
    foreach (var sectionLetter in sectionLetters)
    {
      var section = sections.FirstOrDefault((s) => s.Letter == sectionLetter);
      var tableNumber = section?.Tables.MinOrDefault((t) => t.TableNumber);
      if (tableNumber == null)
      {
        continue;
      }

      var statusResponse =
        await communicator.GetTimerStatuses([sectionLetter], tableNumber.Value);
      statuses.AddRange(statusResponse);
    }

    return statuses;
  }

  public override async Task<Bm3Enums.ResultCode> AdjustTimers(
    int currentRound, int remainingTime, bool isInBreak, IEnumerable<string>? sectionLetters = null)
  {
    // Passes the timer adjustment through and returns only the result code.
    var (result, _) = await BM3Communicator.AdjustTimers(currentRound, remainingTime, isInBreak, sectionLetters);
    return result;
  }

  public override async Task<(byte timerDuration, byte timerWarning, byte timerBreak)?>
    GetBridgeTimerSettings(string sectionLetter)
  {
    var sessions = Parent.DatabaseSessions;
    var sections = sessions.SelectMany((ses) => ses.Sections).ToList();
    var section = sections.FirstOrDefault((s) => s.Letter == sectionLetter);
    // Uses the same lookup as GetTimerStatuses. An unknown letter or a section without tables
    // gives null instead of a server call.
    var tableNumber = section?.Tables.MinOrDefault((t) => t.TableNumber);

    if (tableNumber == null)
    {
      return null;
    }

    var settingsResult = await BM3Communicator.GetBridgeTimerDefaultSettings(sectionLetter, tableNumber.Value);
    return settingsResult;
  }

  #endregion

  #region Update Bridgemate server software

  /// <summary>
  /// A check asks for confirmation before installing. The plain update goes straight to installing.
  /// </summary>
  protected override Task CheckForServerUpdate() => UpdateServer(true, false);

  protected override Task UpdateServer() => UpdateServer(false, false);

  public async Task UpdateServer(
    bool checkFirst,
    bool previousUpdateProcessed,
    bool isPostRebootContinuation = false)
  {
    // This throws before any timer is stopped, so the finally block never runs without the token.
    if (!DisconnectionToken.HasValue)
    {
      throw new NullReferenceException(nameof(DisconnectionToken));
    }

    // Both parent timers are stopped for the whole update. Whether each was running is remembered,
    // so only those are restarted in finally.
    var connectionTimerWasAcitve = Parent.StopConnectionTimer();
    var updateTimerWasActive = Parent.StopUpdateTimer(10000);
    var serverAccessTaken = false;
    try
    {
      // A post-reboot continuation skips every precondition. Otherwise registration is only
      // required when EnableMTP is off. A missing registration viewmodel compares as null, not
      // false, and so passes this check.
      if (!isPostRebootContinuation && !EnableMTP)
      {
        if (Parent.ServerRegistrationViewmodel?.IsRegistered == false)
        {
          await Parent.ShowNotification(
            SafeResourceLoader.Instance.GetString("Bm3Update_Text_RegisterFirst"),
            InfoLevel.Alert,
            7000);
          return;
        }
      }

      if (!isPostRebootContinuation)
      {
        // Here a missing Wi-Fi viewmodel counts as not connected, because null is not true.
        // Without EnableMTP the update then stops.
        if (Parent.WifiConnectionsViewmodel?.IsConnected != true && !EnableMTP)
        {
          await Parent.ShowNotification(
            SafeResourceLoader.Instance.GetString("Bm3Update_Text_WifiFirst"),
            InfoLevel.Alert,
            7000);
          return;
        }
      }

      Parent.DoShowMainUIText(
        SafeResourceLoader.Instance.GetString("Bm3Update_Status_Checking"),
        InfoLevel.Warning,
        false,
        10000);
      // Yields once after the status text is set, before the work continues.
      await Task.Delay(1);

      if (!isPostRebootContinuation)
      {
        // Server access is only taken on a fresh run. serverAccessTaken makes finally release only
        // what was taken here.
        serverAccessTaken = await Parent.GetServerAccessAsync();
        if (!serverAccessTaken)
        {
          await Parent.ShowNotification(
            string.Format(SafeResourceLoader.Instance.GetString("Bm3Update_Text_NoAccess"), this.ServerType),
            InfoLevel.Critical,
            7000);
          return;
        }
      }

      // The snapshot is stored before updating, so a simulated update has registration data to
      // read.
      StoreRegistrationSnapshot();

      var progress = new Progress<(SystemUpdateResponse, string)>();
      // The handler shows the text part of each report as the main UI text. Progress<T> raises it
      // on the context captured when it was created.
      progress.ProgressChanged += (s, r) => Parent.MainUIText = r.Item2;

      if (checkFirst)
      {
        var (bridgeMate, resultCode, updateAvailable, updateAvailableMessage, currentVersion, alerts) =
          await BM3Communicator.CheckForServerUpdateAsync(
            DisconnectionToken.Value, "", enableMTP: EnableMTP, progress);
        HasServerUpdate = updateAvailable;

        if (!HasServerUpdate)
        {
          await Parent.ShowNotification(
            updateAvailableMessage,
            updateAvailable ? InfoLevel.Warning : InfoLevel.Alert,
            7000);
          return;
        }

        // The update alert is chosen in the current UI language and falls back to English. If
        // neither exists, a generic confirmation built from the current version is shown. A
        // default alert has an empty id (the language), which marks that nothing was found.
        var alert = alerts.FirstOrDefault(alert => alert.id == Parent.CurrentLanguage);
        if (alert.id.IsNullOrEmpty())
        {
          alert = alerts.FirstOrDefault(alert => alert.id == "en");
        }

        if (alert.id.IsNullOrEmpty())
        {
          // No alert in either language falls back to a generic question. Any answer other than
          // the primary button ends the update without installing.
          var dialogAnswer = await Notifier.Ask(
            string.Format(SafeResourceLoader.Instance.GetString("Bm3Update_Text_UpdatePresent"), currentVersion) +
            Environment.NewLine + updateAvailableMessage,
            SafeResourceLoader.Instance.GetString("Bm3Update_Title_Proceed"));
          if (dialogAnswer != ContentDialogResult.Primary)
          {
            return;
          }
        }
        else
        {
          var dialogAnswer = await Notifier.Ask(
            alert.text,
            alert.shortMessage);
          if (dialogAnswer != ContentDialogResult.Primary)
          {
            return;
          }
        }

        await Proceed(progress);
      }
      else
      {
        await Proceed(progress);
      }

      // Installs through either the simulation or the communicator. Both return the same tuple, so
      // the result handling below is shared.
      async Task Proceed(IProgress<(SystemUpdateResponse, string)> progress)
      {
        (ServerInfo.BridgemateServerType, Bm3Enums.ResultCode, string) updateResult;
        if (SimulateServerUpdate)
        {
          updateResult = await SimulateServerUpdateAsync(progress);
        }
        else
        {
          updateResult = await BM3Communicator.UpdateServerAsync(
            DisconnectionToken.Value, "", enableMTP: EnableMTP, progress);
        }

        var (_, success, message) = updateResult;

        // UpdateAlreadyLatest clears the update flag. When a previous update has already been
        // processed, the message is replaced by a localized "all processed" text.
        if (success == Bm3Enums.ResultCode.UpdateAlreadyLatest)
        {
          HasServerUpdate = false;
          if (previousUpdateProcessed)
          {
            await Parent.ShowNotification(
              SafeResourceLoader.Instance.GetString("Bm3Update_Text_AllProcessed"),
              InfoLevel.Warning,
              7000);
          }
          else
          {
            await Parent.ShowNotification(
              message,
              InfoLevel.Warning,
              7000);
          }
        }
        else
        {
          await Parent.ShowNotification(
            message,
            InfoLevel.Alert,
            7000);
          // The update flag stays set only for UpdateInstalledSuccesfully, and only then is the
          // parent told that the server was updated.
          HasServerUpdate = success == Bm3Enums.ResultCode.UpdateInstalledSuccesfully;
          if (HasServerUpdate)
          {
            Parent.MarkBridgemate3ServerAsUpdated();
          }
        }
      }
    }
    catch (Exception exception)
    {
      // Failures anywhere in the flow are logged and not rethrown, so callers always see a
      // completed task.
      CompositeErrorLogger.Error(exception);
    }
    finally
    {
      // This also runs after every early return. It resets the text, releases access taken here,
      // clears IsInitializing and restarts only the timers that were active.
      Parent.ResetMainUIText();
      if (serverAccessTaken)
      {
        Parent.ReleaseServerAccess();
      }

      Parent.IsInitializing = false;
      if (connectionTimerWasAcitve)
      {
        Parent.StartConnectionTimer();
      }

      if (updateTimerWasActive)
      {
        Parent.StartUpdateTimer();
      }
    }
  }

  /// <summary>
  /// Copies the app's club number and password into ApplicationSettings, where
  /// SimulateServerUpdateAsync reads them back.
  /// </summary>
  private void StoreRegistrationSnapshot()
  {
    // Nothing is stored when the registration viewmodel reports a club number mismatch. A missing
    // viewmodel counts as no mismatch.
    if (Parent.ServerRegistrationViewmodel?.HasClubNumberMismatch ?? false)
    {
      return;
    }

    var appSettingsManager = AppSettingsManager.Instance(ApplicationSettings);
    // Blank values never overwrite a snapshot stored earlier.
    if (appSettingsManager.AppClubNumber.IsNullOrWhiteSpace() ||
        appSettingsManager.AppPassword.IsNullOrWhiteSpace())
    {
      return;
    }

    ApplicationSettings.LastRegisteredClubId = appSettingsManager.AppClubNumber;
    ApplicationSettings.LastRegistrationCode = appSettingsManager.AppPassword;
  }

  private async Task<(ServerInfo.BridgemateServerType bridgeMate, Bm3Enums.ResultCode resultCode, string
      returnMessage)>
    SimulateServerUpdateAsync(IProgress<(SystemUpdateResponse, string)> progress)
  {
    // The simulation flag is cleared first, so each request simulates only one run, even when the
    // stored data is missing.
    SimulateServerUpdate = false;
    var response = new SystemUpdateResponse();

    var clubId = ApplicationSettings.LastRegisteredClubId;
    var password = ApplicationSettings.LastRegistrationCode;

    if (clubId.IsNullOrWhiteSpace() || password.IsNullOrWhiteSpace())
    {
      Parent.AddToLog("Cannot simulate an update: no registration data is stored to restore " +
                      "the registration with. Register the server first.", logLevel: LogLevel.Warning);
      return (ServerType, Bm3Enums.ResultCode.Failure, "Cannot simulate an update: no registration data is stored to restore " +
                             "the registration with. Register the server first.");
    }

    progress.Report((response, $"Simulating an update.{Environment.NewLine}Erasing the server registration..."));
    // The unregister result is only logged. The registration data is refreshed and the reboot goes
    // ahead whatever the result was.
    var (_, unregisterResult, unregisterMessage) = await BM3Communicator.UnregisterServer(clubId, password);
    Parent.AddToLog($"Simulated update: unregistering the server returned '{unregisterResult}': " +
                    $"'{unregisterMessage}'.", logLevel: LogLevel.Warning);
    if (Parent.ServerRegistrationViewmodel != null)
    {
      await Parent.ServerRegistrationViewmodel.GetRegistrationDataAsync();
    }

    progress.Report((response, $"Simulating an update.{Environment.NewLine}Rebooting the server..."));
    // The reboot always disables MTP, whatever EnableMTP holds.
    await RebootAsync(false);
    // Reporting UpdateInstalledSuccesfully makes Proceed treat the simulation like a real install,
    // including marking the parent's server as updated.
    return (ServerType, Bm3Enums.ResultCode.UpdateInstalledSuccesfully,
      $"Simulated update: no file was downloaded.{Environment.NewLine}The server reboots without its registration. Do not close down the program.");
  }

  /// <summary>
  /// Registration data can always be fetched for this server type.
  /// </summary>
  protected override bool CanGetRegistrationData()
  {
    return true;
  }

  #endregion
  #endregion
}
