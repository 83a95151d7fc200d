using System.Text.Json.Serialization.Metadata;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>Suit and HCP text for one board hand; used for print snapshots so the renderer does not need a live <see cref="BellaLin.BCS.UI.Models.BoardProfile"/>.</summary>
public sealed record HandSnapshot(
    string Spades,
    string Hearts,
    string Diamonds,
    string Clubs,
    string HCPs);
