using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport;

public partial class PbnToHandrecordConverter
{
    private static readonly Suit[] PbnSuitOrder = { Suit.Spades, Suit.Hearts, Suit.Diamonds, Suit.Clubs };

    /// <summary>
    /// Deals the hands of a PBN deal clockwise from the seat named before the colon; each hand lists its suits
    /// spades first, separated by dots. A hand written as "-" is unknown and stays empty.
    /// </summary>
    private void FillHands(BridgeHandrecord hr, string[] firstRow, string[] secondRow, string dealStart)
    {
        var seat = HandrecordImportSupport.TranslateDealer(dealStart.Trim().ToUpper());
        foreach (var hand in firstRow.Concat(secondRow).Where(hand => !string.IsNullOrWhiteSpace(hand)))
        {
            if (hand != "-")
            {
                var suits = hand.Split('.');
                if (suits.Length != 4)
                {
                    throw new FormatException($"The hand '{hand}' does not hold four suits.");
                }

                for (var i = 0; i < 4; i++)
                {
                    hr.SetSuit(seat, PbnSuitOrder[i], BridgeHandrecord.SetCard(suits[i].ToIndividualCards(_cSymbols).ToList()));
                }
            }

            seat = seat == PlayerDirection.West ? PlayerDirection.North : seat + 1;
        }
    }
}
