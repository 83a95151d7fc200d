using System.Collections.Concurrent;
using System.Diagnostics;
using System.Windows.Input;
using BackgroundUpdater;
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Properties;
using BellaLin.BCS.Net.Application.Net.Pagers;
using BellaLin.BCS.UI.Pickers;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Dialogs;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using WinUIEx;

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel
{
   /// <summary>The evented-queue items the mock serves per polling cycle (1 / 10 / 50); the speed
   /// selector sets it. Only meaningful while the mock server is active.</summary>
   public int NumberOfEventqueueItemsPerCycle
   {
      get => _numberOfEventqueueItemsPerCycle;
      set
      {
         // The equality check stops redundant notifications and keeps a radio-button setter that
         // re-assigns the same value from pushing it to the mock communicator again.
         if (_numberOfEventqueueItemsPerCycle == value)
         {
            return;
         }

         _numberOfEventqueueItemsPerCycle = value;

         // The new value reaches the running mock communicator only while the mock server is
         // active. Otherwise it is only stored in the field and the communicator is not updated
         // here.
         if (IsMockServerActive)
         {
            SelectNumberOfEventqueueItemsPerCycle(null, value);
         }

         // All three radio-style flags are derived from this value, so each one must be re-raised
         // whenever the value changes.
         OnPropertyChanged(nameof(NumberOfEventqueueItemsPerCycle));
         OnPropertyChanged(nameof(IsTenEventQueueItemsSelected));
         OnPropertyChanged(nameof(IsOneEventQueueItemsSelected));
         OnPropertyChanged(nameof(IsFiftyEventQueueItemsSelected));
      }
   }

   public bool IsTenEventQueueItemsSelected
   {
      get => NumberOfEventqueueItemsPerCycle == 10;
      // A false assignment is ignored, so a radio button being unchecked never changes the
      // selection. Only the newly checked option writes a value.
      set { if (value) NumberOfEventqueueItemsPerCycle = 10; }
   }

   public bool IsOneEventQueueItemsSelected
   {
      get => NumberOfEventqueueItemsPerCycle == 1;
      set { if (value) NumberOfEventqueueItemsPerCycle = 1; }
   }

   public bool IsFiftyEventQueueItemsSelected
   {
      get => NumberOfEventqueueItemsPerCycle == 50;
      set { if (value) NumberOfEventqueueItemsPerCycle = 50; }
   }

   /// <summary>
   /// SingleOrDefault returns null when no mock server is configured and throws if more than one is
   /// present.
   /// </summary>
   private ObservableServer GetMockServer() => Servers.SingleOrDefault(server => server.ServerType == BridgemateServerType.MockServer);

   private void SelectNumberOfEventqueueItemsPerCycle(IUndoableCommand command, object parameter)
   {
      if (parameter is int numberOfItems && GetMockServer() is { } mockObservable)
      {
         MockServerCommunicator mock = _monitor.GetCommunicator<MockServerCommunicator>(BridgemateServerType.MockServer);
         if (mock is not null)
         {
            mock.NumberOfEventqueueItemsPerCycle = numberOfItems;
         }
      }
   }
   private bool CanSelectNumberOfEventqueueItemsPerCycle(object parameter = null) => IsMockServerActive;
   // Persist the live event-queue cursor as the mock server advances, throttled to genuine changes.
   private void PersistMockCursorIfActive()
   {
      // Without an active mock event id, or while the mock server is off, there is no cursor to
      // save.
      if (_activeMockEventGuid.IsNullOrWhiteSpace() || !IsMockServerActive)
      {
         return;
      }

      int currentCursor = MockServerCommunicator.EventQueueIdCounter;
      // The cursor is written only when it differs from the last saved value, so repeated polls
      // with no new queue items cause no writes.
      if (currentCursor != _lastPersistedMockCursor)
      {
         _lastPersistedMockCursor = currentCursor;
         Mocking.MockEventStateStore.SaveCursor(_activeMockEventGuid, currentCursor);
      }
   }

   // ---------------------------------------------------------------------------
   // External player data upload flow.
   // ---------------------------------------------------------------------------

   public bool IsUploading
   {
      get => _isUploading;
      set
      {
         if (_isUploading == value)
         {
            return;
         }

         _isUploading = value;
         OnPropertyChanged(nameof(IsUploading));
      }
   }

   public int NumberOfUploadedExternalPlayers
   {
      get => _numberOfUploadedExternalPlayers;
      set
      {
         if (_numberOfUploadedExternalPlayers == value)
         {
            return;
         }

         _numberOfUploadedExternalPlayers = value;
         OnPropertyChanged(nameof(NumberOfUploadedExternalPlayers));
      }
   }

   public int TotalNumberOfExternalPlayers
   {
      get => _totalNumberOfExternalPlayers;
      set
      {
         if (_totalNumberOfExternalPlayers == value)
         {
            return;
         }

         _totalNumberOfExternalPlayers = value;
         OnPropertyChanged(nameof(TotalNumberOfExternalPlayers));
      }
   }


   public AsyncCommand<string> UploadExternalPlayerDataCommand { get; set; }

   /// <summary>
   /// The monitoring state is captured before anything runs, so the outer finally can restart
   /// monitoring even after an early return or an exception.
   /// </summary>
   private async Task UploadExternalPlayerData(string alwaysAllow)
   {
      bool wasMonitoring = IsMonitoring;
      try
      {
         Stopwatch sw = Stopwatch.StartNew();
         IsUploading = true;
         NumberOfUploadedExternalPlayers = 0;
         await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Players_Status_CopyingExternal"), InfoLevel.Wait, true);
         List<PlayerModel> players = _reader.GetExternalPlayers();
         // The total is the raw count before de-duplication by PlayerNumberId, so the uploaded
         // count can finish below this total when duplicates exist.
         TotalNumberOfExternalPlayers = players.Count;
         // An empty roster returns here without touching the servers. The finally block still
         // clears IsUploading and restarts monitoring if it was on.
         if (players.Count == 0)
         {
            DoShowMainUIText(SafeResourceLoader.Instance.GetString("Players_Text_NoExternalData"), InfoLevel.Wait, true, 10000);
            return;
         }

         // DistinctBy keeps the first player for each PlayerNumberId and drops later duplicates.
         List<PlayerModel> distinctPlayers = players.DistinctBy(player => player.PlayerNumberId).ToList();

         // Only the first chunk asks the server to clear its existing roster. Every later chunk is
         // appended, so this must turn false after the first success.
         bool clearFirst = true;
         // Players are sent in chunks of at most 407. For example, 1000 distinct players go out as
         // 407, 407 and 186, and only the first chunk clears the server roster.
         foreach (var chunk in (distinctPlayers).Chunk(407))
         {
            while(await GetServerAccessAsync() == false) await Task.Delay(BridgeTimerPushRetryDelayMs);
            bool chunkFailed = false;
            // Server access is claimed for each chunk and released in the finally below, so other
            // work can take the server between chunks.
            try
            {
               // Monitoring is stopped before each chunk it is found running on. Setting
               // wasMonitoring here ensures the outer finally restarts it.
               if (IsMonitoring)
               {
                  wasMonitoring = true;
                  StopMonitoring(); // Ensure no monitoring is active while we upload external player data
                  await Task.Delay(100); // Give time for monitoring to stop
               }
               var (_, results) = await _monitor.UploadExternalPlayerData(chunk.ToList(), clearFirst, false, [BridgemateServerType.Bridgemate2]);
               // Only the Bridgemate V2 server matters for the external-roster upload; a failure
               // on another configured server (e.g. Mock) must not be reported here.
               var bmV2Result = results.SingleOrDefault(r => r.ServerType == BridgemateServerType.Bridgemate2);
               // A missing Bridgemate2 entry yields null, and null?.Success == false is false, so
               // only an explicit failure stops the upload.
               if (bmV2Result?.Success == false)
               {
                  chunkFailed = true;
                  await DoShowMainUITextAsync(string.Format(SafeResourceLoader.Instance.GetString("Players_Text_UploadFailed"), bmV2Result?.Exception?.Message ?? SafeResourceLoader.Instance.GetString("DataConnector_Text_Unknown")), InfoLevel.Wait, true);
                  // Returning here still runs the inner finally, which releases access, and the
                  // outer finally, which restarts monitoring. The remaining chunks are not sent.
                  return;
               }
               // Progress counts the actual chunk size, so the last, shorter chunk is added
               // correctly.
               NumberOfUploadedExternalPlayers += chunk.Length;
               clearFirst = false;
               await Task.Delay(10);
            }
            catch (Exception ex)
            {
               CompositeErrorLogger.Error(ex);
               await Notifier.Notify(string.Format(SafeResourceLoader.Instance.GetString("Players_Text_UploadFailed"), ex.Message));
               // After an exception the remaining chunks are skipped, and the roster on the server
               // holds only the chunks sent so far.
               break;
            }
            finally
            {
               ReleaseServerAccess();
               if (!chunkFailed)
               {
                  ResetMainUIText();
               }
            }
         }

         sw.Stop();
      }
      catch (Exception ex)
      {
         CompositeErrorLogger.Error(ex);
      }
      finally
      {
         IsUploading = false;
         if (wasMonitoring)
         {
            StartMonitoring(); // Restart monitoring if it was active
         }
      }
   }

   private bool CanUploadExternalPlayerData(string alwaysAllow)
   {
      // The literal "alwaysAllow" parameter bypasses every precondition below.
      if (alwaysAllow == "alwaysAllow")
      {
         return true;
      }
      // The notification is raised on each query so bindings re-read the derived flag, which has
      // no setter of its own.
      OnPropertyChanged(nameof(CanUploadExternaPlayerData));
      return CanUploadExternaPlayerData;
   }

   public bool CanUploadExternaPlayerData => HasEventBeenLoaded && !IsMonitoring && Bridgemate3Server?.IsInitialized is true;

   public AsyncCommand ResetExternalPlayerDataFileLocationCommand { get; set; }
   private async Task ResetExternalPlayerDataFileLocation()
   {
      await Task.CompletedTask;
      ExternalPlayerDataFileLocation = string.Empty;
   }

   /// <summary>
   ///    Finds the file that contains the external player names to be loaded to Bridgemate.
   ///    It is still expected to be called BMPlayerDB and a mdb/Access format is also still expected.
   ///    The user is expected to select the db file but the UI will really select the containing folder
   /// </summary>
   public AsyncCommand SelectExternalPlayerFileCommand { get; set; }

   /// <summary>
   ///    Finds the file that contains the Access versioon of the external player names to be loaded to Bridgemate.
   ///    It is expected to be called BMPlayerDB.mdb. The user is expected to select the db file but the UI will really select the containing folder
   /// </summary>
   private async Task SelectBMPlayerDBFile()
   {
      // Expect the file here and only store the folder
      if (PickFolder is null)
      {
         return;
      }

      // ───── File picker (FolderPicker under the hood) ─────
      var folderPath = await PickFolder(new PickFolderOptions
      {
         Title = string.Format(SafeResourceLoader.Instance.GetString("Players_Picker_ExternalFolder"), _externalPlayerDatabaseName),
         SettingsIdentifier = "BCS.ExternalPlayerDb"
      });

      if (folderPath.IsNullOrEmpty())
      {
         return;
      }

      // Despite the variable name, this is the full path of the database file. Only the folder is
      // stored, and only after the file is confirmed to exist inside it.
      var containingFolder = Path.Combine(folderPath, _externalPlayerDatabaseName);
      if (!File.Exists(containingFolder))
      {
         await Notifier.Notify(string.Format(SafeResourceLoader.Instance.GetString("Players_Text_FileNotInFolder"), _externalPlayerDatabaseName, folderPath));
         return;
      }
      ExternalPlayerDataFileLocation = folderPath;
   }

   private bool CanSelecteExternalPlayerFile() => !IsMonitoring && UseExternalPlayerData;

   public Func<PickFolderOptions, Task<string>> PickFolder
   {
      get => _pickFolder;
      set
      {
         _pickFolder = value;
         // Folder picker is delivered by the view during page load.
         PagersViewmodel.SignalFolderPickerLoaded();
      }
   }

   /// <summary>
   /// Resolves the active 'external player data' fullpath. When the CSV option is enabled, the
   /// configured file is resolved through the folder picker (path + file name from settings). When the
   /// MDB option is enabled (`UseExternalPlayerData`) the fixed BMPlayerDB.mdb folder is used instead.
   /// If no data source applies, <c>null</c> is returned so the caller reports it dynamically.
   /// </summary>
   public async Task<string> SelectExternalPlayerDataFile()
   {
      if (UseExternalPlayerDataCSV)
      {
         if (PickFolder is null)
         {
            return null;
         }

         string selection = await PickFolder(new PickFolderOptions
         {
            Title = $"{SafeResourceLoader.Instance.GetString("Players_Title_ExternalData")}: {SafeResourceLoader.Instance.GetString("SettingsPlayersCSV_Header")}",
            SettingsIdentifier = nameof(UseExternalPlayerDataCSV)
         });

         // A cancelled picker gives a null path. Otherwise the configured CSV file name is joined
         // to the chosen folder.
         string outputPath = selection.IsNullOrEmpty() ? null : Path.Combine(selection, UseExternalPlayerDataCSV_FileName);
         bool outputPathExists = outputPath.FolderAndFilenameExists();
         if (outputPath.IsNullOrEmpty() || !outputPathExists)
         {
            if (!outputPathExists)
            {
               await Notifier.Notify(string.Format(SafeResourceLoader.Instance.GetString("Players_Text_NotFound"), outputPath));
            }

         }
         // The path is returned whether or not the file exists. The user has already been notified
         // in that case, and the caller checks the file again.
         return outputPath;
      }

      // The MDB source applies only when it is enabled and a folder has been stored. CSV takes
      // precedence when both are enabled.
      if (UseExternalPlayerData && !ExternalPlayerDataFileLocation.IsNullOrEmpty())
      {
         return Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName);
      }

      return null;
   }

   /// <summary>
   /// Materializes the external player data at <paramref name="fullPath"/> into player models.
   /// Accepts .csv (via <see cref="ExternalPlayerDataMultiCsvFormatsCommunicator"/>)
   /// or .mdb. Claims server access via <see cref="GetServerAccessAsync"/> while processing.
   /// </summary>
   /// <returns>The processed result code together with the resulting player models.</returns>
   public async Task<(ResultCode, List<PlayerModel>)> ProcessExternalPlayerDataFile(string fullPath)
   {
      // This one empty list is returned on every non-Ok path, so callers never receive null.
      var noPlayers = new List<PlayerModel>();
      // ─────────── 1. VALIDATION
      if (!File.Exists(fullPath)) // full file name with extension
      {
         await Notifier.Notify(string.Format(SafeResourceLoader.Instance.GetString("Players_Text_FileMissing"), fullPath));
         return (ResultCode.SourceNotFound, noPlayers);
      }
      // ─────────── 2. ACCESS + UI STATUS
      bool hasAccess = await GetServerAccessAsync();
      if (!hasAccess)
      {
         return (ResultCode.Canceled, noPlayers);
      }
      try
      {
         await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Players_Status_ProcessingExternal"), InfoLevel.Wait, true);
         // ─────────── 3. SELECT READER
         // CSV is processed through the multi-format CSV reader; MDB through the legacy database reader.
         IExternalPlayerDataCommunication dataToUpload = null;
         // The reader is chosen by file extension, case-insensitively. Any other extension returns
         // SourceNotFound, with access released by the finally.
         if (fullPath.EndsWith(_playerDataTextFileExtension, StringComparison.OrdinalIgnoreCase))
         {
            dataToUpload = new ExternalPlayerDataMultiCsvFormatsCommunicator(() => fullPath);
         }
         else if (fullPath.EndsWith(_playerDataDatabaseExtension, StringComparison.OrdinalIgnoreCase))
         {
            dataToUpload = new ExternalPlayerDataBaseCommunicator(() => fullPath);
         }
         else
         {
            // Unsupported file format
            await Notifier.Notify(string.Format(SafeResourceLoader.Instance.GetString("Players_Text_Unsupported"), fullPath));
            return (ResultCode.SourceNotFound, noPlayers);
         }

         // GetPlayers() performs the actual read/parse for both providers.
         List<PlayerModel> players = dataToUpload.GetPlayers();

         // Import errors do not stop the import by themselves. Only the Secondary answer discards
         // the parsed players.
         if (dataToUpload.ImportErrors.Any())
         {
            string details = string.Format(SafeResourceLoader.Instance.GetString("Players_Text_ImportErrors"), fullPath)
               + Environment.NewLine + string.Join(Environment.NewLine, dataToUpload.ImportErrors);
            var errorResult = await Notifier.Ask(
               details,
               SafeResourceLoader.Instance.GetString("Players_Title_ImportErrors"));
            if (errorResult == ContentDialogResult.Secondary)
            {
               return (ResultCode.SourceNotFound, noPlayers);
            }
         }

         // The confirmation appears only above 10000 players, so exactly 10000 goes through
         // without a prompt.
         if (players.Count > 10000)
         {
            var sizeResult = await Notifier.Ask(
                string.Format(SafeResourceLoader.Instance.GetString("Players_Text_LargeImportFile"), (players.Count)),
                SafeResourceLoader.Instance.GetString("Servers_Title_LargeImport"));
            if (sizeResult == ContentDialogResult.Secondary)
            {
               return (ResultCode.SourceNotFound, noPlayers);
            }
         }


         return (ResultCode.Ok, players);
      }
      catch (Exception ex)
      {
         CompositeErrorLogger.Error(ex);
         await Notifier.Notify(string.Format(SafeResourceLoader.Instance.GetString("Players_Text_ProcessingFailed"), ex.Message));
         return (ResultCode.Error, noPlayers);
      }
      finally
      {
         ReleaseServerAccess();
         ResetMainUIText();
      }
   }

   /// <summary>
   /// Uploads the given players to every active server except the Bridgemate V2 server, together
   /// with the scoring file, in a single monitor call. A failure on one server does not abort another;
   /// the servers that were not reached are logged and returned in the error message.
   /// </summary>
   public async Task<(ResultCode result, string errorMessage)> UploadPlayerDataToOtherServers(List<PlayerModel> players)
   {
      // Bridgemate2 is excluded here because it receives the roster through the chunked
      // UploadExternalPlayerData flow.
      IEnumerable<BridgemateServerType> allServerTypes = ActiveServerTypes().Where(type => type != BridgemateServerType.Bridgemate2);

      var (scoringFileResult, serverResults) = await _monitor.UploadExternalPlayerData(players, false, true, allServerTypes);
      await RefreshMonitors();
      var failedServers = serverResults
            .Where(r => r.ResultCode != ResultCode.Ok && r.ResultCode != ResultCode.UsingAlternativeServer)
            .Select(r => $"{r.ServerType} ({r.Exception?.Message ?? r.ResultCode.ToString()})")
            .ToList();

      // A null scoring-file result is not treated as a failure. A failed one is listed first, for
      // example "...did not reach the scoring file, Mock (timeout)."
      if (scoringFileResult is not null && !scoringFileResult.Value.Success)
      {
         failedServers.Insert(0, "the scoring file");
      }
      if (failedServers.Count == 0)
      {
         return (ResultCode.Ok, string.Empty);
      }

      string error = $"The updated players did not reach {string.Join(", ", failedServers)}.";
      AddToLog(error, source: B3I_Source.Connect);
      return (ResultCode.Failed, error);
   }

   public AsyncCommand ChangeDataExchangeConfigurationCommand { get; set; }

   // Acts as a Confirmation for the unlocking function.
   // Bridgemate Server import/export is blocked when the event is started.
   private Task SwitchDataExchangeConfiguration()
   {
      // The toggle itself is the confirmed action. Reloading the events and reconnecting happens
      // in ChangeDataExchangeConfiguration.
      UseDataConnector = !UseDataConnector;
      return Task.CompletedTask;
   }
   /// <summary>
   /// Changes the confirmation description with what you can/cannot do, <see cref="SwitchDataExchangeConfiguration"/>.
   /// </summary>
   private void UpdateDataExchangeConfigurationDescription()
   {
      if (ChangeDataExchangeConfigurationCommand == null)
      {
         return;

      } // before constructor complete. called from XAML parser
      // The description warns about the mode being switched to, so it is the opposite of the
      // current UseDataConnector value.
      ChangeDataExchangeConfigurationCommand.ConfirmationDescription = UseDataConnector
          ? SafeResourceLoader.Instance.GetString("DataConnector_Confirm_SwitchToBws") + Environment.NewLine + SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed")
          : SafeResourceLoader.Instance.GetString("DataConnector_Confirm_SwitchToConnector") + Environment.NewLine + SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed");
   }
   private async Task ChangeDataExchangeConfiguration()
   {
      DoShowMainUIText(
         UseDataConnector
            ? SafeResourceLoader.Instance.GetString("DataConnector_Status_SwitchingToConnector") + (UseLocalHostForHttpMode ? " (localhost)" : "")
            : SafeResourceLoader.Instance.GetString("DataConnector_Status_SwitchingToBws"),
         InfoLevel.Wait, false, 10000);
      // The short await yields to the UI thread so the status text can render before the reload
      // work starts.
      await Task.Delay(1); // Allow the UI to update
      var sw = new Stopwatch();
      sw.Start();
      try
      {
         // Clearing the reader and writer forces them to be rebuilt for the newly selected
         // exchange mode.
         _reader = null; // Reset reader and writer to null to force re-initialization
         _writer = null;
         if (EventSelectionViewmodel != null)
         {
            EventSelectionViewmodel.SelectableEvents.Clear();
            if (UseDataConnector)
            {
               await SelectEventAsync(false);
            }
            else
            {
               await SelectRecentFileBasedEventsAsync(null);
            }
         }
         await InitializeDataConnectorClient(EffectiveConnectionMode);
      }
      catch (Exception ex)
      {
         AddToLog($"Failure to change configuration with message: '{ex.Message}'", source: B3I_Source.Connect, category: LogCategory.Warning);
      }
      finally
      {
         sw.Stop();
         // The status text stays up for about 3 seconds in total. For example, a switch taking
         // 1200 ms leaves 1800 ms more, and anything over 3000 ms resets at once.
         ResetMainUIText((int)Math.Max(0, (3000 - sw.ElapsedMilliseconds)));

      }
   }
   /// <summary>
   /// The exchange mode can only be switched before an event is loaded.
   /// </summary>
   private bool CanChangeDataExchangeConfiguration() => !HasEventBeenLoaded;

   // -------------------------------------------------------------------------
   // Selected event, players and boards
   // -------------------------------------------------------------------------

   public bool CanPollForInitData => UseDataConnector && !HasEventBeenLoaded;
   public bool CanShowEventOverview => UseDataConnector && !HasEventBeenLoaded;

   public Func<PickFileOptions, Task<string>> PickFile { get; set; }

   public Func<PickSaveOptions, Task<string>> PickSaveFile { get; set; }

   /// <summary>
   /// Owns the set of configured pagers.
   /// </summary>
   public PagersViewmodel PagersViewmodel { get; set; }

   public ObservablePager OnPagerAdded(Pager pager) => this.PagersViewmodel.AddPager(pager);

   public void OnPagerRemoved(Pager pager) => this.PagersViewmodel.RemovePager(pager);

   // Adds a 'mock' pager with a fresh ID.
   public UndoableCommand AddMockPagerCommand { get; set; }

   /// <summary>
   /// Each mock pager gets a new GUID, written in uppercase without dashes, as its ID.
   /// </summary>
   private void AddMockPager(ICommand command, object parameter = null)
      => PagerAdded?.Invoke(this, new PagerEventArgs(new MockPager(Guid.NewGuid().ToUpperCaseUndashedString())));

   private bool CanAddMockPager(object parameter = null) => true;

   public DataConnectorViewmodel DataConnectorViewmodel { get; set; }

}
