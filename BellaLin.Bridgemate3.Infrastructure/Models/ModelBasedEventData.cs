using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>A whole event as models: sessions with their sections, tables, rounds and movements, plus scoring groups and players.</summary>
public partial class ModelBasedEventData
{
    public SessionListModel Sessions { get; set; } = new SessionListModel();
    public ScoringGroupListModel ScoringGroups { get; set; } = new ScoringGroupListModel();
    public PlayerListModel Players { get; set; } = new PlayerListModel();
    public bool AutoShutDownBPCSetting { get; set; }
    public Dictionary<string, IBridgemate3Settings> Bridgemate3Settings { get; set; } = new Dictionary<string, IBridgemate3Settings>();

    public List<SectionModel> GetSections(Func<SectionModel, bool> predicate = null)
        => Sessions.SelectMany(s => s.Sections).Where(predicate ?? (_ => true)).ToList();
    public SectionModel GetSection(string sectionLetters) => GetSections(s => s.SectionLetterId == sectionLetters).SingleOrDefault();
    public SectionModelMapping GetSectionMapping() => new SectionModelMapping(GetSections());
    public List<BridgeTableModel> GetTables() => GetSections().SelectMany(s => s.Tables).ToList();
    public List<BridgemateModel> GetBridgemates() => GetTables().SelectMany(t => t.Bridgemates).ToList();
    public List<RoundModel> GetRounds(Func<RoundModel, bool> predicate = null) => GetTables().SelectMany(t => t.Rounds).Where(predicate ?? (_ => true)).ToList();
    public List<MovementModel> GetMovements() => GetRounds().SelectMany(r => r.Movements).ToList();
    public List<ParticipationModel> GetParticipations(Func<ParticipationModel, bool> predicate = null)
        => GetMovements().SelectMany(m => m.Participations).Where(predicate ?? (_ => true)).ToList();
    public List<BoardModel> GetBoards(Func<BoardModel, bool> predicate = null)
        => GetRounds().Select(r => r.BoardModel).Where(b => b != null).Where(predicate ?? (_ => true)).ToList();
    public List<TwinnedBoardResult> GetBoardResults(Func<TwinnedBoardResult, bool> predicate = null)
        => GetBoards().SelectMany(b => b.BoardResults).Where(predicate ?? (_ => true)).ToList();
    public HandRecordListModel GetHandrecords() => new HandRecordListModel(ScoringGroups.SelectMany(g => g.HandRecords));

    /// <summary>
    /// The pairs of the given sections with their players, from the participations of the movements: a seat belongs to the pair of its line
    /// (north-south or east-west) at that table and round. With two winners a pair is its number on its line; otherwise the number alone.
    /// </summary>
    public ParticipantListModel GetParticipants(IEnumerable<string> sectionLetters)
    {
        var letters = sectionLetters.ToHashSet();
        var pairs = new Dictionary<(string, int, B3I_ScoringSide), ParticipantModel>();
        foreach (var section in GetSections(s => letters.Contains(s.SectionLetterId)))
        foreach (var movement in section.Tables.SelectMany(t => t.Rounds).SelectMany(r => r.Movements))
        foreach (var participation in movement.Participations)
        {
            var line = participation.ScoringSide;
            var number = line == B3I_ScoringSide.NS ? movement.PairNorthSouth : line == B3I_ScoringSide.EW ? movement.PairEastWest : 0;
            if (number == 0) continue;
            var side = section.Winners == WinnersType.TwoWinners ? line : B3I_ScoringSide.Unknown;
            if (!pairs.TryGetValue((section.SectionLetterId, number, side), out var pair))
                pairs[(section.SectionLetterId, number, side)] = pair = new ParticipantModel(section.SectionLetterId, number, side);
            var inPair = participation.Position is B3I_Direction.North or B3I_Direction.East ? PlayerInPairDirection.Player1 : PlayerInPairDirection.Player2;
            pair.Players.TryAdd(inPair, participation.Player ?? Players.GetById(participation.PlayerNumberId)
                ?? new PlayerModel(participation.PlayerNumberId, participation.Source) { FirstName = participation.PlayerFirstName, LastName = participation.PlayerLastName });
        }
        foreach (var pair in pairs.Values)
            pair.Pairname = string.Join(" - ", pair.Players.OrderBy(p => p.Key).Select(p => p.Value.CompositeName()).Where(n => n.Length > 0));
        return new ParticipantListModel(pairs.Values);
    }

    /// <summary>The sessions that hold at least one of the given sections.</summary>
    public List<SessionModel> GetEventsForSections(IEnumerable<string> sectionLetters)
    {
        var letters = sectionLetters.ToHashSet();
        return Sessions.Where(s => s.Sections.Any(sec => letters.Contains(sec.SectionLetterId))).ToList();
    }
}
