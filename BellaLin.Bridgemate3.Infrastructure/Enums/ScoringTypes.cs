namespace BM3Infrastructure.Enums;

public enum ScoringTypes
{
    None = 0, NotSet = None, NoScoring = None, Unscored = None,
    Matchpoints, MP = Matchpoints, Standard = Matchpoints, BridgeScoringMp = Matchpoints, MatchPoint = Matchpoints, Matchpoint = Matchpoints, MATCH_POINT_POOLS, Percentage, Percentage12, Percentage15, Percentage20, DutchIMPs_12, DutchIMPs_14, NeubergMoody, NeubergMoodyPlus, BoardMatch, SWISS,
    Butler, ButlerPlus, ButlerPercentage, IMP_TB, Teams, TeamsImps,
    CrossImp, CrossImpNotTotalled, CrossImp_BB, CrossImp_BM3CrossImpMethod_BM2Result, ValueImp, ValueImpNotTotalled,
    Imp_DateScoreMethod_NoExclusion, Imp_DateScoreMethod_NBB, Imp_DateScoreMethod_TenPercent,
    Imp_DateScoreMethod_NoExclusion_AveragePlus_3, Imp_DateScoreMethod_NBB_AveragePlus_3, Imp_DateScoreMethod_TenPercent_AveragePlus_3,
    PairsMatchPointsPlus, PairsMatchPointsMinus, PairsMatchPointsNone, PairsMatchPointsNA, PairsIMPPlus, PairsIMPMinus,
    TeamsMatchPointsPlus, TeamsMatchPointsMinus, TeamsIMPPlus, TeamsIMPMinus, TeamsTransferImpPlus, TeamsTransferImpMinus,
    View2PairsOnBridgemate
}

public static class ScoringTypesExtensions
{
    /// <summary>Butler scoring: imps against the (date-)average of the other results.</summary>
    public static bool IsButlerImpScoringMethod(this ScoringTypes scoringType) => scoringType is ScoringTypes.Butler or ScoringTypes.ButlerPlus
        or ScoringTypes.ButlerPercentage or ScoringTypes.IMP_TB or ScoringTypes.Imp_DateScoreMethod_NoExclusion or ScoringTypes.Imp_DateScoreMethod_NBB
        or ScoringTypes.Imp_DateScoreMethod_TenPercent or ScoringTypes.Imp_DateScoreMethod_NoExclusion_AveragePlus_3
        or ScoringTypes.Imp_DateScoreMethod_NBB_AveragePlus_3 or ScoringTypes.Imp_DateScoreMethod_TenPercent_AveragePlus_3;

    /// <summary>The calculation a scoring type is scored with: matchpoints, butler imps or cross imps.</summary>
    public static ScoringTypes ToSupportedScoringType(this ScoringTypes scoringType)
        => scoringType == ScoringTypes.None ? ScoringTypes.None
            : scoringType.IsCrossImpScoringMethod() || scoringType is ScoringTypes.ValueImp or ScoringTypes.ValueImpNotTotalled ? ScoringTypes.CrossImp
            : scoringType.IsButlerImpScoringMethod() || scoringType is ScoringTypes.PairsIMPPlus or ScoringTypes.PairsIMPMinus or ScoringTypes.Teams
                or ScoringTypes.TeamsImps or ScoringTypes.TeamsIMPPlus or ScoringTypes.TeamsIMPMinus or ScoringTypes.TeamsTransferImpPlus
                or ScoringTypes.TeamsTransferImpMinus ? ScoringTypes.Butler
            : ScoringTypes.Matchpoints;

    /// <summary>Butler types scored with the average plus/minus 3 imps rule.</summary>
    public static bool Has3ImpAveragePlusMinus(this ScoringTypes scoringType) => scoringType is ScoringTypes.Imp_DateScoreMethod_NoExclusion_AveragePlus_3
        or ScoringTypes.Imp_DateScoreMethod_NBB_AveragePlus_3 or ScoringTypes.Imp_DateScoreMethod_TenPercent_AveragePlus_3;

    /// <summary>Team scoring types.</summary>
    public static bool IsTeamsScoringType(this ScoringTypes scoringType) => scoringType is ScoringTypes.Teams or ScoringTypes.TeamsImps or ScoringTypes.TeamsIMPPlus
        or ScoringTypes.TeamsIMPMinus or ScoringTypes.TeamsMatchPointsPlus or ScoringTypes.TeamsMatchPointsMinus or ScoringTypes.TeamsTransferImpPlus or ScoringTypes.TeamsTransferImpMinus;

    /// <summary>Cross-imp scoring: imps against every other result.</summary>
    public static bool IsCrossImpScoringMethod(this ScoringTypes scoringType) => scoringType is ScoringTypes.CrossImp
        or ScoringTypes.CrossImpNotTotalled or ScoringTypes.CrossImp_BB or ScoringTypes.CrossImp_BM3CrossImpMethod_BM2Result;
}
