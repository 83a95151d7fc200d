using System.Reflection;
using BellaLin.BCS.Net.Application.Net.HandrecordImport;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;
using Xunit;

namespace Bridge.Tests;

/// <summary>Scoring file in memory: hands out the stored hand records, accepts saved ones.</summary>
public class MemoryBws : DispatchProxy
{
    public List<HandRecordModel> Stored { get; } = new();

    protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
    {
        nameof(IBwsReader.GetHandrecordsForSection) => Stored,
        nameof(IBwsWriter.AddOrUpdateHandrecords) => new SaveRecordsResult { Success = true, NumberOfInsertedRecords = ((IEnumerable<BridgeHandrecord>)args[1]).Count() },
        _ => throw new NotSupportedException(method.Name)
    };
}

public class HandrecordTests : IDisposable
{
    // Board 1 of a small test event; West is what remains.
    private const string KnownDeal = "N:AKQJ.T98.765.432 T98.765.432.AKQJ 765.432.AKQJ.T98 432.AKQJ.T98.765";
    // Every seat holds one whole suit.
    private const string OneSuitEach = "N:AKQJT98765432... .AKQJT98765432.. ..AKQJT98765432. ...AKQJT98765432";
    private static readonly List<string> SectionA = new() { "A" };
    private readonly string _folder = Directory.CreateTempSubdirectory("bridge-tests").FullName;

    public void Dispose() => Directory.Delete(_folder, true);

    private static BridgeHandrecord Deal(string deal, int board = 1) =>
        new PbnToHandrecordConverter().ProcessHand(new List<string> { $"[Board \"{board}\"]", "[Dealer \"N\"]", "[Vulnerable \"None\"]", $"[Deal \"{deal}\"]" });

    private static (IBwsReader Reader, IBwsWriter Writer) Bws(params HandRecordModel[] stored)
    {
        var reader = DispatchProxy.Create<IBwsReader, MemoryBws>();
        ((MemoryBws)(object)reader).Stored.AddRange(stored);
        return (reader, DispatchProxy.Create<IBwsWriter, MemoryBws>());
    }

    private string File(string name, string content)
    {
        var path = Path.Combine(_folder, name);
        System.IO.File.WriteAllText(path, content);
        return path;
    }

    private static void AssertSameCards(BridgeHandrecord expected, BridgeHandrecord actual)
    {
        foreach (var seat in new[] { PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West })
            foreach (var suit in new[] { Suit.Spades, Suit.Hearts, Suit.Diamonds, Suit.Clubs })
                Assert.Equal(expected.GetSuit(seat, suit), actual.GetSuit(seat, suit));
    }

    [Fact]
    public async Task PbnImport_ReadsTagsAndDealInAnyOrder()
    {
        var file = File("deals.pbn", "[Event \"Club\"]\n[Board \"7\"]\n[Dealer \"S\"]\n[Deal \"E:T98.765.432.AKQJ 765.432.AKQJ.T98 432.AKQJ.T98.765 AKQJ.T98.765.432\"]\n[Vulnerable \"Both\"]\n\n");
        var (reader, writer) = Bws();

        var result = await HandrecordImportSupport.GetHandrecordImporterExporterByExtension("PBN")
            .ImportHandrecordsAsync(file, reader, writer, default, SectionA);

        var handrecord = Assert.Single(result.ImportedHandrecords);
        Assert.True(result.Success);
        Assert.Equal(7, handrecord.BoardNumber);
        Assert.Equal(PlayerDirection.South, handrecord.Dealer);
        Assert.Equal(VulnerabilityFlags.VulnerableNorthSouth | VulnerabilityFlags.VulnerableEastWest, handrecord.Vulnerability);
        AssertSameCards(Deal(KnownDeal), handrecord);
    }

    [Fact]
    public async Task PbnImport_KeepsABoardWhoseOptimumResultTableIsIncomplete()
    {
        var file = File("short.pbn", $"[Board \"1\"]\n[Dealer \"N\"]\n[Vulnerable \"None\"]\n[Deal \"{KnownDeal}\"]\n" +
            "[OptimumResultTable \"Declarer;Denomination\\2R;Result\\2R\"]\nN NT 9\nS NT 9\n\n");
        var (reader, writer) = Bws();

        var result = await new PbnHandrecordImporterExporter().ImportHandrecordsAsync(file, reader, writer, default, SectionA);

        Assert.False(Assert.Single(result.ImportedHandrecords).HasCalculatedOptimalTricks());
    }

    [Theory]
    [InlineData(".pbn")]
    [InlineData(".dup")]
    [InlineData(".dge")]
    [InlineData(".bri")]
    [InlineData(".csv")]
    public async Task ExportThenImport_GivesTheSameDeal(string extension)
    {
        var known = Deal(KnownDeal);
        foreach (var (declarer, denomination) in known.GetOptimalTricksDictionary().Keys)
            known.SetOptimalTricks(declarer, denomination, (int)declarer + (int)denomination);
        var (reader, writer) = Bws(new HandRecordModel(1, 1, B3I_Source.Unknown, known));
        var file = Path.Combine(_folder, "deals" + extension);

        Assert.True(await HandrecordImportSupport.GetHandrecordImporterExporterByExtension(extension).ExportHandrecordAsync(file, reader, SectionA));
        var result = await HandrecordImportSupport.GetHandrecordImporterExporterByExtension(extension)
            .ImportHandrecordsAsync(file, reader, writer, default, SectionA);

        var imported = Assert.Single(result.ImportedHandrecords);
        Assert.Equal(1, imported.BoardNumber);
        Assert.Equal(PlayerDirection.North, imported.Dealer);
        AssertSameCards(known, imported);
        // Only PBN carries the double-dummy table (its OptimumResultTable).
        Assert.Equal(extension == ".pbn", known.GetOptimalTricksDictionary().SequenceEqual(imported.GetOptimalTricksDictionary()));
    }

    [Theory]
    [InlineData(typeof(InvalidOperationException), "deals.csv", "\"AKQJ\",\"T98\",\"765\",\"432\",\"T98\",\"765\",\"432\",\"AKQJ\",\"765\",\"432\",\"AKQJ\",\"T98\",\"432\",\"AKQJ\",\"T98\",\"765\",\"1\",\"X-None\"")]
    [InlineData(typeof(FormatException), "deals.pbn", "[Board \"1\"]\n[Dealer \"N\"]\n[Vulnerable \"None\"]\n[Deal \"N:AKQJ.T98.765 T98.765.432.AKQJ 765.432.AKQJ.T98 432.AKQJ.T98.765\"]\n\n")]
    public async Task MalformedFile_IsReported(Type error, string name, string content)
    {
        var (reader, writer) = Bws();
        var importer = HandrecordImportSupport.GetHandrecordImporterExporterByExtension(Path.GetExtension(name));

        Assert.IsType(error, await Record.ExceptionAsync(() => importer.ImportHandrecordsAsync(File(name, content), reader, writer, default, SectionA)));
    }

    [Fact]
    public void Generate_DealsFiftyTwoDistinctCardsThirteenEach()
    {
        var generated = new GeneratedHandrecordImporterExporter(new[] { 3, 1, 3 }).GenerateHandrecords().ToList();

        Assert.Equal(new int?[] { 1, 3 }, generated.Select(hr => hr.BoardNumber));
        Assert.Equal(VulnerabilityFlags.VulnerableEastWest, generated[1].Vulnerability);
        Assert.Equal(new[] { PlayerDirection.North, PlayerDirection.South }, generated.Select(hr => hr.Dealer));
        foreach (var handrecord in generated)
        {
            var owners = handrecord.GetOwnerForCards();
            Assert.Equal(52, owners.Count);
            Assert.All(owners.GroupBy(owner => owner.Value), seat => Assert.Equal(13, seat.Count()));
        }
    }

    [Fact]
    public async Task DoubleDummy_TableOfAKnownDeal()
    {
        var file = File("dd.pbn", $"[Board \"1\"]\n[Dealer \"N\"]\n[Vulnerable \"None\"]\n[Deal \"{OneSuitEach}\"]\n\n");
        var (reader, writer) = Bws();

        var result = await new PbnHandrecordImporterExporter()
            .ImportHandrecordsAsync(file, reader, writer, OptimalContractCalculationOptions.OverwriteImported, SectionA);

        var analysed = Assert.Single(result.ImportedHandrecords);
        Assert.True(result.EvaluationsCalculated);
        // The side holding the trumps takes every trick; without trumps the opening leader runs his suit.
        foreach (var declarer in new[] { PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West })
        {
            var northSouth = declarer is PlayerDirection.North or PlayerDirection.South;
            Assert.Equal(northSouth ? 13 : 0, analysed.GetOptimalTricks(declarer, Denomination.Spades));
            Assert.Equal(northSouth ? 0 : 13, analysed.GetOptimalTricks(declarer, Denomination.Hearts));
            Assert.Equal(northSouth ? 13 : 0, analysed.GetOptimalTricks(declarer, Denomination.Diamonds));
            Assert.Equal(northSouth ? 0 : 13, analysed.GetOptimalTricks(declarer, Denomination.Clubs));
            Assert.Equal(0, analysed.GetOptimalTricks(declarer, Denomination.NoTrump));
        }
        Assert.NotNull(analysed.ParScore);

        // The single-deal path gives the same table; an incomplete deal is left without one.
        var single = Deal(OneSuitEach);
        var incomplete = Deal(OneSuitEach);
        incomplete.WestClubs = CardFlags.None;
        await HandRecordHelper.CalculateOptimalContracts(new List<BridgeHandrecord> { single, incomplete });
        Assert.Equal(analysed.GetOptimalTricksDictionary(), single.GetOptimalTricksDictionary());
        Assert.False(incomplete.HasCalculatedOptimalTricks());
    }
}
