using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;
using Xunit;

namespace Infrastructure.Tests;

public class ModelTests
{
    [Fact]
    public void SectionLettersAndNumbersConvertBothWaysAndMappingLooksUpScoringGroups()
    {
        Assert.Equal(1, SectionModelMapping.ConvertToSectionNumber("A"));
        Assert.Equal(27, SectionModelMapping.ConvertToSectionNumber("AA"));
        Assert.Equal(0, SectionModelMapping.ConvertToSectionNumber("A1"));
        Assert.Equal("Z", SectionModelMapping.ConvertToSectionLetters(26));
        Assert.Equal("AB", 28.ConvertToSectionLetters());

        var mapping = new SectionModelMapping(new[]
        {
            new SectionModel("s1", "A", 1), new SectionModel("s1", "B", 1), new SectionModel("s2", "C", 2) { IsCombiSection = true },
            new SectionModel("s2", "D", 2) { UsesCombiSection = "C", CombinedSectionDirection = B3I_Direction.EastWest }
        });
        Assert.Equal(new[] { "A", "B" }, mapping.GetSectionLettersForScoringGroup(1));
        Assert.Equal(new[] { "C", "D" }, mapping.GetScoringGroupMapping()[2]);
        Assert.True(mapping.isCombiScoringGroup(2));
        Assert.Equal("s2", mapping.GetSessionGuid("D"));
        Assert.Equal("D", mapping.GetCombiSourceSectionLetter("C", B3I_ScoringSide.EastWest));
    }

    [Fact]
    public void ParticipationsFollowTheirPairThroughTheMovement()
    {
        // Round 1: pair 1 NS / pair 2 EW at table 1; round 2 (one winner) pair 1 plays EW at table 2.
        var movements = new List<MovementModel>
        {
            new("A", 1, 1, B3I_Moment.EndSitout) { PairNorthSouth = 1, PairEastWest = 2 },
            new("A", 2, 2, B3I_Moment.EndSitout) { PairNorthSouth = 3, PairEastWest = 1 }
        };
        var south = new ParticipationModel("77", "A", 1, 1, B3I_Direction.South, B3I_Source.Bm2, B3I_Moment.EndSitout);

        var expanded = ParticipationsListModel.ExpandParticipations(WinnersType.One, movements, new List<ParticipationModel> { south });
        Assert.Equal(new[] { (1, 1, B3I_Direction.South), (2, 2, B3I_Direction.West) }, expanded.Select(p => (p.RoundId, p.TableNumberId, p.Position)));

        // With two winners pair 1 east-west is another pair, so the player stays in round 1 only.
        Assert.Single(ParticipationsListModel.ExpandParticipations(WinnersType.TwoWinners, movements, new List<ParticipationModel> { south }));
    }

    [Fact]
    public void BoardResultBecomesContractAndIsTwinnedWithItsInvertedSide()
    {
        var result = new BoardResultModel(1, 1, "A", 3, 2, 5, B3I_ScoringSide.NS, B3I_Source.Bwsdb, false)
        {
            Level = B3I_ContractLevel.Level4, Denomination = B3I_Denomination.Hearts, Stake = B3I_Stake.Doubled, Tricks = 9,
            DeclarerDirection = B3I_Direction.West, LeadCardSuit = B3I_Suit.Spades, LeadCardRank = B3I_CardRank.Queen, PairPlayer = 4, Opponent = 7
        };
        var contract = result.ToContract();
        Assert.Equal((ContractLevel.Four, Denomination.Hearts, ContractStake.Doubled, PlayerDirection.West, PairDirection.EastWest, -1),
            (contract.Level, contract.Denomination, contract.Stake, contract.Declarer, contract.DeclaringSide, contract.Result));
        Assert.Equal((Suit.Spades, CardFlags.Queen), (contract.LeadSuit, contract.LeadCard));

        var twinned = TwinnedBoardResult.Create(result);
        Assert.Equal((7, 4, B3I_ScoringSide.EW), (twinned.EastWestResult.PairPlayer, twinned.EastWestResult.Opponent, twinned.EastWestResult.ScoringSide));

        var artificial = new BoardResultModel { Level = B3I_ContractLevel.Artificial60, OpponentArtificialResult = B3I_ContractLevel.Artificial40 };
        Assert.Equal((ArtificialScoreType.Artificial60, (ArtificialScoreType?)ArtificialScoreType.Artificial40),
            (artificial.ToContract().ArtificialResultLevel, artificial.ToContract().OpponentArtificialResultLevel));
        Assert.Equal(B3I_ContractLevel.Artificial40, TwinnedBoardResult.Create(artificial).EastWestResult.Level);
    }

    [Fact]
    public void ResultsTravelThroughTheDataConnectorAndBack()
    {
        var ns = new BoardResultModel(1, 1, "B", 2, 3, 4, B3I_ScoringSide.NS, B3I_Source.Bwsdb, false)
        {
            Level = B3I_ContractLevel.Artificial60, OpponentArtificialResult = B3I_ContractLevel.Artificial40, PairPlayer = 5, Opponent = 6
        };
        var twinned = TwinnedBoardResult.Create(ns);
        var dtos = new[] { twinned.NorthSouthResult.ToDto("g", false), twinned.EastWestResult.ToDto("g", false) };
        Assert.Equal((1, 2, 5, 6), (dtos[0].ScoringDirection, dtos[1].ScoringDirection, dtos[1].PairNS, dtos[1].PairEW));

        var back = Assert.Single(dtos.ToTwinnedBoardResults());
        Assert.Equal((B3I_ContractLevel.Artificial60, B3I_ContractLevel.Artificial40, 5, 6),
            (back.NorthSouthResult.Level, back.EastWestResult.Level, back.NorthSouthResult.PairPlayer, back.EastWestResult.PairPlayer));
    }

    [Fact]
    public void HandRecordTextBecomesDealWithDealerVulnerabilityAndTricks()
    {
        var model = new HandRecordModel(1, 2, B3I_Source.Bwsdb) { NorthSpades = "AK10", WestClubs = "2", dd_EastNoTrump = 8 };
        var deal = model.GetHandrecord();
        Assert.Equal(CardFlags.Ace | CardFlags.King | CardFlags.Ten, deal.NorthSpades);
        Assert.Equal((PlayerDirection.East, VulnerabilityFlags.VulnerableNorthSouth), (deal.Dealer, deal.Vulnerability));
        Assert.Equal(8, deal.GetOptimalTricks(PlayerDirection.East, Denomination.NoTrump));
        Assert.Null(deal.GetOptimalTricks(PlayerDirection.North, Denomination.NoTrump));
        Assert.False(model.HasHandEvaluationData);
        Assert.Equal("AK10", new HandRecordModel(1, 2, B3I_Source.Bwsdb, deal).NorthSpades);
    }

    [Fact]
    public void Bridgemate3SettingsDictionaryUsesLowerCamelKeysOverTheReference()
    {
        var options = CompositeBridgemate3Options.CreateFromDictionary(new Dictionary<string, string> { ["audioVolume"] = "7", ["tdCall"] = "0" },
            new DefaultBridgemate3Options());
        var dictionary = options.GetBM3SettingsDictionary();
        Assert.Equal(("7", "0", "6", "0000"), (dictionary["audioVolume"], dictionary["tdCall"], dictionary["screenBrightness"], dictionary["tdPinCode"]));
        Assert.Empty(new EmptyBridgemate3Settings().GetBM3SettingsDictionary());

        var bm2 = Bridgemate2Settings.CreateFromDictionary(new Dictionary<string, string> { ["ShowResults"] = "False", ["bm2pincode"] = "1234" },
            Bridgemate2Settings.DefaultSettings());
        Assert.Equal((false, "1234", true), (bm2.ShowResults, bm2.BM2PINcode, bm2.BM2TDCall));
    }

    [Fact]
    public void PlayedTricksFarFromDoubleDummyMakeAResultSuspiciousUntilAllayed()
    {
        var deal = new BellaLin.Bridge.Net5.Domain.BridgeHandrecord();
        deal.SetOptimalTricks(PlayerDirection.North, Denomination.Spades, 10);
        var settings = new Settings { UseDeviationFromDoubleDummyAnalysis = true, DoubleDummyDeviationTrumpThreshold = 3 };
        TwinnedBoardResult Result(int tricks) => TwinnedBoardResult.Create(new BoardResultModel(1, 1, "A", 1, 1, 1, B3I_ScoringSide.NS, B3I_Source.Bwsdb)
        {
            Level = B3I_ContractLevel.Level4, Denomination = B3I_Denomination.Spades, Tricks = tricks, DeclarerDirection = B3I_Direction.North
        });
        var (far, near, allayed) = (Result(6), Result(8), Result(6));
        allayed.NorthSouthResult.AllaySuspicion();

        Assert.Equal(new[] { far }, new[] { far, near, allayed }.SetSuspiciousResults(settings, deal));
        Assert.True(far.SuspicionLevelHasChanged && far.EastWestResult.HasSuspiciousResult);
        Assert.False(near.SuspicionLevelHasChanged || allayed.SuspicionLevelHasChanged);
    }

    [Fact]
    public void GeneratedSeatNumbersAreNoRankingIdentity()
    {
        var generated = PlayerNumberRules.GenerateForSeat("A", 3, 1, B3I_Direction.South);
        Assert.True(new PlayerModel(generated).HasGeneratedKey);
        Assert.Equal("name:Ann Lee", PlayerNumberRules.GetRankingIdentity(generated, "Ann Lee"));
        Assert.Null(PlayerNumberRules.GetRankingIdentity(generated, " "));
        var numbers = PlayerNumberRules.AssignRankingNumbers(new[] { "#12", null, "name:Ann Lee", "#12" });
        Assert.Equal((1, 2, 2), (numbers["#12"], numbers["name:Ann Lee"], numbers.Count));
    }

    private class Settings : ISuspiciousContractSettings
    {
        public bool UseDeviationFromDoubleDummyAnalysis { get; set; }
        public int DoubleDummyDeviationTrumpThreshold { get; set; }
        public int DoubleDummyDeviationNoTrumpThreshold { get; set; }
        public bool UseTotalNortSouthAndEastWestTricks { get; set; }
        public int TotalNsEwTrumpContractThreshold { get; set; }
        public int TotalNsEwNoTrumpContractThreshold { get; set; }
    }

    [Fact]
    public void ResultCodeSynonymsOfSuccessAreNoError()
    {
        Assert.False(ResultCode.OK.HasError());
        Assert.False(ResultCode.Enqueued.HasError());
        Assert.True(ResultCode.NoConnection.HasError());
    }
}
