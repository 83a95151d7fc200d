/*
 * Helper half of the main viewmodel. It shows status text in the window banner, or reports it to
 * the startup splash while one is active, and sends UI property changes to the dispatcher thread.
 * It looks up servers, sessions and scoring groups, and builds flattened session, section and
 * table lists. After property changes it refreshes command and monitoring state, and it can write
 * a debug dump of the Bridgemate 3 table layout to the log. Pushing Bridgemate 2 settings follows
 * a fixed order: stop the timers, take exclusive server access, push, release access, then restart
 * the timers as they were.
 */
using System.Runtime.CompilerServices;
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;
using BellaLin.FENRATRA;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
namespace BellaLin.BCS.UI.Viewmodels;

#pragma warning disable CA2252
public partial class Viewmodel : Framework.WinUI.Viewmodels.NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
    /// <summary>
    /// Reloads all session info when a session is deleted, but only when the data connector is in
    /// use. It uses _reader if set, otherwise a fresh SQLite provider. Because this is async void,
    /// failures are logged here; they would not reach the caller.
    /// </summary>
    private async void SelectionViewmodel_EventDeleted(object sender, string eventGuid)
    {
        try
        {
            if (UseDataConnector)
            {
                // The lambdas are read only when the provider calls them, so it sees the external
                // player settings current at that time, not at construction.
                var dataProvider = new EntityFrameworkSqLiteBwsDataProvider(string.Empty,
                                                                            () => UseExternalPlayerData,
                                                                            () => Path.Combine(ExternalPlayerDataFileLocation,
                                                                                               _externalPlayerDatabaseName));
                await SetAllSessionsInfo(_reader ?? dataProvider);
            }
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
    }

    private void SelectionViewmodel_EventsChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Servers that are not initialized are ignored. With no initialized servers, All returns true
    /// and the result depends on EnqueuedResults alone.
    /// </summary>
    private bool AllResultsHaveBeenProcessed()
    {
        return Servers  .Where(s => s.IsInitialized)
                        .All(s => s.NumberOfPendingUpdates == 0) && !EnqueuedResults;
    }

    private List<BridgemateServerType> GetServerTypes() => Servers.Select(server => server.ServerType).ToList();
    
    /// <summary>
    /// Returns null when no server has this type. SingleOrDefault throws InvalidOperationException
    /// if two servers share a type, so Servers must hold at most one per type.
    /// </summary>
    private ObservableServer GetServer(BridgemateServerType type) => Servers.SingleOrDefault(s => s.ServerType == type);

    public IEnumerable<ObservableServer> ActiveServers() => Servers.Where(server => server.IsInitialized);

    public IEnumerable<BridgemateServerType> ActiveServerTypes() => ActiveServers().Select(s => s.ServerType);

    /// <summary>
    /// The section letters must match exactly. This returns null if no session has the section and
    /// throws if more than one does; the same rule applies to scoring groups below.
    /// </summary>
    private ObservableSession GetEventWithSection( string sectionLetters ) => DatabaseSessions .SingleOrDefault(ev => ev.Sections
                                                                                                                       .Any(s => s.Letter == sectionLetters));

    private ObservableScoringGroup GetScoringGroupsWithSection(string sectionLetters) => DatabaseScoringGroups .SingleOrDefault(sg => sg.Sections
        .Any(s => s.Letter == sectionLetters));

    private SessionListModel GetSessions() => new(DatabaseSessions.Select(ev => ev.Session).ToList());

    private SectionListModel GetSections() => new(GetSessions().SelectMany(ses => ses.Sections));

    /// <summary>
    /// Each call builds new list models, walking from sessions to sections to tables again, so
    /// results are not cached between calls.
    /// </summary>
    private BridgeTableListModel GetTables() => new (GetSections().SelectMany(s => s.Tables));

    /// <summary>
    /// On the dispatcher thread the action runs at once. From any other thread it is only queued,
    /// so the caller continues before the UI change happens.
    /// </summary>
    private void RunOnUiThread(Action action)
    {
        if (_dispatcherQueue.HasThreadAccess)
        {
            action.Invoke();
        }
        else
        {
            _dispatcherQueue.TryEnqueue(() => action.Invoke());
        }
    }

    /// <summary>
    /// Fire-and-forget status message. With autoReset, the text is cleared after delay ms (10000 by
    /// default). The clearing does not check which text is shown, so an earlier call can also clear
    /// a message posted after it.
    /// </summary>
    public async void DoShowMainUIText(string text,
                                       InfoLevel level = InfoLevel.Default,
                                       bool autoReset = true,
                                       int delay = 10000)
    {
        // Captured before the UI lambda runs. While the splash reporter exists, the text goes
        // there and the in-window banner stays hidden.
        var splashActive = App.StartupStatus != null;
        App.StartupStatus?.Report(text);
        RunOnUiThread(() =>
        {
            MainUIText = text;
            IsInitializing = true;
            ShowMainUIText = !splashActive;
            MainUITextInfoLevel = level;
        });

        try
        {
            if (autoReset)
            {
                await Task.Delay(delay);
            }
        }
        catch
        {
            // ignored
        }
        finally
        {
            // Sits in finally so the banner is cleared even if the delay throws. Without
            // autoReset, IsInitializing stays true until ResetMainUIText or another reset.
            if (autoReset)
            {
                RunOnUiThread(() =>
                {
                    IsInitializing = false;
                    MainUIText = string.Empty;
                    ShowMainUIText = false;
                });
            }
        }
    }

    /// <summary>
    /// Awaitable variant that never clears the text itself. With showOnSplash false, the splash
    /// gets nothing, yet the banner is still hidden while a splash exists, so the text is not
    /// visible.
    /// </summary>
    public async Task DoShowMainUITextAsync(string text,InfoLevel level = InfoLevel.Default, bool showOnSplash = true)
    {
        var splashActive = App.StartupStatus != null;
        if (showOnSplash)
        {
            App.StartupStatus?.Report(text);
        }
        RunOnUiThread(() =>
        {
            MainUIText = text;
            IsInitializing = true;
            ShowMainUIText = !splashActive;
            MainUITextInfoLevel = level;
        });

        try
        {
            // The returned task completes only after this 100 ms pause, following the queued UI
            // update.
            await Task.Delay(100);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Unlike the methods above, this sets the properties on the calling thread rather than through
    /// RunOnUiThread.
    /// </summary>
    public async Task ShowNotification(string text, InfoLevel infoLevel, int duration = 7000)
    {
        MainUITextInfoLevel = infoLevel;
        MainUIText = text;
        ShowMainUIText = true;

        // The flag is set true and then straight back to false, so it ends false; only listeners
        // reacting to the change itself see the true value.
        AnimateMainUIText = true;
        AnimateMainUIText = false;

        // ReSharper disable once MethodSupportsCancellation
        await Task.Delay(duration);

        // Only the banner is hidden; MainUIText and the level keep their values until the next
        // message.
        ShowMainUIText = false;
    }

    /// <summary>
    /// Clears the banner after delay ms; 0 clears almost at once. A negative delay other than -1
    /// makes Task.Delay throw ArgumentOutOfRangeException, which is logged, and -1 waits forever.
    /// </summary>
    public async void ResetMainUIText(int delay = 0)
    {
        try
        {
            await Task.Delay(delay);
            MainUIText = string.Empty;
            ShowMainUIText = false;
            IsInitializing = false;
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
    }

    /// <summary>
    /// With no list, every command re-evaluates CanExecute; otherwise the list is passed to the
    /// overload.
    /// </summary>
    private void UpdateCommandStatuses(List<UICommandBase> exceptedCommands = null)
    {
        if (exceptedCommands == null)
        {
            CommandManager.RaiseCanExecuteChanged();
        }
        else
        {
            CommandManager.RaiseCanExecuteChanged(exceptedCommands);
        }

        // These pass true so that the OnPropertyChanged override below does not call back into
        // this method, which would recurse.
        OnPropertyChanged(nameof(CanMonitor), true);
        OnPropertyChanged(nameof(MonitoringStatus), true);
        OnPropertyChanged(nameof(MonitoringStatusDescription), true);
        OnPropertyChanged(nameof(MonitoringIndicatorStatus), true);
        OnPropertyChanged(nameof(MonitoringIndicatorToolTip), true);
        OnPropertyChanged(nameof(CanPollForInitData), true);
    }

    /// <summary>
    /// First clears the selection flag of any server type that is no longer present, so no absent
    /// server stays selected.
    /// </summary>
    private void UpdateServerProperties()
    {
        if (!HasBridgemate2Server)
        {
            IsBridgemate2ServerSelected = false;
        }

        if (!HasBridgemate3Server)
        {
            IsBridgemate3ServerSelected = false;
        }

        if (!HasMockServer)
        {
            IsMockServerSelected = false;
        }

        // These pass false, so each of the ten notifications below also reruns
        // UpdateCommandStatuses through the override.
        OnPropertyChanged(nameof(Bridgemate2Server), false);
        OnPropertyChanged(nameof(HasBridgemate2Server), false);
        OnPropertyChanged(nameof(CanBridgemate2BeUpdated), false);

        OnPropertyChanged(nameof(Bridgemate3Server), false);
        OnPropertyChanged(nameof(HasBridgemate3Server), false);

        BridgematesViewmodel?.RaiseConnectionModeCommandsCanExecuteChanged();

        OnPropertyChanged(nameof(AppServer), false);
        OnPropertyChanged(nameof(HasAppServer), false);
        OnPropertyChanged(nameof(CanBridgematePlayBeConfigured), false);

        OnPropertyChanged(nameof(MockServer), false);
        OnPropertyChanged(nameof(HasMockServer), false);
    }

    /// <summary>
    /// Writes a debug dump of Bridgemate 3 movements, boards, players and results. It reads these
    /// from the Bridgemate 3 communicator, passing sectionLetter and tableNumber on, and does
    /// nothing when no Bridgemate 3 server is registered. Any exception is reduced to its message
    /// and logged as an error.
    /// </summary>
    private async Task LogTables(string sectionLetter = "", int? tableNumber = null)
    {
        try
        {
            var bm3Server = GetServer(BridgemateServerType.Bridgemate3);
            if(bm3Server != null)
            {
                var client = _monitor.GetCommunicator<Bridgemate3Communicator>(BridgemateServerType.Bridgemate3);
                var movements =await client.GetMovementsAsync(sectionLetter, tableNumber);
                var boards = await client.GetBoardsAsync(sectionLetter, tableNumber);
                var participations = await client.GetParticipationsAsync(sectionLetter, tableNumber);
                var results = await client.GetBoardResultsAsync(sectionLetter, tableNumber);

                // Groups movements by section and table, then groups those groups by section.
                // Sections keep the order in which they first appear, tables are sorted by number
                // and rounds by RoundId.
                foreach (var sectionGroup in movements.GroupBy(m => new { m.SectionLetterId, m.TableNumberId })
                                                        .GroupBy(g => g.Key.SectionLetterId))
                {
                    foreach (var tableGroup in sectionGroup.OrderBy(s => s.Key.TableNumberId))
                    {
                        foreach (var movement in tableGroup.OrderBy(t => t.RoundId))
                        {
                            // SingleOrDefault throws if two board entries match one movement; the
                            // catch below then ends the whole dump.
                            var board = boards.SingleOrDefault(br => br.RoundId == movement.RoundId &&
                                                                        br.TableNumberId == movement.TableNumberId &&
                                                                        br.SectionLetterId == movement.SectionLetterId);

                            if (board != null)
                            {
                                // Reduces the board list to its lowest and highest id, e.g.
                                // [3,1,2] becomes [1,3], for the range shown in the log line.
                                var boardIds = board.BoardIds ?? [];
                                    boardIds = [ boardIds.Min(), boardIds.Max() ];

                                var playersPresent = participations
                                    .Where(p =>  p.RoundId        == movement.RoundId &&
                                                p.TableNumberId  == movement.TableNumberId &&
                                                p.SectionLetterId== movement.SectionLetterId)
                                    .ToList();

                                var resultRounds = results
                                    .Where(br =>    br.RoundNumber      == movement.RoundId &&
                                                    br.TableNumber      == movement.TableNumberId &&
                                                    br.SectionLetters   == movement.SectionLetterId)
                                    .ToList();

                                // Example: section A, table 1, round 2, pairs 3 and 5, boards 1 to
                                // 3 give "Table A1 , round 2:  3-5 :  1-3  (" followed by each
                                // player as position and name.
                                AddToLog($"Table {sectionGroup.Key}{tableGroup.Key.TableNumberId,-2}, round {movement.RoundId}: {movement.PairNorthSouth,2}-{movement.PairEastWest,-2}: {boardIds.Min(),2}-{boardIds.Max(),-2} " +
                                            $"({string.Join(",", playersPresent.Select(p=>p.Position + ": " + p.Player?.CompositeName()))})", B3I_Source.Mediator, LogCategory.Debug, LogLevel.Debug);

                                if (resultRounds.Any())
                                {
                                    var resultLines = new List<string>();
                                    // All results of this round and table are joined with "; "
                                    // into one Data-category record.
                                    foreach (var northSouthResult in resultRounds.Select(r=>r.NorthSouthResult))
                                    {
                                        var contract = northSouthResult.ToContract();

                                        var contestants = northSouthResult.GetContestants();

                                        var boardResult = $"{contestants.Contestant1,3}-{contestants.Contestant2,-3}";
                                        var section = $"{northSouthResult.SectionLetterId}{northSouthResult.TableNumberId,-2}";
                                        var roundNumber = $"round  {northSouthResult.RoundId,-2}";
                                        var boardNumber = $"board {northSouthResult.BoardId,-2}";
                                        // Each descriptor gets an empty string as fallback, and a
                                        // passed-out contract is flagged so it can be described
                                        // differently.
                                        var contractBid = $"{getContractDescription(FENRATRAContractLevelDescriptor.Instance.GetDescription(contract.Level, ""), FenratraDenominationDescriptor.Instance.GetDescription(contract.Denomination, ""), FenratraContractStakeDescriptor.Instance.GetDescription(contract.Stake, ""), contract.Level == ContractLevel.Pass)} {getResultDescription(contract.Result)};" +
                                                          $" {PbnSuitDescriptor.Instance.GetDescription(contract.LeadSuit, "")}{NeutralCardFlagsDescriptor.Instance.GetDescription(contract.LeadCard, "")}";

                                        var result = $"{section} {boardResult} {roundNumber} {boardNumber} {contractBid}";
                                        resultLines.Add(result);
                                    }
                                    AddToLog(new VeldaNiaLogRecord(B3I_Source.Mediator, LogCategory.Data, string.Join("; ", resultLines)), true);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            AddToLog(e.Message, B3I_Source.Generic, LogCategory.Other, LogLevel.Error);
        }
    }

    /// <summary>
    /// Every property change not marked skipHasChanges refreshes command statuses, except for
    /// UploadExternalPlayerDataCommand.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null, bool skipHasChanges = false)
    {
        List<UICommandBase> exceptions =
        [
            UploadExternalPlayerDataCommand
        ];

    
        // The base notification is raised first, so bindings see the new value before CanExecute
        // is re-evaluated.
        base.OnPropertyChanged(propertyName, skipHasChanges);

        if (!skipHasChanges)
        {
            UpdateCommandStatuses(exceptions);
        }
    }

    /// <summary>
    /// The flag is kept in _applicationSettings; this setter, the reset below and the read-only
    /// property share it.
    /// </summary>
    public void MarkBridgemate3ServerAsUpdated()
    {
        _applicationSettings.Bm3ServerHasBeenUpdated = true;
    }

    public void ResetBridgemate3ServerUpdatedFlag()
    {
        _applicationSettings.Bm3ServerHasBeenUpdated = false;
    }

    public bool HasBrigemate3ServerBeenUpdated => _applicationSettings.Bm3ServerHasBeenUpdated;

    /// <summary>
    /// Returns true only when the Bridgemate 2 entry of the monitor's result reports success. The
    /// update timer's previous running state is saved first, so every exit path can restore it.
    /// </summary>
    private async Task<bool> UpdateBridgemate2Settings(Bridgemate2Settings settings)
    {
        StopConnectionTimer(nameof(UpdateBridgemate2Settings));

        var wasMonitoring = _updateTimer.IsEnabled;
        StopUpdateTimer(_updateTimerTimeOut, nameof(UpdateBridgemate2Settings));

        // Wait up to 10000 ms for exclusive server access. If access is not obtained, the method
        // returns before the try block, and the timers stopped above are restarted before it
        // returns.
        var lockObtained = await GetServerAccessAsync(10000, nameof(UpdateBridgemate2Settings));
        if (!lockObtained)
        {
            AddToLog("Could not get exclusive server access to push Bridgemate settings. Please try again.", B3I_Source.Generic, LogCategory.Communication, LogLevel.Warning);
            StartConnectionTimer("UpdateBridgemate2Settings");
            if (wasMonitoring)
            {
                StartUpdateTimer("UpdateBridgemate2Settings");
            }
            return false;
        }

        try
        {
            var result = await _monitor.UpdateBridgemate2SettingsAsync(settings);
            // Single throws if the result holds no Bridgemate 2 entry or more than one; the catch
            // then logs the error and returns false.
            var bridgemate2Result = result.Single(r => r.ServerType == BridgemateServerType.Bridgemate2);

            if (bridgemate2Result.Success)
            {
                AddToLog("Bridgemate 2 settings successfully pushed to the Bridgemates from the application.", B3I_Source.Generic, LogCategory.Communication);
            }
            else
            {
                AddToLog($"Bridgemate 2 settings failed to push to the Bridgemates from the application with message '{bridgemate2Result.Exception?.Message}'.", B3I_Source.Generic, LogCategory.Communication, LogLevel.Error);
            }

            return bridgemate2Result.Success;
        }
        catch (Exception e)
        {
            AddToLog($"External error when trying to push the settings to the Bridgemates from the application with message '{e.Message}'", B3I_Source.Generic, LogCategory.Communication, LogLevel.Error, e);
            return false;
        }
        finally
        {
            // Releases the access taken above before the timers start again, so timer-driven work
            // can get server access.
            if (lockObtained)
            {
                ReleaseServerAccess("UpdateBridgemate2Settings");
            }

            // The connection timer is always restarted, but the update timer only if monitoring
            // was running before, so monitoring is left as it was found.
            StartConnectionTimer("UpdateBridgemate2Settings");

            if (wasMonitoring)
            {
                StartUpdateTimer("UpdateBridgemate2Settings");
            }
        }
    }
}
