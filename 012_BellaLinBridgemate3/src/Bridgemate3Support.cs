/*
 * Builds one-line, localized log texts for scoring events: hand records entered or cleared, player
 * numbers registered, table connection changes, board results, deleted round data and
 * update-from-round settings. Each public method builds its text from resource strings and the
 * values passed in, and the first four begin with a timestamp from LoggingSupport. The methods
 * share no state and can be called in any order. Each one catches any exception and returns an
 * error text that contains it, so a caller always gets a string back.
 */
using System;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.SpecialTypes;
using BM3Infrastructure.Enums;
using Properties = BellaLin.Bridgemate3.Infrastructure.Properties;

namespace BellaLin.Bridgemate3;

public static class Bridgemate3Support
{
    #region Connection Status

    /// <summary>
    /// Values compared with newStatus in GetConnectionLogText; any other value produces a line with
    /// no status word.
    /// </summary>
    public const int Status_Disconnected = 0;
    public const int Status_Connected = 1;

    #endregion

    #region Private Functions

    /// <summary>
    /// Maps a seat to its short resource text; None, All or any unlisted value gives an empty
    /// string, which leaves a gap in the caller's output.
    /// </summary>
    private static string GetDirectionText(B3I_Direction playerDirection)
    {
        return playerDirection switch
        {
            B3I_Direction.North => Properties.Resources.Logging_North_Short,
            B3I_Direction.East => Properties.Resources.Logging_East_Short,
            B3I_Direction.South => Properties.Resources.Logging_South_Short,
            B3I_Direction.West => Properties.Resources.Logging_West_Short,
            _ => ""
        };
    }

    /// <summary>
    /// Suit text comes first and rank text second, both read from the short descriptor singletons
    /// through their EnumDescriptor base type.
    /// </summary>
    private static string GetLeadcardText(B3I_Suit leadCardSuit, B3I_CardRank leadCardRank)
    {
        return $"{((EnumDescriptor<B3I_Suit>)B3I_SuitShortDescriptor.Instance).GetDescription(leadCardSuit, "")}{((EnumDescriptor<B3I_CardRank>)B3I_CardRankShortDescriptor.Instance).GetDescription(leadCardRank, "")}";
    }

    #endregion

    #region Public Function

    public static string HandrecordLogFileText(
        string sectionLetters,
        int boardNumber,
        bool wasDeleted = false)
    {
        try
        {
            // For section "A" and board 7 the text is the timestamp, the section label, "A - ",
            // the lower-cased board label and "7 ", followed by the entered or cleared text.
            var text = "";
            text += LoggingSupport.DateTimeText();
            text += $"{Properties.Resources.Logging_Section} ";
            text += $"{sectionLetters} - ";
            text += $"{Properties.Resources.Logging_Board.ToLower()} ";
            text += $"{boardNumber.ToString()} ";
            // wasDeleted defaults to false, so callers that leave it out log an entry.
            if (!wasDeleted)
            {
                text += $"{Properties.Resources.Logging_HandrecordEntered}";
            }
            else
            {
                text += $"{Properties.Resources.Logging_HandrecordCleared}";
            }
            return text;
        }
        catch (Exception ex)
        {
            return $"Error in logging handrecords. {ex} ";
        }
    }

    public static string PlayerLogFileText(
        string sectionLetters,
        int tableNumber,
        B3I_Direction position,
        int roundNumber,
        string identifier)
    {
        try
        {
            var text = "";
            text += LoggingSupport.DateTimeText();
            // Section letters and table number are joined with no separator, so "B" and 3 give
            // "B3, ".
            text += $"{sectionLetters}{tableNumber.ToString()}, ";
            text += $"{GetDirectionText(position)} ";
            text += $"{Properties.Resources.Logging_PlayerNumber.ToLower()}: ";
            text += $"{identifier}, ";
            text += $"{Properties.Resources.Logging_Round.ToLower()} ";
            text += $"{roundNumber.ToString()}";
            return text;
        }
        catch (Exception ex)
        {
            return $"Error in logging playernumbers. {ex} ";
        }
    }

    public static string GetConnectionLogText(
        EventQueueItem item,
        short newStatus)
    {
        try
        {
            var text = "";
            text += LoggingSupport.DateTimeText();
            text += $"{Properties.Resources.Logging_Section} ";
            text += $"{item.SectionLetters} - ";
            text += $"{Properties.Resources.Logging_Table.ToLower()} ";
            text += $"{item.TableNumber.ToString()} ";
            // The two checks are independent, so a status other than 0 or 1 adds neither text and
            // the line ends after the table number.
            if (newStatus == Status_Connected)
            {
                text += $"{Properties.Resources.Logging_IsConnected}";
            }
            if (newStatus == Status_Disconnected)
            {
                text += $"{Properties.Resources.Logging_IsDisconnected}";
            }
            return text;
        }
        catch (Exception ex)
        {
            return $"Error in logging connection. {ex} ";
        }
    }

    public static string BoardResultLogFileText(
        string sectionLetters,
        BridgeContract contract,
        int tableNumber,
        int roundNumber,
        int boardNumber,
        B3I_Direction direction,
        B3I_CardRank leadCardRank,
        B3I_Suit leadCardSuit,
        bool isDeleted,
        int? pairNS = null,
        int? pairEW = null,
        B3I_ScoringSide? pairDirection = B3I_ScoringSide.Unknown)
    {
        try
        {
            var text = "";
            text += LoggingSupport.DateTimeText();
            text += sectionLetters;
            text += $"{tableNumber.ToString()}, ";
            // Both pair numbers are nullable, and a null one prints as empty text; when both are
            // null this part is only "-, ".
            text += $"{pairNS.ToString()}" + "-" + $"{pairEW.ToString()}" + $", ";
            text += $"{Properties.Resources.Logging_Round.ToLower()} ";
            text += $"{roundNumber.ToString()}, ";
            text += $"{Properties.Resources.Logging_Board.ToLower()} ";
            text += $"{boardNumber.ToString()}, ";
            // A deleted result writes only the cleared text, so contract, declarer and lead are
            // left out.
            if (isDeleted)
            {
                text += $" {Properties.Resources.Logging_ScoreCleared}";
            }
            else
            {
                text += $"{contract.ToLogRegistration()} ";
                // The declarer clause is written only for an actual seat; None and All skip it,
                // including the pair number.
                if (direction != B3I_Direction.None && direction != B3I_Direction.All)
                {
                    text += $"{Properties.Resources.Logging_By.ToLower()} ";
                    text += $"{Properties.Resources.Logging_Pair.ToLower()} ";
                    // East or West takes the EW pair number, and any other seat that gets here
                    // takes the NS pair number.
                    if ((direction == B3I_Direction.East) || (direction == B3I_Direction.West))
                    {
                        text += $"{pairEW.ToString()} ";
                    }
                    else
                    {
                        text += $"{pairNS.ToString()} ";
                    }
                    text += $"{GetDirectionText(direction)}, ";
                }
                // The lead is written only when the rank's numeric value is at least that of Two,
                // so ranks ordered below Two leave it out.
                if ((int)leadCardRank >= (int)B3I_CardRank.Two)
                {
                    text += $"{Properties.Resources.Logging_Lead.ToLower()}=";
                    text += $"{GetLeadcardText(leadCardSuit, leadCardRank)}";
                }
            }
            return text;
        }
        catch (Exception ex)
        {
            return $"Error in logging boardresult. {ex} ";
        }
    }

    public static string DeleteRoundDataLogText(
        string? sectionLetters,
        int? tableNumber = null,
        int? startingFromRound = null,
        bool deleteSubsequentRounds = true)
    {
        try
        {
            var optionalText = "";
            var subsequentRoundsText = "";
            if (tableNumber != null)
            {
                // When tableNumber is null, optionalText stays empty and the table part drops out
                // of the message.
                optionalText = string.Format(Properties.Resources.Logging_TableNr, tableNumber);
            }
            // The flag chooses which resource fills the third placeholder of the final message.
            if (deleteSubsequentRounds)
            {
                subsequentRoundsText = Properties.Resources.Logging_Startwith;
            }
            else
            {
                subsequentRoundsText = Properties.Resources.Logging_For;
            }

            // Section, table text, round wording and starting round fill placeholders 0 to 3 in
            // that order, and a null argument formats as empty text; unlike the methods above, no
            // timestamp is added.
            var displayText = string.Format(Properties.Resources.Logging_Rounddata_Deleted, sectionLetters, optionalText, subsequentRoundsText, startingFromRound);
            return displayText;
        }
        catch (Exception ex)
        {
            return $"Error in logging delete roundata. {ex} ";
        }
    }

    public static string UpdateFromRoundLogText(
        int updateFromRound,
        string? sectionLetters = null,
        int? tableNumber = null)
    {
        try
        {
            // The section and table clauses are added only when given, and a period always closes
            // the text; round 4 with section "A" and no table gives the base sentence, then the
            // section clause, then ".".
            var displayText = string.Format(Properties.Resources.Logging_UpdateFromRoundSet, updateFromRound);
            if (sectionLetters != null)
            {
                displayText += string.Format(Properties.Resources.Logging_ForSection, sectionLetters);
            }
            if (tableNumber != null)
            {
                displayText += string.Format(Properties.Resources.Logging_ForTable, tableNumber);
            }
            displayText += ".";
            return displayText;
        }
        catch (Exception ex)
        {
            return $"Error in logging update fromm round. {ex} ";
        }
    }

    #endregion
}
