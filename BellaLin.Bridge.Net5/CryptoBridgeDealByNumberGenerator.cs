using System.Numerics;
using System.Security.Cryptography;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.Bridge.Net5;

/// <summary>
/// Random deals: a deal number drawn with a cryptographic random generator, equally likely among all possible deals,
/// turned into the deal it numbers.
/// </summary>
public class CryptoBridgeDealByNumberGenerator
{
    private static readonly BigInteger NumberOfDeals = Deals(13, 13, 13, 13);

    public BridgeHandrecord GetRandomHandrecord()
    {
        var bytes = new byte[16];
        BigInteger number;
        do
        {
            RandomNumberGenerator.Fill(bytes);
            number = new BigInteger(bytes, isUnsigned: true);
        }
        while (number >= BigInteger.Pow(2, 128) / NumberOfDeals * NumberOfDeals);

        return FromNumber(number % NumberOfDeals);
    }

    /// <summary>
    /// Gives each card, ace of spades first, to the seat whose share of the remaining deals holds the number.
    /// </summary>
    private static BridgeHandrecord FromNumber(BigInteger number)
    {
        var handrecord = new BridgeHandrecord();
        handrecord.ClearToVoids();
        var free = new[] { 13, 13, 13, 13 };
        foreach (var suit in new[] { Suit.Spades, Suit.Hearts, Suit.Diamonds, Suit.Clubs })
        {
            foreach (var card in CardSymbols.Ranks)
            {
                for (var seat = 0; seat < 4; seat++)
                {
                    if (free[seat] == 0)
                    {
                        continue;
                    }

                    free[seat]--;
                    var share = Deals(free[0], free[1], free[2], free[3]);
                    if (number < share)
                    {
                        var owner = (PlayerDirection)(seat + 1);
                        handrecord.SetSuit(owner, suit, (handrecord.GetSuit(owner, suit) ?? CardFlags.None) | card);
                        break;
                    }

                    number -= share;
                    free[seat]++;
                }
            }
        }

        return handrecord;
    }

    /// <summary>The number of ways to deal n+e+s+w cards into hands of those sizes.</summary>
    private static BigInteger Deals(int n, int e, int s, int w) => Factorial(n + e + s + w) / (Factorial(n) * Factorial(e) * Factorial(s) * Factorial(w));

    private static BigInteger Factorial(int n) => n <= 1 ? BigInteger.One : n * Factorial(n - 1);
}
