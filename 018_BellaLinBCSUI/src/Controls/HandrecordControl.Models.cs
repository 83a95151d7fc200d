// The row models that HandrecordControl builds and shows, written from the control that uses them.
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// One hand of a deal: the direction, its high-card points and its four suits in display order.
/// </summary>
public class HandContainer
{
    public string DirectionSymbol { get; set; }

    public string HCPs { get; set; }

    public List<SuitContainer> Suits { get; } = new();
}

/// <summary>
/// One suit of a hand: the suit symbol with its brush, and the cards held.
/// </summary>
public class SuitContainer
{
    public string SuitSymbol { get; set; }

    public string Suit { get; set; }

    public Brush SuitBrush { get; set; }
}

/// <summary>
/// One denomination of the double-dummy table, with the contract level each direction makes.
/// </summary>
public class DdRow
{
    public string Denomination { get; set; }

    public string North { get; set; }

    public string East { get; set; }

    public string South { get; set; }

    public string West { get; set; }
}
