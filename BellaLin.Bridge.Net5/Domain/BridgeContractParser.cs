using System.Linq;
using System.Text.RegularExpressions;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.Bridge.Net5.Domain;

/// <summary>
/// Reads a result typed as one text: "3NTxS-1HK" (contract, declarer, result, optional lead), "Pass", "NP"/"NG" for a
/// board not played, or "60%" / "60%40%" for an artificial score.
/// </summary>
public class BridgeContractParser
{
    public const string ArtificialScorePattern = "^(40|50|60)%((40|50|60)%)?$";
    public const string NoPlayScorePattern = "^(NP|NG)$";
    private const string ContractPattern = "^([1-7])(NT|[SHDC])(XX|X)?([NESW])(=|[+-][0-9]{1,2})(?:([SHDC])(10|[AKQJT2-9]))?$";

    /// <summary>The contract, or null when the text is not a result.</summary>
    public BridgeContract Parse(string text)
    {
        text = (text ?? "").Trim().ToUpper();
        if (text == "PASS")
        {
            return BridgeContract.PassedBoard(PairDirection.None);
        }
        if (Regex.IsMatch(text, NoPlayScorePattern))
        {
            return BridgeContract.CancelledBoard();
        }

        var artificial = Regex.Match(text, ArtificialScorePattern);
        if (artificial.Success)
        {
            var contract = new BridgeContract();
            contract.SetArtificialResult(ToArtificial(artificial.Groups[1].Value),
                artificial.Groups[3].Success ? ToArtificial(artificial.Groups[3].Value) : null);
            return contract;
        }

        var match = Regex.Match(text, ContractPattern);
        if (!match.Success)
        {
            return null;
        }

        var declarer = (PlayerDirection)("NESW".IndexOf(match.Groups[4].Value[0]) + 1);
        var result = new BridgeContract
        {
            Level = (ContractLevel)int.Parse(match.Groups[1].Value),
            Denomination = match.Groups[2].Value == "NT" ? Denomination.NoTrump : (Denomination)(4 - "SHDC".IndexOf(match.Groups[2].Value[0])),
            Stake = match.Groups[3].Value switch { "X" => ContractStake.Doubled, "XX" => ContractStake.Redoubled, _ => ContractStake.Undoubled },
            Declarer = declarer,
            DeclaringSide = ParseDirection(match.Groups[4].Value)
        };
        result.CalculateTotalTricks(match.Groups[5].Value == "=" ? 0 : int.Parse(match.Groups[5].Value));
        if (result.TricksMade is < 0 or > (ContractTricksMade)13)
        {
            return null;
        }
        if (match.Groups[6].Success)
        {
            result.LeadSuit = (Suit)(4 - "SHDC".IndexOf(match.Groups[6].Value[0]));
            result.LeadCard = match.Groups[7].Value.Replace("10", "T").ToIndividualCards(CardSymbols.PbnSymbols()).Single();
        }
        return result;
    }

    /// <summary>The side of a seat or pair text: N, S or NS give North-South, E, W or EW East-West.</summary>
    public PairDirection ParseDirection(string text) => (text ?? "").Trim().ToUpper() switch
    {
        "N" or "S" or "NS" => PairDirection.NorthSouth,
        "E" or "W" or "EW" => PairDirection.EastWest,
        _ => PairDirection.None
    };

    private static ArtificialScoreType ToArtificial(string percentage) => percentage switch
    {
        "40" => ArtificialScoreType.Artificial40,
        "50" => ArtificialScoreType.Artificial50,
        _ => ArtificialScoreType.Artificial60
    };
}
