using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BM3Infrastructure.Enums;
using Microsoft.EntityFrameworkCore;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider;

// IBwsReader
public partial class EntityFrameworkSqLiteBwsDataProvider
{
    /// <summary>The database is the one of <see cref="BcsSqLiteDataContext.FullDbatabasePath"/>: it is created or brought up to date.</summary>
    public void InitializeDatabase(string fullDbPath, bool force = false) => BcsSqLiteDataContext.UpdateDatabase();

    public string GetFullDbPath() => BcsSqLiteDataContext.FullDbatabasePath;

    public bool IsCloseRequested() => Read(context => Rows<SessionEntity>(context).Any(s => s.CloseRequested));

    public bool AutoShutDownBPC() => Read(context => Rows<SessionEntity>(context).Any(s => s.AutoShutDownBPC));

    public bool HaveAnySessionsBeenMarkedForCloudUpload() => Read(context => Rows<SessionEntity>(context).Any(s => s.MarkedForCloudUpload));

    public List<SessionModel> GetSessionsWithSections() => LoadModel(false).Sessions.ToList();

    /// <summary>The sessions of every event in the database, each with its event guid and its sections (without tables).</summary>
    public List<SessionModel> GetEventsOverview() => Read(context =>
    {
        var sections = context.Sections.AsNoTracking().ToList().ToLookup(s => (s.EventGuid, s.SessionGuid));
        return context.Sessions.AsNoTracking().OrderBy(s => s.EventGuid).ThenBy(s => s.SessionId).ToList()
            .Select(entity =>
            {
                var session = EntityToModelConverter.ToModel(entity);
                session.Sections.AddRange(sections[(entity.EventGuid, entity.SessionGuid)].OrderBy(s => s.SectionLetters).Select(EntityToModelConverter.ToModel));
                return session;
            })
            .ToList();
    });

    public List<string> GetSessionGuids() => Read(context => Rows<SessionEntity>(context).OrderBy(s => s.SessionId).Select(s => s.SessionGuid).ToList());

    public string GetSessionGuid(string sectionLetters)
        => Read(context => Rows<SectionEntity>(context).Where(s => s.SectionLetters == sectionLetters).Select(s => s.SessionGuid).FirstOrDefault());

    public ModelBasedEventData? GetFullSession(string sessionGuid, bool includeResults = false)
    {
        var model = LoadModel(includeResults);
        var session = model.Sessions.FirstOrDefault(s => s.SessionGuid == sessionGuid);
        if (session == null)
        {
            return null;
        }
        model.Sessions = new SessionListModel(new[] { session });
        return model;
    }

    /// <summary>The whole event; with <paramref name="withAuditingData"/> its board results too. A section filter keeps only those sections.</summary>
    public ModelBasedEventData GetFullSessions(bool withAuditingData = false, IEnumerable<string> sectionFilter = null)
    {
        var model = LoadModel(withAuditingData);
        if (sectionFilter != null)
        {
            var letters = sectionFilter.ToHashSet();
            foreach (var session in model.Sessions)
            {
                session.Sections.RemoveAll(section => !letters.Contains(section.SectionLetterId));
            }
        }
        return model;
    }

    public SectionModelMapping GetSectionMapping(bool includeCombiSections = true, bool useCache = false)
        => new(LoadModel(false).GetSections(section => includeCombiSections || !section.IsCombiSection));

    public WinnersType GetWinnersForSection(string sectionLetters)
        => Read(context => Rows<SectionEntity>(context).Where(s => s.SectionLetters == sectionLetters).Select(s => s.Winners).FirstOrDefault());

    public int GetHightestTop(string section) => HighestTop(Read(context => Rows<BoardResultEntity>(context).Where(r => r.SectionLetters == section).ToList()));

    public int GetHightestTop(int scoringGroupId) => HighestTop(Read(context => Rows<BoardResultEntity>(context).Where(r => r.ScoringGroupId == scoringGroupId).ToList()));

    /// <summary>The top of the board played most often: two points for every other time it was played.</summary>
    private static int HighestTop(List<BoardResultEntity> results)
    {
        var counts = results.Where(r => !r.IsDeleted).DistinctBy(r => (r.SectionLetters, r.TableNumber, r.RoundNumber, r.BoardNumber))
            .GroupBy(r => r.BoardNumber).Select(board => board.Count()).ToList();
        return counts.Any() ? counts.Max().ToTop() : 0;
    }

    public List<BridgeTableModel> GetAllTables(string? sectionLetters = null)
        => LoadModel(false).GetTables().Where(t => sectionLetters == null || t.SectionLetterId == sectionLetters).ToList();

    /// <summary>The tables with an update to send (from a round, settings, reset, keep-alive or deletion), and those with updated players.</summary>
    public List<BridgeTableModel> GetUpdatedTables()
    {
        var (updated, playerTables) = Read(context => (
            Rows<TableEntity>(context).Where(t => t.UpdateFromRound != 0 || t.SettingsUpdateRequested || t.ResetRequested || t.KeepAliveUpdateRequested || t.DeletionRequested)
                .Select(t => new { t.SectionLetters, t.TableNumber }).ToList(),
            Rows<ParticipationEntity>(context).Where(p => p.IsUpdated).Select(p => new { p.SectionLetters, p.TableNumber }).Distinct().ToList()));
        var keys = updated.Concat(playerTables).Select(t => (t.SectionLetters, t.TableNumber)).ToHashSet();
        return GetAllTables().Where(t => keys.Contains(t.Key)).ToList();
    }

    public List<BridgeTableModel> GetHandrecordUpdateRequests()
    {
        var keys = Read(context => Rows<TableEntity>(context).Where(t => t.HandrecordRequested).Select(t => new { t.SectionLetters, t.TableNumber }).ToList())
            .Select(t => (t.SectionLetters, t.TableNumber)).ToHashSet();
        return GetAllTables().Where(t => keys.Contains(t.Key)).ToList();
    }

    public List<RoundModel> GetSeatingsForTable(string sectionLetters, int tableId, int? startingWithRound = null, bool useCache = false)
        => GetAllTables(sectionLetters).Where(t => t.TableNumberId == tableId).SelectMany(t => t.Rounds)
            .Where(r => r.RoundId >= (startingWithRound ?? 0)).ToList();

    public RoundModel GetMovementForRound(string sectionLetters, int tableId, int roundNumber)
        => GetSeatingsForTable(sectionLetters, tableId).FirstOrDefault(r => r.RoundId == roundNumber);

    /// <summary>The table where the pair plays the round, and the side it plays on; (0, Unknown) when it does not play.</summary>
    public (int TableNumber, B3I_ScoringSide Side) GetTableForPair(string sectionLetters, int roundNumber, int pairNumber, B3I_ScoringSide scoringSide = B3I_ScoringSide.Unknown)
    {
        var match = GetTablesForPair(sectionLetters, (pairNumber, scoringSide)).FirstOrDefault(t => t.Round == roundNumber);
        return match == default ? (0, B3I_ScoringSide.Unknown) : (match.Table, match.Side);
    }

    public List<(string Section, int Table, int Round, B3I_ScoringSide Side)> GetTablesForPair(string section, (int Number, B3I_ScoringSide Side) pair)
        => Read(context => Rows<RoundEntity>(context).Where(r => r.SectionLetters == section && r.HasMovement
                && ((r.PairNorthSouth == pair.Number && pair.Side != B3I_ScoringSide.EW) || (r.PairEastWest == pair.Number && pair.Side != B3I_ScoringSide.NS)))
            .ToList())
            .Select(r => (r.SectionLetters, r.TableNumber, r.RoundNumber,
                r.PairNorthSouth == pair.Number && pair.Side != B3I_ScoringSide.EW ? B3I_ScoringSide.NS : B3I_ScoringSide.EW))
            .Distinct().OrderBy(t => t.RoundNumber).ToList();

    /// <summary>The results of the session of that guid, or of the whole event when no session has it.</summary>
    public List<TwinnedBoardResult> GetBoardResults(string eventGuid, bool includeComparableResults = false)
        => Results(context =>
        {
            var sectionLetters = Rows<SectionEntity>(context).Where(s => s.SessionGuid == eventGuid).Select(s => s.SectionLetters).ToList();
            return sectionLetters.Any() ? Rows<BoardResultEntity>(context).Where(r => sectionLetters.Contains(r.SectionLetters)) : Rows<BoardResultEntity>(context);
        }, includeComparableResults);

    public List<TwinnedBoardResult> GetBoardResults(string section, bool includeComparableResults, IEnumerable<int> boardNumbers = null)
        => Results(context => FilterBoards(Rows<BoardResultEntity>(context).Where(r => r.SectionLetters == section), boardNumbers), includeComparableResults);

    public List<TwinnedBoardResult> GetBoardResults(int scoringGroupNumber, bool includeComparableResults, IEnumerable<int> boardNumbers = null)
        => Results(context => FilterBoards(Rows<BoardResultEntity>(context).Where(r => r.ScoringGroupId == scoringGroupNumber), boardNumbers), includeComparableResults);

    /// <summary>The results the servers have not processed yet.</summary>
    public List<TwinnedBoardResult> GetUpdatedBoardResults(bool includeComparableResults)
        => Results(context =>
        {
            var slots = Rows<BoardResultEntity>(context).Where(r => r.IsUpdated).Select(r => new { r.SectionLetters, r.TableNumber, r.RoundNumber, r.BoardNumber }).ToList();
            return Rows<BoardResultEntity>(context).ToList()
                .Where(r => slots.Contains(new { r.SectionLetters, r.TableNumber, r.RoundNumber, r.BoardNumber })).AsQueryable();
        }, includeComparableResults);

    private static IQueryable<BoardResultEntity> FilterBoards(IQueryable<BoardResultEntity> results, IEnumerable<int> boardNumbers)
    {
        if (boardNumbers == null)
        {
            return results;
        }
        var boards = boardNumbers.ToList();
        return results.Where(r => boards.Contains(r.BoardNumber));
    }

    /// <summary>The results the query selects; with comparable results, each side is coupled with the other results of its board in its scoring group.</summary>
    private List<TwinnedBoardResult> Results(Func<BcsSqLiteDataContext, IQueryable<BoardResultEntity>> query, bool includeComparableResults)
    {
        using var context = new BcsSqLiteDataContext();
        var results = EntityToModelConverter.ToTwinnedResults(query(context).AsNoTracking().ToList());
        if (includeComparableResults && results.Any())
        {
            var groups = results.Select(r => r.ScoringGroupId).Distinct().ToList();
            var all = EntityToModelConverter.ToTwinnedResults(Rows<BoardResultEntity>(context).Where(r => groups.Contains(r.ScoringGroupId)).AsNoTracking().ToList());
            foreach (var result in results)
            {
                foreach (var other in all.Where(o => o.ScoringGroupId == result.ScoringGroupId && o.BoardNumber == result.BoardNumber && !o.IsDeleted
                             && (o.SectionLetters, o.TableNumber, o.RoundNumber) != (result.SectionLetters, result.TableNumber, result.RoundNumber)))
                {
                    result.NorthSouthResult.CoupleWithComparableResult(other.NorthSouthResult);
                    result.EastWestResult.CoupleWithComparableResult(other.EastWestResult);
                }
            }
        }
        return results;
    }

    public List<TDCallModel> GetTDCallsFromId(int fromId = 0)
        => Read(context => Rows<TDCallEntity>(context).Where(c => c.Id > fromId).OrderBy(c => c.Id).AsNoTracking().ToList()).Select(EntityToModelConverter.ToModel).ToList();

    /// <summary>The deals of the section's scoring group; the double-dummy tricks come along as the rows hold them.</summary>
    public List<HandRecordModel> GetHandrecords(string sectionLetters, IEnumerable<int> boardNumbers, bool includeHandEvaluations)
    {
        var boards = boardNumbers?.ToHashSet();
        return GetHandrecordsForSection(sectionLetters, includeHandEvaluations).Where(h => boards == null || boards.Contains(h.BoardNumberId)).ToList();
    }

    public List<HandRecordModel> GetHandEvaluations(string sectionLetters, IEnumerable<int> boardNumbers) => GetHandrecords(sectionLetters, boardNumbers, true);

    public List<HandRecordModel> GetHandrecordsForSection(string sectionLetters, bool includeHandEvaluations = true, bool updatedOnly = false)
        => Read(context =>
        {
            var group = ScoringGroupOfSection(context, sectionLetters);
            return Rows<HandRecordEntity>(context).Where(h => h.ScoringGroupId == group && (!updatedOnly || h.IsUpdated))
                .OrderBy(h => h.BoardNumber).AsNoTracking().ToList();
        }).Select(EntityToModelConverter.ToModel).ToList();

    /// <summary>Per section letters, the settings stored for its Bridgemate 3 devices (by the keys the server takes); a section without them answers the defaults.</summary>
    public Dictionary<string, Dictionary<string, string>> GetBridgemate3SettingsDictionary(IEnumerable<string>? ids = null)
        => Settings(SettingKind.Bridgemate3, ids, () => new DefaultBridgemate3Options().GetBM3SettingsDictionary());

    /// <summary>Per section letters, the settings stored for its Bridgemate II devices (by the scoring file's names); a section without them answers an empty entry, as the scoring file does.</summary>
    public Dictionary<string, Dictionary<string, string>> GetBridgemate2SettingsDictionary(IEnumerable<string>? sectionLettersIds = null)
        => Settings(SettingKind.Bridgemate2, sectionLettersIds, () => new Dictionary<string, string>());

    /// <summary>An entry for each of the sections (all of the event's when none are given): its stored settings, else the fallback's.</summary>
    private Dictionary<string, Dictionary<string, string>> Settings(SettingKind kind, IEnumerable<string>? sectionLetters, Func<Dictionary<string, string>> fallback)
    {
        var letters = sectionLetters?.ToHashSet();
        var stored = Read(context => Rows<SettingEntity>(context).Where(s => s.Kind == kind).AsNoTracking().ToList())
            .Where(s => letters == null || letters.Contains(s.SectionLetters))
            .GroupBy(s => s.SectionLetters)
            .ToDictionary(section => section.Key, section => section.GroupBy(s => s.Name).ToDictionary(s => s.Key, s => s.Last().Value));
        return (sectionLetters ?? Read(context => Rows<SectionEntity>(context).Select(s => s.SectionLetters).ToList())).Distinct()
            .ToDictionary(section => section, section => stored.GetValueOrDefault(section) ?? fallback());
    }

    public Dictionary<string, Dictionary<string, string>> GetAllTableServerSettingsMapping() => GetBridgemate3SettingsDictionary();

    /// <summary>The seats of the first round of every section.</summary>
    public List<ParticipationModel> GetFirstParticipations()
        => Participations(context => Rows<ParticipationEntity>(context).Where(p => p.RoundNumber <= 1), false);

    public List<ParticipationModel> GetParticipationsForRound(string sectionLetters, int tableNumber, int roundNumber)
        => Participations(context => Rows<ParticipationEntity>(context).Where(p => p.SectionLetters == sectionLetters && p.TableNumber == tableNumber && p.RoundNumber == roundNumber), false);

    public List<ParticipationModel> GetParticipationsForSection(string sectionLetters, int startingFromRound = 1, bool clearUpdateFlags = true)
        => Participations(context => Rows<ParticipationEntity>(context).Where(p => p.SectionLetters == sectionLetters && p.RoundNumber >= startingFromRound), clearUpdateFlags);

    private List<ParticipationModel> Participations(Func<BcsSqLiteDataContext, IQueryable<ParticipationEntity>> query, bool clearUpdateFlags)
    {
        using var context = new BcsSqLiteDataContext();
        var rows = query(context).OrderBy(p => p.SectionLetters).ThenBy(p => p.RoundNumber).ThenBy(p => p.TableNumber).ThenBy(p => p.Position).ToList();
        if (clearUpdateFlags && rows.Any(p => p.IsUpdated))
        {
            rows.ForEach(p => p.IsUpdated = false);
            context.SaveChanges();
        }
        return rows.Select(EntityToModelConverter.ToModel).ToList();
    }

    public ParticipantListModel GetPairsWithPlayers()
    {
        var model = LoadModel(false);
        return model.GetParticipants(model.GetSections().Select(s => s.SectionLetterId));
    }

    /// <summary>The event's players of those numbers; numbers it does not know are looked up in the external player database when that is in use.</summary>
    public PlayerListModel GetPlayersByNumbers(IEnumerable<string> playerNumbers)
    {
        var numbers = playerNumbers.ToList();
        var players = Read(context => Rows<PlayerEntity>(context).Where(p => numbers.Contains(p.PlayerNumber)).AsNoTracking().ToList())
            .Select(EntityToModelConverter.ToModel).ToList();
        var missing = numbers.Except(players.Select(p => p.PlayerNumberId)).ToHashSet();
        if (missing.Any() && _useExternalPlayerData())
        {
            players.AddRange(GetExternalPlayers().Where(p => missing.Contains(p.PlayerNumberId)));
        }
        return new PlayerListModel(players);
    }

    public List<PlayerModel> GetExternalPlayers() => new ExternalPlayerDataBaseCommunicator(_getExternalPlayerDataFilePath).GetPlayers();

    /// <summary>Per section, the player in each seat in the first round (the session's sections only, when a session is given).</summary>
    public Dictionary<string, Dictionary<(int tableNumber, B3I_Direction direction), PlayerModel>> GetPlayersPerSection(string? sessionGuid = null)
    {
        var (sections, seats, players) = Read(context => (
            Rows<SectionEntity>(context).Where(s => sessionGuid == null || s.SessionGuid == sessionGuid).Select(s => s.SectionLetters).ToList(),
            Rows<ParticipationEntity>(context).Where(p => p.RoundNumber <= 1).AsNoTracking().ToList(),
            Rows<PlayerEntity>(context).AsNoTracking().ToList().GroupBy(p => p.PlayerNumber).ToDictionary(p => p.Key, p => p.First())));
        return sections.Distinct().ToDictionary(section => section, section => seats.Where(p => p.SectionLetters == section)
            .GroupBy(p => (p.TableNumber, p.Position))
            .ToDictionary(seat => seat.Key, seat =>
            {
                var participation = seat.Last();
                return players.TryGetValue(participation.PlayerNumber, out var player) && !string.IsNullOrEmpty(participation.PlayerNumber)
                    ? EntityToModelConverter.ToModel(player)
                    : new PlayerModel(participation.PlayerNumber, participation.Source) { FirstName = participation.FirstName, LastName = participation.LastName };
            }));
    }

    /// <summary>The players changed since the servers last took them, and the seats changed since then.</summary>
    public (List<PlayerModel> updatedPlayers, List<ParticipationModel> raceInformation) GetUpdatedPlayers()
        => Read(context => (
            Rows<PlayerEntity>(context).Where(p => p.IsUpdated).AsNoTracking().ToList().Select(EntityToModelConverter.ToModel).ToList(),
            Rows<ParticipationEntity>(context).Where(p => p.IsUpdated).AsNoTracking().ToList().Select(EntityToModelConverter.ToModel).ToList()));

    public IReadOnlySet<string> GetSectionLettersWithExplicitParticipations()
        => Read(context => Rows<ParticipationEntity>(context).Where(p => p.RoundNumber > 1).Select(p => p.SectionLetters).Distinct().ToList()).ToHashSet();
}
