using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Ranking;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;

/// <summary>Ranks participants by the board scores of their results.</summary>
public static class RankingCalculators
{
    /// <summary>
    /// Gives each participant (once per section, number and scoring side) its results and match score: the average
    /// percentage for matchpoints, the sum of the imps otherwise. Equal match scores share a rank.
    /// </summary>
    public static ParticipantListModel CalculateRankings(ScoringTypes scoringType, IEnumerable<ParticipantModel> participants,
        IEnumerable<DomainCalculatableBoardResult> results, int? top)
    {
        var resultsPerParticipant = results.Where(r => r.Participant != null).ToLookup(r => Key(r.Participant));
        var ranked = participants.GroupBy(Key).Select(p => p.First()).ToList();
        foreach (var participant in ranked)
        {
            participant.ScoringType = scoringType;
            participant.CalculatedResults = resultsPerParticipant[Key(participant)].ToList();
            var total = participant.CalculatedResults.Sum(r => r.CalculatedMatchScore);
            participant.MatchScore = scoringType == ScoringTypes.MP
                ? participant.CalculatedResults.Count == 0 ? 0 : total / participant.CalculatedResults.Count
                : total;
        }

        return new ParticipantListModel(new RankApplicator<ParticipantModel, decimal>().ApplyRank(ranked, ListSortDirection.Descending, 1, 0m));
    }

    private static (string, int, B3I_ScoringSide) Key(ParticipantModel participant)
        => (participant.SectionLetterId, participant.ParticipantNumber, participant.ScoringSide);
}
