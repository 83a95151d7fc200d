using Xunit;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;

namespace Bws.Tests;

public class BoardResultTests
{
    [Fact]
    public void SavedBoardResultIsReadBack()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);
        var contract = new BridgeContract(ContractLevel.Four, Denomination.Spades, ContractStake.Undoubled, (ContractTricksMade)10,
            PairDirection.NorthSouth, PlayerDirection.North, false, Suit.Hearts, CardFlags.King);

        var written = bws.HandleEventQueueItem(new SaveBoardResultEventQueueItem(BwsFile.SessionGuid, 1, B3I_Source.Bm3, "A", 1,
            B3I_Direction.North, 1, 2, contract, false, false, 1, 2));

        Assert.Equal(CommunicationResult.Success, written);
        var result = Assert.Single(bws.GetBoardResults(BwsFile.SessionGuid, false)).NorthSouthResult;
        Assert.Equal((2, B3I_ContractLevel.Level4, B3I_Denomination.Spades, 10), (result.BoardId, result.Level, result.Denomination, result.Tricks));
        var errorNumber = 0;
        Assert.IsType<byte[]>(new BellaLin.Bridgemate3.DAOCommunicator.DAOCommunicator().ReadDatabaseProperty(file.Path, "ServerStatus", ref errorNumber));
    }

    [Fact]
    public void ASectionWithoutResultsHasNoTopYet()
    {
        using var file = new BwsFile();

        Assert.Equal(0, BwsFile.Open(file.Path).GetHightestTop(1));
    }

    [Fact]
    public void EventWrittenFromTheBm3ModelKeepsItsResults()
    {
        using var file = new BwsFile();
        using var copy = new BwsFile();
        var bws = BwsFile.Open(file.Path);
        var contract = new BridgeContract(ContractLevel.Three, Denomination.NoTrump, ContractStake.Doubled, (ContractTricksMade)8,
            PairDirection.EastWest, PlayerDirection.West, false, Suit.Clubs, CardFlags.Queen);
        bws.HandleEventQueueItem(new SaveBoardResultEventQueueItem(BwsFile.SessionGuid, 1, B3I_Source.Bm3, "A", 1,
            B3I_Direction.North, 1, 1, contract, false, false, 1, 2));
        BwsFile.Open(copy.Path);
        BwsFile.Sql(copy.Path, "DELETE FROM Session; DELETE FROM Section; DELETE FROM Tables; DELETE FROM RoundData;");

        Assert.True(DapperBwsCommunicator.SaveFullSessions(new Bm3ToBm2Converter().Convert(bws.GetFullSessions(true)), copy.Path));

        var result = Assert.Single(BwsFile.Open(copy.Path).GetBoardResults(BwsFile.SessionGuid, false)).NorthSouthResult;
        Assert.Equal((B3I_ContractLevel.Level3, B3I_Denomination.NoTrump, B3I_Stake.Doubled, 8, B3I_Direction.West, B3I_CardRank.Queen),
            (result.Level, result.Denomination, result.Stake, result.Tricks, result.DeclarerDirection, result.LeadCardRank));
    }
}
