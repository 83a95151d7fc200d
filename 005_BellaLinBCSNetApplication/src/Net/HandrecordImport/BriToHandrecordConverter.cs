/*
 * Decodes one text record into a hand record by reading its first 78 characters as 39 two-digit
 * card numbers from 1 to 52. Each number fixes a rank and a suit, and its position fixes the hand:
 * the first 13 go to North, the next 13 to East and the last 13 to South. The rank letters are
 * appended to the matching suit strings of a TextHandrecord, which is then converted. This method
 * assigns no cards to West.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
  public class BriToHandrecordConverter : IToHandrecordConverter
  {
    public BridgeHandrecord ProcessSingleHand(string element)
    {
      BridgeHandrecord briHandrecord = new BridgeHandrecord();

      TextHandrecord handrecord = new TextHandrecord();

      int counter = 0;
      // Substring throws if the record is shorter than 78 characters; the 78 characters are taken
      // in two-character pieces.
      foreach (string reversedChars in element.Substring(0, 78).SplitString(2))
      {
        // The card index picks the hand: indexes 0–12 give 1, 13–25 give 2 and 26–38 give 3.
        PlayerDirection playerdirection = (PlayerDirection)(counter / 13 + 1);
        int cardvalue = reversedChars.ToInteger();
        // Numbers 1–13 give ranks A down to 2, and 14 starts again at A. A value of 0 gives index
        // -1, so Substring throws.
        string cardrank = "AKQJT98765432".Substring(((cardvalue - 1) % 13), 1);
        // Numbers 1–13 give suit 4, 14–26 give 3, 27–39 give 2 and 40–52 give 1. For example, 27
        // gives rank A and suit 2.
        Suit cardsuit = (Suit)(4 - ((cardvalue - 1) / 13));

        // Only three directions can occur, because the counter stops at 38.
        switch (playerdirection)
        {
          case PlayerDirection.North:
            switch (cardsuit)
            {
              case Suit.Spades:
                handrecord.NorthSpades += cardrank;
                break;

              case Suit.Hearts:
                handrecord.NorthHearts += cardrank;
                break;

              case Suit.Diamonds:
                handrecord.NorthDiamonds += cardrank;
                break;

              case Suit.Clubs:
                handrecord.NorthClubs += cardrank;
                break;

              default:
                throw new System.InvalidOperationException("Invalid suit");
            }

            break;

          case PlayerDirection.East:
            switch (cardsuit)
            {
              case Suit.Spades:
                handrecord.EastSpades += cardrank;
                break;

              case Suit.Hearts:
                handrecord.EastHearts += cardrank;
                break;

              case Suit.Diamonds:
                handrecord.EastDiamonds += cardrank;
                break;

              case Suit.Clubs:
                handrecord.EastClubs += cardrank;
                break;

              default:
                throw new System.InvalidOperationException("Invalid suit");
            }

            break;

          case PlayerDirection.South:
            switch (cardsuit)
            {
              case Suit.Spades:
                handrecord.SouthSpades += cardrank;
                break;

              case Suit.Hearts:
                handrecord.SouthHearts += cardrank;
                break;

              case Suit.Diamonds:
                handrecord.SouthDiamonds += cardrank;
                break;

              case Suit.Clubs:
                handrecord.SouthClubs += cardrank;
                break;

              default:
                throw new System.InvalidOperationException("Invalid suit");
            }

            break;
        }

        counter++;
      }

      // Within each suit, the ranks appear in the order the numbers occur in the record.
      return handrecord.ToBridgeHandrecord();
    }
  }
}
