/*
 * Holds a deal as sixteen suit strings and converts it into a BridgeHandrecord. North, East and
 * South suits are parsed with PBN card symbols. West's suits are derived from the other three
 * seats, not read from the West fields.
 */
using System.Linq;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Net.HandrecordImport;

public class TextHandrecord
{
    /// <summary>
    /// These are public fields with no checks of their own; a caller sets North, East and South
    /// before calling ToBridgeHandrecord.
    /// </summary>
    public string NorthSpades;
    public string NorthHearts;
    public string NorthDiamonds;
    public string NorthClubs;

    public string EastSpades;
    public string EastHearts;
    public string EastDiamonds;
    public string EastClubs;

    public string SouthSpades;
    public string SouthHearts;
    public string SouthDiamonds;
    public string SouthClubs;

    /// <summary>
    /// ToBridgeHandrecord never reads these West fields; whatever they hold, West comes from the
    /// other seats.
    /// </summary>
    public string WestSpades;
    public string WestHearts;
    public string WestDiamonds;
    public string WestClubs;

    public BridgeHandrecord ToBridgeHandrecord()
    {

        var br = new BridgeHandrecord();

        // Each suit string is split into individual cards using PBN symbols and passed to SetCard.
        // A new symbol set is created for each of the twelve calls.
        br.NorthSpades = BridgeHandrecord.SetCard(NorthSpades.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());
        br.NorthHearts = BridgeHandrecord.SetCard(NorthHearts.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());
        br.NorthDiamonds = BridgeHandrecord.SetCard(NorthDiamonds.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());
        br.NorthClubs = BridgeHandrecord.SetCard(NorthClubs.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());

        br.EastSpades = BridgeHandrecord.SetCard(EastSpades.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());
        br.EastHearts = BridgeHandrecord.SetCard(EastHearts.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());
        br.EastDiamonds = BridgeHandrecord.SetCard(EastDiamonds.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());
        br.EastClubs = BridgeHandrecord.SetCard(EastClubs.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());

        br.SouthSpades = BridgeHandrecord.SetCard(SouthSpades.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());
        br.SouthHearts = BridgeHandrecord.SetCard(SouthHearts.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());
        br.SouthDiamonds = BridgeHandrecord.SetCard(SouthDiamonds.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());
        br.SouthClubs = BridgeHandrecord.SetCard(SouthClubs.ToIndividualCards(CardSymbols.PbnSymbols()).ToList());

        // Each West suit is computed from what North, East and South hold in that suit, so these
        // lines must follow the twelve assignments above.
        br.WestSpades = BridgeHandrecord.CalculateRemainingHand(br.NorthSpades, br.EastSpades, br.SouthSpades);
        br.WestHearts = BridgeHandrecord.CalculateRemainingHand(br.NorthHearts, br.EastHearts, br.SouthHearts);
        br.WestDiamonds = BridgeHandrecord.CalculateRemainingHand(br.NorthDiamonds, br.EastDiamonds, br.SouthDiamonds);
        br.WestClubs = BridgeHandrecord.CalculateRemainingHand(br.NorthClubs, br.EastClubs, br.SouthClubs);

        return br;
    }
}
