using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Extensions;

public static class SuspicionExtensions
{
    /// <summary>
    /// Flags a played contract as suspicious when its tricks differ from the double-dummy tricks of the deal by at least the threshold
    /// (the no-trump threshold for no-trump contracts), and clears the flag otherwise. Results whose suspicion was allayed keep that.
    /// A result whose level changes is marked by SuspicionLevelHasChanged. Returns the suspicious results.
    /// </summary>
    public static List<TwinnedBoardResult> SetSuspiciousResults(this IEnumerable<TwinnedBoardResult> results, ISuspiciousContractSettings settings, BridgeHandrecord handrecord)
    {
        var suspicious = new List<TwinnedBoardResult>();
        foreach (var result in results)
        {
            var ns = result.NorthSouthResult;
            if (ns.HasSuspicionBeenAllayed || result.EastWestResult.HasSuspicionBeenAllayed) continue;
            var contract = ns.ToContract();
            var optimal = settings.UseDeviationFromDoubleDummyAnalysis && handrecord != null && contract.IsContract
                ? handrecord.GetOptimalTricks(contract.Declarer, contract.Denomination) : null;
            var threshold = contract.Denomination == BellaLin.Bridge.Net5.Interfaces.Denomination.NoTrump
                ? settings.DoubleDummyDeviationNoTrumpThreshold : settings.DoubleDummyDeviationTrumpThreshold;
            var level = optimal.HasValue && Math.Abs(ns.Tricks - optimal.Value) >= threshold ? SuspicionLevel.Suspicion : SuspicionLevel.None;
            if (ns.SuspicionLevel != level)
            {
                ns.SuspicionLevel = result.EastWestResult.SuspicionLevel = level;
                result.SuspicionLevelHasChanged = true;
            }
            if (level == SuspicionLevel.Suspicion) suspicious.Add(result);
        }
        return suspicious;
    }
}
