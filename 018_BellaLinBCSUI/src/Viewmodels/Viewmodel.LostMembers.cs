using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Interfaces;
using BM3Infrastructure.Enums;
using static BellaLin.BCS.Net.WinUI.BCSDeviceConnectionManager;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// Members of the Viewmodel that its callers use and that no piece of the class defines, written from those callers.
/// </summary>
public partial class Viewmodel
{
    #region INotify
    /// <summary>Asks the user through the notifier the main window set.</summary>
    public Task<ContentDialogResult> Ask(string message, string title = null, string yesButtonText = null, string noButtonText = null,
        string cancelButtonText = null, ContentDialogResult defaultResult = ContentDialogResult.None, bool addCancel = false, string confirmationCode = null)
        => Notifier.Ask(message, title, yesButtonText, noButtonText, cancelButtonText, defaultResult, addCancel, confirmationCode);

    public Task<string> AskInput(string defaultInput, string title = null, int maxLength = 40)
        => Notifier.AskInput(defaultInput, title, maxLength);
    #endregion

    #region External player data
    /// <summary>The external players come from a text file, which the folder picker finds by its file name.</summary>
    public bool UseExternalPlayerDataCSV => _applicationSettings.UseExternalPlayerDataCSV;

    public string UseExternalPlayerDataCSV_FileName => _applicationSettings.UseExternalPlayerDataCSV_FileName;
    #endregion

    #region Suspicious results
    /// <summary>
    /// Takes the suspicion of the refreshed boards (calculated or accepted unlikely contracts) into the cache and
    /// shows it again on their board results in the log.
    /// </summary>
    private void ApplyOutstandingInvestigationToSuspiciousResultCacheOnBoardNumber(ISet<int> boardNumbers)
    {
        var cache = BoardResultsOverview.SuspiciousResultCache;
        foreach (var board in DatabaseSessions.SelectMany(session => session.Sections).SelectMany(section => section.Boards).Where(board => boardNumbers.Contains(board.BoardNumber)))
        {
            var level = board.HasUnlikelyContract ? SuspicionLevel.Calculated : board.HasAcceptedUnlikelyContract ? SuspicionLevel.Accepted : SuspicionLevel.None;
            var key = (board.SectionLetters, board.TableNumber, board.RoundNumber, board.BoardNumber);
            if (level == SuspicionLevel.None)
            {
                cache.Remove(key);
            }
            else
            {
                cache[key] = level;
            }
        }
        foreach (var item in EventQueueLog.Where(item => !item.Erased && item.IsBoardResult))
        {
            if (cache.TryGetValue((item.SectionLetters, item.TableNumber, item.RoundNumber, item.BoardNumber), out var level))
            {
                item.SuspicionLevel = level;
            }
        }
    }
    #endregion

    #region Event data
    /// <summary>The first session of the open event; an empty one while no event is open.</summary>
    private SessionModel Session => CachedEventData?.Sessions.FirstOrDefault() ?? new SessionModel();

    /// <summary>The sessions of the open event, as read from its database.</summary>
    private IEnumerable<ObservableSession> Events => DatabaseSessions;

    /// <summary>The full sessions of the open event from the reader, null without one; the source names the reader for the log.</summary>
    private ModelBasedEventData GetFullSessions(B3I_Source source, bool includeResults)
    {
        DebugLogger.Debug($"{nameof(GetFullSessions)} from {source}");
        return _reader?.GetFullSessions(includeResults);
    }

    /// <summary>The sections of the session that carry these section letters.</summary>
    private static IEnumerable<ObservableSection> SectionsInSession(ObservableSession session, string sectionLetters)
        => session.Sections.Where(section => section.Letter == sectionLetters);
    #endregion

    #region Devices
    /// <summary>Logs what a USB probe found, then connects the servers of the probed types and adds one ObservableServer per answering server.</summary>
    private async Task ConnectToServersAsync(List<ObservableServer> servers,
        (ConnectionProbingResult Result, string FtdiId, string PhysicalId, string LocationId) probe, List<BridgemateServerType> serverTypes)
    {
        LogServerConnectionEvent(probe.Result);
        await AddBridgematesToPortsAsync(serverTypes, probe, servers);
    }

    /// <summary>The port a device was found on, as the start-up status shows it.</summary>
    private static string GetPortDescription(string commPort) => ResolveMissingPort(commPort);
    #endregion

    #region Start
    /// <summary>The start's last step on the Viewmodel: the start-up options applied to the event, timers and data connector.</summary>
    public Task Initialize(CommandLineOptions options) => HandleStartupParameters(options);
    #endregion

    #region Tables
    /// <summary>
    /// Logs off the tables in the sections with these letters: a server's sections through their server, the database's
    /// once through the writer. The database sections are not asked themselves, as they hand the request to this Viewmodel.
    /// </summary>
    private async Task LogOffTablesInSectionsAsync(IEnumerable<ObservableSection> sections, string sectionLetters, IEnumerable<int> tableNumbers)
    {
        List<ObservableSection> matching = sections.Where(section => section.Letter == sectionLetters).ToList();
        foreach (ObservableSection section in matching.Where(section => section.Source != B3I_Source.Database))
        {
            section.SelectTables(tableNumbers, true);
            await section.LogOffTablesAsync();
        }

        if (matching.Any(section => section.Source == B3I_Source.Database) && _writer is ITableManagement tableManagement)
        {
            await tableManagement.LogOffTablesAsync(sectionLetters, tableNumbers);
        }
    }

    /// <summary>Resets the Bridgemates of the tables in the sections with these letters, as <see cref="LogOffTablesInSectionsAsync"/> logs them off.</summary>
    private async Task ResetBridgematesInSectionsAsync(IEnumerable<ObservableSection> sections, string sectionLetters, IEnumerable<int> tableNumbers)
    {
        List<ObservableSection> matching = sections.Where(section => section.Letter == sectionLetters).ToList();
        foreach (ObservableSection section in matching.Where(section => section.Source != B3I_Source.Database))
        {
            section.SelectTables(tableNumbers, true);
            await section.ResetBridgematesAsync();
        }

        if (matching.Any(section => section.Source == B3I_Source.Database) && _writer is ITableManagement tableManagement)
        {
            await tableManagement.ResetBridgematesAsync(sectionLetters, tableNumbers);
        }
    }
    #endregion

    #region Seats
    private static readonly B3I_Direction[] SeatPositions = [B3I_Direction.North, B3I_Direction.East, B3I_Direction.South, B3I_Direction.West];

    /// <summary>
    /// The seat rows of the event from round <paramref name="fromRound"/> on: in round 1 every position of every table, with
    /// the player the event seats there; in later rounds the seated players of the sections that keep players per round.
    /// </summary>
    private List<ObservableSeat> BuildSeatRecords(ModelBasedEventData eventData, int fromRound, IReadOnlySet<string> sectionsWithPlayersPerRound)
    {
        List<ObservableSeat> seats = new();
        if (eventData is null)
            return seats;

        foreach (SectionModel section in eventData.GetSections())
        {
            List<ParticipationModel> participations = eventData.GetParticipationsForSection(section.SectionLetterId, fromRound, false);
            if (fromRound <= 1)
            {
                foreach (BridgeTableModel table in section.Tables.OrderBy(table => table.TableNumberId))
                    foreach (B3I_Direction position in SeatPositions)
                        seats.Add(NewSeat(section.SectionLetterId, table.TableNumberId, 1, position,
                            participations.FirstOrDefault(p => p.RoundId == 1 && p.TableNumberId == table.TableNumberId && p.Position == position)));
            }

            if (!sectionsWithPlayersPerRound.Contains(section.SectionLetterId))
                continue;
            foreach (ParticipationModel participation in participations.Where(p => p.RoundId > 1))
                seats.Add(NewSeat(section.SectionLetterId, participation.TableNumberId, participation.RoundId, participation.Position, participation));
        }

        return seats;
    }

    private static ObservableSeat NewSeat(string sectionLetters, int tableNumber, int roundNumber, B3I_Direction position, ParticipationModel participation)
        => new(new PlayerRegistrationRecord
        {
            SectionLetters = sectionLetters,
            TableNumber = tableNumber,
            RoundNumber = roundNumber,
            Position = position,
            PlayerNumber = participation?.PlayerNumberId ?? string.Empty,
            FirstName = participation?.PlayerFirstName ?? string.Empty,
            LastName = participation?.PlayerLastName ?? string.Empty,
            Source = participation?.Source ?? B3I_Source.Database,
            DateTime = DateTime.Now,
        });

    /// <summary>Who sits on a seat, as the seating log shows it: number and name.</summary>
    private static string AuditedIdentity(ObservableSeat seat) => $"{seat.PlayerNumber} {seat.FirstName} {seat.LastName}".Trim();

    /// <summary>True when both seats hold the same player (number and name, regardless of case and spacing).</summary>
    private static bool AuditedIdentityMatches(ObservableSeat a, ObservableSeat b)
        => string.Equals(AuditedIdentity(a), AuditedIdentity(b), StringComparison.OrdinalIgnoreCase);

    /// <summary>The occupied seats of each section: table, round and position of every seat that holds a player.</summary>
    private Dictionary<string, HashSet<(int Table, int Round, B3I_Direction Position, int? TrimIndex)>> SeatsBySection()
        => Seats.Where(seat => !AuditedIdentity(seat).IsNullOrWhiteSpace())
            .GroupBy(seat => seat.SectionLetters)
            .ToDictionary(group => group.Key,
                group => group.Select(seat => (seat.TableNumber, seat.RoundNumber, seat.Position, (int?)null)).ToHashSet());
    #endregion
}
