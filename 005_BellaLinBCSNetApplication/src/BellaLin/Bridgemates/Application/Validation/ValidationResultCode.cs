/*
 * Codes for the result of a validation check: NotSet, NoError, or which limit on sections, tables,
 * pair, board or round numbers was broken.
 */
using System;

namespace BellaLin.Bridgemates.Application.Validation
{
    [Flags]
    public enum ValidationResultCode
    {
        NotSet = 0,
        NoError = 1,
        TooMuchSections = 2,
        TooMuchTables = 3,
        TablenumberAboveMaximum = 4,
        TablenumberBelowMinimum = 5,
        PairnumberAboveMaximum = 6,
        PairnumberBelowMinimum = 7,
        BoardnumberAboveMaximum = 8,
        BoardnumberBelowMinimum = 9,
        NumberOfBoardsPerRoundAboveMaximum = 10,
        BoardsRoundsAboveMaximum = 11,
        RoundsAboveMaximum = 12
    }
}
