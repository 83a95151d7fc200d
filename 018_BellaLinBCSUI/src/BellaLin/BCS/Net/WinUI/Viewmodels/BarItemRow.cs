using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.Net.WinUI.Viewmodels;

/// <summary>
/// Grid row for the Bar Item List. Holds the bar item and its pre-formatted price.
/// </summary>
public sealed class BarItemRow
{
    /// <summary>
    /// The price arrives already formatted, so the row never formats it and stays immutable once
    /// built.
    /// </summary>
    public BarItemRow(BarItemModel model, string formattedPrice)
    {
        Model          = model;
        FormattedPrice = formattedPrice;
    }

    public BarItemModel Model { get; }

    public string FormattedPrice { get; }
}
