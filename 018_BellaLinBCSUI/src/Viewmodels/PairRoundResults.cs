/*
 * Presents one pair's view of one round's table. PairRoundResults fixes the side once, either
 * given directly or found by comparing the table's north-south pair number. From that side it
 * totals the board match scores and builds a header naming the opponents. It also wraps each board
 * in a PairBoardResult, which shows scores from the same side.
 */
using System;
using System.Linq;

using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Helpers;

using B3I_Moment = BM3Infrastructure.Enums.B3I_Moment;

namespace BellaLin.BCS.UI.Viewmodels;

public sealed class PairRoundResults
{
    private readonly ObservableTableInRound _round;
    private readonly bool _sitsNorthSouth;

    /// <summary>
    /// The pair counts as north-south only when its number equals the table's north-south pair
    /// number. A null round reaches the other constructor, which throws.
    /// </summary>
    public PairRoundResults(int pairNumber, ObservableTableInRound round)
        : this(pairNumber, round, round?.NorthSouthPairNumber == pairNumber)
    {
    }

    public PairRoundResults(int pairNumber, ObservableTableInRound round, bool sitsNorthSouth)
    {
        _round = round ?? throw new ArgumentNullException(nameof(round));
        _sitsNorthSouth = sitsNorthSouth;
    }

    public int RoundNumber => _round.RoundNumber;

    public int TableNumber => _round.TableNumber;

    public string TotalMatchScore
    {
        get
        {
            // Boards with no score for this side are skipped, and the scoring type is taken from
            // the first scored board. MP scores are averaged, so 60 and 40 give 50. Other scoring
            // types are summed, so 3 and -1 give 2. No scored boards gives an empty string.
            var scores = _round.Boards
                .Select(board => _sitsNorthSouth ? board.NorthSouthMatchScore : board.EastWestMatchScore)
                .Where(matchScore => matchScore?.MatchScore != null)
                .Select(matchScore => matchScore.Value)
                .ToList();

            if (scores.Count == 0)
            {
                return string.Empty;
            }

            var scoringType = scores[0].ScoringType;
            var total = scoringType == BM3Infrastructure.Enums.ScoringTypes.BridgeScoringMp
                ? scores.Average(score => score.MatchScore.Value)
                : scores.Sum(score => score.MatchScore.Value);
            return new MatchScoreLight
            {
                MatchScore = total,
                ScoringType = scoringType,
            }.ToString();
        }
    }

    public string TotalMatchScoreSuffix
    {
        get
        {
            // Recomputes TotalMatchScore, once for this check and again for the text.
            if (string.IsNullOrEmpty(TotalMatchScore))
            {
                return string.Empty;
            }

            return "  (" + string.Format(SafeResourceLoader.Instance.GetString("Pairs_Text_Total"), TotalMatchScore) + ")";
        }
    }

    public string Header
    {
        get
        {
            if (_round.IsSitOut)
            {
                return SafeResourceLoader.Instance.GetString("BoardResults_Legend_SitOut");
            }

            var activeSide = _sitsNorthSouth
                ? SafeResourceLoader.Instance.GetString("ScoresheetBoard_Column_NS")
                : SafeResourceLoader.Instance.GetString("ScoresheetBoard_Column_EW");
            // The opponent is the pair on the other side. Section letters are prefixed only to a
            // non-blank label.
            var opponentLabel = (_sitsNorthSouth ? _round.EastWestPairLabel : _round.NorthSouthPairLabel)?.Trim();
            if (!string.IsNullOrWhiteSpace(opponentLabel))
            {
                opponentLabel = _round.SectionLetters + opponentLabel;
            }

            var opponentNames = (_sitsNorthSouth ? _round.EastWestPairNames : _round.NorthSouthPairNames)?.Trim();
            // Joins the label and names with ": " and drops blank parts, so a missing name leaves
            // just the label.
            var opponent = string.Join(": ", new[] { opponentLabel, opponentNames }
                .Where(part => !string.IsNullOrWhiteSpace(part)));
            return string.Format(SafeResourceLoader.Instance.GetString("PairResults_Text_Against"), activeSide, opponent);
        }
    }

    /// <summary>
    /// Creates new wrappers on every read.
    /// </summary>
    public System.Collections.Generic.List<PairBoardResult> Boards => _round.Boards
        .Select(board => new PairBoardResult(board, _sitsNorthSouth))
        .ToList();
}

public sealed class PairBoardResult
{
    private readonly bool _fromNorthSouth;

    public PairBoardResult(ObservableBoardInRound board, bool fromNorthSouth)
    {
        Board = board ?? throw new ArgumentNullException(nameof(board));
        _fromNorthSouth = fromNorthSouth;
    }

    public ObservableBoardInRound Board { get; }

    public string PointScore
    {
        get
        {
            var score = Board.Contract?.NorthSouthPointScore;
            // The north-south point score is negated for an east-west view, so +420 becomes -420.
            // A missing contract or score stays null. The text is left-padded to five characters
            // for alignment.
            var pairScore = score == null ? (int?)null : _fromNorthSouth ? score.Value : -score.Value;
            return pairScore.ToSignedString().PadLeft(5);
        }
    }

    /// <summary>
    /// Shows the match score of the pair's own side. Empty when that side has no score.
    /// </summary>
    public string MatchScore => (_fromNorthSouth ? Board.NorthSouthMatchScore : Board.EastWestMatchScore)?.ToString() ?? string.Empty;
}
