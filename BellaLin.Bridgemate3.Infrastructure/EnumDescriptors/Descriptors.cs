using System.Linq;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Interfaces;
using BM3Infrastructure.Enums;
using R = BellaLin.Bridgemate3.Infrastructure.Properties.Resources;

namespace BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;

// The texts the scoring file (BWS) holds.
public class BcsContractStakeDescriptor() : FixedTextDescriptor<BcsContractStakeDescriptor, ContractStake>(
    (ContractStake.Undoubled, ""), (ContractStake.Doubled, "x"), (ContractStake.Redoubled, "xx"));

public class BcsContractLevelDescriptor() : FixedTextDescriptor<BcsContractLevelDescriptor, ContractLevel>(
    Enumerable.Range(1, 7).Select(level => ((ContractLevel)level, level.ToString())).Append((ContractLevel.Pass, "PASS")).ToArray());

public class BcsPairDirectionDescriptor() : FixedTextDescriptor<BcsPairDirectionDescriptor, PairDirection>(
    (PairDirection.NorthSouth, "NS"), (PairDirection.EastWest, "EW"));

public class BcsSuitDescriptor() : FixedTextDescriptor<BcsSuitDescriptor, Suit>((Suit.Spades, "S"), (Suit.Hearts, "H"), (Suit.Diamonds, "D"), (Suit.Clubs, "C"));

public class BcsCardFlagsDescriptor() : FixedTextDescriptor<BcsCardFlagsDescriptor, CardFlags>(
    Bridge.Net5.Domain.CardSymbols.Ranks.Select(card => (card, Bridge.Net5.Domain.CardSymbols.BwsSymbols().GetSymbol(card))).ToArray());

public class BcsDirectionDescriptor() : FixedTextDescriptor<BcsDirectionDescriptor, B3I_Direction>(
    (B3I_Direction.North, "N"), (B3I_Direction.East, "E"), (B3I_Direction.South, "S"), (B3I_Direction.West, "W"));

// The short texts of the log lines.
public class B3I_SuitShortDescriptor() : FixedTextDescriptor<B3I_SuitShortDescriptor, B3I_Suit>(
    (B3I_Suit.Spades, R.Logging_SpadesShort), (B3I_Suit.Hearts, R.Logging_Hearts_Short), (B3I_Suit.Diamonds, R.Logging_Diamonds_Short), (B3I_Suit.Clubs, R.Logging_Clubs_Short));

public class B3I_CardRankShortDescriptor() : FixedTextDescriptor<B3I_CardRankShortDescriptor, B3I_CardRank>(
    Enumerable.Range(2, 8).Select(rank => ((B3I_CardRank)rank, rank.ToString()))
        .Concat(new[] { (B3I_CardRank.Ten, R.Logging_Ten_Short), (B3I_CardRank.Jack, R.Logging_Jack_Short), (B3I_CardRank.Queen, R.Logging_Queen_Short),
            (B3I_CardRank.King, R.Logging_King_Short), (B3I_CardRank.Ace, R.Logging_Ace_Short) }).ToArray());
