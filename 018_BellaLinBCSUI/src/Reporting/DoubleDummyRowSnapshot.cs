using System.Text.Json.Serialization.Metadata;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>One denomination row for a print snapshot (same data as <see cref="BellaLin.BCS.UI.Models.DoubleDummyRow"/>).</summary>
public sealed record DoubleDummyRowSnapshot(
    string Denomination,
    string North,
    string East,
    string South,
    string West);
