/*
 * Drives the live rankings web page, the printed and CSV reports, result recalculation and the
 * choice of database location and event. One lazily created rankings server is kept in
 * _rankingsWebServer and reused across stops and starts. Live page state (running flag, URL, QR
 * image) is always read back from that server or cleared together. Reports build a snapshot first,
 * render both HTML and CSV from that same snapshot, and hand them to ShowReport. Recalculate must
 * hold server access for its whole run and releases it in every outcome.
 */
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Pickers;
using BellaLin.BCS.UI.Reporting;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
    /// <summary>
    /// Set together with the URL when the page starts and cleared to null when it stops, so
    /// bindings can hide the code while nothing is served.
    /// </summary>
    public ImageSource? LiveRankingsQrImage { get => _liveRankingsQrImage; private set { _liveRankingsQrImage = value; this.OnPropertyChanged(); } }

    /// <summary>
    /// Picks the stop label while the page runs and the start label otherwise.
    /// </summary>
    public string LiveRankingsButtonText => IsLiveRankingsRunning
        ? SafeResourceLoader.Instance.GetString("Rankings_Button_StopLivePage")
        : SafeResourceLoader.Instance.GetString("Rankings_Button_LivePage");


    #region Export Settings

    /// <summary>
    /// Stored in the application settings rather than in a field, so the choice persists. The
    /// equality check avoids redundant notifications, and the three boolean views are re-raised
    /// because they are derived from this value.
    /// </summary>
    public ReportCsvDelimiter CsvDelimiter
    {
        get => _applicationSettings.ReportCsvDelimiter;
        set
        {
            if (_applicationSettings.ReportCsvDelimiter == value) return;
            _applicationSettings.ReportCsvDelimiter = value;
            this.OnPropertyChanged();
            this.OnPropertyChanged(nameof(CsvDelimiterIsComma));
            this.OnPropertyChanged(nameof(CsvDelimiterIsSemicolon));
            this.OnPropertyChanged(nameof(CsvDelimiterIsTab));
        }
    }

    /// <summary>
    /// Assigning false is ignored, so unchecking one option never changes the delimiter; only
    /// checking another option does.
    /// </summary>
    public bool CsvDelimiterIsComma
    {
        get => CsvDelimiter == ReportCsvDelimiter.Comma;
        set
        {
            if (value) CsvDelimiter = ReportCsvDelimiter.Comma;
        }
    }

    public bool CsvDelimiterIsSemicolon
    {
        get => CsvDelimiter == ReportCsvDelimiter.Semicolon;
        set
        {
            if (value) CsvDelimiter = ReportCsvDelimiter.Semicolon;
        }
    }

    public bool CsvDelimiterIsTab
    {
        get => CsvDelimiter == ReportCsvDelimiter.Tab;
        set
        {
            if (value) CsvDelimiter = ReportCsvDelimiter.Tab;
        }
    }

    /// <summary>
    /// Read by PrintRankings and passed to the HTML renderer.
    /// </summary>
    public bool PrintScoringGroupOnNewPage
    {
        get => _applicationSettings.PrintScoringGroupOnNewPage;
        set
        {
            if (value == _applicationSettings.PrintScoringGroupOnNewPage) return;
            _applicationSettings.PrintScoringGroupOnNewPage = value;
            this.OnPropertyChanged();
        }
    }

    #endregion Export Settings

    /// <summary>
    /// The property pattern needs a non-null server that reports IsRunning; a server that was
    /// created but stopped counts as not running and is started again.
    /// </summary>
    private async Task ToggleLiveRankings()
    {
        if (_rankingsWebServer is { IsRunning: true })
        {
            await StopLiveRankingsPageAsync();
        }
        else
        {
            await StartLiveRankingsAsync(promptForFirewall: true);
        }
    }

    /// <summary>
    /// The server is created once and reused afterwards. Its snapshot callback runs BuildRankings
    /// through the dispatcher queue, so each poll reads DatabaseSessions on the thread that owns
    /// the view model.
    /// </summary>
    private async Task StartLiveRankingsAsync(bool promptForFirewall)
    {
        _rankingsWebServer ??= new RankingsWebServer(
            () => _dispatcherQueue.EnqueueAsync(() => SnapshotBuilder.BuildRankings(EventName, DatabaseSessions)),
            pollSeconds: 3);

        // When the configured port is taken, the server starts on the port returned here, and the
        // log records both numbers.
        int port = RankingsWebServer.FindAvailablePort(LiveRankingsPort);
        if (port != LiveRankingsPort)
            AddToLog($"Live rankings port {LiveRankingsPort} is in use; using {port} instead.", source: B3I_Source.Managed_Internal);

        // Only a LAN-accessible server needs the Windows Firewall rule; skip the prompt entirely otherwise.
        bool showPrompt = promptForFirewall && LiveRankingsLanAccessible && LiveRankingsAddFirewallRule
            && !await FirewallHelper.RuleExistsAsync(port, "VeldaNia Live Rankings");
        // A rule is added only when the prompt was shown and the user picked the primary button.
        // Skipping still starts the server; no cancel button is offered.
        if (showPrompt && await Notifier.Ask(
                string.Format(SafeResourceLoader.Instance.GetString("LiveResults_Text_AllowNetwork"), port),
                title: SafeResourceLoader.Instance.GetString("LiveResults_Title_AllowNetwork"),
                yesButtonText: SafeResourceLoader.Instance.GetString("LiveResults_Button_AddRule"),
                noButtonText: SafeResourceLoader.Instance.GetString("LiveResults_Button_Skip"),
                cancelButtonText: null) == ContentDialogResult.Primary)
        {
            await FirewallHelper.EnsureRuleAsync(port, "VeldaNia Live Rankings");
        }

        // IsRunning and PrimaryUrl are read back from the server rather than assumed, so the UI
        // reflects what actually started.
        await _rankingsWebServer.StartAsync(port, LiveRankingsLanAccessible);
        IsLiveRankingsRunning = _rankingsWebServer.IsRunning;
        LiveRankingsUrl = _rankingsWebServer.PrimaryUrl;
        LiveRankingsQrImage = await QrCodeHelper.CreateAsync(_rankingsWebServer.PrimaryUrl, 8);

        // Opens the browser automatically only in local-only mode, and only when the server really
        // started.
        if (IsLiveRankingsRunning && LiveRankingsLocalOnly && LiveRankingsOpenInBrowser)
            OpenLiveRankingsInBrowser();
    }

    /// <summary>
    /// Clears the UI state even when no server exists. The server object is stopped but kept for
    /// the next start.
    /// </summary>
    private async Task StopLiveRankingsPageAsync()
    {
        if (_rankingsWebServer != null) await _rankingsWebServer.StopAsync();
        IsLiveRankingsRunning = false;
        LiveRankingsUrl = string.Empty;
        LiveRankingsQrImage = null;
    }

    /// <summary>
    /// Restarts the live rankings page, if it is currently running.
    /// </summary>
    private async Task RestartLiveRankingsIfRunningAsync()
    {
        // Does nothing unless the page is live, then stops and starts it again, which may show the
        // firewall prompt again with the current settings.
        if (_rankingsWebServer == null || !_rankingsWebServer.IsRunning) return;
        await StopLiveRankingsPageAsync();
        await StartLiveRankingsAsync(promptForFirewall: true);
    }

    public void OpenLiveRankingsInBrowser()
    {
        // The URL is null when no server was ever created and can be empty when nothing is served;
        // both cases return silently.
        string? url = _rankingsWebServer?.PrimaryUrl;
        if (string.IsNullOrEmpty(url))
            return;
        try
        {
            // UseShellExecute hands the URL to the system's default handler. Any failure is logged
            // instead of thrown.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            AddToLog("Could not open the live rankings page in a browser: " + ex.Message, source: B3I_Source.Managed_Internal);
        }
    }

    /// <summary>
    /// Reports need a display callback and at least one session.
    /// </summary>
    private bool CanPrintReports() => ShowReport != null && DatabaseSessions.Any();

    /// <summary>
    /// One snapshot feeds both outputs so the HTML and CSV agree. The suggested file name is the
    /// localized rankings tab title, sanitized, plus the extension.
    /// </summary>
    private async Task PrintRankings()
    {
        var snapshot = SnapshotBuilder.BuildRankings(EventName, DatabaseSessions);
        string html = HtmlRenderer.RenderRankingsForPrint(snapshot, PrintScoringGroupOnNewPage);
        string csv = CsvReportBuilder.BuildRankings(snapshot, ReportFormat.Delimiter(CsvDelimiter));
        await ShowReport!(new PrintPayload(html, csv, SanitizeFileName(SafeResourceLoader.Instance.GetString("EventTabs_Tab_Rankings")) + _playerDataTextFileExtension));
    }

    // A pair's scoring group (and, when there are sessions, session) context is needed for the report header, since
    // pairs don't know their parents in this app.

    private bool CanPrintPairResults(ObservablePair? pair) => pair != null && ShowReport != null;

    /// <summary>
    /// Wraps a single pair so it uses the same multi-pair path.
    /// </summary>
    private async Task PrintPairResults(ObservablePair? pair)
    {
        if (pair == null) return;
        await PrintPairsResults(new[] { pair });
    }

    private bool CanPrintPairsResults(IReadOnlyList<ObservablePair>? pairs) => pairs != null && pairs.Count > 0 && ShowReport != null;

    /// <summary>
    /// With one pair the file name is formatted from its label; with several it uses the generic
    /// title.
    /// </summary>
    private async Task PrintPairsResults(IReadOnlyList<ObservablePair>? pairs)
    {
        if (pairs == null || pairs.Count == 0) return;
        var snapshots = pairs.Select(BuildPairSnapshot).ToList();
        string html = HtmlRenderer.RenderPairResultsForPrint(snapshots);
        string csv = CsvReportBuilder.BuildPairResults(snapshots, ReportFormat.Delimiter(CsvDelimiter));
        string suggested = SanitizeFileName(pairs.Count == 1
            ? string.Format(SafeResourceLoader.Instance.GetString("Report_FileName_PairResults"), pairs[0].PairLabel)
            : SafeResourceLoader.Instance.GetString("Report_Title_PairResults")) + _playerDataTextFileExtension;
        await ShowReport!(new PrintPayload(html, csv, suggested));
    }

    /// <summary>
    /// Enabled only when the section has pairs.
    /// </summary>
    private bool CanPrintSectionResults(ObservableSection? section) => section != null && ShowReport != null && section.Pairs.Any();

    /// <summary>
    /// Each pair is looked up in the sessions to get its headers, exactly as in a pair report.
    /// </summary>
    private async Task PrintSectionResults(ObservableSection? section)
    {
        if (section == null) return;
        var snapshots = section.Pairs.Select(BuildPairSnapshot).ToList();
        if (snapshots.Count == 0) return;
        string html = HtmlRenderer.RenderPairResultsForPrint(snapshots);
        string csv = CsvReportBuilder.BuildPairResults(snapshots, ReportFormat.Delimiter(CsvDelimiter));
        string suggested = SanitizeFileName(string.Format(SafeResourceLoader.Instance.GetString("Report_FileName_SectionResults"), section.Letter)) + _playerDataTextFileExtension;
        await ShowReport!(new PrintPayload(html, csv, suggested));
    }

    /// <summary>
    /// The session header is blanked when at most one session exists. For example, with one session
    /// the name becomes empty; with two it shows the session where the pair was found.
    /// </summary>
    private PairResultsSnapshot BuildPairSnapshot(ObservablePair pair)
    {
        var context = FindPairContext(pair);
        string sessionName = context.SessionName;
        // Suppress the session header when there's only one session
        if (DatabaseSessions.Count <= 1) sessionName = string.Empty;
        return SnapshotBuilder.BuildPairResults(pair, sessionName, context.ScoringGroupName);
    }

    /// <summary>
    /// Replaces each character the file system rejects with an underscore, so on Windows "A/B"
    /// becomes "A_B".
    /// </summary>
    private static string SanitizeFileName(string name)
    {
        foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
        return name;
    }

    /// <summary>
    /// Searches sessions, then scoring groups, in order and returns the first group containing the
    /// pair. An unmatched pair gets two empty strings, which yields blank headers.
    /// </summary>
    private (string SessionName, string ScoringGroupName) FindPairContext(ObservablePair pair)
    {
        foreach (var session in DatabaseSessions)
        {
            foreach (var scoringGroup in session.ScoringGroups)
            {
                if (scoringGroup.Pairs.Contains(pair)) return (session.Name, scoringGroup.Name);
            }
        }
        return (string.Empty, string.Empty);
    }

    /// <summary>
    /// Disposes the server rather than only stopping it, and does not touch the running flag, URL
    /// or QR image.
    /// </summary>
    public async Task StopLiveRankingsAsync()
    {
        if (_rankingsWebServer != null) await _rankingsWebServer.DisposeAsync();
    }

    public AsyncCommand RecalculateCommand { get; set; }

    /// <summary>
    /// Server access is taken before any work. The early return for a missing reader sits inside
    /// the try, so the finally still releases access.
    /// </summary>
    private async Task Recalculate()
    {
        var serverAccess = await GetServerAccessAsync(null, nameof(Recalculate));
        if (!serverAccess)
        {
            AddToLog($"Recalculate could not get access", source: B3I_Source.Managed_Internal);
            return;
        }

        try
        {
            var bwsreader = _reader;
            if (bwsreader == null) return;
            
            var sectionMapping = bwsreader.GetSectionMapping(true, false);

            var allBoardResults = new List<TwinnedBoardResult>();
            var scoringGroupIds = sectionMapping.GetScoringGroupIds();
            // Collects board results for every scoring group into one list, telling the reader
            // whether that group uses a teams scoring type.
            foreach (var scoringGroupId in scoringGroupIds)
            {
                var results = bwsreader.GetBoardResults(scoringGroupId, sectionMapping.GetScoringType(scoringGroupId).IsTeamsScoringType());
                allBoardResults.AddRange(results);
            }

            var newrankings = await RecalculateResults(allBoardResults, sectionMapping);

            // Keys each group's calculation solution by scoring group id. A duplicate id would
            // throw here, which the catch below logs.
            var updateRankings = newrankings.ToDictionary(e => e.ScoringGroupId, e => e.CalculationSolution);

            foreach (var scoringGroupRankings in newrankings)
            {
                var sectionLetters = sectionMapping.GetSectionLettersForScoringGroup(scoringGroupRankings.ScoringGroupId);
                // Updates every session that has a section whose letter belongs to this scoring
                // group. A session spanning several groups is updated once per group, each time
                // with the full result list.
                foreach (var session in DatabaseSessions.Where(ev => ev.Sections.Any(s => sectionLetters.Contains(s.Letter))))
                {
                    session.UpdateBoardResultsAndRankings(allBoardResults, scoringGroupRankings.Item3.ParticipantList, updateRankings,
                        scoringGroupRankings.Item3.ParticipantListFromScores);
                }
            }
        }
        catch (Exception e)
        {
            // Errors are logged and not rethrown, so the command completes normally.
            CompositeErrorLogger.Error(e);
        }
        finally
        {
            ReleaseServerAccess(nameof(Recalculate));
        }
    }

    /// <summary>
    /// Fails fast when no reader is assigned, then creates a new calculator for each call using the
    /// reader and the current score settings.
    /// </summary>
    private async Task<List<(int ScoringGroupId, int? CalculationSolution, (List<DomainCalculatableBoardResult> BoardCalculatableResults, 
        ParticipantListModel ParticipantList, ParticipantListModel ParticipantListFromScores, Dictionary<string, (int, BM3Infrastructure.Enums.WinnersType)> RankingsAndWinners) )>> RecalculateResults(List<TwinnedBoardResult> allResults, SectionModelMapping sectionMapping)
    {
        if (_reader == null)
            throw new InvalidOperationException("No IBwsReader implementation has been assigned yet.");

        var boardResultCalculator = new BoardResultCalculator(_reader, _scoreSettingsManager);

        return await boardResultCalculator.CalculateAllBoardResullts(allResults, sectionMapping);

    }

    private bool CanRecalculate() => HasEventBeenLoaded;

    public AsyncCommand<string?> ResetSqLiteDatabaseLocationCommand { get; set; }

    /// <summary>
    /// Clears the saved alternative location and the context path, updates the database and
    /// refreshes the event overview. In the finally, the initializing flag and the main UI text are
    /// reset even on failure.
    /// </summary>
    private async Task ResetSqLiteDatabaseLocationAsync(string? possiblePath = null)
    {
        try
        {
            await Task.CompletedTask;

            _applicationSettings.AlternativeScoringFileLocation  = string.Empty;
            BcsSqLiteDataContext.FullDbatabasePath = string.Empty;
            BcsSqLiteDataContext.UpdateDatabase();
            RaiseScoringDatabaseLocationChanged();
            await CreateDataConnectorEventOverview();
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
        finally
        {
            IsInitializing = false;
            ResetMainUIText();
        }
    }

    /// <summary>
    /// Changing the database location is only allowed while no event is loaded.
    /// </summary>
    public bool CanResetSqLiteDatabaseLocation(string? databaseFile) => !HasEventBeenLoaded; 
    public AsyncCommand<string?> SelectSqLiteDatabaseLocationCommand { get; set; }

    private async Task SelectSqLiteDatabaseLocationAsync(string? possiblePath = null)
    {
        try
        {
            IsInitializing = true;
            // The busy message and the initializing flag are set before the picker opens. A
            // missing picker or a cancelled choice returns early, and the finally resets both.
            DoShowMainUIText(SafeResourceLoader.Instance.GetString("Events_Status_SelectingFile"), InfoLevel.Busy, delay: 10000);
            if (PickFolder == null) return;
            string? chosenFolder = await PickFolder(new PickFolderOptions
            {
                Title = SafeResourceLoader.Instance.GetString("Events_Picker_DatabaseFolder"),
                SettingsIdentifier = "BCS.DatabaseFolder",
                SuggestedFolder = Path.GetDirectoryName(BcsSqLiteDataContext.FullDbatabasePath)
            });
            if (chosenFolder.IsNullOrEmpty()) return;
            // Only a folder is chosen; the fixed database file name is appended to it.
            string selectedDatabaseFile = Path.Combine(chosenFolder, BcsSqLiteDataContext.DatabaseFileName);
            // The setting is saved, the context path set and the database updated before the
            // change is announced and the overview rebuilt, so listeners see the new location.
            _applicationSettings.AlternativeScoringFileLocation  = selectedDatabaseFile;
            BcsSqLiteDataContext.FullDbatabasePath = selectedDatabaseFile;
            BcsSqLiteDataContext.UpdateDatabase();
            RaiseScoringDatabaseLocationChanged();
            await CreateDataConnectorEventOverview();
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
        finally
        {
            IsInitializing = false;
            ResetMainUIText();
        }

    }

    public bool CanSelectSqLiteDatabaseLocation(string? databaseFile) => !HasEventBeenLoaded; 

    public AsyncCommand<string?> SelectEventCommand { get; set; }

    public AsyncCommand<string?> SelectRecentFileBasedEventsCommand { get; set; }

    /// <summary>
    /// The table monitor is shown after every call, even when loading failed, because the inner
    /// method catches all exceptions.
    /// </summary>
    private async Task SelectEventAsync(string? possiblePath = null)
    {
        await SelectEventAsync(false, possiblePath);
        ShowTableMonitor = true;
    }

    /// <summary>
    /// Uses the data connector overview or a database file. In file mode, DatabaseChanging is
    /// raised before the file is resolved and opened.
    /// </summary>
    private async Task SelectEventAsync(bool reset, string? possiblePath = null, bool completeInitialization = true)
    {
        try
        {
            IsInitializing = true;
            if (UseDataConnector)
            {
                await CreateDataConnectorEventOverview();
            }
            else
            {

                DatabaseChanging?.Invoke(this, EventArgs.Empty);
                var dbFile = await GetDatabaseFile(possiblePath);
                await OpenSelectedBwsEvent(reset, dbFile, completeInitialization);
            }

            // The app server is given the current writer only when both exist.
            if (AppServer != null && _writer != null)
            {
                ((ObservableAppServer)AppServer).UpdateLocalEventManager(_writer);
            }

            RaiseEventLoadingStatusPropertyChanged();
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
        finally
        {
            // The main UI text is reset only in file mode, while the initializing flag is always
            // cleared.
            if(!UseDataConnector)
                ResetMainUIText();
            IsInitializing = false;
        }
    }
}
