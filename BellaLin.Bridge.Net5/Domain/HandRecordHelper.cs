using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BellaLin.Bridge.Net5.Interfaces;
using DdsWrapper;
using Vulnerable = DdsWrapper.DDSCOMWrapper.Vulnerable;

namespace BellaLin.Bridge.Net5.Domain;

/// <summary>
/// Double-dummy analysis of hand records with the DDS solver (004 DdsWrapper).
/// </summary>
public static class HandRecordHelper
{
    private static readonly PlayerDirection[] Seats = { PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West };
    private static readonly Suit[] DdsSuits = { Suit.Spades, Suit.Hearts, Suit.Diamonds, Suit.Clubs };
    private static readonly Denomination[] DdsDenominations = { Denomination.Spades, Denomination.Hearts, Denomination.Diamonds, Denomination.Clubs, Denomination.NoTrump };

    /// <summary>
    /// Sets the optimal tricks of every complete deal (four hands of 13 different cards); others are left as they are.
    /// With best contracts the deals go to the solver in batches per vulnerability and get their par score too.
    /// </summary>
    public static Task CalculateOptimalContracts(List<BridgeHandrecord> handrecords, IProgress<BridgeHandrecord> progress = null, bool calculateBestContracts = false)
    {
        return Task.Run(() =>
        {
            var wrapper = new DDSCOMWrapper();
            var valid = handrecords.Where(hr => hr.IsNotEmptyAndValid()).ToList();
            if (!calculateBestContracts)
            {
                foreach (var handrecord in valid)
                {
                    var results = new int[5, 4];
                    if (wrapper.CalculateDeal(ToDeal(handrecord), ref results, ToVulnerable(handrecord.Vulnerability)) == DDSCOMWrapper.ReturnCode.NoFault)
                    {
                        Store(handrecord, results);
                    }
                    progress?.Report(handrecord);
                }
                return;
            }

            foreach (var group in valid.GroupBy(hr => ToVulnerable(hr.Vulnerability)))
            {
                foreach (var chunk in group.Chunk(TableDeals.FixedNumberOfDeals))
                {
                    var (tables, pars) = wrapper.CalculateDeals(chunk.Select(ToDeal).ToList(), group.Key);
                    for (var i = 0; i < chunk.Length; i++)
                    {
                        Store(chunk[i], tables.Results[i].ConvertToTwoDimensionalArray());
                        chunk[i].ParScore = pars.Count == chunk.Length ? pars[i].MasterResults[0].Score : null;
                        progress?.Report(chunk[i]);
                    }
                }
            }
        });
    }

    /// <summary>The holdings as the solver reads them: [seat N, E, S, W; suit S, H, D, C], ranks as bits 2 to 14.</summary>
    private static int[,] ToDeal(BridgeHandrecord handrecord)
    {
        var deal = new int[4, 4];
        for (var seat = 0; seat < 4; seat++)
        {
            for (var suit = 0; suit < 4; suit++)
            {
                deal[seat, suit] = (int)(handrecord.GetSuit(Seats[seat], DdsSuits[suit]) ?? CardFlags.None);
            }
        }
        return deal;
    }

    /// <summary>Rows are S, H, D, C, NT; columns the declarers N, E, S, W.</summary>
    private static void Store(BridgeHandrecord handrecord, int[,] results)
    {
        for (var denomination = 0; denomination < 5; denomination++)
        {
            for (var seat = 0; seat < 4; seat++)
            {
                handrecord.SetOptimalTricks(Seats[seat], DdsDenominations[denomination], results[denomination, seat]);
            }
        }
    }

    private static Vulnerable ToVulnerable(VulnerabilityFlags vulnerability) => vulnerability switch
    {
        VulnerabilityFlags.VulnerableNorthSouth => Vulnerable.NSOnly,
        VulnerabilityFlags.VulnerableEastWest => Vulnerable.EWOnly,
        VulnerabilityFlags.VulnerableNorthSouth | VulnerabilityFlags.VulnerableEastWest => Vulnerable.Both,
        _ => Vulnerable.None
    };
}
