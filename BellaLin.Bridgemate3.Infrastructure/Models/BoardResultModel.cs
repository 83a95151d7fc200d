using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>The result of one board at one table in one round, seen from one scoring side.</summary>
public partial class BoardResultModel
{
    public BoardResultModel() { }

    public BoardResultModel(long tickId, long boardGuid, string sectionLetterId, int tableNumberId, int roundId, int boardId,
        B3I_ScoringSide scoringSide, B3I_Source source, bool isSwitched = false)
    {
        TickId = tickId;
        Id = boardGuid;
        SectionLetterId = sectionLetterId;
        TableNumberId = tableNumberId;
        RoundId = roundId;
        BoardId = boardId;
        ScoringSide = scoringSide;
        Source = source;
        PairSwitch = isSwitched;
        TimeStamp = DateTime.Now;
    }

    public BoardResultModel(BoardEventQueueItem item)
        : this(item.TimeStamp.Ticks, item.Id, item.SectionLetters, item.TableNumber, item.RoundNumber, item.BoardNumber, B3I_ScoringSide.NorthSouth, item.Source, false)
    {
        IsDeleted = item is DeleteBoardResultEventQueueItem;
        TimeStamp = item.TimeStamp;
    }

    public long TickId { get; set; }
    public long Id { get; set; }
    public string SectionLetterId { get; set; }
    public int TableNumberId { get; set; }
    public int RoundId { get; set; }
    public int BoardId { get; set; }
    public B3I_ScoringSide ScoringSide { get; set; }
    public B3I_Source Source { get; set; }
    /// <summary>The pairs sat the wrong way round.</summary>
    public bool PairSwitch { get; set; }
    public int Complete { get; set; }
    public int PairPlayer { get; set; }
    public int Opponent { get; set; }
    public DateTime TimeStamp { get; set; }
    public bool IsDeleted { get; set; }
    public bool IsBackupScore { get; set; }
    public bool IsAwaitingResult { get; set; }
    public B3I_ContractLevel Level { get; set; } = B3I_ContractLevel.NotPlayed;
    public B3I_ContractLevel? OpponentArtificialResult { get; set; }
    public B3I_Denomination Denomination { get; set; }
    public B3I_Stake Stake { get; set; }
    public int Tricks { get; set; }
    public B3I_Direction DeclarerDirection { get; set; }
    public B3I_Suit LeadCardSuit { get; set; }
    public B3I_CardRank LeadCardRank { get; set; }
    public SuspicionLevel SuspicionLevel { get; set; }
    public List<BoardResultModel> ComparableResults { get; } = new List<BoardResultModel>();

    public bool HasSuspiciousResult => SuspicionLevel == SuspicionLevel.Suspicion;
    public bool HasSuspicionBeenAllayed => SuspicionLevel == SuspicionLevel.Allayed;
    public bool IsArtificial => Level is B3I_ContractLevel.Artificial40 or B3I_ContractLevel.Artificial50 or B3I_ContractLevel.Artificial60;
    public bool HasNaturalContract() => Level is >= B3I_ContractLevel.Level1 and <= B3I_ContractLevel.Level7;
    public bool HasCalculatableResult => !IsDeleted && Level != B3I_ContractLevel.NotPlayed;

    public void SetToSuspicious() => SuspicionLevel = SuspicionLevel.Suspicion;
    public void AllaySuspicion() => SuspicionLevel = SuspicionLevel.Allayed;
    public void SetToUnsuspicious() => SuspicionLevel = SuspicionLevel.None;
    public void SetToSuspicionAllayed() => AllaySuspicion();
    public int DatabaseId => (int)Id;

    /// <summary>Sets the two pairs, seen from this result's scoring side.</summary>
    public void SetContestants(int pairNorthSouth, int pairEastWest)
        => (PairPlayer, Opponent) = ScoringSide == B3I_ScoringSide.EW ? (pairEastWest, pairNorthSouth) : (pairNorthSouth, pairEastWest);

    /// <summary>A not-played result of a board, from both sides.</summary>
    public static List<BoardResultModel> CreateNotPlayedResults(string sectionLetterId, int tableNumberId, int roundId, int boardId,
        int pairNorthSouth, int pairEastWest, B3I_Source source)
        => CreateResults(B3I_ContractLevel.NotPlayed, sectionLetterId, tableNumberId, roundId, boardId, pairNorthSouth, pairEastWest, source);

    /// <summary>A passed-out board, from both sides.</summary>
    public static List<BoardResultModel> CreatePassedResults(string sectionLetterId, int tableNumberId, int roundId, int boardId,
        int pairNorthSouth, int pairEastWest, B3I_Source source)
        => CreateResults(B3I_ContractLevel.Pass, sectionLetterId, tableNumberId, roundId, boardId, pairNorthSouth, pairEastWest, source);

    private static List<BoardResultModel> CreateResults(B3I_ContractLevel level, string sectionLetterId, int tableNumberId, int roundId, int boardId,
        int pairNorthSouth, int pairEastWest, B3I_Source source)
    {
        var northSouth = new BoardResultModel(DateTime.Now.Ticks, 0, sectionLetterId, tableNumberId, roundId, boardId, B3I_ScoringSide.NS, source, false)
        {
            Level = level
        };
        northSouth.SetContestants(pairNorthSouth, pairEastWest);
        return new List<BoardResultModel> { northSouth, northSouth.GetInvertedClone(pairEastWest) };
    }

    public void CoupleWithComparableResult(BoardResultModel comparable) => ComparableResults.Add(comparable);

    /// <summary>The same result seen from the other side: the pairs swap, and so do the two artificial scores.</summary>
    public BoardResultModel GetInvertedClone(int opponent, bool swapArtificialResults = true, bool? isDeleted = null)
    {
        var clone = (BoardResultModel)MemberwiseClone();
        clone.IsDeleted = isDeleted ?? IsDeleted;
        clone.ScoringSide = ScoringSide == B3I_ScoringSide.NS ? B3I_ScoringSide.EW : B3I_ScoringSide.NS;
        clone.PairPlayer = opponent;
        clone.Opponent = PairPlayer;
        if (swapArtificialResults && IsArtificial && OpponentArtificialResult.HasValue)
        {
            clone.Level = OpponentArtificialResult.Value;
            clone.OpponentArtificialResult = Level;
        }
        return clone;
    }

    /// <summary>Same section, table, round, board and scoring side.</summary>
    /// <summary>A stable identity of the result: the same board, table, round and side always give the same value.</summary>
    public Guid ScoreGuid => new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes($"{SectionLetterId}|{TableNumberId}|{RoundId}|{BoardId}|{ScoringSide}")));

    public bool IsSameResultSlot(BoardResultModel other)
        => other != null && SectionLetterId == other.SectionLetterId && TableNumberId == other.TableNumberId && RoundId == other.RoundId
           && BoardId == other.BoardId && ScoringSide == other.ScoringSide;

    public override string ToString() => $"{SectionLetterId}{TableNumberId} r{RoundId} b{BoardId} {ScoringSide}: {Level} {Denomination} {Stake} {Tricks} by {DeclarerDirection}";
}

/// <summary>The two sides of one board result: the north-south and the east-west view.</summary>
public class TwinnedBoardResult
{
    public TwinnedBoardResult(BoardResultModel northSouthResult, BoardResultModel eastWestResult)
    {
        NorthSouthResult = northSouthResult;
        EastWestResult = eastWestResult;
    }

    public BoardResultModel NorthSouthResult { get; set; }
    public BoardResultModel EastWestResult { get; set; }

    public string SectionLetters => NorthSouthResult.SectionLetterId;
    public int TableNumber => NorthSouthResult.TableNumberId;
    public int RoundNumber => NorthSouthResult.RoundId;
    public int BoardNumber => NorthSouthResult.BoardId;
    public B3I_Source Source => NorthSouthResult.Source;
    public bool IsDeleted => NorthSouthResult.IsDeleted;
    public bool IsBackupScore => NorthSouthResult.IsBackupScore;
    /// <summary>Set when a suspicion check changed the level of this result.</summary>
    public bool SuspicionLevelHasChanged { get; set; }
    /// <summary>The scoring group of the result's section; set by whoever reads the results together with their sections.</summary>
    public int ScoringGroupId { get; set; }
    public bool HasArtificialResult => NorthSouthResult.IsArtificial;
    public bool HasSuspiciousResult => NorthSouthResult.HasSuspiciousResult || EastWestResult.HasSuspiciousResult;
    public bool HasSuspicionBeenAllayed => NorthSouthResult.HasSuspicionBeenAllayed || EastWestResult.HasSuspicionBeenAllayed;

    public static IEnumerable<string> GetSectionLetters(IEnumerable<TwinnedBoardResult> results) => results.Select(r => r.SectionLetters).Distinct();

    /// <summary>
    /// The two pairs of the result. With two winners a pair is ranked within its line; otherwise pairs change lines and have no side.
    /// </summary>
    public IEnumerable<ParticipantModel> GetParticipants(WinnersType winners)
    {
        var twoWinners = winners == WinnersType.TwoWinners;
        yield return new ParticipantModel(SectionLetters, NorthSouthResult.PairPlayer, twoWinners ? B3I_ScoringSide.NS : B3I_ScoringSide.Unknown);
        yield return new ParticipantModel(SectionLetters, EastWestResult.PairPlayer, twoWinners ? B3I_ScoringSide.EW : B3I_ScoringSide.Unknown);
    }

    /// <summary>Twins a one-sided result with its inverted clone.</summary>
    public static TwinnedBoardResult Create(BoardResultModel result)
    {
        var inverted = result.GetInvertedClone(result.Opponent);
        return result.ScoringSide == B3I_ScoringSide.EW ? new TwinnedBoardResult(inverted, result) : new TwinnedBoardResult(result, inverted);
    }

    /// <summary>Pairs the north-south and east-west results of the same board; a side without its twin is completed by inversion.</summary>
    public static List<TwinnedBoardResult> CreateFromLinkedPairs(IEnumerable<BoardResultModel> results)
        => results.GroupBy(r => (r.SectionLetterId, r.TableNumberId, r.RoundId, r.BoardId))
            .Select(g =>
            {
                var ns = g.LastOrDefault(r => r.ScoringSide == B3I_ScoringSide.NS);
                var ew = g.LastOrDefault(r => r.ScoringSide == B3I_ScoringSide.EW);
                return ns != null && ew != null ? new TwinnedBoardResult(ns, ew) : Create(ns ?? ew);
            }).ToList();

    public static List<BoardResultModel> FlattenToModelList(IEnumerable<TwinnedBoardResult> results)
        => results.SelectMany(r => new[] { r.NorthSouthResult, r.EastWestResult }).ToList();
}
