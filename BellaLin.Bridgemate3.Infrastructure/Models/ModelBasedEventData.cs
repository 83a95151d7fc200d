using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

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
    public List<RoundModel> GetRounds() => GetTables().SelectMany(t => t.Rounds).ToList();
    public List<MovementModel> GetMovements() => GetRounds().SelectMany(r => r.Movements).ToList();
    public List<ParticipationModel> GetParticipations(Func<ParticipationModel, bool> predicate = null)
        => GetMovements().SelectMany(m => m.Participations).Where(predicate ?? (_ => true)).ToList();
    public List<BoardModel> GetBoards(Func<BoardModel, bool> predicate = null)
        => GetRounds().Select(r => r.BoardModel).Where(b => b != null).Where(predicate ?? (_ => true)).ToList();
    public List<TwinnedBoardResult> GetBoardResults(Func<TwinnedBoardResult, bool> predicate = null)
        => GetBoards().SelectMany(b => b.BoardResults).Where(predicate ?? (_ => true)).ToList();
    public HandRecordListModel GetHandrecords() => new HandRecordListModel(ScoringGroups.SelectMany(g => g.HandRecords));

    /// <summary>The sessions that hold at least one of the given sections.</summary>
    public List<SessionModel> GetEventsForSections(IEnumerable<string> sectionLetters)
    {
        var letters = sectionLetters.ToHashSet();
        return Sessions.Where(s => s.Sections.Any(sec => letters.Contains(sec.SectionLetterId))).ToList();
    }
}
