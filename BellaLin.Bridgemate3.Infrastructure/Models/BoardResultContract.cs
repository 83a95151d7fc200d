using System;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>Conversion between the stored result fields and a bridge contract.</summary>
public partial class BoardResultModel
{
    public BoardResultModel(long tickId, long id, string sectionLetterId, int tableNumberId, int roundId, int boardId,
        B3I_ScoringSide scoringSide, BridgeContract contract, B3I_Source source, bool isSwitched)
        : this(tickId, id, sectionLetterId, tableNumberId, roundId, boardId, scoringSide, source, isSwitched) => ApplyContract(contract);

    public BoardResultModel(SaveBoardResultEventQueueItem item) : this((BoardEventQueueItem)item)
    {
        ApplyContract(item.Contract);
        PairPlayer = item.PairNS ?? 0;
        Opponent = item.PairEW ?? 0;
        PairSwitch = item.IsSwitched;
        SuspicionLevel = item.SuspicionLevel;
    }

    public BridgeContract ToContract()
    {
        var contract = new BridgeContract
        {
            Denomination = (Denomination)(int)Denomination,
            Stake = (ContractStake)(int)Stake,
            Declarer = DeclarerDirection is >= B3I_Direction.North and <= B3I_Direction.West ? (PlayerDirection)(int)DeclarerDirection : PlayerDirection.None,
            DeclaringSide = DeclarerDirection is B3I_Direction.North or B3I_Direction.South ? PairDirection.NorthSouth
                : DeclarerDirection is B3I_Direction.East or B3I_Direction.West ? PairDirection.EastWest : PairDirection.None,
            IsSwitched = PairSwitch,
            LeadSuit = (Suit)(int)LeadCardSuit,
            LeadCard = LeadCardRank is >= B3I_CardRank.Two and <= B3I_CardRank.Ace ? (CardFlags)(1 << (int)LeadCardRank) : CardFlags.None
        };
        if (Level is >= B3I_ContractLevel.Level1 and <= B3I_ContractLevel.Level7)
        {
            contract.Level = (ContractLevel)(int)Level;
            contract.TricksMade = (ContractTricksMade)Tricks;
        }
        else if (IsArtificial) contract.SetArtificialResult(ToArtificial(Level), OpponentArtificialResult.HasValue ? ToArtificial(OpponentArtificialResult.Value) : null);
        else contract.Level = Level == B3I_ContractLevel.Pass ? ContractLevel.Pass : ContractLevel.NoPlay;
        return contract;
    }

    private void ApplyContract(BridgeContract contract)
    {
        if (contract == null) return;
        Level = contract.Level == ContractLevel.Artificial ? contract.ArtificialResultLevel.ConvertToInfrastructure() : contract.Level.ConvertToInfrastructure();
        OpponentArtificialResult = contract.IsArtificial ? contract.OpponentArtificialResultLevel.ConvertToInfrastructure() : null;
        Denomination = contract.Denomination.ConvertToInfrastructure();
        Stake = contract.Stake.ConvertToInfrastructure();
        Tricks = contract.TricksMade == ContractTricksMade.UnKnown ? 0 : (int)contract.TricksMade;
        DeclarerDirection = contract.Declarer != PlayerDirection.None ? (B3I_Direction)(int)contract.Declarer
            : contract.DeclaringSide == PairDirection.EastWest ? B3I_Direction.East : contract.DeclaringSide == PairDirection.NorthSouth ? B3I_Direction.North : B3I_Direction.None;
        LeadCardSuit = contract.LeadSuit.ConvertToInfrastructure();
        LeadCardRank = contract.LeadCard == CardFlags.None ? B3I_CardRank.Undefined : (B3I_CardRank)System.Numerics.BitOperations.Log2((uint)contract.LeadCard);
    }

    private static ArtificialScoreType ToArtificial(B3I_ContractLevel level) => level switch
    {
        B3I_ContractLevel.Artificial40 => ArtificialScoreType.Artificial40,
        B3I_ContractLevel.Artificial50 => ArtificialScoreType.Artificial50,
        B3I_ContractLevel.Artificial60 => ArtificialScoreType.Artificial60,
        _ => ArtificialScoreType.NoArtificialScore
    };
}
