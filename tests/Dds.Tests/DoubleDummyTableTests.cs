using System;
using DdsWrapper;
using Xunit;

public class DoubleDummyTableTests
{
    private const int FullSuit = 0x7FFC; // ranks 2..ace as DDS bits 2..14

    [Fact]
    public void CalculateDeal_GivesTricksPerStrainAndSeat()
    {
        // North holds all spades, East all hearts, South all diamonds, West all clubs.
        var deal = new int[4, 4];
        for (var hand = 0; hand < 4; hand++)
            deal[hand, hand] = FullSuit;
        var table = new int[5, 4];

        var rc = new DDSCOMWrapper().CalculateDeal(deal, ref table, DDSCOMWrapper.Vulnerable.None);

        Assert.Equal(DDSCOMWrapper.ReturnCode.NoFault, rc);
        // Rows: spades, hearts, diamonds, clubs, notrump; columns: N, E, S, W.
        Assert.Equal(new[,] { { 13, 0, 13, 0 }, { 0, 13, 0, 13 }, { 13, 0, 13, 0 }, { 0, 13, 0, 13 }, { 0, 0, 0, 0 } }, table);
    }

    [Fact]
    public void CalculateDeals_ThrowsWhenTheSolverRejectsADeal()
    {
        // West holds no cards, so DDS rejects the deal (wrong card count) and fills no table.
        var deal = new int[4, 4];
        for (var hand = 0; hand < 3; hand++)
            deal[hand, hand] = FullSuit;

        Assert.Throws<InvalidOperationException>(() => new DDSCOMWrapper().CalculateDeals(new[] { deal }, DDSCOMWrapper.Vulnerable.None));
    }
}
