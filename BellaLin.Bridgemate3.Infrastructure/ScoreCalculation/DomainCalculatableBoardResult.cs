using BellaLin.Bridgemate3.Infrastructure.Models;

namespace BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;

/// <summary>A board result as an input of the score calculation, with the participant it counts for.</summary>
public partial class DomainCalculatableBoardResult
{
    public DomainCalculatableBoardResult(BoardResultModel boardResultModel, ParticipantModel participant = null)
    {
        BoardResultModel = boardResultModel;
        Participant = participant;
    }

    public BoardResultModel BoardResultModel { get; set; }
    public ParticipantModel Participant { get; set; }
    public string SectionLetters => BoardResultModel.SectionLetterId;
    public int RoundNumber => BoardResultModel.RoundId;
    public int BoardNumber => BoardResultModel.BoardId;
    /// <summary>What CalculatedMatchScore is: matchpoints (percentage) or imps.</summary>
    public ScoreMethodFlags ScoreMethod { get; set; }
    public bool HasCalculatableResult => BoardResultModel.HasCalculatableResult;
    public decimal CalculatedMatchScore { get; set; }

    public DomainCalculatableBoardResult Clone() => (DomainCalculatableBoardResult)MemberwiseClone();
}

[System.Flags]
public enum ScoreMethodFlags { None = 0, Percentage = 1, IMP = 2 }
