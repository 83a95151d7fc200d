using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.Bridge.Net5;

public static class DomainTypes
{
    /// <summary>
    /// One card of a deal with the seat that holds it; Value is the rank number, 2 for the two up to 14 for the ace.
    /// </summary>
    public class BridgeCards
    {
        public BridgeCards(PlayerDirection owner, Suit suit, int value)
        {
            Owner = owner;
            Suit = suit;
            Value = value;
        }

        public PlayerDirection Owner { get; }
        public Suit Suit { get; }
        public int Value { get; }
    }
}
