using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using Xunit;

public class DDSViewModelTests
{
    private const CardFlags FullSuit = (CardFlags)0x7FFC;
    private static readonly PlayerDirection[] Seats = { PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West };

    [Fact]
    public async Task ResultsByDenomination_LabelsTheSolversTableOfAKnownDeal()
    {
        // North holds all spades, East all hearts, South all diamonds, West all clubs.
        var deal = new BridgeHandrecord { BoardNumber = 1, NorthSpades = FullSuit, EastHearts = FullSuit, SouthDiamonds = FullSuit, WestClubs = FullSuit };
        await HandRecordHelper.CalculateOptimalContracts(new List<BridgeHandrecord> { deal });

        // The view model's rows: no-trump first, then spades to clubs; columns N, E, S, W.
        var denominations = new[] { Denomination.NoTrump, Denomination.Spades, Denomination.Hearts, Denomination.Diamonds, Denomination.Clubs };
        var table = new int?[5, 4];
        for (var row = 0; row < 5; row++)
            for (var seat = 0; seat < 4; seat++)
                table[row, seat] = deal.GetOptimalTricks(Seats[seat], denominations[row]);
        var viewmodel = new DDSViewModel();
        var raised = new List<string>();
        viewmodel.PropertyChanged += (_, e) => raised.Add(e.PropertyName);

        viewmodel.SetResultsByDenomination(table);

        Assert.Equal(new[] { nameof(DDSViewModel.ResultsByDenomination) }, raised);
        Assert.Equal(new[]
        {
            new[] { "NT", "0", "0", "0", "0" },
            new[] { "♠", "13", "0", "13", "0" },
            new[] { "♥", "0", "13", "0", "13" },
            new[] { "♦", "13", "0", "13", "0" },
            new[] { "♣", "0", "13", "0", "13" },
        }, viewmodel.ResultsByDenomination.Select(row => row.ToArray()).ToArray());
    }
}
