/*
 * Builds a 33-byte checksum block from result rows and maps direction codes to localized short
 * labels. The checksum masks a 30-character digest of the rows with a byte stream derived from two
 * seed bytes, then stores both seeds beside it.
 */
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Properties;
using BellaLin.Framework.Net5.Extensions;
using static Microsoft.VisualBasic.VBMath;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

/// <summary>
/// Support methods for encoding and generating for the BWS file
/// </summary>
public static class DapperBwsSupport
{
    public static byte[] CalculateChecksums(List<ReceivedData> firstAndLastResults, byte? parRandom1 = null,
        byte? parRandom2 = null)
    {
        // Index 0 of img is never written, so the data occupies indices 1 to 30.
        var img = new byte[31];
        var final = new byte[33];
        var d = "";
        // Giving both seeds makes the output repeatable. Any missing seed is drawn as 0 to 255
        // from the reseeded generator.
        Randomize();
        byte try1, try2, try3, tmp;
        if (parRandom1 == null)
            try1 = (byte)(Rnd() * 256);
        else
            try1 = parRandom1.Value;
        if (parRandom2 == null)
            try2 = (byte)(Rnd() * 256);
        else
            try2 = parRandom2.Value;
        foreach (var r in firstAndLastResults.OrderBy(r => r.ID))
            d = d + r.ID + r.Section + r.Table + r.Round + r.Board + r.PairNS +
                r.PairEW + r.Declarer + r.NS_EW.ToNonNullable("") + r.Contract.ToNonNullable("") +
                r.Result.ToNonNullable("");
        // Padding and then cutting fixes the length at 30. For example, a 12-character digest
        // becomes those characters plus 18 zeros.
        d += new string('0', 30);
        d = d[..30];
        for (var i = 1; i <= 30; i++) img[i] = (byte)d.ToCharArray()[i - 1];
        try3 = try2;
        tmp = try1;
        var one = (byte)1;
        // Each pass rotates the three state bytes, then mixes shifted bits of tmp with bits of
        // one. Casting one/128d to byte keeps the integer part, so one=200 gives 1.
        for (var i = 1; i <= 30; i++)
        {
            var previous = one;
            one = try3;
            try3 = tmp;
            tmp = previous;
            tmp = (byte)(tmp ^ ((tmp & 127) * 2) ^ (byte)(one / 128d) ^ ((tmp & 63) * 4) ^ (byte)(one / 64d) ^
                ((tmp & 1) * 128) ^ (byte)(one / 2d));
            final[i] = (byte)(img[i] ^ tmp);
        }
        // The seeds sit at both ends, and final[32] stays zero.
        final[0] = try2;
        final[31] = try1;
        return final;
    }

    public static string GetDirectionText(string direction)
    {
        switch (direction)
        {
            case "N":
                return Resources.Logging_North_Short;
            case "S":
                return Resources.Logging_South_Short;
            case "E":
                return Resources.Logging_East_Short;
            case "W":
                return Resources.Logging_West_Short;
            case "NS":
                return Resources.Logging_NorthSouth_Short;
            case "EW":
                return Resources.Logging_EastWest_Short;
            // Any other code, null included, yields an empty string.
            default:
                return "";
        }
    }
}
