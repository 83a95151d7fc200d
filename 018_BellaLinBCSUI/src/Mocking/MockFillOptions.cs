namespace BellaLin.BCS.UI.Mocking;

/// <summary>
/// Which parts of the BWS workspace should be replaced with generated mock data.
/// Default is everything.
/// </summary>
public sealed class MockFillOptions
{
    /// <summary>True when at least one area is requested.</summary>
    public bool Any => Players || HandRecords || BoardResults;

    /// <summary>Player contestants and participants.</summary>
    public bool Players { get; init; } = true;

    /// <summary>Board hand records.</summary>
    public bool HandRecords { get; init; } = true;

    /// <summary>Board results.</summary>
    public bool BoardResults { get; init; } = true;
}
