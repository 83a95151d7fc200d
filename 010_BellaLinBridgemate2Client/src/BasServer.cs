/*
 * Converts between the bridge domain model and the packed byte layouts exchanged with the
 * Bridgemate2 server, using the direction and denomination enums on BasSession as the bridge
 * between them. A contract result is packed outward into three bytes built up bit by bit from
 * zero. A hand record comes inward as thirteen bytes, one per rank, where each byte names the
 * holder of that rank in every suit. Both helpers are static, share no state and need no call
 * order.
 */
namespace BellaLin.Bridgemate2.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Framework.Net5.Extensions;


internal static class BasServer
{
    /// <summary>
    /// Each of the three result bytes starts at zero and gains bits step by step. For levels Eight,
    /// Ten and Fourteen the normal level, denomination, stake, trick and lead encoding is skipped,
    /// so the first byte stays zero and only a fixed rest code plus the declarer bits are written.
    /// </summary>
    internal static 
        (byte declarerAndTrumpsByte, 
        byte contractRestByte, 
        byte handAndLeadcardBitsAndContractNorthSouth)
        ConvertContractResultInServerBytes
            (BridgeContract contract, bool declaredByNorthSouth, bool isSwitched = false)
    {
        var levelAndDenominationAndPassByte = (byte)0;
        var contractRestByte = (byte)0;
        var handAndLeadcardBitsAndContractNorthSouth = (byte)0;
        
        // Eight and Ten each get one fixed rest byte value and nothing else besides the declarer
        // bits set further down.
        if (contract.Level == ContractLevel.Eight) {
            // contractRestByte
            contractRestByte = 15;
        }
        else if (contract.Level == ContractLevel.Ten) {
            // contractRestByte
            contractRestByte = 00;
        }
        else if (contract.Level == ContractLevel.Fourteen) {
            // 32 stays the result when the pair of artificial levels matches none of the cases
            // below.
            contractRestByte = 32;
            // variable contractrestByte used for a different purpose
            switch ((contract.ArtificialResultLevel, contract.OpponentArtificialResultLevel)) {
                case (ArtificialScoreType.One, ArtificialScoreType.One):
                    contractRestByte = 33;
                    break;
                case (ArtificialScoreType.One, ArtificialScoreType.Two):
                    contractRestByte = 37;
                    break;
                case (ArtificialScoreType.One, ArtificialScoreType.Three):
                    contractRestByte = 41;
                    break;
                case (ArtificialScoreType.Two, ArtificialScoreType.One):
                    contractRestByte = 34;
                    break;
                case (ArtificialScoreType.Two, ArtificialScoreType.Two):
                    contractRestByte = 38;
                    break;
                case (ArtificialScoreType.Two, ArtificialScoreType.Three):
                    contractRestByte = 42;
                    break;
                case (ArtificialScoreType.Three, ArtificialScoreType.One):
                    contractRestByte = 35;
                    break;
                case (ArtificialScoreType.Three, ArtificialScoreType.Two):
                    contractRestByte = 39;
                    break;
                case (ArtificialScoreType.Three, ArtificialScoreType.Three):
                    contractRestByte = 43;
                    break;
            }
        }
        else if (contract.IsContract) {
            // levelAndDenominationAndPassByte
            levelAndDenominationAndPassByte = (byte)(int)contract.Level;

            BasSession.Bridgemate2ServerDenomination bridgemateServerDenomination;
            switch (contract.Denomination) {
                case Denomination.Clubs:
                    bridgemateServerDenomination = BasSession.Bridgemate2ServerDenomination.Clubs;
                    break;
                case Denomination.Diamonds:
                    bridgemateServerDenomination = BasSession.Bridgemate2ServerDenomination.Diamonds;
                    break;
                case Denomination.Hearts:
                    bridgemateServerDenomination = BasSession.Bridgemate2ServerDenomination.Hearts;
                    break;
                case Denomination.Spades:
                    bridgemateServerDenomination = BasSession.Bridgemate2ServerDenomination.Spades;
                    break;
                case Denomination.NoTrump:
                    bridgemateServerDenomination = BasSession.Bridgemate2ServerDenomination.NoTrump;
                    break;
                default:
                    throw new InvalidOperationException($"Invalid denomnation value: {contract.Denomination}");
            }
            levelAndDenominationAndPassByte = levelAndDenominationAndPassByte.
                SetBits((byte) ((int) bridgemateServerDenomination << 3));

            // Doubled sets bit 6 (64) and redoubled sets bit 7 (128); undoubled leaves both clear,
            // and any other stake throws.
            switch (contract.Stake) {
                case ContractStake.Undoubled:
                    break;
                case ContractStake.Doubled:
                    levelAndDenominationAndPassByte = levelAndDenominationAndPassByte.SetBits(1 << 6);
                    break;
                case ContractStake.Redoubled:
                    levelAndDenominationAndPassByte = levelAndDenominationAndPassByte.SetBits(1 << 7);
                    break;
                default:
                    throw new InvalidOperationException($"Invalid contract stake: {contract.Stake}");
            }

            // A made contract gets the 16 flag plus its overtricks, so two overtricks give 18; a
            // defeated one keeps bit 4 clear and holds only the undertricks, so three down gives
            // 3.
            if (contract.IsMade())
            {
                contractRestByte = 16;
                contractRestByte = contractRestByte.SetBits(contract.UpTricks());
            } else
            {
                contractRestByte = contractRestByte.SetBits(contract.DownTricks());
            }

            if (contract.HasLeadCard())
            {
                byte nsnByte;
                // Suit codes are clubs 1, diamonds 0, hearts 2, spades 3; the chosen code is
                // shifted into bits 4 and 5, and the lead card's number then goes into the low
                // bits.
                switch (contract.LeadSuit)
                {
                    case Suit.Clubs:
                        nsnByte = handAndLeadcardBitsAndContractNorthSouth.SetBits(1 << 0);
                        break;
                    case Suit.Diamonds:
                        nsnByte = handAndLeadcardBitsAndContractNorthSouth.SetBits(0 << 0);
                        break;
                    case Suit.Hearts:
                        nsnByte = handAndLeadcardBitsAndContractNorthSouth.SetBits(2 << 0); 
                        break;
                    case Suit.Spades:
                        nsnByte = handAndLeadcardBitsAndContractNorthSouth.SetBits(3 << 0); 
                        break;
                    default:
                        throw new InvalidOperationException($"Invalid leadsuit: {contract.LeadSuit}");
                }

                handAndLeadcardBitsAndContractNorthSouth = handAndLeadcardBitsAndContractNorthSouth.SetBits((byte) (nsnByte << 4));
                handAndLeadcardBitsAndContractNorthSouth = handAndLeadcardBitsAndContractNorthSouth.
                    SetBits((byte) contract.LeadCard.ToCardNumber());
            }
        }

        // The declarer occupies bits 6 and 7 of the rest byte: North 0, East 64, South 128, West
        // 192. The side-only values NorthSouth and EastWest instead set bit 4 of the third byte,
        // and EastWest also takes East's bit 6.
        if (contract.DeclarerOrDeclaringSide == PairOrPlayerDirection.NorthSouth)
        {
            handAndLeadcardBitsAndContractNorthSouth = handAndLeadcardBitsAndContractNorthSouth.SetBits(1 << 4);
        }
        else if (contract.DeclarerOrDeclaringSide == PairOrPlayerDirection.EastWest)
        {
            contractRestByte = contractRestByte.SetBits(1 << 6);
            handAndLeadcardBitsAndContractNorthSouth = handAndLeadcardBitsAndContractNorthSouth.SetBits(1 << 4);
        }
        else if (contract.DeclarerOrDeclaringSide == PairOrPlayerDirection.North)
        {
            contractRestByte = contractRestByte.SetBits(0 << 6);
        }
        else if (contract.DeclarerOrDeclaringSide == PairOrPlayerDirection.East)
        {
            contractRestByte = contractRestByte.SetBits(1 << 6);
        }
        else if (contract.DeclarerOrDeclaringSide == PairOrPlayerDirection.South)
        {
            contractRestByte = contractRestByte.SetBits(2 << 6);
        }
        else if (contract.DeclarerOrDeclaringSide == PairOrPlayerDirection.West)
        {
            contractRestByte = contractRestByte.SetBits(3 << 6);
        }

        // Bit 6 of the third byte is set when exactly one of declaredByNorthSouth and isSwitched
        // is true; true with true leaves it clear, so a switched board flips the reported side.
        if (declaredByNorthSouth != isSwitched)
        {
            handAndLeadcardBitsAndContractNorthSouth = handAndLeadcardBitsAndContractNorthSouth.SetBits(1 << 6);
        }

        return (levelAndDenominationAndPassByte, contractRestByte, handAndLeadcardBitsAndContractNorthSouth);
    }

    /// <summary>
    /// Rebuilds a full deal from thirteen bytes, one per rank, each holding four 2-bit owner
    /// fields, one per suit.
    /// </summary>
    internal static BridgeHandrecord DecodeHandRecordBytes(IEnumerable<byte> handrecordBytes)
    {
        // Any length other than thirteen is rejected before decoding; Count() walks the sequence
        // each time it is called.
        if (handrecordBytes.Count() != 13)
        {
            throw new ArgumentException($"Invalid number of elements in the {nameof(handrecordBytes)} array: {handrecordBytes.Count()}");
        }

        var result = new BridgeHandrecord();
        // Every suit starts void, so the rank flags added below only accumulate onto empty
        // holdings.
        result.ClearToVoids();

        var cardIndex = 0;        

        // Field layout within each byte: spades in bits 7 and 6, hearts in 5 and 4, clubs in 3 and
        // 2, diamonds in 1 and 0.
        var spadesMask = (byte)0b11000000;
        var heartsMask = (byte)0b00110000;
        var clubsMask = (byte)0b00001100;
        var diamondsMask = (byte)0b00000011;

        // The fallback arm can't be reached here, because the loop below passes only the four
        // listed suits.
        byte GetMaskForSuit(Suit suit)
        {
            return suit switch
            {
                Suit.Spades => spadesMask,
                Suit.Hearts => heartsMask,
                Suit.Diamonds => diamondsMask,
                Suit.Clubs => clubsMask,
                _ => throw new InvalidOperationException("This exception is impossible."),
            };
        }

        // Byte position follows rank order: element 0 describes the Twos and element 12 the Aces.
        foreach (var cardValue in new CardFlags[] { CardFlags.Two, CardFlags.Three, CardFlags.Four, CardFlags.Five, CardFlags.Six,
                    CardFlags.Seven, CardFlags.Eight, CardFlags.Nine, CardFlags.Ten, CardFlags.Jack, CardFlags.Queen, 
                    CardFlags.King, CardFlags.Ace })
        {
            var handsLinesForCard = handrecordBytes.ElementAt(cardIndex);

            // The shift steps 6, 4, 2, 0 stay in step with the suit order spades, hearts, clubs,
            // diamonds, so each mask's field lands in the low two bits.
            var value = 6;
            foreach (var suit in new Suit[] { Suit.Spades, Suit.Hearts, Suit.Clubs, Suit.Diamonds })
            {
                // For example, a byte of 0b10000000 read for spades gives (0b10000000 &
                // 0b11000000) >> 6 = 2, which is cast to the server direction enum and then mapped
                // to a domain direction.
                var ownerOfCardInSuit = ConvertToHandOwner((BasSession.Bridgemate2PlayerDirection) ((handsLinesForCard & GetMaskForSuit(suit)) >> value));

                // Read, add the rank flag and write back the owner's holding in this suit; each
                // rank and suit pair is assigned to exactly one owner, so all 52 cards are placed
                // once.
                var currentHandForOwner = result.GetSuit(ownerOfCardInSuit, suit).Value;
                currentHandForOwner |= cardValue;

                result.SetSuit(ownerOfCardInSuit, suit, currentHandForOwner);

                value -= 2;
            }

            cardIndex += 1;
        }

        return result;

        // Maps the server direction taken from a 2-bit field to the domain direction, and throws
        // for any value outside the four named directions.
        PlayerDirection ConvertToHandOwner(BasSession.Bridgemate2PlayerDirection owner)
        {
            return owner switch
            {
                BasSession.Bridgemate2PlayerDirection.North => PlayerDirection.North,
                BasSession.Bridgemate2PlayerDirection.East => PlayerDirection.East,
                BasSession.Bridgemate2PlayerDirection.South => PlayerDirection.South,
                BasSession.Bridgemate2PlayerDirection.West => PlayerDirection.West,
                _ => throw new InvalidOperationException("This exception is impossible."),
            };
        }
    }
}
