// Stands in for the club's cloud/app HTTP API: the "session/..." endpoints that BellaLin.BCS.App's BCSApiClient calls.
// Listens on 127.0.0.1 (a free port), checks the club's credentials, keeps the uploaded sessions in memory and hands out
// the data that app users entered (put in with EnterOnline) to the retrieveonlinedata poll.
using System.Text.Json.Nodes;
using System.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace CloudAppServer;

public class AppServerStub : IAsyncDisposable
{
    public class Session
    {
        public string Name, StartDate, StartTime, BcsVersion, OnlineEventGuid;
        public bool Finished;
        /// <summary>Uploaded rows per kind: sections, players, handrecords, boardAnalysis, movements, boardresults, rankings, tdCalls.</summary>
        public Dictionary<string, List<JsonNode>> Data { get; } = new();
        public List<JsonNode> OnlinePlayers { get; } = new();
        public List<JsonNode> OnlineResults { get; } = new();
        internal int PlayersSent, ResultsSent;
        public List<JsonNode> Rows(string kind) => Data.TryGetValue(kind, out var rows) ? rows : new();
    }

    private readonly string _club, _code;
    private WebApplication _app;
    public Dictionary<string, Session> Sessions { get; } = new();
    /// <summary>The club's online events, as the app lists them.</summary>
    public List<JsonObject> OnlineEvents { get; } = new();
    public long CreditBalance { get; set; }
    public string BaseUrl { get; private set; }

    public AppServerStub(string clubNumber, string verificationCode) => (_club, _code) = (clubNumber, verificationCode);

    public async Task StartAsync()
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.Services.AddRequestDecompression();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        _app = builder.Build();
        _app.UseRequestDecompression();
        _app.MapPost("/session/{action}", async (string action, HttpRequest request) => Post(action, await JsonNode.ParseAsync(request.Body)));
        _app.MapGet("/session/{id}", (string id, HttpRequest request) => id == "retrieveonlinedata" ? OnlineData(request.Query) : Info(id));
        await _app.StartAsync();
        BaseUrl = _app.Urls.First();
    }

    /// <summary>What app users entered for a session: player rows and board result rows (one per side played).</summary>
    public void EnterOnline(string internalId, IEnumerable<JsonNode> players, IEnumerable<JsonNode> results)
    {
        lock (Sessions) { Sessions[internalId].OnlinePlayers.AddRange(players); Sessions[internalId].OnlineResults.AddRange(results); }
    }

    private static IResult Answer(bool success, string error = null, object extra = null)
    {
        var body = new JsonObject { ["Success"] = success, ["Errors"] = new JsonArray(error == null ? [] : error.Split('|').Select(e => (JsonNode)e).ToArray()) };
        if (extra != null) foreach (var (key, value) in JsonNode.Parse(System.Text.Json.JsonSerializer.Serialize(extra)).AsObject()) body[key] = value?.DeepClone();
        return Results.Text(body.ToJsonString(), "application/json");
    }

    private bool Authorized(JsonNode dto) => (string)dto?["clubNumber"] == _club && (string)dto?["verificationCode"] == _code;

    private IResult Post(string action, JsonNode body)
    {
        if (!Authorized(body)) return Answer(false, "Invalid club number or verification code");
        var id = (string)body["internalid"];
        lock (Sessions)
        {
            Sessions.TryGetValue(id ?? "", out var session);
            switch (action)
            {
                case "alive": return Answer(true, extra: new { Result = "alive" });
                case "retrieveonlineevents": return Answer(true, extra: new { Result = new { CreditBalance, Events = OnlineEvents } });
                case "create":
                    if (session != null) return Answer(false, $"Session {id} already exists (103)");
                    Sessions[id] = new Session { Name = (string)body["name"], StartDate = (string)body["startDate"], StartTime = (string)body["startTime"], BcsVersion = (string)body["bcsversion"] };
                    return Answer(true, extra: new { InternalId = id });
            }
            if (session == null) return Answer(false, $"Session {id} not found|SESSION_NOT_FOUND");
            switch (action)
            {
                case "finish": session.Finished = true; break;
                case "initialize":
                    foreach (var kind in new[] { "sections", "players", "handrecords", "boardAnalysis", "movements" })
                        if (body[kind]?.AsArray().Count > 0) session.Data[kind] = body[kind].AsArray().Select(r => r.DeepClone()).ToList();
                    break;
                case "updateboardresults": Upsert(session, "boardresults", body["boardresults"]); break;
                case "updaterankings": Upsert(session, "rankings", body["rankings"]); break;
                case "tdcalls": Upsert(session, "tdCalls", body["tdCalls"]); break;
                case "initializeonlineevent":
                    var guid = (string)body["onlineEventGuid"];
                    if (!OnlineEvents.Any(e => (string)e["Guid"] == guid)) return Answer(false, $"Online event {guid} not found|SESSION_NOT_FOUND");
                    session.OnlineEventGuid = guid;
                    break;
                default: return Answer(false, $"Unknown call {action}");
            }
            return Answer(true);
        }
    }

    /// <summary>A row replaces the stored row of the same seat and board (or of the same score and side).</summary>
    private static void Upsert(Session session, string kind, JsonNode rows)
    {
        static string Key(JsonNode r) => r["scoreId"] != null ? $"{r["scoreId"]}/{r["directionPlayed"]}"
            : $"{r["sectionNumber"]}/{r["pairNumber"]}/{r["direction"]}/{r["board"]}/{r["round"]}/{r["table"]}/{r["time"]}";
        var stored = session.Data.TryGetValue(kind, out var list) ? list : session.Data[kind] = new();
        foreach (var row in rows.AsArray())
        {
            stored.RemoveAll(r => Key(r) == Key(row));
            stored.Add(row.DeepClone());
        }
    }

    private IResult Info(string id)
    {
        lock (Sessions)
            return Sessions.TryGetValue(id, out var s) ? Answer(true, extra: new { ResultType = "session", Result = new { InternalId = id, Name = s.Name } })
                : Answer(false, $"Session {id} not found");
    }

    private IResult OnlineData(IQueryCollection query)
    {
        var dto = JsonNode.Parse(query["sessionDTO"].ToString() is { Length: > 0 } text ? text : "{}");
        if (!Authorized(dto)) return Answer(false, "Invalid club number or verification code");
        lock (Sessions)
        {
            if (!Sessions.TryGetValue((string)dto["internalid"] ?? "", out var s)) return Answer(false, "Session not found");
            List<JsonNode> Take(List<JsonNode> rows, string scope, ref int sent)
            {
                var from = scope == "new" ? sent : 0;
                if (scope == "none") return new();
                sent = rows.Count;
                return rows.Skip(from).ToList();
            }
            var players = Take(s.OnlinePlayers, query["players"], ref s.PlayersSent);
            var results = Take(s.OnlineResults, query["boardResults"], ref s.ResultsSent);
            return Answer(true, extra: new { ResultType = "onlinedata", Players = players, BoardResults = results, CreditBalance });
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (_app != null) await _app.DisposeAsync();
    }
}
