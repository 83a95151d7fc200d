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
    /// Flags a played contract of a board as suspicious when its tricks differ from the double-dummy tricks of the deal by at least the
    /// double-dummy threshold, or when its tricks and the most tricks the other side took in the same denomination in the board's other
    /// results add up to at least the total-tricks threshold (each the no-trump threshold for no-trump contracts); clears the flag
    /// otherwise. Results whose suspicion was allayed keep that.
    /// A result whose level changes is marked by SuspicionLevelHasChanged. Returns the suspicious results.
    /// </summary>
    public static List<TwinnedBoardResult> SetSuspiciousResults(this IEnumerable<TwinnedBoardResult> results, ISuspiciousContractSettings settings, BridgeHandrecord handrecord)
    {
        var suspicious = new List<TwinnedBoardResult>();
        var played = results.Select(r => (Contract: r.NorthSouthResult.ToContract(), r.NorthSouthResult.Tricks)).Where(p => p.Contract.IsContract).ToList();
        foreach (var result in results)
        {
            var ns = result.NorthSouthResult;
            if (ns.HasSuspicionBeenAllayed || result.EastWestResult.HasSuspicionBeenAllayed) continue;
            var contract = ns.ToContract();
            var optimal = settings.UseDeviationFromDoubleDummyAnalysis && handrecord != null && contract.IsContract
                ? handrecord.GetOptimalTricks(contract.Declarer, contract.Denomination) : null;
            var otherSide = settings.UseTotalNortSouthAndEastWestTricks && contract.IsContract
                ? played.Where(p => p.Contract.Denomination == contract.Denomination && p.Contract.DeclaringSide != contract.DeclaringSide).Max(p => (int?)p.Tricks) : null;
            var noTrump = contract.Denomination == BellaLin.Bridge.Net5.Interfaces.Denomination.NoTrump;
            var threshold = noTrump ? settings.DoubleDummyDeviationNoTrumpThreshold : settings.DoubleDummyDeviationTrumpThreshold;
            var totalThreshold = noTrump ? settings.TotalNsEwNoTrumpContractThreshold : settings.TotalNsEwTrumpContractThreshold;
            var level = (optimal.HasValue && Math.Abs(ns.Tricks - optimal.Value) >= threshold)
                || (otherSide.HasValue && ns.Tricks + otherSide.Value >= totalThreshold) ? SuspicionLevel.Suspicion : SuspicionLevel.None;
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
