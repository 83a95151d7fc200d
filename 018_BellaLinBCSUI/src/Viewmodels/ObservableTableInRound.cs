using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Notification;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// This model represents an Overview BCS has created for a specific section.
/// It contains all required (can be stored and viewed) information about
/// a table in a particular round. This information includes the board number allocations
/// for the new round.
/// </summary>
public class ObservableTableInRound : NotifyingObjectWithLogging
{
    private static readonly ILoggingService Logger = LoggingProvider.GetClassLogger(typeof(ObservableTableInRound));

    private readonly BellaLin.Bridgemates.Application.TableDomainData.TableInRound _tableInRound;
    private readonly IEventNotification<BoardInRoundUpdateEventArgs> _boardNotifier;
    public ObservableTableInRound Self => this;
    private const string zeroPairLabel = "0";
    private LEDStatus _status;

    private readonly int _lowestBoardLabel;
    private readonly int _highestBoardLabel;
    private bool _showCompact;

    /// <summary>
    /// Create observable table in round.
    /// </summary>
    /// <param name="sessionGuid">The session the pair must be part of identifying the correct sinks being defined. Not durable, only for the current game.</param>
    /// <param name="tableInRound">The domain object to be observed.</param>
    /// <param name="debugLogger"></param>
    /// <param name="errorLogger"></param>
    /// <param name="performanceLogger"></param>
    /// <param name="boardNotifier"></param>
    /// <param name="scoreReader"></param>
    /// <param name="getHandrecordReader"></param>
    /// <param name="storeBoardResultInDatabase"></param>
    public ObservableTableInRound(
        string sessionGuid,
        BellaLin.Bridgemates.Application.TableDomainData.TableInRound tableInRound,
        ILoggingService debugLogger,
        ILoggingService errorLogger,
        ILoggingService performanceLogger,
        IEventNotification<BoardInRoundUpdateEventArgs> boardNotifier,
        BellaLin.Bridgemate3.Infrastructure.IGetScore scoreReader,
        Func<BellaLin.Bridgemate3.Infrastructure.IGetHandrecord> getHandrecordReader,
        IStoreBoardResultInDatabase storeBoardResultInDatabase) : base(debugLogger, errorLogger, performanceLogger)
    {
        // Every derived property reads through the domain object, so a null would only fail later;
        // it is rejected here instead.
        if (tableInRound == null)
        {
            throw new ArgumentNullException(nameof(tableInRound));
        }

        EventGuid = sessionGuid;
        _tableInRound = tableInRound;
        _boardNotifier = boardNotifier;

        // Boards are ordered by board number, so the collection and its first and last entries
        // follow board order rather than source order.
        IEnumerable<ObservableBoardInRound> boards = tableInRound.Boards
            .OrderBy(bir => bir.BoardNumber)
            .Select(bir => new ObservableBoardInRound(bir, sessionGuid, SectionLetters, tableInRound, _boardNotifier, scoreReader, getHandrecordReader, storeBoardResultInDatabase));

        Boards = new RangeObservableCollection<ObservableBoardInRound>(boards);

        foreach (ObservableBoardInRound board in Boards)
        {
            // An irregularity on any board changes the table-level HasIrregularities, which has no
            // setter of its own, so the change is forwarded here. Boards added to the collection
            // later are not wired up.
            board.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "HasIrregularity")
                {
                    OnPropertyChanged("HasIrregularities");
                }
            };
        }

        // Min and Max throw on an empty sequence. With no boards, both labels stay 0 and display
        // as a blank.
        if (Boards.Any())
        {
            _lowestBoardLabel = Boards.Select(b => b.BoardNumber).Min();
            _highestBoardLabel = Boards.Select(b => b.BoardNumber).Max();
        }

    }

    public LEDStatus Status
    {
        get => _status;
        set
        {
            if (value == _status)
            {
                return;
            }
            _status = value;
            OnPropertyChanged();
        }
    }

    public int NumberOfBoards => TableInRound.NumberOfBoards;
    public int NumberOfBoardsCompleted => TableInRound.NumberOfBoardsCompleted;

    public string NumberOfBoardsCompletedDescription =>
        TableInRound.NumberOfBoardsCompleted == 0 ? " " : TableInRound.NumberOfBoardsCompleted.ToString();

    /// <summary>
    /// A board number of 0 means no boards, so a space is shown. Example: boards 5 to 8 give "5"
    /// and "8".
    /// </summary>
    public string LowestBoardLabel => _lowestBoardLabel != 0 ? _lowestBoardLabel.ToString() : " ";
    public string HighestBoardLabel => _highestBoardLabel != 0 ? _highestBoardLabel.ToString() : " ";

    /// <summary>
    /// Returns the BoardGroup number, undefined when number == 0.
    /// </summary>
    public int BoardGroupNumber => TableInRound.BoardGroupNumber;

    /// <summary>
    /// Returns whether the table XY-label part is to be displayed
    /// </summary>
    public bool IsTabelLabelSectionPresent =>
        TableInRound.NorthSouthPairLabel != zeroPairLabel;

    /// <summary>
    /// Returns whether at least one pair name is to be displayed
    /// </summary>
    public bool HasPairNames => !NorthSouthPairNames.IsNullOrWhiteSpace() || !EastWestPairNames.IsNullOrWhiteSpace();

    /// <summary>
    /// Returns whether the board section is to be displayed
    /// </summary>
    public bool IsBoardLabelSectionPresent => !TableInRound.IsSitOut;

    /// <summary>
    /// Returns the names of the NS pair (at this table in this session)
    /// </summary>
    public string NorthSouthPairNames => TableInRound.NorthSouthPairNames;

    /// <summary>
    /// Returns whether there is a board with an irregularity
    /// In this case the result is suspicious (unlikely or >threshold)
    /// </summary>
    public bool HasIrregularities
    {
        get
        {
            return Boards.Any(board => board.HasIrregularity);
        }
    }

    /// <summary>
    /// Returns whether the string is suspicious and is alledged to be ok
    /// In this case we suppress the view of the background that signals there is an issue.
    /// </summary>
    public bool HasAcceptedSuspiciousResult
    {
        get
        {
            return Boards.Any(board => board.HasAcceptedUnlikelyContract);
        }
    }

    public int NorthSouthPairNumber => TableInRound.NorthSouthPairNumber;

    public string NorthSouthPairLabel
    {
        // The "0" placeholder label is shown as a blank so empty pairs do not display a zero.
        get => TableInRound.NorthSouthPairLabel == zeroPairLabel ? " " : TableInRound.NorthSouthPairLabel;
        set
        {
            TableInRound.NorthSouthPairLabel = value;
            OnPropertyChanged();
            OnPropertyChanged("FormattedNorthSouthPairLabel");
        }
    }

    /// <summary>
    /// The label is padded to width 3 so that, for example, " 7" becomes "  7" and columns align;
    /// longer labels are not cut.
    /// </summary>
    public string FormattedNorthSouthPairLabel => NorthSouthPairLabel.PadLeft(3);

    public int EastWestPairNumber => TableInRound.EastWestPairNumber;

    public string EastWestPairLabel
    {
        get => TableInRound.EastWestPairLabel == zeroPairLabel ? " " : TableInRound.EastWestPairLabel;
        set
        {
            TableInRound.EastWestPairLabel = value;
            OnPropertyChanged();
            OnPropertyChanged("FormattedEastWestPairLabel");
        }
    }

    public string FormattedEastWestPairLabel => EastWestPairLabel.PadLeft(3);

    public string EastWestPairNames => TableInRound.EastWestPairNames;

    /// <summary>
    /// Null names are treated as empty, so clearing a name and passing null compare as equal.
    /// </summary>
    public void UpdateNames(string? northSouthName, string? eastWestName)
    {
        northSouthName ??= "";
        eastWestName ??= "";
        bool changed = false;
        if (TableInRound.NorthSouthPairNames != northSouthName)
        {
            TableInRound.NorthSouthPairNames = northSouthName;
            changed = true;
        }
        if (TableInRound.EastWestPairNames != eastWestName)
        {
            TableInRound.EastWestPairNames = eastWestName;
            changed = true;
        }

        // When neither name differs, nothing is pushed to the boards and no notifications are
        // raised.
        if (!changed)
        {
            return;
        }

        foreach (var board in Boards)
        {
            board.UpdateNames(northSouthName, eastWestName);
        }

        OnPropertyChanged("NorthSouthPairNames");
        OnPropertyChanged("EastWestPairNames");
        OnPropertyChanged("HasPairNames");
        // Raising "Self" makes bindings that take the whole object re-evaluate after the name
        // change.
        OnPropertyChanged("Self");
    }

    /// <summary>
    /// Returns whether we are currently playing at this table
    /// </summary>
    public bool IsInProgress => TableInRound.IsInProgress;

    /// <summary>
    /// Returns/sets whether this table is to played in this round, taking the background color.
    /// </summary>
    public bool IsToBePlayed
    {
        get => TableInRound.IsToBePlayed;
        set
        {
            TableInRound.IsToBePlayed = value;
            OnPropertyChanged();
        }
    }

    public bool IsEmpty => !HasAtLeastOnePair;
    /// <summary>
    /// A sit-out counts as having a pair even when IsToBePlayed is false.
    /// </summary>
    public bool HasAtLeastOnePair => IsSitOut || IsToBePlayed;

    /// <summary>
    /// The setters store nothing; assigning any value only raises a notification so bindings
    /// re-read the computed getter. Example: 4 boards with 3 completed is nearly finished.
    /// </summary>
    public bool IsNearlyFinished { get => NumberOfBoards - NumberOfBoardsCompleted == 1; set => OnPropertyChanged(); }

    public bool IsFinished { get => NumberOfBoards - NumberOfBoardsCompleted == 0; set => OnPropertyChanged(); }

    /// <summary>
    /// Returns wheter this overview's table is a sit out.
    /// </summary>
    public bool IsSitOut => TableInRound.IsSitOut;

    public bool ShowCompact
    {
        get => _showCompact;
        set
        {
            if (value == _showCompact)
            {
                return;
            }
            _showCompact = value;
            OnPropertyChanged();
            // ShowExpanded is derived from ShowCompact, so both names are raised together.
            OnPropertyChanged("ShowExpanded");
        }
    }

    public bool ShowExpanded => !ShowCompact;

    /// <summary>
    /// The id of the event this info belongs to.
    /// </summary>
    public string EventGuid { get; }

    public string SectionLetters => TableInRound.SectionLetters;

    /// <summary>
    /// Returns the unique table identifier
    /// </summary>
    public int TableNumber => TableInRound.TableLabel;

    /// <summary>
    /// Tables numbered 10 and above take two digits, for example 10 or 12.
    /// </summary>
    public bool HasTwoDigitTableLabel => TableNumber >= 10;

    /// <summary>
    /// Returns the round in which this table is operational.
    /// </summary>
    public int RoundNumber => TableInRound.RoundNumber;

    public BellaLin.Bridgemates.Application.TableDomainData.TableInRound TableInRound => _tableInRound;

    /// <summary>
    /// Returns all boards present at the table in this round.
    /// </summary>
    public RangeObservableCollection<ObservableBoardInRound> Boards { get; set; }

    /// <summary>
    /// Find board with given number on this table.
    /// </summary>
    /// <param name="boardNumber">Board number to find.</param>
    /// <returns>Found board or null.</returns>
    public ObservableBoardInRound? FindBoard(int boardNumber)
    {
        // SingleOrDefault throws if two boards share a number. A missing board is logged only as a
        // warning, and null is returned.
        var board = Boards.SingleOrDefault(b => b.BoardNumber == boardNumber);
        if (board == null)
        {
            var message = $"No board {boardNumber} for table {TableNumber} in round {RoundNumber} in section '{SectionLetters}' present.";
            DebugLogger.Warn(message);
        }

        return board;
    }

    /// <summary>
    /// Update this table with data from a pu2.1 compliant score entry.
    /// </summary>
    /// <param name="boardInfo">Score entry to update this table with.</param>
    public void UpdateBoard(BellaLin.BCS.Net.Application.Common.TableDomainData.BoardResultOnTableInRound boardInfo)
    {
        if (boardInfo == null)
        {
            throw new ArgumentNullException(nameof(boardInfo));
        }

        var board = Boards.SingleOrDefault(brd => brd.BoardNumber == boardInfo.BoardNumber);
        if (board == null)
        {
            // An unknown board number is logged and ignored rather than treated as an error.
            Logger.Warn($"Attempt to update board with label {boardInfo.BoardNumber}, but not such board exists in table {TableNumber}.");
            return;
        }

        board.Update(boardInfo);
    }
}
