/*
 * Downloads an online event's data through the session communicator and turns the raw board-result
 * and player rows into board-result and participation models for the cloud server communicator.
 * QueueStatus is the state shared across calls: a successful download sets it to GetNew so the
 * next call asks only for new data, and the failure paths after initialization set it back to
 * GetAll so the next call fetches everything again. Inside the retrieval, InitializeCommunication
 * must succeed before RetrieveOnlineData is called. The rest forwards explicit interface members
 * to the base class, passes the queue overflow emulation flag on, and handles acknowledging and
 * connecting for online events.
 */
namespace BellaLin.BCS.App;

using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.BCS.App.Interfaces;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using BellaLin.Framework.Net5.Extensions;
using System.Linq;
using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using static BellaLin.Framework.Net5.Extensions.StringExtensions;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;

public partial class BridgemateCloudServerCommunicator : BridgemateServerCommunicator,
    BellaLin.Bridgemate3.Infrastructure.Interfaces.IServerCommunication,
    BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer,
    BellaLin.Bridgemate3.Infrastructure.Interfaces.ITableManagement,
    IEquatable<BellaLin.Bridgemate3.Infrastructure.Interfaces.IServerCommunication>,
    IDisposable,
    IManageOnlineEvents
{
    #region IBridgemateServer Members
    #region Data Retrieval

    /// <summary>
    /// Returns a success flag, the mapped board results and participations, and a list of (section
    /// letters, board id) pairs for recalculation. Every failure path returns empty models with
    /// success false, except a board conversion failure, which still returns true.
    /// </summary>
    internal async Task<(bool success, BellaLin.Bridgemate3.Infrastructure.Models.BoardResultListModel boards,
        BellaLin.Bridgemate3.Infrastructure.Models.ParticipationsListModel players,
        List<(string sectionLetterId, int tableNumber)> updatedBoards)
        > RetrieveAndProcessOnlineData(BellaLin.BCS.App.Results.IdentificationData id, IProgress<(CommunicationStatus status, string update)>? progress = null)
    {
        // Falls back to a progress object with no handler, so the Report calls below need no null
        // checks.
        progress ??= new Progress<(CommunicationStatus, string)>();

        // Map the communicator's enum to the session communicator's so we can reuse logic
        CloudSessionCommunicator.DataRetrievalScope scope =
            QueueStatus switch
            {
                EventQueuStatus.GetAll => CloudSessionCommunicator.DataRetrievalScope.All,
                EventQueuStatus.GetNew => CloudSessionCommunicator.DataRetrievalScope.New,
                _ => throw new ArgumentOutOfRangeException(nameof(QueueStatus))
            };

        // Any exception below is caught by the outer catch, which logs it, resets QueueStatus to
        // GetAll and returns failure. This includes FormatException from int.Parse in the lookup
        // loop.
        try
        {
            var currentBoards = new List<(string sectionLetterId, int tableNumber)>();
            var _ = _appSettings.AppEndpointIndex;
            var initResult = await _sessionCommunicator.InitializeCommunication(id);
            // An initialization failure only logs the exception message and leaves QueueStatus
            // unchanged.
            if (!initResult.Success)
            {
                CompositeErrorLogger.Error(initResult.Exception?.Message);
                return (false, new BoardResultListModel(), new ParticipationsListModel(), currentBoards);
            }

            // Retrieve raw online data from the session communicator using the selected scope
            progress.Report((CommunicationStatus.DownloadingOnlineResults, ""));
            // The same scope, derived from QueueStatus above, is passed for both scope arguments.
            var dataRetrievalResult = await _sessionCommunicator.RetrieveOnlineData(id, scope, scope);
            if (!dataRetrievalResult.Success)
            {
                DebugLogger.Error(dataRetrievalResult.ResultMessage);
                ErrorLogger.Error(dataRetrievalResult.ResultMessage);
                // A failed download forces the next call to request all data again. A successful
                // one moves to GetNew, even though conversion below may later reset it.
                QueueStatus = EventQueuStatus.GetAll;
                // treat as failure path
                return (false, new BoardResultListModel(), new ParticipationsListModel(), currentBoards);
            }
            else
                QueueStatus = EventQueuStatus.GetNew;

            // The null-forgiving operators assume that a successful retrieval always carries both
            // lists.
            var players = dataRetrievalResult.Players!;
            var hasPlayers = players.Any();
            var boardResults = dataRetrievalResult.BoardResults!;

            // Maps (section letters, round, pair number) to the table that NS pair sat at. Only NS
            // rows are used, and each key is looked up once. For example, two NS rows for section
            // "1", round "3", pair "5" give one lookup, and the second row is skipped by
            // ContainsKey.
            var boardForPairLookup = new Dictionary<(string sectionLetters, int tableNumber, int pairNumber), int>();
            foreach (var br in boardResults.Where(b => b.directionPlayed == "NS"))
            {
                // int.Parse throws on non-numeric section, round or pair text, which fails the
                // whole call through the outer catch.
                var sectionLetters = SectionModelMapping.ConvertToSectionLetters(int.Parse(br.sectionNumber));
                var round = int.Parse(br.round);
                var pairNumber = int.Parse(br.pairNumber);
                var key = (sectionLetters, round, pairNumber);
                if (boardForPairLookup.ContainsKey(key))
                    continue;
                var boardTable = DataReader.GetTableForPair(sectionLetters, round, pairNumber, B3I_ScoringSide.NS);
                boardForPairLookup.Add(key, boardTable.TableNumber);
            }

            // Map them to BoardResultModel
            progress.Report((CommunicationStatus.Success, $"Retrieved {players.Count} players and {boardResults.Count} results."));
            var result = new List<BoardResultModel>();
            // A conversion failure is caught here, so result stays empty and QueueStatus becomes
            // GetAll. The players are still mapped, and the method still reports success.
            try
            {
                var source = B3I_Source.Online;
                result = AppConvert.ConvertToBoardResultModels(boardResults, boardForPairLookup, source, DebugLogger).ToList();
                // Each converted model adds its section letters and board id to currentBoards.
                // Duplicates are kept.
                if (result.Any())
                {
                    DebugLogger.Info($"Board results processed; GUID={id.InternalId}; colboardresults.count={result.Count / 2}");
                    // Track updated boards for calculation reruns
                    currentBoards.AddRange(result.Select(m => (m.SectionLetterId, m.BoardId)));
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error(ex);
                ErrorLogger.Error(ex);
                QueueStatus = EventQueuStatus.GetAll;
            }


            // Map players into ParticipationsListModel
            var participations = new List<ParticipationModel>();
            foreach (var p in players)
            {
                // Player rows whose section, pair or player number is not an integer, or whose
                // player number is not 1 or 2, are skipped silently.
                if (int.TryParse(p.sectionNumber, out int sectionNumber) &&
                    int.TryParse(p.pairNumber, out int pairNumber) &&
                    int.TryParse(p.playerNumber, out int playerNumber) &&
                    playerNumber is >= 1 and <= 2)
                {
                    var sectionLetters = SectionModelMapping.ConvertToSectionLetters(sectionNumber);
                    var playerName = p.playerName ?? "";
                    var memberId = p.memberNumber;
                    // A missing direction is passed on as "?" rather than null.
                    var scoringSide = AppConvert.ConvertToScoringside(p.direction ?? "?");
                    // The table and side come from round 1. The side plus the player number picks
                    // the seat: on NS, 1 is North and 2 is South; on EW, 1 is East and 2 is West.
                    var lookUp = DataReader.GetTableForPair(sectionLetters, 1, pairNumber, scoringSide);
                    var tableNumber = lookUp.TableNumber;
                    B3I_Direction direction = lookUp.Side switch
                    {
                        B3I_ScoringSide.NS => playerNumber switch { 1 => B3I_Direction.North, 2 => B3I_Direction.South, _ => B3I_Direction.NotSpecified },
                        B3I_ScoringSide.EW => playerNumber switch { 1 => B3I_Direction.East, 2 => B3I_Direction.West, _ => B3I_Direction.NotSpecified },
                        _ => B3I_Direction.NotSpecified
                    };
                    // Rows whose looked-up side is neither NS nor EW get no seat and are dropped.
                    if (direction != B3I_Direction.NotSpecified)
                    {

                        playerName = playerName.RemoveUnnecessarySpaces();
                        // Splits the name on single spaces and pads it to at least two parts.
                        // "first middle last" gives first name "first" and last name "middle
                        // last", while a lone "first" gets an empty last name.
                        var nameParts = playerName.Split(" ").ToList();
                        while (nameParts.Count < 2)
                            nameParts.Add("");

                        // The PlayerModel is used only to hold the split names for the
                        // participation below.
                        var member = new PlayerModel(memberId, B3I_Source.Online, default)
                        {
                            FirstName = nameParts.First(),
                            LastName = string.Join(' ', nameParts.Skip(1))
                        };

                        // Every participation is recorded for round 1, keyed by member number,
                        // with an empty final argument.
                        var pr = new ParticipationModel(memberId, sectionLetters, tableNumber, 1, direction, B3I_Source.Online, B3I_Moment.NotSpecified, member.FirstName, member.LastName, "");
                        participations.Add(pr);
                    }
                }

            }

            return (
                true,
                new BoardResultListModel(result),
                new ParticipationsListModel(participations),
                currentBoards
            );

        }
        catch (Exception ex)
        {
            // The outer catch returns a new empty list rather than the partly filled
            // currentBoards.
            DebugLogger.Error(ex);
            ErrorLogger.Error(ex);
            QueueStatus = EventQueuStatus.GetAll;
            return (false, new BoardResultListModel(), new ParticipationsListModel(), new List<(string sectionLetterId, int tableNumber)>());
        }
    }
    #endregion

    #region Hybrid game handling
    public void DisplayHybridGameError(string errorSection, IEnumerable<string> errors)
    {
    }

    #endregion

    #endregion

    #region Private Methods
    /// <summary>
    /// Builds identification from the club number and password in app settings. The session guid
    /// defaults to empty, which is what ConnectToServiceAsync passes.
    /// </summary>
    private BellaLin.BCS.App.Results.IdentificationData GetId(string sessionGuid = "") =>
        new BellaLin.BCS.App.Results.IdentificationData(_appSettings.AppClubNumber, _appSettings.AppPassword, sessionGuid);
    #endregion
    #region Queue Overflow Emulation
    /// <summary>
    /// Gets or sets whether queue overflow emulation is used.
    /// </summary>
    public static bool UseQueueOverflowEmulation
    {
        // The backing fields are static, so the setting and its change flag are shared by all
        // instances.
        get { return _useQueueOverflowEmulation; }
        set 
        { 
            // Records whether this assignment changed the value. Assigning the same value twice
            // clears the flag.
            _queueOverflowEmulationHasChanged = _useQueueOverflowEmulation == value ? false : true;
            _useQueueOverflowEmulation = value; 
        }
    }

    /// <summary>
    /// Passes the queue overflow emulation setting on to the session communicator.
    /// </summary>
    public void SetQueueOverflowEmulation(bool set)
    {
        // Forwards only to this instance's session communicator and does not touch the static
        // UseQueueOverflowEmulation property.
        _sessionCommunicator.SetQueueOverflowEmulation(set);
    }
    #endregion

    #region IServerCommunication explicit implementations for properties required by interfaces
    /// <summary>
    /// These explicit implementations forward to the base class members, so callers using either
    /// interface read and write the same base state.
    /// </summary>
    bool BellaLin.Bridgemate3.Infrastructure.Interfaces.IServerCommunication.IsInitialized => base.IsInitialized;

    ServerSyncStatus BellaLin.Bridgemate3.Infrastructure.Interfaces.IServerCommunication.SyncStatus { get => base.SyncStatus; set => base.SyncStatus = value; }

    bool BellaLin.Bridgemate3.Infrastructure.Interfaces.IServerCommunication.IsPaused { get => base.IsPaused; set => base.IsPaused = value; }
    bool BellaLin.Bridgemate3.Infrastructure.Interfaces.IServerCommunication.HasError { get => base.HasError; set => base.HasError = value; }
    #endregion

    #region IBridgemateServer Members
    /// <summary>
    /// The IBridgemateServer members below forward to the same base properties as the
    /// IServerCommunication ones above.
    /// </summary>
    string BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer.TypeDescription => base.TypeDescription;

    ServerSyncStatus BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer.SyncStatus { get => base.SyncStatus; set => base.SyncStatus = value; }

    string BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer.Registree { get => base.Registree; set => base.Registree = value; }

    bool BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer.EnableMTP { get => base.EnableMTP; set => base.EnableMTP = value; }
    bool BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer.PermanentMtpState { get => base.PermanentMtpState; set => base.PermanentMtpState = value; }
    bool BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer.IsInitialized => base.IsInitialized;
    bool BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer.IsPaused { get => base.IsPaused; set => base.IsPaused = value; }
    bool BellaLin.Bridgemate3.Infrastructure.Interfaces.IBridgemateServer.HasError { get => base.HasError; set => base.HasError = value; }
    /// <inheritdoc/>
    Task<ResultCode> BellaLin.Bridgemate3.Infrastructure.Interfaces.ITableManagement.ResetBridgematesAsync(string section, IEnumerable<int> tableNumbers) =>
        base.ResetBridgematesAsync(section, tableNumbers);

    /// <summary>
    /// Forwards the reset request straight to the base implementation.
    /// </summary>
    Task<ResultCode> BellaLin.Bridgemate3.Infrastructure.Interfaces.ITableManagement.ResetSettingsOnBridgematesAsync(string section,
        IEnumerable<int> tableNumbers) =>
        base.ResetSettingsOnBridgematesAsync(section, tableNumbers);

    /// <inheritdoc/>
    async Task<(BridgemateServerType type, ResultCode result, string errorDescription)> IManageOnlineEvents.AckNewEventDataAsync()
    {
        DebugLogger.Trace("Enter AckNewEventDataAsync");
        // When not initialized, this returns the not-initialized response without changing
        // QueueStatus.
        if (!IsInitialized)
            return NotInitializedResponse(ServerType, nameof(IManageOnlineEvents.AckNewEventDataAsync));

        // No server call is made; the acknowledgement is purely local.
        await Task.CompletedTask; // no-content success

        // After an acknowledgement, the next RetrieveAndProcessOnlineData call requests only new
        // data.
        this.QueueStatus = EventQueuStatus.GetNew;

        return SuccessResponse(ServerType, nameof(IManageOnlineEvents.AckNewEventDataAsync));
    }

    /// <inheritdoc/>
    async Task<(BridgemateServerType type, ResultCode result, string errorDescription)> IManageOnlineEvents.ConnectToServiceAsync()
    {
        DebugLogger.Trace("Enter ConnectToServiceAsync");
        // Connects with an empty session guid. On success the exception is null, so the returned
        // error description is null too.
        var result = await _sessionCommunicator.InitializeCommunication(GetId());
        return (ServerType,
            result.Success ? ResultCode.Success : ResultCode.Failure,
            result.Exception?.Message);
    }
    #endregion

    #region IDisposable Members
    public void Dispose()
    {
    }

    #endregion
}
