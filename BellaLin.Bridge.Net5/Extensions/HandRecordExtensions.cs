using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.Bridge.Net5.Extensions;

/// <summary>
/// Dealer and vulnerability of a board number by the usual rotation: the dealer moves clockwise from North on board 1,
/// the vulnerability repeats every 16 boards.
/// </summary>
public static class HandRecordExtensions
{
    private static readonly VulnerabilityFlags[] VulnerabilityCycle =
    {
        VulnerabilityFlags.None, VulnerabilityFlags.VulnerableNorthSouth, VulnerabilityFlags.VulnerableEastWest, Both,
        VulnerabilityFlags.VulnerableNorthSouth, VulnerabilityFlags.VulnerableEastWest, Both, VulnerabilityFlags.None,
        VulnerabilityFlags.VulnerableEastWest, Both, VulnerabilityFlags.None, VulnerabilityFlags.VulnerableNorthSouth,
        Both, VulnerabilityFlags.None, VulnerabilityFlags.VulnerableNorthSouth, VulnerabilityFlags.VulnerableEastWest
    };

    private const VulnerabilityFlags Both = VulnerabilityFlags.VulnerableNorthSouth | VulnerabilityFlags.VulnerableEastWest;

    public static VulnerabilityFlags Vulnerability(this int boardNumber) => VulnerabilityCycle[Cycle(boardNumber, 16)];

    public static VulnerabilityFlags Vulnerability(this int? boardNumber) => (boardNumber ?? 1).Vulnerability();

    public static PlayerDirection GetDealer(this int boardNumber) => (PlayerDirection)(Cycle(boardNumber, 4) + 1);

    private static int Cycle(int boardNumber, int length) => (((boardNumber - 1) % length) + length) % length;
}
