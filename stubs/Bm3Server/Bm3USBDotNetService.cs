// Stands in for the Bridgemate 3 server device behind its USB service: an in-memory server that answers the commands
// BM3 sends (IBm3Services) from its own state. Table terminals are simulated by Enqueue (what they send to the server).
// The Wi-Fi networks in its range and a software update waiting for it are put there by a test, or by a run through the
// settings BCS_BM3_WIFI ("ssid,quality,password;...", an empty password for an open network) and BCS_BM3_UPDATE
// ("file name;type;build").
using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BM3Infrastructure.Enums;
using R = System.ValueTuple<BM3Infrastructure.Enums.CommunicationResult, string>;

namespace BellaLin.Bridgemate3.Client;

public partial class Bm3USBDotNetService : IBm3Services
{
    private static Bm3USBDotNetService _instance;
    public static Bm3USBDotNetService Instance() => _instance ??= new Bm3USBDotNetService();

    private readonly Dictionary<string, List<object>> _store = new();
    private readonly Dictionary<string, string> _variables = new();
    private readonly List<EventQueueItem> _queue = new();
    private int _lastQueueId;
    private bool _connected;
    private (string club, string code)? _registration;
    private (string ssid, string password, SetNetworkConfigRequest.AuthenticationType auth)? _wifi;
    private string _connectedSsid;
    private Endpoint _endpoint = Endpoint.Unknown;
    private WifiPowerRequest.PowerMode _wifiPower;
    private bool _updateCheck;
    private int? _downloaded;
    public string SerialNumber { get; set; } = "BM3-STANDIN";
    public string Build { get; set; } = "stand-in";

    /// <summary>The Wi-Fi networks in range: name, signal quality and password ("" for an open network).</summary>
    public List<(string Ssid, int Quality, string Password)> Networks { get; } = new();

    /// <summary>The software update the server finds when it checks; installing it sets <see cref="Build"/>.</summary>
    public (string FileName, string Type, string Build)? Update { get; set; }

    public Bm3USBDotNetService()
    {
        foreach (var network in (Environment.GetEnvironmentVariable("BCS_BM3_WIFI") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            if (network.Split(',') is [var ssid, var quality, var password]) Networks.Add((ssid, int.Parse(quality), password));
        if (Environment.GetEnvironmentVariable("BCS_BM3_UPDATE")?.Split(';') is [var file, var type, var build]) Update = (file, type, build);
    }

    /// <summary>What a table terminal sends: queued for the next poll, numbered in order.</summary>
    public void Enqueue(EventQueueItem item)
    {
        lock (_queue) { item.Id = ++_lastQueueId; _queue.Add(item); }
    }

    private static readonly R Ok = (CommunicationResult.Success, "");
    private static R Fail(string message) => (CommunicationResult.InvalidModelError, message);
    private static object P(object o, string name) => o.GetType().GetProperty(name)?.GetValue(o);
    private List<object> All(string kind) => _store.TryGetValue(kind, out var l) ? l : _store[kind] = new List<object>();
    private IEnumerable<T> Get<T>(Func<object, bool> match = null) => All(typeof(T).Name).Where(o => match?.Invoke(o) ?? true).Cast<T>();

    /// <summary>Adds items, each replacing a stored one with the same values of the key properties.</summary>
    private R Put(IEnumerable<object> items, params string[] key)
    {
        foreach (var item in items)
        {
            var list = All(item.GetType().Name);
            list.RemoveAll(o => key.All(k => Equals(P(o, k), P(item, k))));
            list.Add(item);
        }
        return Ok;
    }

    private int Remove(Func<object, bool> match, params string[] kinds) => kinds.Sum(k => All(k).RemoveAll(o => match(o)));

    /// <summary>Section, table and round filter; an empty or null filter value matches all.</summary>
    private static Func<object, bool> At(string section, int? table = null, int? round = null, bool fromRound = false) => o =>
        (string.IsNullOrEmpty(section) || Equals(P(o, "SectionLetterId"), section))
        && (table is null || Equals(P(o, "TableNumberId"), table))
        && (round is null || (fromRound ? (int)P(o, "RoundId") >= round : Equals(P(o, "RoundId"), round)));

    private static readonly string[] RoundData = { nameof(MovementModel), nameof(BoardModel), nameof(BoardResultModel), nameof(ParticipationModel) };
    private static readonly string[] TableData = RoundData.Concat(new[] { nameof(BridgeTableModel), nameof(BridgemateModel), nameof(BridgemateSettingsModel) }).ToArray();
    private static readonly string[] SectionData = TableData.Concat(new[] { nameof(SectionModel), nameof(TimerStateModel) }).ToArray();

    private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService ByteLogger = BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("BM3ByteLogger");

    public Task<object> RequestAsync(string command, object[] a)
    {
        object answer;
        lock (_store)
            answer = Handle(command, a);
        if (BM3.LogBytes)
            ByteLogger.Debug($"{command}({string.Join(", ", a ?? [])}) -> {answer}");
        return Task.FromResult(answer);
    }

    private object Handle(string command, object[] a)
    {
        switch (command)
        {
            // Server
            case "ConnectToServiceAsync": _connected = true; return Ok;
            case "HeartbeatAsync": return _connected ? Ok : (CommunicationResult.NotConnected, "not connected");
            case "AckAsync": return Ok;
            case "GetServerInfoAsync":
                return (Get<SessionModel>().Count(), 3, new Version(1, 0), new Dictionary<string, string> { ["Build"] = Build, ["Serial"] = SerialNumber }, "");
            case "SetDateTime": return Ok;
            case "RebootServerAsync": _connected = false; return Ok;
            case "RebootServerWithFullDataWipeAsync": _store.Clear(); _variables.Clear(); _queue.Clear(); _connected = false; return Ok;
            case "SoftResetAsync": _queue.Clear(); return Ok;
            case "SetEndpoint": _endpoint = (Endpoint)a[0]; return Ok;
            case "GetEndpoint": return (CommunicationResult.Success, _endpoint);
            case "SystemUpdateAsync": return SystemUpdate((SystemUpdateRequest.SystemUpdateAction)a[0], (SystemUpdateRequest.SystemUpdateMethod)a[1]);
            case "GetServerUpdateDataAsync":
                return UpdateResponse(Update is null ? SystemUpdateResponse.SystemUpdateResult.NoUpdateAvailable : SystemUpdateResponse.SystemUpdateResult.NewUpdateAvailable);

            // Variables
            case "SetVariablesAsync": foreach (var (k, v) in (Dictionary<string, string>)a[0]) _variables[k] = v; return Ok;
            case "GetVariablesAsync":
                var keys = (List<string>)a[0];
                var values = keys.Where(_variables.ContainsKey).Select(k => _variables[k]).ToList();
                return (values.Count == keys.Count, values.Count == keys.Count ? "" : "Unknown variable", values);
            case "RemoveVariables": ((List<string>)a[0]).ForEach(k => _variables.Remove(k)); return Ok;

            // Registration
            case "RegisterServer": _registration = ((string)a[0], (string)a[1]); return Ok;
            case "UnregisterServer":
                if (_registration?.club != (string)a[0]) return Fail("Not registered to this club.");
                _registration = null; return Ok;
            case "GetServerRegistrationInformation":
                return _registration is { } r ? (DeviceRegistrationResult.Success, SerialNumber, r.club, "") : (DeviceRegistrationResult.None, SerialNumber, "", "");

            // Wi-Fi: a scan finds the networks in range; a connect needs the radio on, the network configured, in range and its password
            case "WifiPower":
                _wifiPower = (WifiPowerRequest.PowerMode)a[0];
                if (_wifiPower == WifiPowerRequest.PowerMode.Off) _connectedSsid = null;
                return Ok;
            case "SetNetworkConfigAsync": _wifi = ((string)a[0], (string)a[1], (SetNetworkConfigRequest.AuthenticationType)a[2]); return Ok;
            case "SetWifiNetworkDataAsync": _wifi = ((string)a[0], (string)a[1], _wifi?.auth ?? SetNetworkConfigRequest.AuthenticationType.WPA2); return Ok;
            case "WifiConnectAsync":
                if (_wifi?.ssid != (string)a[0]) return Fail("Network not configured.");
                if (_wifiPower == WifiPowerRequest.PowerMode.Off) return Fail("Wi-Fi is off.");
                if (!Networks.Any(n => n.Ssid == _wifi?.ssid)) return Fail("Network not found.");
                if (Networks.First(n => n.Ssid == _wifi?.ssid).Password != (_wifi?.password ?? "")) return Fail("Authentication failed.");
                _connectedSsid = (string)a[0]; return Ok;
            case "WifiDisconnectAsync": _connectedSsid = null; return Ok;
            case "WifiForgetAsync":
                if (_wifi?.ssid != (string)a[0]) return Fail("Network not configured.");
                if (_connectedSsid == _wifi?.ssid) _connectedSsid = null;
                _wifi = null; return Ok;
            case "GetConfiguredNetworksAsync": return _wifi is { } known ? new List<string> { known.ssid } : new List<string>();
            case "GetConfiguredWifiNetworkAsync": return (CommunicationResult.Success, "", _wifi?.ssid ?? "", _wifi?.password ?? "");
            case "GetCurrentWifiNetworkInfo":
                return (CommunicationResult.Success, "", new CurrentWifiNetworkInfo
                {
                    SSID = _connectedSsid ?? "",
                    IpAddress = _connectedSsid is null ? "" : System.Net.IPAddress.Loopback.ToString(),
                    State = _connectedSsid is null ? CurrentWifiNetworkInfo.WifiNetworkState.NotConnected : CurrentWifiNetworkInfo.WifiNetworkState.Connected
                });
            case "StartWifiScanAsync" or "StopWifiScanAsync": return Ok;
            case "GetWifiScanResultsAsync": return (CommunicationResult.Success, Networks.Select(n => (n.Ssid, n.Quality, n.Password != "")).ToList());

            // Event data
            case "PutSessionAsync": return Put(new[] { new SessionModel((string)a[0], (string)a[1]) { EventDate = (DateTime)a[2] } }, "SessionGuid");
            case "FindEventAsync": return Get<SessionModel>(o => Equals(P(o, "SessionGuid"), a[0])).FirstOrDefault();
            case "GetEventsAsync": return new SessionListModel(Get<SessionModel>());
            case "DeleteEventAsync":
                var sections = Get<SectionModel>(o => Equals(P(o, "SessionGuid"), a[0])).Select(s => s.SectionLetterId).ToList();
                Remove(o => sections.Contains((string)P(o, "SectionLetterId")), SectionData);
                return Remove(o => Equals(P(o, "SessionGuid"), a[0]), nameof(SessionModel)) > 0 ? Ok : Fail("Event not found.");
            case "PutScoringGroupAsync": return Put(new[] { new ScoringGroupModel((int)a[0], (ScoringTypes)a[1]) }, "ScoringGroupId");
            case "GetScoringGroupsAsync": return new ScoringGroupListModel(Get<ScoringGroupModel>());
            case "DeleteScoringGroupAsync": Remove(o => Equals(P(o, "ScoringGroupId"), a[0]), nameof(ScoringGroupModel), nameof(HandRecordModel)); return Ok;
            case "PutSectionAsync":
                return Put(new[] { new SectionModel
                {
                    SessionGuid = (string)a[0], SectionLetterId = (string)a[1], SectionName = (string)a[2], ScoringGroupId = (int)a[3], MovingGroupId = (int)a[4],
                    Winners = (WinnersType)a[5], GameType = (GameTypes)a[6], HideCombiForBridgemate3 = (bool)a[7], IsCombiSection = (bool)a[8],
                    UsesCombiSection = (string)a[9], CombinedSectionDirection = (B3I_Direction)a[10]
                } }, "SectionLetterId");
            case "GetSectionsAsync": return new SectionListModel(Get<SectionModel>());
            case "DeleteSectionAsync": Remove(At((string)a[0]), SectionData); return Ok;
            case "PutMultipleBridgeTablesAsync":
                var unknown = ((BridgeTableListModel)a[0]).FirstOrDefault(t => !Get<SectionModel>(At(t.SectionLetterId)).Any());
                return unknown is null ? Put((BridgeTableListModel)a[0], "SectionLetterId", "TableNumberId") : Fail($"Section {unknown.SectionLetterId} does not exist.");
            case "GetBridgeTablesAsync": return new BridgeTableListModel(Get<BridgeTableModel>(At((string)a[0], (int?)a[1])));
            case "DeleteBridgeTableAsync": Remove(At((string)a[0], (int?)a[1]), TableData); return Ok;

            // Bridgemates and settings
            case "PutMultipleBridgematesAsync": return Put((BridgemateListModel)a[0], "SectionLetterId", "TableNumberId", "Direction");
            case "PutBridgemateAsync":
                return Put(new[] { new BridgemateModel { SectionLetterId = (string)a[0], TableNumberId = (int)a[1], Direction = (B3I_Direction)a[2], Mode = (BridgemateModel.ConnectionMode)a[3] } },
                    "SectionLetterId", "TableNumberId", "Direction");
            case "GetBridgematesAsync": return new BridgemateListModel(Get<BridgemateModel>(Seat(a)));
            case "PutBridgemateLockAsync": _variables[$"lock:{a[0]}{a[1]}{a[2]}"] = a[3].ToString(); return Ok;
            case "LogoffBridgemateAsync": foreach (var b in Get<BridgemateModel>(Seat(a))) b.Mode = BridgemateModel.ConnectionMode.Offline; return Ok;
            case "ResetBridgematesAsync":
                var reset = Get<BridgemateModel>(Seat(a)).ToList();
                reset.ForEach(b => b.Mode = BridgemateModel.ConnectionMode.Detect);
                return reset.Any() ? (ResultCode.Success, "") : (ResultCode.NOTFOUND, "No bridgemate found.");
            case "ResetBridgematesSettingsAsync":
                return Remove(Seat(a), nameof(BridgemateSettingsModel)) > 0 ? (ResultCode.Success, "") : (ResultCode.NOTFOUND, "No bridgemate settings found.");
            case "SetBridgemateWaitForNewRoundStatus": foreach (var b in Get<BridgemateModel>(At((string)a[1], (int?)a[2]))) b.KeepAlive = (bool)a[0]; return Ok;
            case "PutBridgemateSettingsAsync":
                return Put(new[] { new BridgemateSettingsModel((string)a[0], (int?)a[1] ?? 0, (B3I_Direction)a[2], (Dictionary<string, string>)a[3]) }, "SectionLetterId", "TableNumberId", "Direction");
            case "PutMultipleBridgemateSettingsAsync": return Put((BridgemateSettingsListModel)a[0], "SectionLetterId", "TableNumberId", "Direction");
            case "GetBridgemateSettingsListAsync":
                return new BridgemateSettingsListModel(Get<BridgemateSettingsModel>(Seat(a)).Where(s => string.IsNullOrEmpty((string)a[3]) || s.Settings.ContainsKey((string)a[3])));
            case "DeleteBridgemateSettingsAsync": Remove(Seat(a), nameof(BridgemateSettingsModel)); return Ok;
            case "SetBarOrderingAsync": _variables["barOrdering"] = a[0].ToString(); return Ok;
            case "PutBarMenuAsync": _barMenu = new((List<(string, string, decimal)>)a[0]); return Ok;
            case "GetBarMenuAsync": return (CommunicationResult.Success, "", new List<(string, string, decimal)>(_barMenu));
            case "DeleteBarOrdersAsync": BarOrders.RemoveAll(o => o.Processed || !(bool)a[0]); return Ok;

            // Movements, boards, results
            case "PutMovementAsync":
                return Put(new[] { new MovementModel((string)a[0], (int)a[1], (int)a[2], (B3I_Moment)a[3])
                {
                    PairNorthSouth = (int)a[4], PairEastWest = (int)a[5], North = (int?)a[6], South = (int?)a[7], East = (int?)a[8], West = (int?)a[9],
                    TeamNS = (int)a[10], TeamEW = (int)a[11], TeamOpponentSection = (string)a[12], TeamOpponentTable = (int?)a[13], TeamOpponentRound = (int?)a[14]
                } }, "SectionLetterId", "TableNumberId", "RoundId", "Moment");
            case "PutMultipleMovementsAsync": return Put((MovementListModel)a[0], "SectionLetterId", "TableNumberId", "RoundId", "Moment");
            case "GetMovementsAsync": return new MovementListModel(Get<MovementModel>(At((string)a[0], (int?)a[1], (int?)a[2])));
            case "DeleteMovementAsync": Remove(At((string)a[0], (int?)a[1], (int)a[2], (bool)a[3]), nameof(MovementModel)); return Ok;
            case "DeleteRoundAsync": Remove(At((string)a[0], (int?)a[1], (int)a[2], (bool)a[3]), RoundData); return Ok;
            case "PutBoardAsync": return Put(new[] { new BoardModel((string)a[0], (int)a[1], (int)a[2], (List<int>)a[3]) }, "SectionLetterId", "TableNumberId", "RoundId");
            case "PutMultipleBoardsAsync": return Put((BoardListModel)a[0], "SectionLetterId", "TableNumberId", "RoundId");
            case "GetBoardsAsync": return new BoardListModel(Get<BoardModel>(At((string)a[0], (int?)a[1], (int?)a[2])));
            case "DeleteBoard":
                foreach (var board in Get<BoardModel>(At((string)a[0], (int?)a[1], (int?)a[2], (bool)a[3])).ToList())
                    if (a[4] is int number) board.BoardIds.Remove(number); else All(nameof(BoardModel)).Remove(board);
                return Ok;
            case "PutMultipleBoardResultsAsync": return Put((BoardResultListModel)a[0], "SectionLetterId", "TableNumberId", "RoundId", "BoardId", "ScoringSide");
            case "GetBoardResultsAsync": return Get<BoardResultModel>(o => At((string)a[0], (int?)a[1], (int?)a[2])(o) && (a[3] is null || Equals(P(o, "BoardId"), a[3]))).ToList();
            case "DeleteBoardResultAsync":
                Remove(o => At((string)a[0], (int?)a[1], (int?)a[2], (bool)a[4])(o) && (a[3] is null || Equals(P(o, "BoardId"), a[3])), nameof(BoardResultModel));
                return Ok;
            case "SetParticipantsAsync": return Put((ParticipantListModel)a[0], "SectionLetterId", "ParticipantNumber", "ScoringSide");

            // Players, participations, hand records, timers
            case "PutMultiplePlayersAsync": return Put((PlayerListModel)a[0], "PlayerNumberId");
            case "GetPlayersAsync":
                var players = Get<PlayerModel>(o => string.IsNullOrEmpty((string)a[0]) || Equals(P(o, "PlayerNumberId"), a[0]));
                if (a[1] is int page && a[2] is int size) players = players.Skip(page * size).Take(size);
                return new PlayerListModel(players);
            case "GetTotalNumberOfPlayersAsync": return Get<PlayerModel>().Count();
            case "DeletePlayersAsync": Remove(o => string.IsNullOrEmpty((string)a[0]) || Equals(P(o, "PlayerNumberId"), a[0]), nameof(PlayerModel)); return Ok;
            case "PutParticipationAsync" or "PutMultipleParticipationsAsync":
                return Put(a[0] is ParticipationModel p ? new[] { p } : (ParticipationsListModel)a[0], "SectionLetterId", "TableNumberId", "RoundId", "Position");
            case "GetParticipationsAsync": return new ParticipationsListModel(Get<ParticipationModel>(At((string)a[0], (int?)a[1], (int?)a[2])));
            case "DeleteParticipationAsync":
                Remove(a.Length == 2 ? o => At((string)a[0])(o) && Equals(P(o, "PlayerNumberId"), a[1])
                    : o => At((string)a[0], (int?)a[1], (int?)a[2], (bool)a[4])(o) && (a[3] is null || Equals(P(o, "Position"), a[3])), nameof(ParticipationModel));
                return Ok;
            case "PutMultipleHandrecordsAsync": return Put((HandRecordListModel)a[0], "ScoringGroupId", "BoardNumberId");
            case "GetHandRecordsAsync": return new HandRecordListModel(Get<HandRecordModel>(HandRecord(a)));
            case "DeleteHandRecordAsync": Remove(HandRecord(a), nameof(HandRecordModel)); return Ok;
            case "SetTimerStateAsync": return Put(new[] { a[0] }, "SectionLetterId");
            case "GetTimerStatesAsync": return new TimerStateListModel(Get<TimerStateModel>(At((string)a[0])));

            // Event queue
            case "PollNewEventDataAsync": lock (_queue) return _queue.Where(i => a[0] is not int from || i.Id >= from).ToList();
            case "AckNewEventDataAsync": lock (_queue) _queue.RemoveAll(i => i.Id <= (int)a[0]); return Ok;
        }
        return (CommunicationResult.NotImplemented, $"Unknown command {command}");
    }

    /// <summary>
    /// A check (Inquiry with BM3Sync or Foreground, or Check with Startup) is started, then its result read (GetResult, or Status);
    /// a download over Tcp is started, then read by Inquiry until it is whole, at half its size per reading; Cancel ends the
    /// transfer, and a whole download is then installed and the server reboots.
    /// </summary>
    private SystemUpdateResponse SystemUpdate(SystemUpdateRequest.SystemUpdateAction action, SystemUpdateRequest.SystemUpdateMethod method)
    {
        const SystemUpdateResponse.SystemUpdateResult transferring = (SystemUpdateResponse.SystemUpdateResult)SystemUpdateFileTransferResultCode.Started;
        switch (action, method)
        {
            case (SystemUpdateRequest.SystemUpdateAction.Inquiry, SystemUpdateRequest.SystemUpdateMethod.Tcp):
                if (_downloaded is null) return UpdateResponse(SystemUpdateResponse.SystemUpdateResult.PartNotDone, "No download.");
                _downloaded = Math.Min(100, _downloaded.Value + 50);
                return UpdateResponse(_downloaded == 100 ? SystemUpdateResponse.SystemUpdateResult.PartDone : transferring);
            case (SystemUpdateRequest.SystemUpdateAction.Inquiry, _) or (SystemUpdateRequest.SystemUpdateAction.Check, _):
                _updateCheck = true;
                return UpdateResponse(action == SystemUpdateRequest.SystemUpdateAction.Check ? SystemUpdateResponse.SystemUpdateResult.UpdateStarted
                    : SystemUpdateResponse.SystemUpdateResult.Started);
            case (SystemUpdateRequest.SystemUpdateAction.GetResult or SystemUpdateRequest.SystemUpdateAction.Status, _):
                if (!_updateCheck) return UpdateResponse(SystemUpdateResponse.SystemUpdateResult.GeneralError, "No update check was started.");
                _updateCheck = false;
                return UpdateResponse(Update is null
                    ? action == SystemUpdateRequest.SystemUpdateAction.Status ? SystemUpdateResponse.SystemUpdateResult.NoUpdateAvailable : SystemUpdateResponse.SystemUpdateResult.NoUpdate
                    : action == SystemUpdateRequest.SystemUpdateAction.Status ? SystemUpdateResponse.SystemUpdateResult.NewUpdateAvailable : SystemUpdateResponse.SystemUpdateResult.Updated);
            case (SystemUpdateRequest.SystemUpdateAction.Download, _):
                if (Update is null) return UpdateResponse(SystemUpdateResponse.SystemUpdateResult.PartNotDone, "No update.");
                _downloaded = 0;
                return UpdateResponse(transferring);
            default:
                if (_downloaded == 100 && Update is { } update) (Build, Update, _connected) = (update.Build, null, false);
                _downloaded = null;
                return UpdateResponse(SystemUpdateResponse.SystemUpdateResult.CancelOK);
        }
    }

    private SystemUpdateResponse UpdateResponse(SystemUpdateResponse.SystemUpdateResult result, string detail = "") => new()
    {
        DateTime = DateTime.Now, UpdateResult = result, ResultDetail = detail, FileName = Update?.FileName ?? "", SystemUpdateType = Update?.Type ?? "",
        Progress = _downloaded ?? 0
    };

    private static Func<object, bool> Seat(object[] a) => o => At((string)a[0], (int?)a[1])(o) && (a[2] is null || Equals(P(o, "Direction"), a[2]));
    private static Func<object, bool> HandRecord(object[] a) => o => (a[0] is null || Equals(P(o, "ScoringGroupId"), a[0])) && (a[1] is null || Equals(P(o, "BoardNumberId"), a[1]));
}
