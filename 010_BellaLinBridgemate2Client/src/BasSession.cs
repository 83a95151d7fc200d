/*
 * Translates between a bridge session's domain objects and the compact byte formats used on the
 * server side. MaakByteArrayVoorSpecificSettings writes the settings frame and
 * ConvertSettingsBytesToClass reads it back. Both share the nested mask classes, so each option
 * sits at the same bit in both directions, and the two must change together. Smaller helpers split
 * section, table and pair numbers into bytes and back. DecideContractResult unpacks a contract,
 * result and lead card byte triple into a BridgeContract, and the two Fill methods pack a hand
 * record and its optimal-trick table into byte arrays. All members are static and keep no state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate2.Client;

internal static class BasSession
{
    public const B3I_Source Source = B3I_Source.BAS_350;
    #region Properties
    /// <summary>
    /// Builds a new array on every access, in seat order North, East, South, West, so two reads
    /// never return the same array instance.
    /// </summary>
    public static IEnumerable<Bridgemate2PlayerDirection> AllDirections => new []
    {
        Bridgemate2PlayerDirection.North,
        Bridgemate2PlayerDirection.East,
        Bridgemate2PlayerDirection.South,
        Bridgemate2PlayerDirection.West
    };
    #endregion

    /// <summary>
    /// The declaration order fixes the numeric codes 0 to 4 that DecideDenomination reads from bits
    /// 3-5 of the contract byte. Reordering these members would change the decoding, and codes 5 to
    /// 7 fall outside the enum and decode as Denomination.None.
    /// </summary>
    internal enum Bridgemate2ServerDenomination
    {
        Diamonds,
        Clubs,
        Hearts,
        Spades,
        NoTrump
    }

    #region Bitmasks
    /// <summary>
    /// The explicit values 0 to 3 equal the two-bit seat codes that the result byte, the hand
    /// record bytes and the hand evaluation loop use.
    /// </summary>
    public enum Bridgemate2PlayerDirection
    {
        North = 0,
        East = 1,
        South = 2,
        West = 3
    }

    /// <summary>
    /// Bit flags for the board-settings byte at frame index 5. Each option takes one bit; the Text
    /// contract display and the North_South score perspective are encoded by leaving their bit
    /// clear.
    /// </summary>
    private static class BoardSettingMasks
    {
        internal const byte AutoBoardNumber = 1;
        internal const byte CheckBoardOrder = 2;
        internal const byte ShowNumberOfBoardsLeft = 4;
        internal const byte ShowPairNumbers = 8;
        internal const byte ContractAsSymbols = 16;
        internal const byte ShowScoreFromDeclarerPerspective = 32;
        internal const byte SendIntermediateContract = 64;
        internal const byte TdMustConfirmNoPlay = 128;
    }

    /// <summary>
    /// Masks for the entry-methods byte at index 3. Bits 0-2 hold the verification wait time (0 to
    /// 7) and bits 6-7 the result entry method. TricksWon (192) is the combination of the
    /// UpDownTricks (128) and AmericanStyle (64) bits.
    /// </summary>
    private static class EntryMethodMasks
    {
        internal const byte WaitTime = 7;
        internal const byte EnterMemberCode = 8;
        internal const byte EnterMemberCodeObligatory = 16;
        internal const byte EnterLeadCard = 32;
        internal const byte ResultEntryAmericanStyle = 64;
        internal const byte ResultEntryUpDownTricks = 128;
        internal const byte ResultEntryTricksWon = 192;
    }

    /// <summary>
    /// Masks for the misc-settings byte at index 9, the last byte of the frame. Each option is a
    /// single bit.
    /// </summary>
    private static class MiscSettingMasks
    {
        internal const byte FirstBoardNumberManually = 1;
        internal const byte ValidateLeadCard = 2;
        internal const byte EnterMemberNumberEachRound = 4;
        internal const byte PreloadMemberNumbers = 8;
        internal const byte AllowTdCalls = 16;
        internal const byte AllowRepeatScoresOnBoard = 32;
    }

    /// <summary>
    /// Masks for the overview byte at index 4. Bits 2-4 form a layout field whose six values
    /// overlap: 28 contains the bits of 20, 24, 12, 16 and 8. The reader therefore tests the wider
    /// patterns before the narrower ones.
    /// </summary>
    private static class OverviewMasks
    {
        internal const byte ShowOverview = 1;
        internal const byte HideOwnScore = 2;
        internal const byte Traveler4Lines1Column = 8;
        internal const byte FrequencyList4Lines1Column = 12;
        internal const byte Traveler6Lines2Columns = 16;
        internal const byte FrequencyList6Lines2Columns = 20;
        internal const byte Traveler6Lines1Column = 24;
        internal const byte FrequencyList6Lines1Column = 28;
        internal const byte ShowPercentage = 32;
        internal const byte HasTeamImpScoring = 64;
        internal const byte ShowNextRoundSeatings = 128;
    }

    /// <summary>
    /// Masks for the player-names byte at index 6. ObligatoryPairNumberEntry (12) includes the
    /// Optional bit 8, and ShowPlayerNamesAllRounds (96) includes the AtStart bit 64, which is why
    /// the reader tests the larger value first.
    /// </summary>
    private static class PlayerNameMasks
    {
        internal const byte ShowScoreRecap = 1;
        internal const byte AllowScoreErase = 2;
        internal const byte OptionalPairNumberEntry = 8;
        internal const byte ObligatoryPairNumberEntry = 12;
        internal const byte ShowResetKey = 16;
        internal const byte ShowPlayerNamesAtStart = 64;
        internal const byte ShowPlayerNamesAllRounds = 96;
        internal const byte ShowScoreRecapAutomatically = 128;
    }

    /// <summary>
    /// Power-off byte at index 0. The low seven bits carry the auto power-off time; bit 7 (0x80)
    /// carries the reset request, which the writer adds and the reader drops.
    /// </summary>
    private static class PowerOffMasks
    {
        internal const byte Time = 127;
    }

    /// <summary>
    /// Masks for the ranking byte at index 8. ShowRankingEveryRound (3) includes the end-of-session
    /// bit 1, and the two hand-record entry moments use the separate bits 32 and 128.
    /// </summary>
    private static class RankingMasks
    {
        internal const byte ShowRankingAtEndOfSession = 1;
        internal const byte ShowRankingEveryRound = 3;
        internal const byte ShowGameSummary = 4;
        internal const byte ShowSummaryAsPercentage = 8;
        internal const byte WaitForNewRoundInfo = 16;
        internal const byte EnterHandrecordAfterBoard = 32;
        internal const byte ShowHandrecord = 64;
        internal const byte EnterHandrecordAfterRound = 128;
    }

    /// <summary>
    /// Masks for the validation byte at index 7: four single-bit flags in bits 0-3 and a three-bit
    /// member number validation field in bits 4-6 (112 is 0x70).
    /// </summary>
    private static class ValidationMasks
    {
        internal const byte RecordBidding = 1;
        internal const byte RecordPlay = 2;
        internal const byte ValidateRecording = 4;
        internal const byte ShowHands = 8;
        internal const byte ValidateMemberNumber = 16;
        internal const byte ValidateMemberNumberField = 112;
    }
    #endregion
    #region Constants & Fields
    /// <summary>
    /// Length of the frame MaakByteArrayVoorSpecificSettings builds when the PIN takes two bytes:
    /// one power-off byte, two PIN bytes and seven option bytes. ConvertSettingsBytesToClass
    /// rejects shorter input.
    /// </summary>
    internal const int Bridgemate2SpecificSettingsByteCount = 10;
    
    /// <summary>
    /// Special result codes held in the low six bits of the result byte when the contract byte is
    /// zero; they equal the cases DecideSpecialResult decodes. In the arb codes, bits 0-1 select
    /// the first score (1, 2, 3 for 40, 50, 60) and bits 2-3 the second (0, 1, 2 for 40, 50, 60),
    /// so arb5040 is 0x22.
    /// </summary>
    internal const byte notPlayedByte = 0;
    internal const byte passByte = 15;
    internal const byte arb = 32;
    internal const byte arb4040 = 33;
    internal const byte arb5040 = 34;
    internal const byte arb6040 = 35;
    internal const byte arb4050 = 37;
    internal const byte arb5050 = 38;
    internal const byte arb6050 = 39;
    internal const byte arb4060 = 41;
    internal const byte arb5060 = 42;
    internal const byte arb6060 = 43;
    /// <summary>
    /// Stake bits of the contract byte. DecideContractStake tests Doubled first, so a byte with
    /// both bits set decodes as Doubled.
    /// </summary>
    internal const byte DoubledMask = 0x40;
    internal const byte RedoubleMask = 0x80;
    /// <summary>
    /// Used as a multiplier of 16 to shift the member number validation option into bits 4-6 of the
    /// validation byte. In the result byte the same bit value 0x10 keeps a trick count positive.
    /// </summary>
    internal const int UpTricksMask = 16;
    /// <summary>
    /// Keeps only the low four bits of the high table byte when decoding, so table numbers
    /// round-trip only up to 4095.
    /// </summary>
    private static readonly byte _tableMask = 15;

    #endregion

    /// <summary>
    /// Turns a one-based section number into a zero-based byte and splits the table number into a
    /// high and a low byte. Example: section 2, table 300 gives (1, 1, 44). In an unchecked context
    /// a section of 0 wraps to 255, and high-byte bits above the low four are discarded by the
    /// reverse conversion.
    /// </summary>
    internal static (byte Section, byte HighTable, byte LowTable) ConvertLijnTafelToServerEntryBits(
        int sectionNumber, int tableNumber)
    {
        byte section = (byte)(sectionNumber - 1);
        byte highTable = (byte)(tableNumber >> 8);
        byte lowTable = (byte)(tableNumber % 256);
        return (section, highTable, lowTable);
    }

    /// <summary>
    /// Inverse of ConvertLijnTafelToServerEntryBits: adds one to the section and rebuilds the table
    /// from the masked high nibble times 256 plus the low byte, so (1, 1, 44) gives section 2,
    /// table 300.
    /// </summary>
    internal static (int Section, int Table) ConvertServerEntryBitsToLijnTafel(byte sectionByte,
        byte highTableByte, byte lowTableByte)
    {
        var section = sectionByte + 1;
        var table = ((highTableByte & _tableMask) << 8) + lowTableByte;
        return (section, table);
    }
    /// <summary>
    /// Builds the settings frame. Byte 0 holds the power-off time and reset flag and bytes 1-2 the
    /// PIN, followed by the entry methods, overview, board settings, player names, validation,
    /// ranking and misc bytes. Each local function builds one byte, and the order of the Add calls
    /// at the end fixes the positions ConvertSettingsBytesToClass reads. Settings are read through
    /// .Value, so each one must hold a value before the call.
    /// </summary>
    internal static List<byte> MaakByteArrayVoorSpecificSettings(bool resetBM2,
        bool waitForNewRoundInfo, bool hasTeamImpScoring, IBridgemate2Settings settings)
    {
        List<byte> returnValue = new();

        // Example: a time of 30 with reset requested gives 30 | 0x80 = 158, and the reader's mask
        // of 127 recovers 30. The time must stay within 0 to 127 to leave bit 7 to the reset flag.
        byte CreatePowerOffByte(bool reset, IBridgemate2Settings bm2Settings)
        {
            int resetMask = 0x80;
            int totalByte = bm2Settings.AutopoweroffTime!.Value | (reset?resetMask:0);
            return (byte)totalByte;
            
        }

        // Falls back to the string 0000 when IsValidPincode rejects the stored PIN, then encodes
        // the number with ToBCD. The frame reserves two bytes, so a one-byte result is padded with
        // a leading zero byte.
        byte[] CreatePincodeBytes(IBridgemate2Settings bm2Settings)
        {
            var pinCodeString = Bridgemate2Settings.IsValidPincode(bm2Settings.BM2PINcode) ?
                bm2Settings.BM2PINcode : new string('0', 4);
            var pinCodeBytes = long.Parse(pinCodeString).ToBCD(0);
            if (pinCodeBytes.Length < 2)
            {
                byte[] modifiedArray = [0, ..pinCodeBytes];
                pinCodeBytes = modifiedArray;
            }

            return pinCodeBytes;
        }

        // Builds byte 3. MemberNumbers, MemberNumbersNoBlankEntry and LeadCard are read from the
        // enclosing settings parameter rather than bm2Settings; the call below passes that same
        // object.
        byte CreateEntryMethodsByte(IBridgemate2Settings bm2Settings)
        {
            // A missing verification time defaults to 2, and the value is capped at 7 so it stays
            // inside the three WaitTime bits.
            int totalByte = Math.Min(7, bm2Settings.VerificationTime.GetValueOrDefault(2));
            if (settings.MemberNumbers.Value)
            {
                totalByte |= EntryMethodMasks.EnterMemberCode;
            }

            // Inverted flag: the obligatory bit is written when MemberNumbersNoBlankEntry is
            // false, and the reader negates it back.
            if (!settings.MemberNumbersNoBlankEntry.Value)
            {
                totalByte |= EntryMethodMasks.EnterMemberCodeObligatory;
            }

            if (settings.LeadCard.Value)
            {
                totalByte |= EntryMethodMasks.EnterLeadCard;
            }

            // Any method other than the three listed is written as TricksWon, which sets both
            // result-method bits.
            switch (bm2Settings.EnterResultsMethod.Value)
            {
                case BM2ResultEntryMethod.UpAndDownTricks:
                    totalByte |= EntryMethodMasks.ResultEntryUpDownTricks;
                    break;
                case BM2ResultEntryMethod.TricksWon:
                    totalByte |= EntryMethodMasks.ResultEntryTricksWon;
                    break;
                case BM2ResultEntryMethod.AmericanStyle:
                    totalByte |= EntryMethodMasks.ResultEntryAmericanStyle;
                    break;
                default:
                    totalByte |= EntryMethodMasks.ResultEntryTricksWon;
                    break;
            }

            return (byte)totalByte;
        }

        // Builds byte 4. The results overview option becomes one of six layout patterns in bits
        // 2-4. An option not listed leaves that field zero, and the reader then leaves
        // BM2ResultsOverview unchanged.
        byte CreateOverviewByte(IBridgemate2Settings bm2Settings, bool teamScoring)
        {
            int totalByte = 0;
            if (bm2Settings.ShowResults!.Value)
            {
                totalByte |= OverviewMasks.ShowOverview;
            }

            if (!bm2Settings.ShowOwnResult!.Value)
            {
                totalByte |= OverviewMasks.HideOwnScore;
            }

            switch (bm2Settings.BM2ResultsOverview)
            {
                // Frequency6Lines2ColumnsNoOwnScore is written as the pattern 28, and the reader
                // maps 28 back to this same option.
                case Bm2ResultsOverviewOption.Frequency6Lines2ColumnsNoOwnScore:
                    totalByte |= OverviewMasks.FrequencyList6Lines1Column;
                    break;
                case Bm2ResultsOverviewOption.Frequency6Lines2Columns:
                    totalByte |= OverviewMasks.FrequencyList6Lines2Columns;
                    break;
                case Bm2ResultsOverviewOption.Frequency4Lines1Column:
                    totalByte |= OverviewMasks.FrequencyList4Lines1Column;
                    break;
                case Bm2ResultsOverviewOption.Traveler6Lines1Column:
                    totalByte |= OverviewMasks.Traveler6Lines1Column;
                    break;
                case Bm2ResultsOverviewOption.Traveler6Lines2Columns:
                    totalByte |= OverviewMasks.Traveler6Lines2Columns;
                    break;
                case Bm2ResultsOverviewOption.Traveler4Lines1Column:
                    totalByte |= OverviewMasks.Traveler4Lines1Column;
                    break;
            }

            if (bm2Settings.ShowPercentage!.Value)
            {
                totalByte |= OverviewMasks.ShowPercentage;
            }

            if (teamScoring)
            {
                totalByte |= OverviewMasks.HasTeamImpScoring;
            }

            if (bm2Settings.BM2NextSeatings!.Value)
            {
                totalByte |= OverviewMasks.ShowNextRoundSeatings;
            }

            return (byte)totalByte;
        }

        // Builds byte 5 starting from the auto board number bit. The Text and North_South cases
        // below add nothing.
        byte CreateBoardSettingsByte(IBridgemate2Settings bm2Settings)
        {
            byte totalByte = (byte)(bm2Settings.BM2AutoBoardNumber.Value? BoardSettingMasks.AutoBoardNumber : 0);
            if (bm2Settings.BoardOrderVerification.Value)
            {
                totalByte |= BoardSettingMasks.CheckBoardOrder;
            }

            if (bm2Settings.BM2RemainingBoards.Value)
            {
                totalByte |= BoardSettingMasks.ShowNumberOfBoardsLeft;
            }

            if (bm2Settings.ShowPairNumbers.Value)
            {
                totalByte |= BoardSettingMasks.ShowPairNumbers;
            }

            switch (bm2Settings.ShowContract.Value)
            {
                case Bm2ContractRepresentationOption.Symbols:
                    totalByte |= BoardSettingMasks.ContractAsSymbols;
                    break;
                case Bm2ContractRepresentationOption.Text:
                    break;
            }

            switch (bm2Settings.ScorePoints.Value)
            {
                case Bm2PointScorePerspectiveOption.North_South:
                    break;
                case Bm2PointScorePerspectiveOption.Declarer:
                    totalByte |= BoardSettingMasks.ShowScoreFromDeclarerPerspective;
                    break;
            }

            if (bm2Settings.IntermediateResults.Value)
            {
                totalByte |= BoardSettingMasks.SendIntermediateContract;
            }

            if (bm2Settings.BM2ConfirmNP.Value)
            {
                totalByte |= BoardSettingMasks.TdMustConfirmNoPlay;
            }

            return totalByte;
        }

        // Builds byte 6 from the score recap, correction, pair number entry, reset key and player
        // name options.
        byte CreatePlayerNamesSettingsByte(IBridgemate2Settings bm2Settings)
        {
            int totalByte = 0;
            if (bm2Settings.BM2ScoreRecap!.Value)
            {
                totalByte |= PlayerNameMasks.ShowScoreRecap;
            }

            if (bm2Settings.BM2AutoShowScoreRecap!.Value)
            {
                totalByte |= PlayerNameMasks.ShowScoreRecapAutomatically;
            }

            if (bm2Settings.BM2ScoreCorrection!.Value)
            {
                totalByte |= PlayerNameMasks.AllowScoreErase;
            }

            // NotNeeded leaves bits 2-3 clear; ObligatoryToStart writes 12, which also contains
            // the Optional bit 8.
            switch (bm2Settings.BM2PairNumberEntry.Value)
            {
                case Bm2PairNumberEntryOption.NotNeeded:
                    break;
                case Bm2PairNumberEntryOption.Optional:
                    totalByte |= PlayerNameMasks.OptionalPairNumberEntry;
                    break;
                case Bm2PairNumberEntryOption.ObligatoryToStart:
                    totalByte |= PlayerNameMasks.ObligatoryPairNumberEntry;
                    break;
            }

            if (bm2Settings.BM2ResetFunctionKey!.Value)
            {
                totalByte |= PlayerNameMasks.ShowResetKey;
            }

            // EveryHand writes 96, which contains the FirstHand bit 64; the reader checks 96
            // first.
            switch (bm2Settings.BM2ShowPlayerNames.Value)
            {
                case Bm2ShowPlayerNamesOption.NoNames:
                    break;
                case Bm2ShowPlayerNamesOption.EveryHand:
                    totalByte |= PlayerNameMasks.ShowPlayerNamesAllRounds;
                    break;
                case Bm2ShowPlayerNamesOption.FirstHand:
                    totalByte |= PlayerNameMasks.ShowPlayerNamesAtStart;
                    break;
            }

            return (byte)totalByte;
        }

        // Builds byte 7 from four independent flags in bits 0-3 and the member number validation
        // option in bits 4-6.
        byte CreateValidationSettingsByte(IBridgemate2Settings bm2Settings)
        {
            int totalByte = 0;
            if (bm2Settings.BM2RecordBidding!.Value)
            {
                totalByte |= ValidationMasks.RecordBidding;
            }

            if (bm2Settings.BM2RecordPlay!.Value)
            {
                totalByte |= ValidationMasks.RecordPlay;
            }

            if (bm2Settings.BM2ValidateRecording!.Value)
            {
                totalByte |= ValidationMasks.ValidateRecording;
            }

            if (bm2Settings.BM2ShowHands!.Value)
            {
                totalByte |= ValidationMasks.ShowHands;
            }

            // The option's integer value times 16 lands in bits 4-6. Example: value 3 gives 48
            // (0x30), which the reader recovers as (48 & 112) >> 4 = 3. Only values 0 to 7 fit
            // this field.
            totalByte |= UpTricksMask * bm2Settings.NumberValidation.ToInteger();

            return (byte)totalByte;
        }

        // The ranking option chooses bits 0-1: Continuously writes 3, EndOfSession writes 1, and
        // anything else writes 0.
        byte CreateRankingSettingsByte(bool waitForNewRndInfo, IBridgemate2Settings bm2Settings)
        {
            byte totalByte;
            switch (bm2Settings.BM2Ranking!.Value)
            {
                case Bm2ShowRankingOption.NoRanking:
                    totalByte = 0;
                    break;
                case Bm2ShowRankingOption.Continuously:
                    totalByte = RankingMasks.ShowRankingEveryRound;
                    break;
                case Bm2ShowRankingOption.EndOfSession:
                    totalByte = RankingMasks.ShowRankingAtEndOfSession;
                    break;
                default:
                    totalByte = 0;
                    break;
            }

            // The game summary bit is written only when a ranking is shown, matching the reader,
            // which ignores the bit under NoRanking.
            if (bm2Settings.BM2GameSummary.Value && bm2Settings.BM2Ranking.Value != Bm2ShowRankingOption.NoRanking)
            {
                totalByte |= RankingMasks.ShowGameSummary;
            }

            if (bm2Settings.BM2SummaryPoints.Value == Bm2SummaryPointOption.MatchPoints)
            {
                totalByte |= RankingMasks.ShowSummaryAsPercentage;
            }

            if (waitForNewRndInfo)
            {
                totalByte |= RankingMasks.WaitForNewRoundInfo;
            }

            // ShowHandrecord mirrors BM2ShowHands, the same setting already written as ShowHands
            // in the validation byte. The reader can set BM2ShowHands from either byte.
            if (bm2Settings.BM2ShowHands.Value)
            {
                totalByte |= RankingMasks.ShowHandrecord;
            }

            // Hand record entry writes one of two bits, and an unlisted moment falls back to
            // after-round.
            if (bm2Settings.BM2EnterHandRecord.Value)
            {
                switch (bm2Settings.BM2EnterHandRecordWhen.Value)
                {
                    case Bm2EnterHandrecordWhenOption.EveryRound:
                        totalByte |= RankingMasks.EnterHandrecordAfterRound;
                        break;
                    case Bm2EnterHandrecordWhenOption.EveryBoard:
                        totalByte |= RankingMasks.EnterHandrecordAfterBoard;
                        break;
                    default:
                        totalByte |= RankingMasks.EnterHandrecordAfterRound;
                        break;
                }
            }

            return totalByte;
        }

        // Builds byte 9, the last one the reader expects.
        byte CreateMiscSettingsByte(IBridgemate2Settings bm2Settings)
        {
            // The manual first board number bit is written only when automatic board numbering is
            // also on.
            int totalByte = (bm2Settings.BM2FirstBoardManually.Value && bm2Settings.BM2AutoBoardNumber.Value) ? MiscSettingMasks.FirstBoardNumberManually : 0;
            if (bm2Settings.BM2ValidateLeadCard.Value)
            {
                totalByte |= MiscSettingMasks.ValidateLeadCard;
            }

            if (bm2Settings.MemberNumbers.Value && bm2Settings.BM2NumberEntryEachRound.Value)
            {
                // Member numbers entered each round set both bit 4 and the preload bit 8. The
                // reader turns bit 8 back into MemberNumbers and BM2NumberEntryPreloadValues.
                totalByte |= MiscSettingMasks.EnterMemberNumberEachRound | MiscSettingMasks.PreloadMemberNumbers;
            }

            if (bm2Settings.BM2TDCall.Value)
            {
                totalByte |= MiscSettingMasks.AllowTdCalls;
            }

            if (bm2Settings.RepeatResults.Value)
            {
                totalByte |= MiscSettingMasks.AllowRepeatScoresOnBoard;
            }

            return (byte)totalByte;
        }

        // The Add order below is the frame layout. The option bytes land at indexes 3 to 9 only
        // when the PIN took exactly two bytes.
        byte powerOffByte = CreatePowerOffByte(resetBM2, settings);
        returnValue.Add(powerOffByte);

        byte[] pinCodeBytes = CreatePincodeBytes(settings);
        returnValue.AddRange(pinCodeBytes);
        byte entryMethodsByte = CreateEntryMethodsByte(settings);
        returnValue.Add(entryMethodsByte);
        byte overviewByte = CreateOverviewByte(settings, hasTeamImpScoring);
        returnValue.Add(overviewByte);
        byte boardSettingsByte = CreateBoardSettingsByte(settings);
        returnValue.Add(boardSettingsByte);
        byte playerNamesSettingsByte = CreatePlayerNamesSettingsByte(settings);
        returnValue.Add(playerNamesSettingsByte);
        byte validationSettingsByte = CreateValidationSettingsByte(settings);
        returnValue.Add(validationSettingsByte);
        byte rankingSettingsByte = CreateRankingSettingsByte(waitForNewRoundInfo, settings);
        returnValue.Add(rankingSettingsByte);
        byte miscSettingsByte = CreateMiscSettingsByte(settings);
        returnValue.Add(miscSettingsByte);

        return returnValue;
    }


    /// <summary>
    /// Parses a settings frame, in the byte order MaakByteArrayVoorSpecificSettings writes, into a
    /// new Bridgemate2Settings, advancing nextIndex through the ten positions. Bytes beyond the
    /// tenth are ignored. Overlapping multi-bit fields are tested from the widest pattern down. A
    /// frame whose result-entry bits (6-7 of byte 3) are both clear throws.
    /// </summary>
    internal static Bridgemate2Settings ConvertSettingsBytesToClass(List<byte> settingsBytes)
    {
        #region fields and guards
        if (settingsBytes == null)
        {
            throw new ArgumentNullException(nameof(settingsBytes));
        }

        // Every read below uses a fixed position up to index 9, so this length check is what keeps
        // them all in range.
        if (settingsBytes.Count < Bridgemate2SpecificSettingsByteCount)
        {
            throw new ArgumentException(
				$"A Bridgemate 2 settings frame is {Bridgemate2SpecificSettingsByteCount} " +
				$"bytes; {settingsBytes.Count} were given.",
                nameof(settingsBytes));
        }
        #endregion

        int nextIndex = 0;
        
        Bridgemate2Settings returnValue = new(0, 0);
        var powerOffByte = settingsBytes[nextIndex];
        // Masking with 127 drops the reset flag in bit 7, which has no settings property.
        returnValue.AutopoweroffTime = (int?)(int)(powerOffByte & PowerOffMasks.Time);
        nextIndex ++;
        // Bytes 1-2 hold the PIN. The decoded number is formatted with at least four digits, so 42
        // becomes 0042.
        returnValue.BM2PINcode = settingsBytes.GetRange(nextIndex,2).FromBcdToInt().ToString("0000");
        nextIndex +=2;
        byte entryMethodsByte = settingsBytes[nextIndex];
        returnValue.VerificationTime = (int?)(int)(entryMethodsByte & EntryMethodMasks.WaitTime);
        returnValue.MemberNumbers = entryMethodsByte.HasSetBits(EntryMethodMasks.EnterMemberCode);
        returnValue.MemberNumbersNoBlankEntry = !entryMethodsByte.HasSetBits(EntryMethodMasks.EnterMemberCodeObligatory);
        returnValue.LeadCard = entryMethodsByte.HasSetBits(EntryMethodMasks.EnterLeadCard);
        // 192 must be tested before 128 and 64 because it contains both. With neither bit set the
        // frame is rejected, and the message reports the top three bits of the byte.
        if (entryMethodsByte.HasSetBits(EntryMethodMasks.ResultEntryTricksWon))
        {
            returnValue.EnterResultsMethod = BM2ResultEntryMethod.TricksWon;
        }
        else if (entryMethodsByte.HasSetBits(EntryMethodMasks.ResultEntryUpDownTricks))
        {
            returnValue.EnterResultsMethod = BM2ResultEntryMethod.UpAndDownTricks;
        }
        else if (entryMethodsByte.HasSetBits(EntryMethodMasks.ResultEntryAmericanStyle))
        {
            returnValue.EnterResultsMethod = BM2ResultEntryMethod.AmericanStyle;
        }
        else
        {
            throw new Exception($"Invalid resultentrymethod: {entryMethodsByte & 0xE0} ");   
        }
        nextIndex++;
        byte overviewSettingsByte = settingsBytes[nextIndex];
        returnValue.ShowResults = overviewSettingsByte.HasSetBits(OverviewMasks.ShowOverview);
        // HideOwnScore is inverted back into ShowOwnResult.
        returnValue.ShowOwnResult = !overviewSettingsByte.HasSetBits(OverviewMasks.HideOwnScore);
        // The order 28, 20, 12, 24, 16, 8 keeps a pattern from being taken for one it contains;
        // for example 28 is checked before 20, 12 and 24. With no layout bits set,
        // BM2ResultsOverview keeps whatever value the new object already holds.
        if (overviewSettingsByte.HasSetBits(OverviewMasks.FrequencyList6Lines1Column))
        {
            returnValue.BM2ResultsOverview = Bm2ResultsOverviewOption.Frequency6Lines2ColumnsNoOwnScore;
        }
        else if (overviewSettingsByte.HasSetBits(OverviewMasks.FrequencyList6Lines2Columns))
        {
            returnValue.BM2ResultsOverview = Bm2ResultsOverviewOption.Frequency6Lines2Columns;
        }
        else if (overviewSettingsByte.HasSetBits(OverviewMasks.FrequencyList4Lines1Column))
        {
            returnValue.BM2ResultsOverview = Bm2ResultsOverviewOption.Frequency4Lines1Column;
        }
        else if (overviewSettingsByte.HasSetBits(OverviewMasks.Traveler6Lines1Column))
        {
            returnValue.BM2ResultsOverview = Bm2ResultsOverviewOption.Traveler6Lines1Column;
        }
        else if (overviewSettingsByte.HasSetBits(OverviewMasks.Traveler6Lines2Columns))
        {
            returnValue.BM2ResultsOverview = Bm2ResultsOverviewOption.Traveler6Lines2Columns;
        }
        else if (overviewSettingsByte.HasSetBits(OverviewMasks.Traveler4Lines1Column))
        {
            returnValue.BM2ResultsOverview = Bm2ResultsOverviewOption.Traveler4Lines1Column;
        }   
        
        returnValue.ShowPercentage = overviewSettingsByte.HasSetBits(OverviewMasks.ShowPercentage);
        returnValue.HasTeamImpScoring = overviewSettingsByte.HasSetBits(OverviewMasks.HasTeamImpScoring);
        returnValue.BM2NextSeatings = overviewSettingsByte.HasSetBits(OverviewMasks.ShowNextRoundSeatings);
        nextIndex ++;
        byte boardSettingsByte = settingsBytes[nextIndex];
        returnValue.BM2AutoBoardNumber = boardSettingsByte.HasSetBits(BoardSettingMasks.AutoBoardNumber);
        returnValue.BoardOrderVerification = boardSettingsByte.HasSetBits(BoardSettingMasks.CheckBoardOrder);
        returnValue.BM2RemainingBoards =  boardSettingsByte.HasSetBits(BoardSettingMasks.ShowNumberOfBoardsLeft);
        returnValue.ShowPairNumbers = boardSettingsByte.HasSetBits(BoardSettingMasks.ShowPairNumbers);
        returnValue.ShowContract = boardSettingsByte.HasSetBits(BoardSettingMasks.ContractAsSymbols)
            ? Bm2ContractRepresentationOption.Symbols
            : Bm2ContractRepresentationOption.Text;
        returnValue.ScorePoints = boardSettingsByte.HasSetBits(BoardSettingMasks.ShowScoreFromDeclarerPerspective)
            ? Bm2PointScorePerspectiveOption.Declarer
            : Bm2PointScorePerspectiveOption.North_South;
        returnValue.IntermediateResults = boardSettingsByte.HasSetBits(BoardSettingMasks.SendIntermediateContract);
        returnValue.BM2ConfirmNP = boardSettingsByte.HasSetBits(BoardSettingMasks.TdMustConfirmNoPlay);
        nextIndex++;
        byte playerNamesSettingsByte = settingsBytes[nextIndex];
        returnValue.BM2ScoreRecap = playerNamesSettingsByte.HasSetBits(PlayerNameMasks.ShowScoreRecap);
        returnValue.BM2AutoShowScoreRecap = playerNamesSettingsByte.HasSetBits(PlayerNameMasks.ShowScoreRecapAutomatically);
        returnValue.BM2ScoreCorrection = playerNamesSettingsByte.HasSetBits(PlayerNameMasks.AllowScoreErase);
        // 12 is tested before 8 because it contains the Optional bit.
        if (playerNamesSettingsByte.HasSetBits(PlayerNameMasks.ObligatoryPairNumberEntry))
        {
            returnValue.BM2PairNumberEntry = Bm2PairNumberEntryOption.ObligatoryToStart;
        }
        else if (playerNamesSettingsByte.HasSetBits(PlayerNameMasks.OptionalPairNumberEntry))
        {
            returnValue.BM2PairNumberEntry = Bm2PairNumberEntryOption.Optional;
        }
        else
        {
            returnValue.BM2PairNumberEntry = Bm2PairNumberEntryOption.NotNeeded;
        }
        returnValue.BM2ResetFunctionKey = playerNamesSettingsByte.HasSetBits(PlayerNameMasks.ShowResetKey);
        if (playerNamesSettingsByte
            .HasSetBits(PlayerNameMasks.ShowPlayerNamesAllRounds))
        {
            returnValue.BM2ShowPlayerNames = Bm2ShowPlayerNamesOption.EveryHand;
        }
        else if (playerNamesSettingsByte
            .HasSetBits(PlayerNameMasks.ShowPlayerNamesAtStart))
        {
            returnValue.BM2ShowPlayerNames = Bm2ShowPlayerNamesOption.FirstHand;
        }
        else
        {
            returnValue.BM2ShowPlayerNames = Bm2ShowPlayerNamesOption.NoNames;
        }

        nextIndex++;
        byte validationSettingsByte = settingsBytes[nextIndex];
        returnValue.BM2RecordBidding = validationSettingsByte.HasSetBits(ValidationMasks.RecordBidding);
        returnValue.BM2RecordPlay = validationSettingsByte.HasSetBits(ValidationMasks.RecordPlay);
        returnValue.BM2ValidateRecording = validationSettingsByte.HasSetBits(ValidationMasks.ValidateRecording);
        returnValue.BM2ShowHands  = validationSettingsByte.HasSetBits(ValidationMasks.ShowHands);
        // Bits 4-6 are shifted down. Example: 0x35 gives (0x35 & 0x70) >> 4 = 3, while its bits 0
        // and 2 set BM2RecordBidding and BM2ValidateRecording above.
        var numberValidation = (validationSettingsByte & ValidationMasks.ValidateMemberNumberField) >> 4;
        returnValue.NumberValidation =(Bm2NumberValidationOption)numberValidation;
        nextIndex ++;
        byte rankingSettingsByte = settingsBytes[nextIndex];
        // 3 is tested before 1 so that Continuously is not read as EndOfSession.
        if (rankingSettingsByte.HasSetBits(RankingMasks.ShowRankingEveryRound))
        {
            returnValue.BM2Ranking = Bm2ShowRankingOption.Continuously;
        }
        else if (rankingSettingsByte.HasSetBits(RankingMasks.ShowRankingAtEndOfSession))
        {
            returnValue.BM2Ranking = Bm2ShowRankingOption.EndOfSession;
        }
        else
        {
            returnValue.BM2Ranking = Bm2ShowRankingOption.NoRanking;
        }

        // Game summary reads as false under NoRanking whatever its bit says, mirroring the writer.
        returnValue.BM2GameSummary =(returnValue.BM2Ranking != Bm2ShowRankingOption.NoRanking) && rankingSettingsByte.HasSetBits(RankingMasks.ShowGameSummary);
        returnValue.BM2SummaryPoints = rankingSettingsByte
            .HasSetBits(RankingMasks.ShowSummaryAsPercentage) ? Bm2SummaryPointOption.MatchPoints : Bm2SummaryPointOption.ImpPoints;
        returnValue.WaitForNewRoundInfo = rankingSettingsByte.HasSetBits(RankingMasks.WaitForNewRoundInfo);
        // Only raises BM2ShowHands; when the bit is clear, the value read from the validation byte
        // stays.
        if (rankingSettingsByte.HasSetBits(RankingMasks.ShowHandrecord))
        {
            returnValue.BM2ShowHands = true;
        }
        // After-round is tested first, so a byte with both hand-record bits decodes as EveryRound.
        // With neither bit set, BM2EnterHandRecordWhen is left untouched.
        if (rankingSettingsByte.HasSetBits(RankingMasks.EnterHandrecordAfterRound))
        {
            returnValue.BM2EnterHandRecord = true;
            returnValue.BM2EnterHandRecordWhen = Bm2EnterHandrecordWhenOption.EveryRound;
        }
        else if (rankingSettingsByte.HasSetBits(RankingMasks.EnterHandrecordAfterBoard))
        {
            returnValue.BM2EnterHandRecord = true;
            returnValue.BM2EnterHandRecordWhen = Bm2EnterHandrecordWhenOption.EveryBoard;
        }
        else
        {
            returnValue.BM2EnterHandRecord = false;
        }

        nextIndex++;
        byte miscSettingsByte = settingsBytes[nextIndex];
        returnValue.BM2FirstBoardManually = miscSettingsByte.HasSetBits(MiscSettingMasks.FirstBoardNumberManually);
        returnValue.BM2ValidateLeadCard = miscSettingsByte.HasSetBits(MiscSettingMasks.ValidateLeadCard);
        returnValue.BM2NumberEntryEachRound = miscSettingsByte.HasSetBits(MiscSettingMasks.EnterMemberNumberEachRound);

        // Bit 8 sets MemberNumbers to true even if the entry-methods byte left it false; it never
        // clears it.
        if (miscSettingsByte.HasSetBits(MiscSettingMasks.PreloadMemberNumbers))
        {
            returnValue.MemberNumbers = true;
            returnValue.BM2NumberEntryPreloadValues = true;
        }
        else
        {
            returnValue.BM2NumberEntryPreloadValues = false;
        }
        returnValue.BM2TDCall =miscSettingsByte.HasSetBits(MiscSettingMasks.AllowTdCalls);
        returnValue.RepeatResults = miscSettingsByte.HasSetBits(MiscSettingMasks.AllowRepeatScoresOnBoard);
        nextIndex ++;
        
        return returnValue;

    }

    /// <summary>
    /// Packs two pair numbers into three bytes: each low byte on its own, and the high parts as
    /// nibbles of the third byte with NS in the upper four bits. Example: ns 300, ew 20 gives (44,
    /// 20, 0x10). Pair numbers round-trip only from 0 to 4095, since each high part must fit a
    /// nibble.
    /// </summary>
    internal static (byte North_South, byte West_East, byte NSWE) ConvertPaarNZOWToServerPaarBits(int ns, int ew)
    {
        byte nsLowByte = (byte)(ns % 256);
        byte ewLowByte = (byte)(ew %256);
        byte nsHighByte = (byte)Math.Floor((ns / 256.0));
        byte ewHighByte = (byte)Math.Floor((ew / 256.0));
        byte highValuesByte = (byte)((nsHighByte << 4) | ewHighByte);
        return (nsLowByte, ewLowByte, highValuesByte);
    }

    /// <summary>
    /// Rebuilds each pair number as its low byte plus its nibble times 256, so (44, 20, 0x10)
    /// yields NS 300 and EW 20.
    /// </summary>
    internal static (int NS, int EW) ConvertServerPaarBitsToPaarNZOW(byte lowNs, byte lowEw, byte highNsEw)
    {
        byte maskNs = 0xF0;
        byte maskEw = 0x0F;
        int fieldNSEW = lowNs + (((highNsEw & maskNs) >> 4)*256);
        int fieldEWNS = lowEw + ((highNsEw & maskEw)*256);
        return (fieldNSEW, fieldEWNS);
    }

    /// <summary>
    /// Decodes one result triple into a BridgeContract plus the flag from SetContractIsSwitched.
    /// The result byte always carries the declarer in bits 6-7. A contract byte of 0 means a
    /// special result in the low six bits of the result byte. Otherwise the contract byte gives
    /// level, denomination and stake, the result byte the trick count, and the lead card byte rank
    /// and suit. Special results skip lead card decoding.
    /// </summary>
    internal static (BridgeContract Contract, bool IsSwitched) DecideContractResult(byte contractByte, byte resultByte,
        byte leadCardByte)
    {
        #region Fields
        BridgeContract returnValue = new();
        bool isSwitched = false;

        #endregion
        #region Functions
        // Bits 6-7 of the result byte hold the seat code: 0 North, 1 East, 2 South, 3 West.
        // Example: 0x53 gives 1, East, on the EastWest side.
        void DecideDeclarerAndDeclaringSide()
        {
            switch ((resultByte & 0xC0) >> 6)
            {
                case 0:
                    returnValue.Declarer =PlayerDirection.North;
                    returnValue.DeclaringSide = PairDirection.NorthSouth;
                    break;
                case 1:
                    returnValue.Declarer =PlayerDirection.East;
                    returnValue.DeclaringSide = PairDirection.EastWest;
                    break;
                case 2:
                    returnValue.Declarer =PlayerDirection.South;
                    returnValue.DeclaringSide = PairDirection.NorthSouth;
                    break;
                case 3:
                    returnValue.Declarer =PlayerDirection.West;
                    returnValue.DeclaringSide = PairDirection.EastWest;
                    break;
                default:
                    returnValue.Declarer = PlayerDirection.None;
                    returnValue.DeclaringSide = PairDirection.None;
                    break;
            }
        }

        // Reads the low six bits of the result byte when there is no contract: 0 is no play, 0xF
        // is pass, and 0x20 to 0x2B is an artificial score. Any other value throws
        // InvalidOperationException.
        void DecideSpecialResult()
        {
            // verwijder de eerste 2 bits
            byte bitmask = 0x3F;
            byte bitsToCheck = (byte)(resultByte & bitmask);
            // bepaal contractniveau
            switch (bitsToCheck)
            {
                case 0:
                    returnValue.Level = ContractLevel.NoPlay;
                    break;
                case 0xF:
                    returnValue.Level = ContractLevel.Pass;
                    break;
                default:
                    if ((bitsToCheck >= 0x20) && (bitsToCheck <= 0x2B))
                    {
                        returnValue.Level = ContractLevel.Artificial;
                    }
                    else
                    {
                        throw new InvalidOperationException($"Invalid specialresultbyte: {resultByte}");
                    }
                    break;
            }
            // indien arbitraire, vraag score op
            if (returnValue.Level == ContractLevel.Artificial)
            {
                // Bits 0-1 choose the first score and bits 2-3 the second, as in the arb
                // constants; example 0x26 gives 50 and 50. Codes 0x20, 0x24 and 0x28 pass the
                // range check but match no case, so both scores become NoArtificialScore.
                bitsToCheck = (byte)(resultByte & bitmask);
                // decodeer het resultaat
                (ArtificialScoreType, ArtificialScoreType) artificialResult;
                switch (bitsToCheck)
                {
                    case 0x21:
                        artificialResult = (ArtificialScoreType.Artificial40, ArtificialScoreType.Artificial40);
                        break;
                    case 0x22:
                        artificialResult = (ArtificialScoreType.Artificial50, ArtificialScoreType.Artificial40);
                        break;
                    case 0x23:
                        artificialResult = (ArtificialScoreType.Artificial60, ArtificialScoreType.Artificial40);
                        break;
                    case 0x25:
                        artificialResult = (ArtificialScoreType.Artificial40, ArtificialScoreType.Artificial50);
                        break;
                    case 0x26:
                        artificialResult = (ArtificialScoreType.Artificial50, ArtificialScoreType.Artificial50);
                        break;
                    case 0x27:
                        artificialResult = (ArtificialScoreType.Artificial60, ArtificialScoreType.Artificial50);
                        break;
                    case 0x29:
                        artificialResult = (ArtificialScoreType.Artificial40, ArtificialScoreType.Artificial60);
                        break;
                    case 0x2A:
                        artificialResult = (ArtificialScoreType.Artificial50, ArtificialScoreType.Artificial60);
                        break;
                    case 0x2B:
                        artificialResult = (ArtificialScoreType.Artificial60, ArtificialScoreType.Artificial60);
                        break;
                    default:
                        artificialResult = (ArtificialScoreType.NoArtificialScore, ArtificialScoreType.NoArtificialScore);
                        break;
                }
                // SetArtificialResult receives null rather than NoArtificialScore when the pair
                // holds no second score.
                ArtificialScoreType? secondResult = null;
                if (artificialResult.Item2 != ArtificialScoreType.NoArtificialScore)
                {
                    secondResult = artificialResult.Item2;
                }
                returnValue.SetArtificialResult(artificialResult.Item1, secondResult);
            }
        }

        // Bits 0-2 are cast directly to ContractLevel; example 0x5C gives 4.
        void DecideContractLevel()
        {
            byte bitmask = 0x07;
            returnValue.Level = (ContractLevel)(contractByte & bitmask);

        }

        // Bits 3-5 are read as a Bridgemate2ServerDenomination and mapped by name to the domain
        // Denomination rather than cast. Example: 0x5C gives 3, which maps to Spades.
        void DecideDenomination()
        {
            byte bitmask = 0x38;
            Bridgemate2ServerDenomination serverDenomination =
                (Bridgemate2ServerDenomination)((contractByte & bitmask) >> 3);
            switch (serverDenomination)
            {
                case Bridgemate2ServerDenomination.Diamonds:
                    returnValue.Denomination = Denomination.Diamonds;
                    break;
                case Bridgemate2ServerDenomination.Clubs:
                    returnValue.Denomination = Denomination.Clubs;
                    break;
                case Bridgemate2ServerDenomination.Hearts:
                    returnValue.Denomination = Denomination.Hearts;
                    break;
                case Bridgemate2ServerDenomination.Spades:
                    returnValue.Denomination = Denomination.Spades;
                    break;
                case Bridgemate2ServerDenomination.NoTrump:
                    returnValue.Denomination = Denomination.NoTrump;
                    break;
                default:
                    returnValue.Denomination = Denomination.None;
                    break;
            }
        }

        // Example: 0x5C has bit 0x40 set and decodes as Doubled.
        void DecideContractStake()
        {

            if (contractByte.HasSetBits(DoubledMask))
            {
                returnValue.Stake = ContractStake.Doubled;
                return;
            }

            if (contractByte.HasSetBits(RedoubleMask))
            {
                returnValue.Stake = ContractStake.Redoubled;
                return;
            }

            returnValue.Stake = ContractStake.None;
        }

        // The low nibble is the trick count and bit 4 its sign: with that bit clear, a nonzero
        // count becomes negative. Example: 0x53 gives +3 and 0x43 gives -3. The signed value goes
        // to CalculateTotalTricks.
        void DecideTotalTricks()
        {
            byte lowNibbleMask = 0x0F;
            int tricks = (resultByte & lowNibbleMask);
            if ((tricks > 0) && !resultByte.HasSetBits(0x10))
            {
                tricks = -tricks;
            }
            returnValue.CalculateTotalTricks(tricks);
        }

        // Compares bit 6 of the result byte, which is the low bit of the declarer code and so is
        // set for East and West, with bit 6 of the lead card byte. isSwitched is true when the two
        // match, including when both are clear.
        void SetContractIsSwitched()
        {
            byte bitMask = 0x40;
            var resultVisitors = resultByte & bitMask;
            var leadVisitors = leadCardByte & bitMask;
            isSwitched = resultVisitors == leadVisitors;
        }

        // The low nibble is the rank and bits 4-5 the suit: 0 diamonds, 1 clubs, 2 hearts, 3
        // spades. Rank 0 returns before LeadCard is touched. Ranks 1 and 15 set LeadCard to
        // CardFlags.None and leave LeadSuit unset. Example: 0x2E gives rank 14, suit 2, Hearts.
        void DecideLeadCard()
        {
            byte bitmask = 0x30;
            byte ranksMask = 0x0F;
            int cardValue = (leadCardByte & ranksMask);
            if (cardValue == 0)
            {
                return;
            }

            returnValue.LeadCard = (cardValue >= 2)
                                   && (cardValue <= 14)
                ? ((int)cardValue).ToCardFlags()
                : CardFlags.None;
            if (returnValue.LeadCard == CardFlags.None)
            {
                return;
            }

            switch ((leadCardByte & bitmask) >> 4)
            {
                case 0:
                    returnValue.LeadSuit = Suit.Diamonds;
                    break;
                case 1:
                    returnValue.LeadSuit = Suit.Clubs;
                    break;
                case 2:
                    returnValue.LeadSuit = Suit.Hearts;
                    break;
                case 3:
                    returnValue.LeadSuit = Suit.Spades;
                    break;
                default:
                    returnValue.LeadSuit = Suit.None;
                    break;
            }
        }

        #endregion
        #region Processing logic

        // Declarer and the switched flag are set first because they also apply to special results;
        // the branch below then fills the remaining fields.
        DecideDeclarerAndDeclaringSide();
        SetContractIsSwitched();
        if (contractByte == 0)
        {
            DecideSpecialResult();
        }
        else
        {
            DecideContractLevel();
            DecideDenomination();
            DecideContractStake();
            DecideTotalTricks();
            DecideLeadCard();
        }

        #endregion

        return (returnValue, isSwitched);
    }

    /// <summary>
    /// Encodes the deal as 13 bytes, one per rank from 2 up to the Aas rank. Each byte holds that
    /// rank's owner in the four suits as two-bit seat codes: spades in bits 6-7, then hearts,
    /// clubs, and diamonds in bits 0-1. Example for one rank: spades West (3), hearts North (0),
    /// clubs East (1) and diamonds South (2) give 192 + 4 + 2 = 198. Callers must check for an
    /// empty result.
    /// </summary>
    internal static byte[] FillHandRecordArray(BridgeHandrecord handrecord)
    {
        var ownerMap = handrecord.GetOwnerForCards();
        List<byte> returnValue = new();
        var ranks = new[]
        {
            CardFlags.Rank_2_Seen,
            CardFlags.Rank_3_Seen,
            CardFlags.Rank_4_Seen,
            CardFlags.Rank_5_Seen,
            CardFlags.Rank_6_Seen,
            CardFlags.Rank_7_Seen,
            CardFlags.Rank_8_Seen,
            CardFlags.Rank_9_Seen,
            CardFlags.Rank_10_Seen,
            CardFlags.Rank_Bube_Seen,
            CardFlags.Rank_Dame_Seen,
            CardFlags.Rank_Heer_Seen,
            CardFlags.Rank_Aas_Seen
        };
        var suits = new[] { Suit.Spades, Suit.Hearts, Suit.Clubs, Suit.Diamonds };
        foreach (var ranking in ranks)
        {
            int hand = 0;
            var shift = 6;
            foreach (var suit in suits)
            {
                // Any card without an owner ends the whole encoding with an empty array, and the
                // bytes built for earlier ranks are dropped.
                var player = ownerMap.SafeGet((suit, ranking));
                if (player == PlayerDirection.None)
                {
                    return new List<byte>().ToArray();
                }

                switch (player)
                {
                    case PlayerDirection.North:
                        // North's code is 0, so this case only leaves its two bits clear.
                        hand = hand | (0 << shift);
                        break;
                    case PlayerDirection.East:
                        hand = hand | (1 << shift);
                        break;
                    case PlayerDirection.South:
                        hand = hand | (2 << shift);
                        break;
                    case PlayerDirection.West:
                        hand = hand | (3 << shift);
                        break;
                    default:
                        throw new InvalidOperationException($"Invalid owner for card {suit},{ranking}: {player}");
                }

                // Moves to the next lower two-bit slot: 6, 4, 2, 0 for spades, hearts, clubs,
                // diamonds.
                shift -= 2;
            }

            returnValue.Add((byte)hand);
        }

        return returnValue.ToArray();

    }

    /// <summary>
    /// Packs the optimal-trick table into eight bytes, two per declarer in the order North, East,
    /// South, West. Each entry is the count of tricks above six, floored at 0, in three bits. The
    /// first byte holds diamonds in bits 0-2, clubs in bits 3-5 and the low two hearts bits in bits
    /// 6-7. The second holds the third hearts bit in bit 0, spades in bits 1-3 and no trump in bits
    /// 4-6.
    /// </summary>
    internal static byte[] FillHandEvaluationArray(BridgeHandrecord handrecord)
    {
        #region Functions

        int? OptimalTricks(PlayerDirection declarer, Denomination denomination)
        {
            var goTricks = handrecord.GetOptimalTricks(declarer, denomination);

            // Counts below seven give 0; example: 9 tricks gives 3.
            return goTricks.HasValue ? Math.Max(goTricks.Value - 6, 0) : null;
        }

        #endregion

        #region Main flow

        // Without calculated tricks the result is an empty array, as it is when any single entry
        // below is null.
        if (!handrecord.HasCalculatedOptimalTricks())
        {
            return new List<byte>().ToArray();
        }

        List<byte> returnValue = new();
        foreach (var visitor in new[]
                 {
                     PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West
                 })
        {
            int slag1 = 0;
            int slag2 = 0;
            var visitorSlag = OptimalTricks(visitor, Denomination.Diamonds);
            if (visitorSlag == null)
            {
                return new List<byte>().ToArray();
            }

            slag1 = visitorSlag.Value;
            visitorSlag = OptimalTricks(visitor, Denomination.Clubs);
            if (visitorSlag == null)
            {
                return new List<byte>().ToArray();
            }

            slag1 = slag1 | (visitorSlag.Value << 3);
            visitorSlag = OptimalTricks(visitor, Denomination.Hearts);
            if (visitorSlag == null)
            {
                return new List<byte>().ToArray();
            }

            // Hearts straddles the two bytes. Example: diamonds 3, clubs 1, hearts 6 (binary 110),
            // spades 0 and no trump 4 give a first byte of 3 | 8 | 128 = 139 and a second byte of
            // 1 | 0 | 64 = 65.
            slag1 = slag1 | ((visitorSlag.Value & 3) << 6);
            slag2 = (visitorSlag.Value & 4) >> 2;
            visitorSlag = OptimalTricks(visitor, Denomination.Spades);
            if (visitorSlag == null)
            {
                return new List<byte>().ToArray();
            }

            slag2 = slag2 | (visitorSlag.Value << 1);
            visitorSlag = OptimalTricks(visitor, Denomination.NoTrump);
            if (visitorSlag == null)
            {
                return new List<byte>().ToArray();
            }

            // Shift binds tighter than OR, so the no trump value lands in bits 4-6.
            slag2 = slag2 | visitorSlag.Value << 4;
            returnValue.Add((byte)slag1);
            returnValue.Add((byte)slag2);
        }

        return returnValue.ToArray();
        #endregion
    }
}
