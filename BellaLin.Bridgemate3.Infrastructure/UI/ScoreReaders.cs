using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Models;

namespace BellaLin.Bridgemate3.Infrastructure;

/// <summary>Gives the result of a board at a table in a round.</summary>
public interface IGetScore
{
    TwinnedBoardResult GetBoardResult(string sectionLetters, int tableNumber, int roundNumber, int boardNumber);
}

/// <summary>Gives the hand record of a board in a section.</summary>
public interface IGetHandrecord
{
    BridgeHandrecord GetHandrecord(string sectionLetter, int boardNumber);
}

/// <summary>For screens without hand records: every board gets an empty record.</summary>
public class NullGetHandrecord : IGetHandrecord
{
    public BridgeHandrecord GetHandrecord(string sectionLetter, int boardNumber) => new();
}

/// <summary>Serves board results from the list already loaded in memory; null when a board has none.</summary>
public class MemoryScoreReader : IGetScore
{
    private List<TwinnedBoardResult> _boardResults;

    public MemoryScoreReader(List<TwinnedBoardResult> boardResults, List<ScoringGroupModel> scoringGroups) => _boardResults = boardResults;

    public TwinnedBoardResult GetBoardResult(string sectionLetters, int tableNumber, int roundNumber, int boardNumber)
    {
        lock (this)
        {
            return _boardResults.LastOrDefault(r => r.SectionLetters == sectionLetters && r.TableNumber == tableNumber && r.RoundNumber == roundNumber && r.BoardNumber == boardNumber);
        }
    }

    public void SetBoardResults(List<TwinnedBoardResult> boardResults)
    {
        lock (this)
        {
            _boardResults = boardResults;
        }
    }

    /// <summary>A result replaces the one of the same board, table and round; a new one is added.</summary>
    public void UpdateResults(IEnumerable<TwinnedBoardResult> results)
    {
        lock (this)
        {
            foreach (var result in results)
            {
                _boardResults.RemoveAll(r => r.SectionLetters == result.SectionLetters && r.TableNumber == result.TableNumber && r.RoundNumber == result.RoundNumber && r.BoardNumber == result.BoardNumber);
                _boardResults.Add(result);
            }
        }
    }
}
