namespace BellaLin.Bridge.Net5.ScoreCalculation;

/// <summary>The imps an artificial score of 60, 50 or 40 percent gives, and whether cross imps are totalled or averaged.</summary>
public partial interface IIMPScoreCalculationSettings
{
    int ButlerImpAveragePlus { get; }
    int ButlerImpAverage { get; }
    int ButlerImpAverageMinus { get; }
    int CrossImpAveragePlus { get; }
    int CrossImpAverage { get; }
    int CrossImpAverageMinus { get; }
    bool CrossImpUseTotalScore { get; }
}
