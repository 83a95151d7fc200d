using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BM3Infrastructure.Enums;
using R = System.ValueTuple<BM3Infrastructure.Enums.CommunicationResult, string>;

namespace BellaLin.Bridgemate3.Client;

/// <summary>The connection to a Bridgemate 3 server: sends one command with its arguments and returns the server's answer.</summary>
public interface IBm3Services
{
    Task<object> RequestAsync(string command, object[] arguments);
}

/// <summary>The commands of a Bridgemate 3 server, each sent through the service under its own name.</summary>
public partial class BM3
{
    private readonly IBm3Services _service;

    public BM3(IBm3Services service) => _service = service ?? throw new ArgumentNullException(nameof(service));

    private async Task<T> Call<T>(string command, params object[] arguments) => (T)await _service.RequestAsync(command, arguments).ConfigureAwait(false);

    /// <summary>A rejected bridge table put that only says the table is already there.</summary>
    public static bool IsExistingBridgeTableRejection(string message) => message?.Contains("already exists", StringComparison.OrdinalIgnoreCase) == true;

    // Server
    public Task<R> ConnectToServiceAsync() => Call<R>(nameof(ConnectToServiceAsync));
    public Task<(int SessionsCount, int CommandVersion, Version HardwareVersion, Dictionary<string, string> ServerMessage, string)> GetServerInfoAsync()
        => Call<(int, int, Version, Dictionary<string, string>, string)>(nameof(GetServerInfoAsync));
    public Task<(CommunicationResult status, string message)> HeartbeatAsync(long ticks) => Call<R>(nameof(HeartbeatAsync), ticks);
    public Task<R> AckAsync() => Call<R>(nameof(AckAsync));
    public Task<R> SetDateTime(DateTime? dateTime, string timeZone) => Call<R>(nameof(SetDateTime), dateTime, timeZone);
    public Task<R> RebootServerAsync(bool enableMTP, bool permanentMtpState) => Call<R>(nameof(RebootServerAsync), enableMTP, permanentMtpState);
    public Task<R> RebootServerWithFullDataWipeAsync() => Call<R>(nameof(RebootServerWithFullDataWipeAsync));
    public Task<R> SoftResetAsync(SoftResetRequest.ResetType resetType) => Call<R>(nameof(SoftResetAsync), resetType);
    public Task<R> SetEndpoint(Endpoint endpoint) => Call<R>(nameof(SetEndpoint), endpoint);
    public Task<(CommunicationResult, Endpoint)> GetEndpoint() => Call<(CommunicationResult, Endpoint)>(nameof(GetEndpoint));
    public Task<SystemUpdateResponse> SystemUpdateAsync(SystemUpdateRequest.SystemUpdateAction action, SystemUpdateRequest.SystemUpdateMethod method, string fileName = "")
        => Call<SystemUpdateResponse>(nameof(SystemUpdateAsync), action, method, fileName);
    public Task<SystemUpdateResponse> GetServerUpdateDataAsync(SystemUpdateRequest.SystemUpdateMethod method) => Call<SystemUpdateResponse>(nameof(GetServerUpdateDataAsync), method);

    // Variables
    public Task<R> SetVariables(IDictionary<ServerVariableKeys, ServerVariableValues> settings)
        => SetVariablesAsync(settings.ToDictionary(s => s.Key.ToString(), s => s.Value.ToString()));
    public Task<R> SetVariablesAsync(Dictionary<string, string> settings) => Call<R>(nameof(SetVariablesAsync), settings);
    public Task<(bool success, string resultText, List<string> values)> GetVariablesAsync(List<string> keys) => Call<(bool, string, List<string>)>(nameof(GetVariablesAsync), keys);
    public Task<R> RemoveVariables(List<string> keys) => Call<R>(nameof(RemoveVariables), keys);

    // Registration
    public Task<(DeviceRegistrationResult, string, string, string)> GetServerRegistrationInformation()
        => Call<(DeviceRegistrationResult, string, string, string)>(nameof(GetServerRegistrationInformation));
    public Task<R> RegisterServer(string clubId, string verificationCode) => Call<R>(nameof(RegisterServer), clubId, verificationCode);
    public Task<R> UnregisterServer(string clubId, string verificationCode) => Call<R>(nameof(UnregisterServer), clubId, verificationCode);

    // Wi-Fi
    public Task<R> WifiPower(WifiPowerRequest.PowerMode powerMode) => Call<R>(nameof(WifiPower), powerMode);
    public Task<R> WifiDisconnectAsync() => Call<R>(nameof(WifiDisconnectAsync));
    public Task<R> WifiForgetAsync(string ssid) => Call<R>(nameof(WifiForgetAsync), ssid);
    public Task<List<string>> GetConfiguredNetworksAsync() => Call<List<string>>(nameof(GetConfiguredNetworksAsync));
    public Task<R> SetNetworkConfigAsync(string ssid, string password, SetNetworkConfigRequest.AuthenticationType authentication, int channel, int security)
        => Call<R>(nameof(SetNetworkConfigAsync), ssid, password, authentication, channel, security);
    public Task<R> SetWifiNetworkDataAsync(string ssid, string password) => Call<R>(nameof(SetWifiNetworkDataAsync), ssid, password);
    public Task<R> WifiConnectAsync(string ssid) => Call<R>(nameof(WifiConnectAsync), ssid);
    public Task<(CommunicationResult, string, string, string)> GetConfiguredWifiNetworkAsync() => Call<(CommunicationResult, string, string, string)>(nameof(GetConfiguredWifiNetworkAsync));
    public Task<(CommunicationResult, string, CurrentWifiNetworkInfo)> GetCurrentWifiNetworkInfo() => Call<(CommunicationResult, string, CurrentWifiNetworkInfo)>(nameof(GetCurrentWifiNetworkInfo));
    public Task<(CommunicationResult status, string message)> StartWifiScanAsync(byte? timeOutInSeconds) => Call<R>(nameof(StartWifiScanAsync), timeOutInSeconds);
    public Task<(CommunicationResult status, string message)> StopWifiScanAsync() => Call<R>(nameof(StopWifiScanAsync));
    public Task<(CommunicationResult status, List<(string ssid, int quality, bool isProtected)> results)> GetWifiScanResultsAsync()
        => Call<(CommunicationResult, List<(string, int, bool)>)>(nameof(GetWifiScanResultsAsync));
    /// <summary>Scans for at most the given time and returns what was found.</summary>
    public async Task<(ResultCode, List<(string, int, bool)>?)> GetWifiNetworks(byte timeOutInSeconds)
    {
        var started = await StartWifiScanAsync(timeOutInSeconds).ConfigureAwait(false);
        if (started.status != CommunicationResult.Success) return (ResultCode.Failed, null);
        var scan = await GetWifiScanResultsAsync().ConfigureAwait(false);
        await StopWifiScanAsync().ConfigureAwait(false);
        return (scan.status == CommunicationResult.Success ? ResultCode.Success : ResultCode.Failed, scan.results);
    }

    // Event data
    public Task<R> PutSessionAsync(string guid, string name, DateTime date) => Call<R>(nameof(PutSessionAsync), guid, name, date);
    public Task<SessionModel> FindEventAsync(string guid) => Call<SessionModel>(nameof(FindEventAsync), guid);
    public Task<SessionListModel> GetEventsAsync() => Call<SessionListModel>(nameof(GetEventsAsync));
    public Task<R> DeleteEventAsync(string guid) => Call<R>(nameof(DeleteEventAsync), guid);
    public Task<R> PutScoringGroupAsync(int scoringGroupId, ScoringTypes method) => Call<R>(nameof(PutScoringGroupAsync), scoringGroupId, method);
    public Task<ScoringGroupListModel> GetScoringGroupsAsync() => Call<ScoringGroupListModel>(nameof(GetScoringGroupsAsync));
    public Task<R> DeleteScoringGroupAsync(int scoringGroupId) => Call<R>(nameof(DeleteScoringGroupAsync), scoringGroupId);
    public Task<R> PutSectionAsync(string guid, string sectionLetterId, string sectionName, int scoringGroupId, int movingGroupId, WinnersType winners,
        GameTypes gameType, bool hideCombiStatus, bool combinedFlag, string combinedSectionLetterId, B3I_Direction combinedSectionDirection)
        => Call<R>(nameof(PutSectionAsync), guid, sectionLetterId, sectionName, scoringGroupId, movingGroupId, winners, gameType, hideCombiStatus,
            combinedFlag, combinedSectionLetterId, combinedSectionDirection);
    public Task<SectionListModel> GetSectionsAsync() => Call<SectionListModel>(nameof(GetSectionsAsync));
    public Task<R> DeleteSectionAsync(string sectionLetterId) => Call<R>(nameof(DeleteSectionAsync), sectionLetterId);
    public Task<R> PutBridgeTableAsync(BridgeTableModel table) => PutMultipleBridgeTablesAsync(new BridgeTableListModel(new[] { table }), 1);
    public Task<R> PutMultipleBridgeTablesAsync(BridgeTableListModel tables, int chunkSize) => Chunked(nameof(PutMultipleBridgeTablesAsync), tables, chunkSize, c => new BridgeTableListModel(c));
    public Task<BridgeTableListModel> GetBridgeTablesAsync(string sectionId = "", int? tableNum = null) => Call<BridgeTableListModel>(nameof(GetBridgeTablesAsync), sectionId, tableNum);
    public Task<R> DeleteBridgeTableAsync(string sectionLetterId, int? tableNumberId) => Call<R>(nameof(DeleteBridgeTableAsync), sectionLetterId, tableNumberId);

    // Bridgemates and their settings
    public Task<R> PutMultipleBridgematesAsync(BridgemateListModel bridgemates) => Call<R>(nameof(PutMultipleBridgematesAsync), bridgemates);
    public Task<R> PutBridgemateAsync(string sectionLetterId, int tableNumberId, B3I_Direction direction, BridgemateModel.ConnectionMode connectionMode)
        => Call<R>(nameof(PutBridgemateAsync), sectionLetterId, tableNumberId, direction, connectionMode);
    public Task<BridgemateListModel> GetBridgematesAsync(string sectionLetterId, int? tableNumberId, B3I_Direction? direction)
        => Call<BridgemateListModel>(nameof(GetBridgematesAsync), sectionLetterId, tableNumberId, direction);
    public Task<R> PutBridgemateLockAsync(string sectionLetterId, int? tableNumberId, B3I_Direction? direction, bool doLock)
        => Call<R>(nameof(PutBridgemateLockAsync), sectionLetterId, tableNumberId, direction, doLock);
    public Task<R> LogoffBridgemateAsync(string sectionLetterId, int? tableNumberId, B3I_Direction? direction)
        => Call<R>(nameof(LogoffBridgemateAsync), sectionLetterId, tableNumberId, direction);
    public Task<(ResultCode resultCode, string details)> ResetBridgematesAsync(string sectionLetterId, int? tableNumberId, B3I_Direction? direction)
        => Call<(ResultCode, string)>(nameof(ResetBridgematesAsync), sectionLetterId, tableNumberId, direction);
    public Task<(ResultCode resultCode, string details)> ResetBridgematesSettingsAsync(string sectionLetterId, int? tableNumberId, B3I_Direction? direction)
        => Call<(ResultCode, string)>(nameof(ResetBridgematesSettingsAsync), sectionLetterId, tableNumberId, direction);
    public Task<R> SetBridgemateWaitForNewRoundStatus(bool waitForNewRound, string sectionLetterId, int? tableNumberId)
        => Call<R>(nameof(SetBridgemateWaitForNewRoundStatus), waitForNewRound, sectionLetterId, tableNumberId);
    public Task<R> PutBridgemateSettingsAsync(string sectionLetterId, int? tableNumberId, B3I_Direction direction, Dictionary<string, string> settings)
        => Call<R>(nameof(PutBridgemateSettingsAsync), sectionLetterId, tableNumberId, direction, settings);
    public Task<R> PutMultipleBridgemateSettingsAsync(BridgemateSettingsListModel settings, int chunkSize)
        => Chunked(nameof(PutMultipleBridgemateSettingsAsync), settings, chunkSize, c => new BridgemateSettingsListModel(c));
    public Task<BridgemateSettingsListModel> GetBridgemateSettingsListAsync(string sectionLetterId, int? tableNumberId, B3I_Direction? direction, string key)
        => Call<BridgemateSettingsListModel>(nameof(GetBridgemateSettingsListAsync), sectionLetterId, tableNumberId, direction, key);
    public Task<R> DeleteBridgemateSettingsAsync(string sectionLetterId, int? tableNumberId, B3I_Direction? direction)
        => Call<R>(nameof(DeleteBridgemateSettingsAsync), sectionLetterId, tableNumberId, direction);
    public Task<R> SetBarOrderingAsync(Bm3BarOrderingOption option) => Call<R>(nameof(SetBarOrderingAsync), option);

    // Movements and boards
    public Task<R> PutMovementAsync(string sectionLetterId, int tableNumberId, int roundId, B3I_Moment moment, int pairNorthSouth, int pairEastWest,
        int? north, int? south, int? east, int? west, int teamNS, int teamEW, string teamOpponentSection, int teamOpponentTable, int teamOpponentRound)
        => Call<R>(nameof(PutMovementAsync), sectionLetterId, tableNumberId, roundId, moment, pairNorthSouth, pairEastWest, north, south, east, west,
            teamNS, teamEW, teamOpponentSection, teamOpponentTable, teamOpponentRound);
    public Task<R> PutMultipleMovementsAsync(MovementListModel movements, int chunkSize) => Chunked(nameof(PutMultipleMovementsAsync), movements, chunkSize, c => new MovementListModel(c));
    public Task<MovementListModel> GetMovementsAsync(string sectionLetterId, int? tableNumberId, int? roundId) => Call<MovementListModel>(nameof(GetMovementsAsync), sectionLetterId, tableNumberId, roundId);
    public Task<R> DeleteMovementAsync(string sectionLetterId, int? tableNumberId, int fromRound, bool subsequent) => Call<R>(nameof(DeleteMovementAsync), sectionLetterId, tableNumberId, fromRound, subsequent);
    public Task<R> DeleteRoundAsync(string sectionLetterId, int? tableNumberId, int fromRound, bool subsequent) => Call<R>(nameof(DeleteRoundAsync), sectionLetterId, tableNumberId, fromRound, subsequent);
    public Task<R> PutBoardAsync(string sectionLetterId, int tableNumberId, int roundId, List<int> boardIds) => Call<R>(nameof(PutBoardAsync), sectionLetterId, tableNumberId, roundId, boardIds);
    public Task<R> PutMultipleBoardsAsync(BoardListModel boards, int chunkSize) => Chunked(nameof(PutMultipleBoardsAsync), boards, chunkSize, c => new BoardListModel(c));
    public Task<BoardListModel> GetBoardsAsync(string sectionLetterId, int? tableNumberId, int? roundId) => Call<BoardListModel>(nameof(GetBoardsAsync), sectionLetterId, tableNumberId, roundId);
    public Task<R> DeleteBoard(string sectionLetterId, int? tableNumber, int? roundNumber, bool subsequentRounds, int? boardNumber)
        => Call<R>(nameof(DeleteBoard), sectionLetterId, tableNumber, roundNumber, subsequentRounds, boardNumber);

    // Results
    public Task<(CommunicationResult Code, string Message)> PutBoardResultAsync(BoardResultModel result) => PutMultipleBoardResultsAsync(new BoardResultListModel(new[] { result }));
    public Task<R> PutMultipleBoardResultsAsync(BoardResultListModel results) => Call<R>(nameof(PutMultipleBoardResultsAsync), results);
    public Task<R> UpdateBoardResultsAsync(List<TwinnedBoardResult> results) => PutMultipleBoardResultsAsync(new BoardResultListModel(TwinnedBoardResult.FlattenToModelList(results)));
    public Task<List<BoardResultModel>> GetBoardResultsAsync(string sectionLetters, int? tableNumber, int? roundNumber, int? boardNumber)
        => Call<List<BoardResultModel>>(nameof(GetBoardResultsAsync), sectionLetters, tableNumber, roundNumber, boardNumber);
    public Task<R> DeleteBoardResultAsync(BoardResultModel result)
        => DeleteBoardResultAsync(result.SectionLetterId, result.TableNumberId, result.RoundId, result.BoardId, false);
    public Task<R> DeleteBoardResultAsync(string sectionLetters, int? tableNumber, int? roundNumber, int? boardNumber, bool subsequent)
        => Call<R>(nameof(DeleteBoardResultAsync), sectionLetters, tableNumber, roundNumber, boardNumber, subsequent);
    public Task<R> SetParticipantsAsync(ParticipantListModel participants) => Call<R>(nameof(SetParticipantsAsync), participants);

    // Players and participations
    public Task<R> PutPlayerAsync(string playerNumberId, string firstName, string lastName, string countryCode)
        => PutMultiplePlayersAsync(new PlayerListModel { new PlayerModel(playerNumberId) { FirstName = firstName, LastName = lastName, CountryCode = countryCode } });
    public Task<R> PutMultiplePlayersAsync(PlayerListModel players, int chunkSize = 1024) => Chunked(nameof(PutMultiplePlayersAsync), players, chunkSize, c => new PlayerListModel(c));
    public Task<PlayerListModel> GetPlayersAsync(string playerNumberId, int? singlePageNumber = null, int? customNumberOfPlayers = null)
        => Call<PlayerListModel>(nameof(GetPlayersAsync), playerNumberId, singlePageNumber, customNumberOfPlayers);
    public Task<int> GetTotalNumberOfPlayersAsync() => Call<int>(nameof(GetTotalNumberOfPlayersAsync));
    public Task<R> DeletePlayersAsync(string playerNumberId = "") => Call<R>(nameof(DeletePlayersAsync), playerNumberId);
    public Task<R> PutParticipationAsync(ParticipationModel participation, bool deleteFirst) => Call<R>(nameof(PutParticipationAsync), participation, deleteFirst);
    public Task<R> PutParticipationByModelAsync(ParticipationModel participation) => PutParticipationAsync(participation, false);
    public Task<R> PutUpdateCombiParticipationAsync(ParticipationModel participation) => PutParticipationAsync(participation, true);
    public Task<R> PutMultipleParticipationsAsync(ParticipationsListModel participations) => Call<R>(nameof(PutMultipleParticipationsAsync), participations);
    public Task<ParticipationsListModel> GetParticipationsAsync(string sectionLetters, int? tableNumber = null, int? roundNumber = null)
        => Call<ParticipationsListModel>(nameof(GetParticipationsAsync), sectionLetters, tableNumber, roundNumber);
    public Task<R> DeleteParticipationAsync(string sectionId, string playerNumberId) => Call<R>(nameof(DeleteParticipationAsync), sectionId, playerNumberId);
    public Task<R> DeleteParticipationAsync(string sectionId, int? tableNumber = null, int? roundNumber = null, B3I_Direction? position = null,
        bool deleteSubsequent = false, B3I_Moment? moment = null)
        => Call<R>(nameof(DeleteParticipationAsync), sectionId, tableNumber, roundNumber, position, deleteSubsequent, moment);

    // Hand records, timers, event queue
    public Task<R> PutMultipleHandrecordsAsync(HandRecordListModel handrecords) => Call<R>(nameof(PutMultipleHandrecordsAsync), handrecords);
    public Task<HandRecordListModel> GetHandRecordsAsync(int? scoringGroupId, int? boardNumberId) => Call<HandRecordListModel>(nameof(GetHandRecordsAsync), scoringGroupId, boardNumberId);
    public Task<R> DeleteHandRecordAsync(int? scoringGroupId, int? boardNumberId) => Call<R>(nameof(DeleteHandRecordAsync), scoringGroupId, boardNumberId);
    public Task<R> SetTimerStateAsync(TimerStateModel state) => Call<R>(nameof(SetTimerStateAsync), state);
    public Task<TimerStateListModel> GetTimerStatesAsync(string sectionLetterId, int? tableNumberId = null) => Call<TimerStateListModel>(nameof(GetTimerStatesAsync), sectionLetterId, tableNumberId);
    public Task<List<EventQueueItem>> PollNewEventDataAsync(int? fromId) => Call<List<EventQueueItem>>(nameof(PollNewEventDataAsync), fromId);
    public Task<R> AckNewEventDataAsync(int lastAckedId) => Call<R>(nameof(AckNewEventDataAsync), lastAckedId);

    /// <summary>Sends a list in requests of at most <paramref name="chunkSize"/> items; stops at the first failure.</summary>
    private async Task<R> Chunked<T>(string command, List<T> items, int chunkSize, Func<IEnumerable<T>, List<T>> make)
    {
        R result = (CommunicationResult.Success, "");
        for (var i = 0; i < items.Count && result.Item1 == CommunicationResult.Success; i += chunkSize)
            result = await Call<R>(command, make(items.Skip(i).Take(chunkSize))).ConfigureAwait(false);
        return result;
    }
}
