using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider;

/// <summary>The rows of one whole event, as <see cref="ModelToEntityConverter"/> makes them from its models.</summary>
public class BM3BasedEntityModel
{
    public List<SessionEntity> Sessions { get; set; } = new();
    public List<ScoringGroupEntity> ScoringGroups { get; set; } = new();
    public List<SectionEntity> Sections { get; set; } = new();
    public List<TableEntity> Tables { get; set; } = new();
    public List<RoundEntity> Rounds { get; set; } = new();
    public List<ParticipationEntity> Participations { get; set; } = new();
    public List<PlayerEntity> Players { get; set; } = new();
    public List<BoardResultEntity> BoardResults { get; set; } = new();
    public List<HandRecordEntity> HandRecords { get; set; } = new();
    public List<SettingEntity> Settings { get; set; } = new();
    public List<TDCallEntity> TDCalls { get; set; } = new();

    internal IEnumerable<EventEntity> AllRows() =>
        Sessions.Concat<EventEntity>(ScoringGroups).Concat(Sections).Concat(Tables).Concat(Rounds).Concat(Participations).Concat(Players)
            .Concat(BoardResults).Concat(HandRecords).Concat(Settings).Concat(TDCalls);
}
