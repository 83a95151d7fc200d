/*
 * Presents one board played at one table in one round, reading and writing through a wrapped
 * `BoardResultOnTableInRound`. Property setters write to that object and raise change
 * notifications for every property derived from the changed value. In particular, `Status` changes
 * refresh all the played, absent and cancelled flags. The constructor subscribes the instance to
 * board-update notifications. `Consume` applies only the updates that match its section, table,
 * board and round, and `Dispose` ends the subscription. `Update` copies a newer board state in
 * wholesale. The details command reads the stored result and hand record to build a
 * `BoardDetailViewModel`, which stays shown until it asks to close.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Notification;
using BellaLin.BCS.Net.Application.Common.TableDomainData;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemates.Application;
using BellaLin.Bridgemates.Application.TableDomainData;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class ObservableBoardInRound : NotifyingObject, IDisposable, IGlobalEventConsumer<BoardInRoundUpdateEventArgs>
{

    /// <summary>
    /// One logger shared by all instances. Both the command's error handler and the catch block in
    /// `GetBoardDetails` write to it.
    /// </summary>
    private readonly static ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");

    private readonly BoardResultOnTableInRound _boardInRound;
    private readonly TableInRound _tableInRound;
    private readonly IEventNotification<BoardInRoundUpdateEventArgs> _boardNotifier;
    private readonly SafeResourceLoader _resourceloader;
    private readonly IGetScore _scoreReader;
    /// <summary>
    /// A factory rather than a reader, so a fresh reader is obtained each time board details are
    /// opened.
    /// </summary>
    private readonly Func<IGetHandrecord> _getHandRecordReader;
    private readonly IStoreBoardResultInDatabase _storeBoardResultInDatabase;

    /// <summary>
    /// `tableInRound` is required. Table number, pair numbers and pair labels are taken from it
    /// once and never refreshed. `_contract` is assigned to the field directly, so construction
    /// raises no notifications and no `CanExecute` change. The instance is subscribed before the
    /// constructor returns, so it keeps receiving updates until `Dispose` is called.
    /// </summary>
    public ObservableBoardInRound(BoardResultOnTableInRound boardinround, string eventGuid, string sectionLetters, TableInRound tableInRound, IEventNotification<BoardInRoundUpdateEventArgs> boardNotifier, IGetScore scoreReader, Func<IGetHandrecord>? getHandRecordReader, IStoreBoardResultInDatabase storeBoardResultInDatabase)
    {
        if (tableInRound == null) throw new ArgumentNullException(nameof(tableInRound));

        GetBoardDetailsCommand = CommandManager.CreateAsyncCommand(GetBoardDetails, CanGetBoardDetails, new ErrorLogger(ErrorLogger));
        _resourceloader = SafeResourceLoader.Instance;
        _boardInRound = boardinround;
        _tableInRound = tableInRound;
        _scoreReader = scoreReader;
        // When no reader factory is passed, every request gets a `NullGetHandrecord` instance
        // instead.
        _getHandRecordReader = getHandRecordReader ?? (() =>
        {
            return new NullGetHandrecord();
        });

        _storeBoardResultInDatabase = storeBoardResultInDatabase;
        EventGuid = eventGuid;
        SectionLetters = sectionLetters;
        TableNumber = tableInRound.TableNumber;
        PairNorthSouth = tableInRound.NorthSouthPairNumber;
        PairEastWest = tableInRound.EastWestPairNumber;
        NorthSouthPairNames = tableInRound.NorthSouthPairNames ?? "";
        EastWestPairNames = tableInRound.EastWestPairNames ?? "";
        _contract = boardinround.Contract;
        _boardNotifier = boardNotifier;
        _boardNotifier.Subscribe(this); //subscribe to board updates
        // This writes true into the wrapped board's flag, raising a notification only if the board
        // held false.
        HasHandrecords = true;
    }

    public string EventGuid { get; }

    public string SectionLetters { get; }

    public int TableNumber { get; }

    /// <summary>
    /// For example, section "A" and table 3 give "A3".
    /// </summary>
    public string TableLabel => $"{SectionLetters}{TableNumber}";

    public int BoardNumber
    {
        get => _boardInRound.BoardNumber;
        set
        {
            _boardInRound.BoardNumber = value;
            OnPropertyChanged(nameof(BoardNumber));
        }
    }

    /// <summary>
    /// Pads to two characters: board 7 gives " 7", 12 gives "12", and 123 stays "123".
    /// </summary>
    public string BoardLabel => BoardNumber.ToString().PadLeft(2);

    public int RoundNumber
    {
        get => _boardInRound.RoundNumber;
        set
        {
            _boardInRound.RoundNumber = value;
            OnPropertyChanged(nameof(RoundNumber));
        }
    }

    public int PairNorthSouth { get; }

    private string _northSouthPairNames = "";
    public string NorthSouthPairNames
    {
        get => _northSouthPairNames;
        private set
        {
            // Skipping equal values avoids redundant change notifications. The same pattern is
            // used in the other guarded setters below.
            if (_northSouthPairNames == value)
                return;

            _northSouthPairNames = value;
            OnPropertyChanged(nameof(NorthSouthPairNames));
        }
    }

    public int PairEastWest { get; }

    private string _eastWestPairNames = "";
    public string EastWestPairNames
    {
        get => _eastWestPairNames;
        private set
        {
            if (_eastWestPairNames == value)
                return;
            _eastWestPairNames = value;
            OnPropertyChanged(nameof(EastWestPairNames));
        }
    }

    /// <summary>
    /// Whitespace-only names count as missing. Names are only shown if at least one side has real
    /// text.
    /// </summary>
    public bool ShowPairNames => !string.IsNullOrWhiteSpace(NorthSouthPairNames) || !string.IsNullOrWhiteSpace(EastWestPairNames);

    /// <summary>
    /// Null names become empty strings, and each setter raises a notification only if its value
    /// actually changed.
    /// </summary>
    public void UpdateNames(string northSouthName, string eastWestName)
    {
        NorthSouthPairNames = northSouthName ?? "";
        EastWestPairNames = eastWestName ?? "";
    }

    public MatchScoreLight? NorthSouthMatchScore
    {
        get => _northSouthMatchScore;
        set
        {
            _northSouthMatchScore = value;
            OnPropertyChanged(nameof(NorthSouthMatchScore));
            // The text form is derived from the score, so it must be refreshed together with the
            // score.
            OnPropertyChanged(nameof(NorthSouthMatchScoreText));
        }
    }

    public string NorthSouthMatchScoreText => NorthSouthMatchScore?.ToString() ?? string.Empty;

    private MatchScoreLight? _northSouthMatchScore;
    private MatchScoreLight? _eastWestMatchScore;

    public MatchScoreLight? EastWestMatchScore
    {
        get => _eastWestMatchScore;
        set
        {
            _eastWestMatchScore = value;
            OnPropertyChanged(nameof(EastWestMatchScore));
        }
    }

    private BridgeContract _contract;
    /// <summary>
    /// `Contract` drives score, lead, declarer and result texts, and also whether details can be
    /// opened. That is why `CanExecute` is re-raised here.
    /// </summary>
    public BridgeContract Contract
    {
        get => _contract;
        set
        {
            _contract = value;
            OnPropertyChanged(nameof(Contract));
            OnPropertyChanged(nameof(ContractNorthSouthScore));
            OnPropertyChanged(nameof(LeadCardDescription));
            OnPropertyChanged(nameof(DeclaringPairDescription));
            OnPropertyChanged(nameof(ResultDescription));
            GetBoardDetailsCommand.RaiseCanExecuteChanged();
        }
    }

    public string? LeadCardDescription => Contract?.LeadCardDescription;

    public string DeclaringPairDescription
    {
        get
        {
            if (Contract == null || Contract.IsEmpty)
                return string.Empty;

            // The declarer's seat decides the side first. If no seat is known, the declaring side
            // is used; if neither is known, `inNorthSouth` stays null and the text is empty. For
            // example, declarer South with N/S pair 5 yields "5" plus the compact South
            // descriptor.
            bool? inNorthSouth = Contract.Declarer switch
            {
                PlayerDirection.North or PlayerDirection.South => true,
                PlayerDirection.East or PlayerDirection.West => false,
                _ => Contract.DeclaringSide switch
                {
                    PairDirection.NorthSouth => true,
                    PairDirection.EastWest => false,
                    _ => null
                }
            };

            if (inNorthSouth == null)
                return string.Empty;

            var pairNumber = inNorthSouth.Value ? PairNorthSouth : PairEastWest;
            return $"{pairNumber}{CompactPairOrPlayerDescriptor.Instance().GetDescription(Contract.DeclarerOrDeclaringSide)}";
        }
    }

    public string ResultDescription
    {
        get
        {
            if (Contract == null || Contract.IsEmpty)
                return string.Empty;

            var parts = new[]
            {
                Converters.ContractDescriptionConverter.GetContractDescription(Contract),
                Converters.ContractDescriptionConverter.GetResultDescription(Contract)
            };

            // Blank parts are dropped so no stray spaces appear. If the result text is empty, only
            // the contract text is returned.
            return string.Join(" ", parts.Where(part => !string.IsNullOrWhiteSpace(part)));
        }
    }

    /// <summary>
    /// Defaults to 0 when there is no contract. `ContractNorthSouthScore` below yields null in that
    /// case instead.
    /// </summary>
    public int NorthSouthScore => Contract?.NorthSouthPointScore ?? 0;

    /// <summary>
    /// The signed score is left-padded to five characters so columns line up.
    /// </summary>
    public string ContractNorthSouthScore => Contract?.NorthSouthPointScore.ToSignedString("0").PadLeft(5);

    /// <summary>
    /// This flag and the next five read straight from the wrapped board.
    /// `UpdateBoundPropertiesState` refreshes them whenever `Status` is set.
    /// </summary>
    public bool AwaitingScore => _boardInRound.AwaitingScore;

    public bool HasBeenPlayed => _boardInRound.HasBeenPlayed;

    public bool IsCancelled => _boardInRound.IsCancelled;

    public bool NotPlayed => _boardInRound.NotPlayed;

    public bool IsAbsent => _boardInRound.IsAbsent;

    public bool NotScheduled => _boardInRound.NotScheduled;

    internal BoardResultModel? BoardResult => _boardInRound.BoardResult;

    public bool HasHandrecords
    {
        get => _boardInRound.HasHandrecords;
        set
        {
            if (_boardInRound.HasHandrecords == value)
                return;

            _boardInRound.HasHandrecords = value;
            OnPropertyChanged(nameof(HasHandrecords));
        }
    }

    public bool HasUnlikelyContract => _boardInRound.HasUnlikelyContract;

    public bool HasAcceptedUnlikelyContract => _boardInRound.HasAcceptedUnlikelyContract;

    /// <summary>
    /// An unlikely contract takes precedence over switched seating. With neither, the result is
    /// null and no tooltip shows.
    /// </summary>
    public string? BoardInRoundDescription
    {
        get
        {
            if (HasUnlikelyContract)
                return _resourceloader.GetString("ObservableBoardInRound_Tooltip_UnlikelyContract");
            if (HasSwitchedContract)
                return _resourceloader.GetString("ObservableBoardInRound_Tooltip_SwitchedSeating");

            return default;
        }
    }

    public bool HasSwitchedContract
    {
        get
        {
            return _boardInRound.HasSwitchedContract;
        }
        // Stores the value in the underlying board's status and raises change notifications.
        set
        {
            // Compares against the wrapped board's flag. The write goes through `Status`, so the
            // status-derived properties are also refreshed.
            if (_boardInRound.HasSwitchedContract == value)
                return;

            Status = value
                ? Status | BoardResultOnTableInRound.BoardOnTableInRoundStatus.IsSwitched
                : Status & ~BoardResultOnTableInRound.BoardOnTableInRoundStatus.SpecialCaseSwitched;
            OnPropertyChanged(nameof(HasSwitchedContract));
            OnPropertyChanged(nameof(HasIrregularity));
            OnPropertyChanged(nameof(BoardInRoundDescription));
        }
    }

    public bool HasIrregularity => HasUnlikelyContract || HasSwitchedContract;

    public BoardResultOnTableInRound.BoardOnTableInRoundStatus Status
    {
        get
        {
            return _boardInRound.Status;
        }
        set
        {
            // No equality check here, so every assignment notifies `Status` and all six
            // status-derived flags.
            _boardInRound.Status = value;
            OnPropertyChanged(nameof(Status));
            UpdateBoundPropertiesState();
        }
    }

    /// <summary>
    /// Applies only to played boards that are neither marked unlikely nor already accepted.
    /// Otherwise it returns false and changes nothing. All three flags are OR-ed in with a single
    /// `Status` write, so notifications are raised once, and true is returned.
    /// </summary>
    public bool RestoreSuspectedFlag()
    {
        if (!HasBeenPlayed || HasAcceptedUnlikelyContract || HasUnlikelyContract)
            return false;

        Status |= BoardResultOnTableInRound.BoardOnTableInRoundStatus.IsSuspectedUnlikelyContract 
            | BoardResultOnTableInRound.BoardOnTableInRoundStatus.Counted 
            | BoardResultOnTableInRound.BoardOnTableInRoundStatus.NeedsReview;
        return true;
    }

    /// <summary>
    /// Fixed identifier for the event consumer. Assignments are ignored.
    /// </summary>
    public string ConsumerName { get => "ObservableBoardInRound"; set { } }

    private bool _isReadOnly;
    public bool IsReadOnly
    {
        get => _isReadOnly;
        set
        {
            if (_isReadOnly == value)
                return;

            _isReadOnly = value;
            OnPropertyChanged(nameof(IsReadOnly));
        }
    }

    private BoardDetailViewModel? _selectedBoardDetail;

    public BoardDetailViewModel? SelectedBoardDetail
    {
        get => _selectedBoardDetail;
        set
        {
            _selectedBoardDetail = value;
            OnPropertyChanged(nameof(SelectedBoardDetail));
        }
    }

    private bool _showBoardDetail;
    public bool ShowBoardDetail
    {
        get { return _showBoardDetail; }
        set
        {
            if (value == _showBoardDetail)
                return;

            _showBoardDetail = value;
            OnPropertyChanged(nameof(ShowBoardDetail));
        }
    }

    public ObservableBoardInScoringGroup? Scoringsheet { get; set; }

    #region Commands

    public AsyncCommand GetBoardDetailsCommand { get; set; }
    /// <summary>
    /// If the score reader finds no result, nothing changes. Otherwise the close handler is
    /// detached from any previous detail before it is replaced, so the old instance can no longer
    /// hide the panel. The new detail gets the N/S result and the hand record, is initialized,
    /// shown, and only then subscribed. Exceptions are logged and not rethrown.
    /// </summary>
    async Task GetBoardDetails()
    {
        try
        {
            await Task.CompletedTask;
            var tableResultInfo = _scoreReader.GetBoardResult(SectionLetters, TableNumber, RoundNumber, BoardNumber);
            if (tableResultInfo is null)
                return;


            //unsubscribe
            if (SelectedBoardDetail is not null)
                SelectedBoardDetail.CloseRequested -= OnCloseBoardDetail;

            SelectedBoardDetail = new BoardDetailViewModel(EventGuid, SectionLetters, TableNumber, RoundNumber, BoardNumber, _tableInRound.NorthSouthPairLabel, _tableInRound.EastWestPairLabel, Scoringsheet, _storeBoardResultInDatabase)
            {
                BoardResultModel = tableResultInfo.NorthSouthResult,
                HandRecord = _getHandRecordReader().GetHandrecord(SectionLetters, BoardNumber),
            };
            SelectedBoardDetail.InitializeFields();
            ShowBoardDetail = true;
            //subscribe
            SelectedBoardDetail.CloseRequested += OnCloseBoardDetail;
        }
        catch (Exception ex)
        {
            ErrorLogger.Error(ex);
        }
    }

    /// <summary>
    /// Only hides the panel. `SelectedBoardDetail` remains set until details are opened again.
    /// </summary>
    private void OnCloseBoardDetail(object? sender, CloseRequestedEventArgs e)
    {
        ShowBoardDetail = false;
    }

    private bool CanGetBoardDetails()
    {
        // False when there is no contract or the contract is empty. The `Contract` setter
        // re-raises this check.
        return Contract?.IsEmpty == false;
    }
    #endregion Commands

    private void UpdateBoundPropertiesState()
    {
        OnPropertyChanged(nameof(AwaitingScore));
        OnPropertyChanged(nameof(HasBeenPlayed));
        OnPropertyChanged(nameof(IsCancelled));
        OnPropertyChanged(nameof(NotPlayed));
        OnPropertyChanged(nameof(IsAbsent));
        OnPropertyChanged(nameof(NotScheduled));
    }

    /// <summary>
    /// Board and table labels are compared as numbers against `BoardNumber` and `TableNumber`. A
    /// matching board from a different round is ignored. Only the hand-record and switched flags
    /// are applied; status and contract are left alone.
    /// </summary>
    public void Consume(BoardInRoundUpdateEventArgs args)
    {
        if (args.SectionLetters == SectionLetters && args.TableLabel == TableNumber && args.BoardLabel == BoardNumber)
        {
            if (args.RoundNumber != RoundNumber)
                return;

            HasHandrecords = args.HasHandrecords;
            HasSwitchedContract = args.HasSwitchedContract;
        }
    }

    /// <summary>
    /// `Status` is written after the switched flag, so the incoming status value is what remains.
    /// `IsInProgress` is set on the wrapped board directly, and `OnAllPropertiesChanged` then
    /// covers properties the setters did not notify.
    /// </summary>
    public void Update(BoardResultOnTableInRound boardInfo)
    {
        HasHandrecords = boardInfo.HasHandrecords;
        HasSwitchedContract = boardInfo.HasSwitchedContract;
        Status = boardInfo.Status;
        Contract = boardInfo.Contract;

        _boardInRound.IsInProgress = true;
        OnAllPropertiesChanged();
    }

    private bool disposedValue;

    protected bool _isDisposing;

    /// <summary>
    /// `disposedValue` ensures the unsubscribe happens only on the first call. Later calls only
    /// update the flags.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        _isDisposing = disposing;
        if (!disposedValue)
        {
            _boardNotifier.Unsubscribe(this);
        }
        disposedValue = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
    }
}
