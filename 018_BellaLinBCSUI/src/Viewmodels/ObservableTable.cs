using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// Models a bridge table with a number (which is the table imprint)
/// and a number of players
/// </summary>
public class ObservableTable : NotifyingObject
{
    private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
    private bool _isMonitored;
    private LEDStatus _status;
    private bool _isSelected;
    private bool _showExpanded;
    private readonly IStoreBoardResultInDatabase _storeBoardResultInDatabase;

    public event EventHandler? SelectionChanged;

    /// <summary>
    /// Initiates a new instance of the ObservableTable class
    /// </summary>
    /// <param name="sessionGuid"></param>
    /// <param name="sectionLetters"></param>
    /// <param name="tableNumber"></param>
    /// <param name="tableInRounds">List with table visits in specific rounds at the same physical table</param>
    /// <param name="storeBoardResultInDatabase"></param>
    /// <exception cref="ArgumentNullException"></exception>
    public ObservableTable(string sessionGuid, string sectionLetters, int tableNumber, IEnumerable<ObservableTableInRound> tableInRounds, IStoreBoardResultInDatabase storeBoardResultInDatabase)
    {
        // Failures during construction are logged to the error log and then rethrown, so the
        // caller still sees the exception.
        try
        {
            TableNumber = tableNumber;
            SessionGuid = sessionGuid;
            SectionLetters = sectionLetters;
            // The rounds are copied into a list once, so later changes to the source sequence are
            // not seen here; Boards and CurrentRound read this list on every access.
            Rounds = tableInRounds.ToList();
            _storeBoardResultInDatabase = storeBoardResultInDatabase ?? throw new ArgumentNullException("storeBoardResultInDatabase");

            // The command's availability comes from CanProcessResults, which rescans all boards
            // each time it is evaluated.
            ProcessResultsCommand = CommandManager.CreateAsyncCommand(ProcessResults, CanProcessResults, new ErrorLogger(ErrorLogger));
        }
        catch (Exception ex) 
        {
            ErrorLogger.Error(ex);
            throw;
        }
    }


    /// <summary>
    /// Returns the unique table identifier
    /// </summary>
    public int TableNumber { get; }

    public string SectionTableId => $"{SectionLetters}{TableNumber}";

    public string SessionGuid { get; }
    public string SectionLetters { get; }

    /// <summary>
    /// Returns the rounds at this essentially physical table
    /// </summary>
    public List<ObservableTableInRound> Rounds { get; set; }

    /// <summary>
    /// Returns the 'playing' round at this table
    /// </summary>
    public ObservableTableInRound CurrentRound
        => Rounds.Where(rnd => rnd.TableInRound.IsInProgress)
            .MaxBy(tir => tir.RoundNumber);

    /// <summary>
    /// Returns all boards of all table's rounds, combined in a re-iterable collection.
    /// </summary>
    public IEnumerable<ObservableBoardInRound> Boards
        => Rounds.SelectMany(r => r.Boards);

    public bool IsMonitored
    {
        get => _isMonitored;
        set
        {
            _isMonitored = value;
            OnPropertyChanged();
        }
    }

    public LEDStatus Status
    {
        get => _status;
        set
        {
            // SelectionChanged is raised only on a real change, so listeners are not re-run for
            // repeated assignments.
            if (value == _status)
            {
                return;
            }
            _status = value;
            OnPropertyChanged();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (value == _isSelected)
            {
                return;
            }
            _isSelected = value;
            OnPropertyChanged();
            SelectionChanged?.Invoke(this, new EventArgs());
        }
    }

    public bool ShowExpanded
    {
        get => _showExpanded;
        set
        {
            if (value == _showExpanded)
            {
                return;
            }
            _showExpanded = value;
            OnPropertyChanged();
        }
    }

    public AsyncCommand? ProcessResultsCommand { get; set; }

    private async Task ProcessResults()
    {
        // Only boards with a non-empty contract are resent, and CanProcessResults uses the same
        // filter. The query is lazy and is enumerated by the store call.
        var tasksToStore = Boards.Where(br => br.Contract != null && !br.Contract.IsEmpty)
            .Select(br => new SaveBoardResultEventQueueItem(br.BoardResult, SessionGuid, -1, br.BoardResult.Source));

        // The -1 passed per item and the source value 6 are handed to the store unchanged; their
        // meaning is defined by the receiver.
        await _storeBoardResultInDatabase.HandleBoardEventQueueItemsAsync(tasksToStore, (B3I_Source)6);
    }

    private bool CanProcessResults() =>
        Boards.Any(br => br.Contract != null && !br.Contract.IsEmpty);
}
