using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.Bridge.Net5.Domain;

/// <summary>
/// Writes a contract as the text fields of a scoring-file result row: "4 S X", "+1", "S10", and remarks for boards
/// not played, artificial scores and results entered in the wrong direction.
/// </summary>
public class BridgeContractWriter
{
    public (string Direction, string Contract, string Result, string LeadCard, string Remarks) Write(BridgeContract contract, bool isSwitched)
    {
        var seats = BcsPlayerDirectionDescriptor.Instance;
        var direction = seats.GetDescription(contract.Declarer == PlayerDirection.None ? PlayerDirection.North : contract.Declarer);
        string text = "", result = "", lead = "", remarks = "";
        if (contract.IsNatural)
        {
            text = $"{(int)contract.Level} {BcsDenominationDescriptor.Instance.GetDescription(contract.Denomination)} {(contract.Stake == ContractStake.Doubled ? "X" : contract.Stake == ContractStake.Redoubled ? "XX" : "")}".Trim();
            result = contract.ResultText();
            lead = contract.HasLeadCard() ? PbnSuitDescriptor.Instance.GetDescription(contract.LeadSuit) + contract.LeadCard.ToSuitString(CardSymbols.BwsSymbols()) : "";
        }
        else if (contract.Level == ContractLevel.Pass)
        {
            text = "PASS";
        }
        else if (contract.IsNotPlayed)
        {
            remarks = "Not played";
        }
        else if (contract.IsArtificial)
        {
            remarks = $"{contract.ArtifialScoretypeDescription(contract.ArtificialResultLevel)}-{contract.ArtifialScoretypeDescription(contract.OpponentArtificialResultLevel)}";
        }

        return (direction, text, result, lead, isSwitched ? "Wrong direction" : remarks);
    }
}
