using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3;
using BM3Infrastructure.Enums;
using Xunit;

public class LogLineTests
{
    [Fact]
    public void BoardResultLineNamesTheLeadBySuitThenRank()
    {
        var contract = new BridgeContract(ContractLevel.Four, Denomination.Spades, ContractStake.Undoubled, (ContractTricksMade)10,
            PairDirection.NorthSouth, PlayerDirection.North, false, Suit.Hearts, CardFlags.Ten);

        var line = Bridgemate3Support.BoardResultLogFileText("A", contract, 3, 2, 5, B3I_Direction.North, B3I_CardRank.Ten, B3I_Suit.Hearts, false, 1, 2);

        Assert.EndsWith("by pair 1 N, lead=H10", line);
    }
}
