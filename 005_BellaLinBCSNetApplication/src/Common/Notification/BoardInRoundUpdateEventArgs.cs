/*
 * Event data for an update of one board in a round: the section, round, table and board labels,
 * the result status and the contract flags. Through the inherited Cancel flag, a handler can ask
 * for the update to be refused.
 */
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.BCS.Net.Application.Common.Notification;

public class BoardInRoundUpdateEventArgs : CancelableEventArgs
{
    /// <summary>
    /// Status is the fourth argument, before sectionLetters, even though it is assigned last. Every
    /// property is settable, so handlers can change them.
    /// </summary>
    public BoardInRoundUpdateEventArgs(bool hasHandrecords, bool hasUnlikelyContract, bool hasSwitchedContract, BoardResultStatus status, string sectionLetters, int roundNumber, int tableLabel, int boardLabel)
    {
        HasHandrecords = hasHandrecords;
        HasUnlikelyContract = hasUnlikelyContract;
        HasSwitchedContract = hasSwitchedContract;
        SectionLetters = sectionLetters;
        RoundNumber = roundNumber;
        TableLabel = tableLabel;
        BoardLabel = boardLabel;
        Status = status;
    }

    public bool HasHandrecords { get; set; }
    public bool HasUnlikelyContract { get; set; }
    public bool HasSwitchedContract { get; set; }
    public BoardResultStatus Status { get; set; }
    public string SectionLetters { get; set; }
    public int RoundNumber { get; set; }
    public int TableLabel { get; set; }
    public int BoardLabel { get; set; }
}
