/*
 * Holds one card as a suit and a rank, plus a Tricks count that Create leaves at zero.
 */
using DdsWrapper;

namespace DdsWrapper
{
    public struct Card
    {
        public DDSCOMWrapper.Suit Suit;
        public DDSCOMWrapper.CardValue Rank;
        public int Tricks;

        public static Card Create(DDSCOMWrapper.Suit suit, DDSCOMWrapper.CardValue rank)
        {
            return new Card {Suit = suit, Rank = rank};
        }
    }
}
