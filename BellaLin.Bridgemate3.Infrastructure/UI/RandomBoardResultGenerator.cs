using System;
using System.Collections.Generic;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Util;

/// <summary>Random played results for mock events, where no hand record says what the board makes.</summary>
public static class RandomBoardResultGenerator
{
    /// <summary>A random contract by a random declarer, made or going down by up to two tricks; the result from both sides.</summary>
    public static List<BoardResultModel> GetRandomResult(bool isSwitched, string section, int table, int round, int board, int pairNorthSouth, int pairEastWest)
    {
        var rng = Random.Shared;
        var level = rng.Next(1, 8);
        var northSouth = new BoardResultModel(DateTime.Now.Ticks, 0, section, table, round, board, B3I_ScoringSide.NS, B3I_Source.Mocking, isSwitched)
        {
            Level = (B3I_ContractLevel)level,
            Denomination = (B3I_Denomination)rng.Next(1, 6),
            Stake = B3I_Stake.Undoubled,
            Tricks = Math.Clamp(6 + level + rng.Next(-2, 3), 0, 13),
            DeclarerDirection = (B3I_Direction)rng.Next(1, 5),
            LeadCardSuit = (B3I_Suit)rng.Next(1, 5),
            LeadCardRank = (B3I_CardRank)rng.Next(2, 15)
        };
        northSouth.SetContestants(pairNorthSouth, pairEastWest);
        return new List<BoardResultModel> { northSouth, northSouth.GetInvertedClone(pairEastWest) };
    }
}
