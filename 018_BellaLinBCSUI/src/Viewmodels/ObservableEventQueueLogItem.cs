using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.UI.Viewmodels
{
    using System;
    using Framework.Net5.Extensions;
    using Framework.Net5.Interfaces;
    using Framework.Net5.Logging;
    using Framework.WinUI.Helpers;
    using Framework.WinUI.Viewmodels;
    using Enums = BM3Infrastructure.Enums;
    using Framework.Net5.Extensions;
    
    /// <summary>
    /// An ObservableEventQueueLogItem represents a board result stored in the event queue, and it is used to log the
    /// board results received from Bridgemate 3 readers in the event queue.
    /// </summary>
    public class ObservableEventQueueLogItem : NotifyingObject 
    {
        /// <summary>
        /// Shared by all rows; logs suspicion level changes only.
        /// </summary>
        private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");

        /// <summary>
        /// Carries the row's section, table, round and board so a listener can find the matching
        /// result without holding a reference to the row.
        /// </summary>
        public class SuspicionLevelEventArgs : EventArgs
        {
            public string SectionLetters;
            public int TableNumber;
            public int RoundNumber;
            public int BoardNumber;
            public Enums.SuspicionLevel NewSuspicionLevel;
        }

        /// <summary>
        /// The raw data is the collection in the Event Queue Log overview, so we need to add new board results as
        /// Event Log Items to the collection.
        /// </summary>
        /// <param name="saveItem">The event queue item with the board result and usefull info.</param>
        public ObservableEventQueueLogItem(SaveBoardResultEventQueueItem saveItem) : 
            this(saveItem.Id, saveItem.Source, saveItem.SectionLetters, saveItem.RoundNumber, saveItem.TableNumber, 
                saveItem.BoardNumber, saveItem.Remarks, saveItem.TimeStamp)
        {
            // The delegating constructor sets only the shared fields; pairs, contract, result and
            // lead are filled here for stored results only.
            PairNS = saveItem.PairNS;
            PairEW = saveItem.PairEW;
            Contract = saveItem.Contract;
            // A null result leaves Result null, so the row shows no result text for a contract
            // without a played outcome.
            if (Contract.Result != null)
            {
                // Zero shows as "=" rather than "+0"; other values keep their sign, so 2 shows as
                // "+2" and -1 as "-1".
                Result = Contract.Result.Value == 0 ? "=" : Contract.Result.ToSignedString("0");
            }
            LeadCard = Contract.LeadCard;
            LeadSuit = Contract.LeadSuit;

            // A stored result is never shown as erased, even if a previous row for the same board
            // was.
            Erased = false;
        }

        /// <summary>
        /// A deletion has no contract, pairs or lead, so only the shared fields and the erased mark
        /// are set.
        /// </summary>
        public ObservableEventQueueLogItem(DeleteBoardResultEventQueueItem deleteItem) :
            this(deleteItem.Id, deleteItem.Source, deleteItem.SectionLetters, deleteItem.RoundNumber, deleteItem.TableNumber,
                deleteItem.BoardNumber, deleteItem.Remarks, deleteItem.TimeStamp)
        {
            Erased = true;
        }

        /// <summary>
        /// Rows built from a twinned result take their id and timestamp from the North-South side
        /// and always report the BCS as source.
        /// </summary>
        public ObservableEventQueueLogItem(TwinnedBoardResult boardResult) : 
            this(boardResult.NorthSouthResult.TickId, Enums.B3I_Source.BCS, boardResult.SectionLetters, 
                boardResult.RoundNumber, boardResult.TableNumber, boardResult.BoardNumber, 
                boardResult.IsDeleted ? "Deleted by scoring program" : "External update", 
                boardResult.NorthSouthResult.TimeStamp.Ticks == 0 ? 
                    DateTime.Now : boardResult.NorthSouthResult.TimeStamp)
        {
            // A deleted twinned result keeps Contract null, so bindings on the contract must allow
            // null.
            if (boardResult.IsDeleted)
            {
                Erased = true;
            }
            else
            {
                PairNS = boardResult.NorthSouthResult.PairPlayer;
                PairEW = boardResult.NorthSouthResult.Opponent;
                Contract = boardResult.NorthSouthResult.ToContract();
                if (Contract.Result != null)
                {
                    Result = Contract.Result.Value == 0 ? "=" : Contract.Result.ToSignedString("0");
                }
                LeadCard = Contract.LeadCard;
                LeadSuit = Contract.LeadSuit;
            }          
        }

        // Properties

        public bool IsRemoval { get; }

        /// <summary>
        /// Wraps the name in the localized removal notice for removal rows; other rows show the
        /// name unchanged.
        /// </summary>
        private string AsShown(string name)
        {
            // Trim drops the padding the notice format leaves when the name is empty, as for a
            // removal without a player number.
            return !IsRemoval ? name : string.Format(SafeResourceLoader.Instance.GetString("RawData_Text_PlayerRemoved"), name).Trim();
        }

        /// <summary>
        /// Creates a log row for a player record change from a <see cref="SetPlayerDataBaseEventQueueItem"/>.
        /// Table and round are taken from the event queue item itself.
        /// </summary>
        public ObservableEventQueueLogItem(SetPlayerDataBaseEventQueueItem playerItem, DateTime timeStamp,
            PlayerCorrectionScope scope, bool isRemoval = false) :
            this(playerItem.Id, playerItem.Source, playerItem.SectionLetters, Math.Max(1, playerItem.RoundNumber),
                playerItem.TableNumber, 0, string.Empty, timeStamp)
        {
            // Board number 0 and empty remarks are passed to the shared constructor because a
            // player change belongs to no board.
            IsBoardResult = false;
            IsRemoval = isRemoval;
            PlayerPosition = playerItem.Position;
            // Generated player numbers are blanked, which also keeps NeedsNameResolution false for
            // them.
            PlayerNumber = playerItem.PlayerNumber.BlankIfGenerated();
            Scope = scope;
            // Only the full player data variant carries a name; other player items start with an
            // empty name and may be resolved later.
            var name = playerItem is SetPlayerDataEventQueueItem data
                ? new[] { data.FirstName, data.LastName }.Concatenate(" ") : string.Empty;
            // A removal without a player number shows the removal notice directly.
            if (name.Length > 0 || (isRemoval && PlayerNumber.Length == 0))
            {
                // Setting the backing field rather than PlayerName raises no change notice, which
                // is fine while the row is still being built.
                _playerName = AsShown(name); // manual (assigned) player
            }                                // else NeedsNameResolution stays true
        }

        /// <summary>
        /// Creates a log row for a table round advance from a <see cref="LoggedMovementUpdate"/>.
        /// </summary>
        public ObservableEventQueueLogItem(LoggedMovementUpdate movementUpdate, DateTime timeStamp) :
            this(0, Enums.B3I_Source.BCS, movementUpdate.SectionLetters, movementUpdate.FromRound, 0, 0,
                string.Empty, timeStamp)
        {
            // Id 0, table 0 and board 0 are used because a movement update is per section and
            // round, so TableText stays empty.
            IsBoardResult = false;
            IsMovementUpdate = true;
            // The localized movement notice fills the name column, and being non-empty it keeps
            // NeedsNameResolution false.
            _playerName = SafeResourceLoader.Instance.GetString("RawData_Text_MovementUpdate");
        }

        /// <summary>
        /// Is this row a board result (true) or a player record change (false)?
        /// </summary>
        public bool IsBoardResult { get; } = true;

        /// <summary>
        /// Is this row a movement update (table moved to another round) rather than a board result or player
        /// record change?
        /// </summary>
        public bool IsMovementUpdate { get; }

        /// <summary>
        /// The replaced player's number — for a manual assignment the assigned player's number, for a removal the
        /// removed player's number; blank when generated.
        /// </summary>
        public string PlayerNumber { get; } = string.Empty;

        /// <summary>
        /// The replaced player's name — for a manual assignment the assigned player's name, for a removal the
        /// removed player's name.
        /// </summary>
        private string _playerName = string.Empty;

        /// <summary>
        /// Shared by all public constructors; it sets only the fields every row kind has.
        /// </summary>
        protected ObservableEventQueueLogItem(long id, Enums.B3I_Source source, string sectionLetters, int roundNumber, 
            int tableNumber, int boardNumber, string remarks, DateTime timeStamp)
        {
            Id = id;
            Source = source;
            SectionLetters = sectionLetters;
            RoundNumber = roundNumber;
            TableNumber = tableNumber;
            BoardNumber = boardNumber;
            Remarks = remarks;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// The text to show as the table number.
        /// </summary>
        public string TableText => TableNumber > 0 ? TableNumber.ToString() : string.Empty;

        /// <summary>
        /// The text to show as the round number.
        /// </summary>
        public string RoundText => RoundNumber > 0 ? RoundNumber.ToString() : string.Empty;

        /// <summary>
        /// Gets and sets the id of the board result.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets and sets the source of the board result.
        /// </summary>
        public Enums.B3I_Source Source { get; set; }

        /// <summary>
        /// Gets and sets the section letters of the section the round belongs to.
        /// </summary>
        public string SectionLetters { get; set; }

        /// <summary>
        /// Gets and sets the round number of the board result.
        /// </summary>
        public int RoundNumber { get; set; }

        /// <summary>
        /// Gets and sets the table number of the board result.
        /// </summary>
        public int TableNumber { get; set; }

        /// <summary>
        /// Gets and sets the board number of the board result.
        /// </summary>
        public int BoardNumber { get; set; }

        /// <summary>
        /// Gets and sets the erased boolean that marks if the board result is deleted from the event queue.
        /// </summary>
        public bool Erased { get; set; }

        /// <summary>
        /// Gets and sets the ns pair number of the board result.
        /// </summary>
        public int? PairNS { get; set; }

        /// <summary>
        /// Gets and sets the ew pair number of the board result.
        /// </summary>
        public int? PairEW { get; set; }

        /// <summary>
        /// Gets and sets the contract of the board result.
        /// </summary>
        public BridgeContract Contract { get; set; }

        /// <summary>
        /// Gets and sets the result of the board result.
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// Gets and sets the suit of the card of the first lead.
        /// </summary>
        public Suit LeadSuit { get; set; }

        /// <summary>
        /// Gets and sets the value of the card for the first lead.
        /// </summary>
        public CardFlags LeadCard { get; set; }

        /// <summary>
        /// Gets the lead for the board result.
        /// </summary>
        public Lead Lead => new Lead(LeadSuit, LeadCard);
        
        /// <summary>
        /// Gets and sets the remarks of this board result.
        /// </summary>
        public string Remarks { get; set; }
        
        /// <summary>
        /// Gets and sets the timestamp of this board result.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        
        /// <summary>
        /// Gets and sets the suspicion level of this board result.
        /// </summary>
        private Enums.SuspicionLevel _suspicionLevel;

        /// <summary>
        /// Event descriptor for when the suspicion level changes.
        /// </summary>
        public event EventHandler<SuspicionLevelEventArgs> SuspicionLevelChanged;

        /// <summary>
        /// Gets and sets the suspicion level of this board result.
        /// </summary>
        public Enums.SuspicionLevel SuspicionLevel
        {
            // Setting the same level returns early, so no events fire and nothing is logged.
            get => _suspicionLevel;
            set
            {
                // This check comes before the log line, so only real changes are logged, including
                // ones the next rule then rejects.
                if (_suspicionLevel == value)
                {
                    return;
                }

                DebugLogger.Debug($"{nameof(SuspicionLevel)} changed to {value} for board {SectionLetters}{BoardNumber} in round {RoundNumber}.");
                
                // An accepted suspicion may not be reset by a level that marks the result as suspicious.
                var revokeForbidden = value.HasFlag(Enums.SuspicionLevel.Suspicious) && _suspicionLevel.HasFlag(Enums.SuspicionLevel.SuspicionAccepted);
                // A rejected change leaves the level as is and raises no notification, so the
                // binding can show a stale check state.
                if (revokeForbidden)
                {
                    return;
                }

                // The two derived flags read SuspicionLevel, so they are notified together with
                // it.
                _suspicionLevel = value;
                OnPropertyChanged(nameof(SuspicionLevel));
                OnPropertyChanged(nameof(HasSuspiciousResult));
                OnPropertyChanged(nameof(HasSuspiciousResultBeenAccepted));
                // Raised only after the new level is stored, so listeners that read the row see
                // the new value.
                SuspicionLevelChanged?.Invoke(this, new SuspicionLevelEventArgs
                {
                    SectionLetters = SectionLetters,
                    TableNumber = TableNumber,
                    RoundNumber = RoundNumber,
                    BoardNumber = BoardNumber,
                    NewSuspicionLevel = _suspicionLevel
                });
            }
        }

        /// <summary>
        /// Gets and sets a value as to whether this board result has been marked as suspicious.
        /// </summary>
        public bool HasSuspiciousResult
        {
            // Only an exact match counts, so a combined flag value containing Suspicious reads as
            // not suspicious here.
            get => SuspicionLevel == Enums.SuspicionLevel.Suspicious;
            set
            {
                if (value)
                {
                    SuspicionLevel = Enums.SuspicionLevel.Suspicious;
                }
                else
                {
                    // Clearing resets to Void only when the Suspicious flag is set; an accepted
                    // level with no Suspicious flag stays.
                    if (SuspicionLevel.HasFlag(Enums.SuspicionLevel.Suspicious))
                    {
                        SuspicionLevel = Enums.SuspicionLevel.Void;
                    }

                }
            }
        }
        
        /// <summary>
        /// Gets a value as to whether the suspicious result was accepted.
        /// </summary>
        public bool HasSuspiciousResultBeenAccepted => SuspicionLevel == Enums.SuspicionLevel.SuspicionAccepted;

        // Derived row text

        /// <summary>
        /// The raw playing position (North, East, ...) the replaced player occupies, or None for board results.
        /// </summary>
        public Enums.B3I_Direction PlayerPosition { get; }

        /// <summary>
        /// The culture-aware description of the playing position of the replaced player.
        /// </summary>
        public string PlayerPositionDescription => IsBoardResult ? string.Empty :
            BcsDirectionDescriptor.Instance.GetDescription(PlayerPosition);

        /// <summary>
        /// Gets and sets the name of the replaced player.
        /// </summary>
        public string PlayerName
        {
            // Assigned only through ApplyResolvedName outside the constructors, so the change
            // notice fires only when a resolved name arrives.
            get => _playerName;
            private set
            {
                // An equal name raises no notice, so resolving the same player twice does nothing
                // visible.
                if (_playerName == value)
                {
                    return;
                }

                _playerName = value;
                OnPropertyChanged(nameof(PlayerName));
            }
        }

        /// <summary>
        /// Is the player name of this row still to be resolved from the player registry at the log's round?
        /// </summary>
        public bool NeedsNameResolution => !IsBoardResult && _playerName.Length == 0 && PlayerNumber.Length > 0;

        /// <summary>
        /// Applies a registry-resolved player: the full name, or a localized "unknown" notice when the player
        /// number is not registered for the section.
        /// </summary>
        public void ApplyResolvedName(PlayerModel player)
        {
            // A null or empty player record shows the localized unknown-number notice, still
            // wrapped as a removal where needed.
            PlayerName = AsShown((player is { IsEmpty: false }) ? player.CompositeName()
                : SafeResourceLoader.Instance.GetString("RawData_Text_UnknownNumber"));
        }

        /// <summary>
        /// The scope the user picked when applying this correction.
        /// </summary>
        public PlayerCorrectionScope Scope { get; }

        /// <summary>
        /// The culture-aware description of the correction scope — or empty when the scope cannot be determined.
        /// </summary>
        public string ScopeDescription
        {
            get
            {
                // Board results and movement updates keep the default scope, which shows as empty
                // unless that default is one of the listed cases.
                switch (Scope)
                {
                    case PlayerCorrectionScope.AllRounds:
                        return SafeResourceLoader.Instance.GetString("RawData_Scope_AllRounds");
                    case PlayerCorrectionScope.ThisRoundAndFutureRounds:
                        return SafeResourceLoader.Instance.GetString("RawData_Scope_FromThisRound");
                    case PlayerCorrectionScope.OnlyThisRound:
                        return SafeResourceLoader.Instance.GetString("RawData_Scope_ThisRound");
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
