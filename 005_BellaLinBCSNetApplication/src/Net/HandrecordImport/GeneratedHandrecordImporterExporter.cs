/*
 * Produces random hand records for a sorted set of distinct board numbers, taking each deal from a
 * cryptographic deal generator. Dealer and vulnerability are then set from the board number. It
 * plugs into the base import flow as a source that ignores the file name, and it refuses export.
 */
using BM3Infrastructure.Extensions;
using BellaLin.Bridge.Net5;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Models;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport;

public class GeneratedHandrecordImporterExporter : HandrecordImporterBase, IHandrecordImport
{
    /// <summary>
    /// Numbers the boards from 1 to numberOfBoards, so 4 gives 1, 2, 3, 4. A count of 0 gives no
    /// boards, and a negative count makes Enumerable.Range throw.
    /// </summary>
    public GeneratedHandrecordImporterExporter(int numberOfBoards = 1)
        : this(Enumerable.Range(1, numberOfBoards))
    {
    }

    public GeneratedHandrecordImporterExporter(IEnumerable<int> boardNumbers)
    {
        // Drops duplicates and sorts, so {5, 2, 5} becomes [2, 5]. A null sequence becomes an
        // empty list.
        BoardNumbers = boardNumbers?.Distinct().OrderBy(number => number).ToList() ?? new List<int>();
    }

    public List<int> BoardNumbers { get; }

    private readonly CryptoBridgeDealByNumberGenerator handrecordGenerator = new CryptoBridgeDealByNumberGenerator();

    protected override List<string> CreateExportContent(List<HandRecordModel> handrecords)
    {
        // When called through ExportHandrecordAsync, this exception is caught and logged, and the
        // export returns false.
        throw new NotSupportedException("Exporting generated handrecords is not supported.");
    }

    public IEnumerable<BridgeHandrecord> GenerateHandrecords()
    {
        // The empty file name is never read, because ExtractToHandrecords ignores it.
        return ExtractToHandrecords(String.Empty);
    }

    protected override IEnumerable<BridgeHandrecord> ExtractToHandrecords(string fileName)
    {
        var res = new List<BridgeHandrecord>();
            
        foreach (int number in BoardNumbers)
        {
            var card = handrecordGenerator.GetRandomHandrecord();
            card.BoardNumber = number;
            // Dealer and vulnerability follow the board number.
            card.Dealer = number.GetDealer();
            card.Vulnerability = number.Vulnerability();
            res.Add(card);
        }

        return res;
    }
}
