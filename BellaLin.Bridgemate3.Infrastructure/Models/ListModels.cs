using System.Collections.Generic;
using System.Linq;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

public class SessionListModel : List<SessionModel> { public SessionListModel() { } public SessionListModel(IEnumerable<SessionModel> items) : base(items) { } }
public class SectionListModel : List<SectionModel>
{
    public SectionListModel() { }
    public SectionListModel(IEnumerable<SectionModel> items) : base(items) { }
    public Dictionary<int, List<string>> GetScoringGroupMapping() => new SectionModelMapping(this).GetScoringGroupMapping();
}
public class ScoringGroupListModel : List<ScoringGroupModel>
{
    public ScoringGroupListModel() { }
    public ScoringGroupListModel(IEnumerable<ScoringGroupModel> items) : base(items) { }
    public ScoringGroupModel GetById(int scoringGroupId) => this.FirstOrDefault(g => g.ScoringGroupId == scoringGroupId);
}
public class BridgeTableListModel : List<BridgeTableModel> { public BridgeTableListModel() { } public BridgeTableListModel(IEnumerable<BridgeTableModel> items) : base(items) { } }
public class RoundListModel : List<RoundModel>
{
    public RoundListModel() { }
    public RoundListModel(IEnumerable<RoundModel> items) : base(items) { }
    /// <summary>One round per movement, holding that movement.</summary>
    public RoundListModel(MovementListModel movements)
        : base(movements.Select(m => new RoundModel(m.SectionLetterId, m.TableNumberId, m.RoundId, null, new[] { m }))) { }
}
public class MovementListModel : List<MovementModel>
{
    public MovementListModel() { }
    public MovementListModel(IEnumerable<MovementModel> items) : base(items) { }
    public List<MovementModel> Movements => this;

    /// <summary>The movement of a table in a round, preferably that of the given moment.</summary>
    public MovementModel GetById((string SectionLetters, int TableNumber, int RoundNumber, BM3Infrastructure.Enums.B3I_Moment Moment) id)
    {
        var candidates = this.Where(m => m.SectionLetterId == id.SectionLetters && m.TableNumberId == id.TableNumber && m.RoundId == id.RoundNumber).ToList();
        return candidates.FirstOrDefault(m => m.Moment == id.Moment) ?? candidates.LastOrDefault();
    }
}
public class BoardListModel : List<BoardModel> { public BoardListModel() { } public BoardListModel(IEnumerable<BoardModel> items) : base(items) { } }
public class BridgemateListModel : List<BridgemateModel>
{
    public BridgemateListModel() { }
    public BridgemateListModel(IEnumerable<BridgemateModel> items) : base(items) { }
    public IEnumerable<BridgemateModel> GetOrdered() => this.OrderBy(b => b.SectionLetterId).ThenBy(b => b.TableNumberId).ThenBy(b => b.Direction);
}
public class BridgemateSettingsListModel : List<BridgemateSettingsModel> { public BridgemateSettingsListModel() { } public BridgemateSettingsListModel(IEnumerable<BridgemateSettingsModel> items) : base(items) { } }
public class TimerStateListModel : List<TimerStateModel> { public TimerStateListModel() { } public TimerStateListModel(IEnumerable<TimerStateModel> items) : base(items) { } }
public class HandRecordListModel : List<HandRecordModel> { public HandRecordListModel() { } public HandRecordListModel(IEnumerable<HandRecordModel> items) : base(items) { } }
public class ParticipantListModel : List<ParticipantModel> { public ParticipantListModel() { } public ParticipantListModel(IEnumerable<ParticipantModel> items) : base(items) { } }
/// <summary>Open director calls; one per section, table and round.</summary>
public class TDCallsListModel : List<TDCallModel>
{
    public TDCallsListModel() { }
    public TDCallsListModel(IEnumerable<TDCallModel> items) : base(items) { }

    /// <summary>Adds the call unless one for the same section, table and round is already open; false when not added.</summary>
    public new bool Add(TDCallModel call)
    {
        if (this.Any(c => c.SectionLetterId == call.SectionLetterId && c.TableNumberId == call.TableNumberId && c.RoundId == call.RoundId)) return false;
        base.Add(call);
        return true;
    }
}

public class PlayerListModel : List<PlayerModel>
{
    public PlayerListModel() { }
    public PlayerListModel(IEnumerable<PlayerModel> items) : base(items) { }
    public PlayerModel GetById(string playerNumberId) => this.FirstOrDefault(p => p.PlayerNumberId == playerNumberId);
}

/// <summary>Board results keyed by section, table, round, board and scoring side: Add refuses a second result for the same key.</summary>
public class BoardResultListModel : List<BoardResultModel>
{
    public BoardResultListModel() { }
    public BoardResultListModel(IEnumerable<BoardResultModel> items) { foreach (var item in items) Add(item); }

    public new bool Add(BoardResultModel item)
    {
        if (this.Any(r => r.IsSameResultSlot(item))) return false;
        base.Add(item);
        return true;
    }

    public new bool Remove(BoardResultModel item) => RemoveAll(r => r.IsSameResultSlot(item)) > 0;
}
