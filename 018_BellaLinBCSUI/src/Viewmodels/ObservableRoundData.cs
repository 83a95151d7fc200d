/*
 * Read-only view of a RoundModel. It gives the round id, the north-south and east-west pair
 * numbers from the BoardPlayIn movement, and the lowest and highest board ids.
 */
using System;
using System.Linq;

using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.WinUI.Viewmodels;

using B3I_Moment = BM3Infrastructure.Enums.B3I_Moment;

namespace BellaLin.BCS.UI.Viewmodels;

public class ObservableRoundData : NotifyingObject
{
    private RoundModel _round;

    public ObservableRoundData(RoundModel round)
    {
        _round = round ?? throw new ArgumentNullException(nameof(round));
    }

    public int Round => _round.RoundId;

    public int NSPair => _round.GetMovement(B3I_Moment.BoardPlayIn).PairNorthSouth;

    public int EWPair => _round.GetMovement(B3I_Moment.BoardPlayIn).PairEastWest;

    /// <summary>
    /// Min and Max on an empty board id sequence throw InvalidOperationException.
    /// </summary>
    public int LowBoard => _round.GetBoardIds().Min();

    public int HighBoard => _round.GetBoardIds().Max();

}
