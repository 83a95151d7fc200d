using BellaLin.BCS.Net.Application.Common;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;
using Bws.Tests;
using Xunit;

namespace Application.Tests;

public class BoardResultCalculatorTests
{
    [Fact]
    public async Task MatchpointsGoToTheBetterScoreOfABoard()
    {
        using var file = new BwsFile();
        BwsFile.Sql(file.Path, "INSERT INTO Tables ([Section], [Table], ComputerID, Status, LogOnOff, CurrentRound, CurrentBoard, UpdateFromRound, [Group]) VALUES (1, 2, 1, 0, 0, 0, 0, 0, 1);" +
            "INSERT INTO RoundData ([Section], [Table], Round, NSPair, EWPair, LowBoard, HighBoard, CustomBoards) VALUES (1, 2, 1, 3, 4, 1, 3, '');");
        var bws = BwsFile.Open(file.Path);
        foreach (var (table, tricks) in new[] { (1, 10), (2, 9) })
            bws.HandleEventQueueItem(new SaveBoardResultEventQueueItem(BwsFile.SessionGuid, table, B3I_Source.Bm3, "A", table, B3I_Direction.North, 1, 1,
                new BridgeContract(ContractLevel.Four, Denomination.Spades, ContractStake.Undoubled, (ContractTricksMade)tricks, PairDirection.NorthSouth,
                    PlayerDirection.North, false, Suit.Hearts, CardFlags.King), false, false, 2 * table - 1, 2 * table));

        var scores = await new BoardResultCalculator(bws, new EmptyScoreSettings())
            .CalculateAllBoardResullts(bws.GetBoardResults(BwsFile.SessionGuid, false), bws.GetSectionMapping(true));

        var rankings = Assert.Single(scores).Scores.Rankings;
        decimal Score(int pair) => rankings.Single(p => p.ParticipantNumber == pair).MatchScore;
        Assert.Equal((100m, 0m, 100m), (Score(1), Score(3), Score(4)));
    }
}
