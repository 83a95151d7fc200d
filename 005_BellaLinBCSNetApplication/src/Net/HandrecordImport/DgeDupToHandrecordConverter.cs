/*
 * Reads four consecutive 17-character hand blocks (North, East, South, West) starting at an offset
 * set by the subclass. Each block holds the four suits in order: spades, hearts, diamonds, clubs.
 * The suits are separated by the control characters 0x6, 0x3, 0x4 and 0x5. SetSingleHand finds
 * these markers and copies the text between them into the matching suit fields of a shared
 * TextHandrecord.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using Microsoft.VisualBasic;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport
{
  public abstract class DgeDupToHandrecordConverter : IToHandrecordConverter
  {
    /// <summary>
    /// Set by the subclass constructor: 0 or 78.
    /// </summary>
    protected int _firstRelevantPosition;
    /// <summary>
    /// The record must hold at least _firstRelevantPosition + 68 characters, or Substring throws.
    /// </summary>
    public BridgeHandrecord ProcessSingleHand(string element)
    {
      TextHandrecord handrecord = new TextHandrecord();

      #pragma warning disable CA1806

      element.Substring(0, 17);
      
      // NORTH (Spades, Hearts, Diamonds, Clubs)
      SetSingleHand(handrecord, element.Substring(0 + _firstRelevantPosition, 17), PlayerDirection.North);
      // EAST (Spades, Hearts, Diamonds, Clubs)
      SetSingleHand(handrecord, element.Substring(17 + _firstRelevantPosition, 17), PlayerDirection.East);
      // SOUTH (Spades, Hearts, Diamonds, Clubs)
      SetSingleHand(handrecord, element.Substring(34 + _firstRelevantPosition, 17), PlayerDirection.South);
      // WEST (Spades, Hearts, Diamonds, Clubs)
      SetSingleHand(handrecord, element.Substring(51 + _firstRelevantPosition, 17), PlayerDirection.West);
      return handrecord.ToBridgeHandrecord();
    }

    /// <summary>
    /// Changes the passed record in place and returns that same instance.
    /// </summary>
    private TextHandrecord SetSingleHand(TextHandrecord handrecord, string handText, PlayerDirection direction)
    {
      string charSTX = ((char)0x6).ToString();
      string charETX = ((char)0x3).ToString(); // end of text character
      string charEOT = ((char)0x4).ToString(); // end of transmission character
      string charENQ = ((char)0x5).ToString(); // enquiry

      // InStr returns a 1-based position, or 0 when the marker is absent. Because of this, using
      // the position as a 0-based Substring start skips the marker itself.
      int InstrSTX = Strings.InStr(handText, charSTX, CompareMethod.Binary);
      int InstrETX = Strings.InStr(handText, charETX, CompareMethod.Binary);
      int InstrEOT = Strings.InStr(handText, charEOT, CompareMethod.Binary);
      int InstrENQ = Strings.InStr(handText, charENQ, CompareMethod.Binary);
      
      // For example, with 0x6 at index 0 (InStr 1) and 0x3 at index 4 (InStr 5), Substring(1, 3)
      // takes indexes 1–3. A missing or misordered marker makes a length negative, and Substring
      // throws.
      string spades = handText.Substring(InstrSTX, InstrETX - InstrSTX - 1);
      string hearts = handText.Substring(InstrETX, InstrEOT - InstrETX - 1);
      string diamonds = handText.Substring(InstrEOT, InstrENQ - InstrEOT - 1);
      // Clubs run from just after 0x5 to the end of the block. For example, InStr 12 gives
      // Substring(12, 5), which covers indexes 12–16.
      string clubs = handText.Substring(InstrENQ, 17 - InstrENQ);

      switch (direction)
      {
        case PlayerDirection.North:
          handrecord.NorthSpades = spades;
          handrecord.NorthHearts = hearts;
          handrecord.NorthDiamonds = diamonds;
          handrecord.NorthClubs = clubs;
          break;

        case PlayerDirection.East:
          handrecord.EastSpades = spades;
          handrecord.EastHearts = hearts;
          handrecord.EastDiamonds = diamonds;
          handrecord.EastClubs = clubs;
          break;

        case PlayerDirection.South:
          handrecord.SouthSpades = spades;
          handrecord.SouthHearts = hearts;
          handrecord.SouthDiamonds = diamonds;
          handrecord.SouthClubs = clubs;
          break;

        case PlayerDirection.West:
          handrecord.WestSpades = spades;
          handrecord.WestHearts = hearts;
          handrecord.WestDiamonds = diamonds;
          handrecord.WestClubs = clubs;
          break;
      }

      return handrecord;
    }
  }
}
