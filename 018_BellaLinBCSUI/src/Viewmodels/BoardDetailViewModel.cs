/*
 * Backs a detail form for one bridge board result: it turns a stored result into editable text
 * fields, checks the edited text and writes it back as a board result. InitializeFields reads
 * BoardResultModel through the Determine* helpers into Declarer, ContractText,
 * DeclarerDirectionText, ResultText, LeadCardText and the two suspicion flags. UpdateChanges goes
 * the other way: it joins the text fields into one contract string, parses it, copies the parsed
 * parts into BoardResultModel (creating one if none exists) and hands it to the store before
 * asking to close. Setters for Declarer and DeclarerDirectionText keep IsSwitched in step with the
 * pair labels. Every property change requeries command state unless InitializeFields has
 * suppressed it.
 */
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace BellaLin.BCS.UI.Viewmodels
{
    /// <summary>
    /// View model for one board at one table, round and section, tied to a scoring sheet and a
    /// store that saves the result.
    /// </summary>
    public class BoardDetailViewModel : NotifyingObject
    {
        /// <summary>
        /// Identifying fields are set once by the constructor and exposed through plain properties
        /// that raise no change notification.
        /// </summary>
        private string _sectionLetters;
        private int _tableNumber;
        private int _roundNumber;
        private int _boardNumber;
        private string _northSouthPairLabel;
        private string _eastWestPairLabel;

        private bool _isSuspicious;
        private bool _isSuspiciousAllayed;
        private string _declarer;
        private string _contractText;
        private string _declarerDirectionText;
        private string resultText;
        private string _leadCardText;
        private bool _isSwitched;
        /// <summary>
        /// Holds the result being edited; null until a caller assigns it, in which case
        /// UpdateChanges creates a new one on save.
        /// </summary>
        private BoardResultModel _boardResultModel;
        private string _validationText;
        /// <summary>
        /// True only while InitializeFields runs, so the many property changes it causes do not
        /// each requery command state.
        /// </summary>
        private bool _suppressCommandRequery;

        /// <summary>
        /// Sentinel value: no existing record in the database (INSERT path).
        /// </summary>
        public const long NoDatabaseId = 0;

        /// <summary>
        /// Receives the board result on save, first as an event queue item and then as a direct
        /// update.
        /// </summary>
        private readonly IStoreBoardResultInDatabase _storeBoardResultInDatabase;
        private readonly INotify _notifier;
        /// <summary>
        /// Seat or pair values offered for the declarer direction field: the two pairs and the four
        /// single seats.
        /// </summary>
        public static IReadOnlyList<string> DirectionAllowedValues { get; } = new[] { "NS", "N", "S", "EW", "E", "W" };
        /// <summary>
        /// Filled once by BuildContractAllowedValues when the type is first used.
        /// </summary>
        public static IReadOnlyList<string> ContractAllowedValues { get; } = BuildContractAllowedValues();
        /// <summary>
        /// 52 lead card codes, suit letter first then rank, e.g. "SA", "HT", "C2"; T stands for
        /// ten.
        /// </summary>
        public static IReadOnlyList<string> LeadCardAllowedValues { get; } =
            (from suit in new[] { "S", "H", "D", "C" }
             from rank in new[] { "A", "K", "Q", "J", "T", "9", "8", "7", "6", "5", "4", "3", "2" }
             select suit + rank)
            .ToArray();
        private static readonly ILoggingService NameLogger = BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("NameLogger");
        private static readonly ILoggingService DebugLogger = BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("DebugLogger");
        private static readonly ILoggingService ErrorLogger = BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("ErrorLogger");
        private static readonly ILoggingService PerformanceLogger = BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("PerformanceLogger");
        /// <summary>
        /// Sends each error to both the error and the debug logger.
        /// </summary>
        private static readonly ILoggingService CompositeErrorLogger = new BellaLin.Framework.Net5.Logging.CompositeLogger(new[] { ErrorLogger, DebugLogger });

        /// <summary>
        /// Initializes a new instance of the <see cref="BoardDetailViewModel"/> class.

        /// </summary>
        /// <param name="scoringsheet">The scoringsheet.</param>
        public BoardDetailViewModel(string eventGuid, string sectionLetters, int tableNumber, int roundNumber, int boardNumber,
            string northSouthPairLabel, string eastWestPairLabel,
            ObservableBoardInScoringGroup scoringsheet,
            IStoreBoardResultInDatabase storeBoardResultInDatabase)
        {
            // The constructor only stores the identifiers; nothing is loaded into the text fields
            // until InitializeFields is called after BoardResultModel is set.
            EventGuid = eventGuid;
            _sectionLetters = sectionLetters;
            _tableNumber = tableNumber;
            _roundNumber = roundNumber;
            _boardNumber = boardNumber;
            _northSouthPairLabel = northSouthPairLabel;
            _eastWestPairLabel = eastWestPairLabel;
            _storeBoardResultInDatabase = storeBoardResultInDatabase;
            Scoringsheet = scoringsheet ?? throw new ArgumentNullException(nameof(scoringsheet));
            // Marks the row of this table, round and section on the scoring sheet; SingleOrDefault
            // yields null when no row matches and throws when more than one does.
            Scoringsheet.SelectedResult = Scoringsheet.Results
                .SingleOrDefault(r => r.RoundNumber == roundNumber
                                   && r.TableNumber == tableNumber
                                   && r.SectionLetters == sectionLetters);

            // The save command can run only while CanUpdateChanges reports edits, and carries the
            // save caption and a confirmation text from resources.
            UpdateChangesCommand = CommandManager.CreateAsyncCommand(
                            UpdateChanges,
                            CanUpdateChanges,
                            new BellaLin.Framework.Net5.Services.ErrorLogger(ErrorLogger),
                            true,
                            string.Empty,
                            SafeResourceLoader.Instance.GetString("BoardDetail_Command_Save"),
                            SafeResourceLoader.Instance.GetString("BoardDetail_Confirm_Save"));
            _notifier = new NullNotifier();
            SetSwitchSeatingCommand = CommandManager.CreateAsyncCommand(
                SetSwitchedSeating,
                CanSetSwitchedSeating,
                new BellaLin.Framework.Net5.Services.ErrorLogger(ErrorLogger),
                false,
                string.Empty,
                string.Empty);
            // Starts with no pending edits, so the save command is disabled until the user changes
            // a field.
            ResetChanges();

        }

        public AsyncCommand UpdateChangesCommand { get; set; }
        public AsyncCommand SetSwitchSeatingCommand { get; set; }

        /// <summary>
        /// Validates the edited text fields, copies them into BoardResultModel, saves it and
        /// requests the form to close; on a validation failure it sets ValidationText and returns,
        /// leaving the form open.
        /// </summary>
        private async Task UpdateChanges()
        {
            try
            {
                BridgeContractParser parser = new BridgeContractParser();
                // Artificial (percentage) and not-played scores are written in the contract field
                // alone, so only those skip the direction, result and lead parts.
                bool isArtificialScore =
                    Regex.IsMatch(ContractText, BridgeContractParser.ArtificialScorePattern)
                    || Regex.IsMatch(ContractText, BridgeContractParser.NoPlayScorePattern);

                // A normal result becomes one string, e.g. contract "4H", direction "N", result
                // "+1", lead "SA" give "4HN+1SA" for the parser.
                string contractText = isArtificialScore
                    ? ContractText
                    : ContractText + DeclarerDirectionText + ResultText + LeadCardText;

                BridgeContract contract = parser.Parse(contractText);

                // The parser returns null for text it cannot read, which is shown as a contract
                // validation message.
                if (contract == null)
                {
                    ValidationText = SafeResourceLoader.Instance.GetString("BoardDetail_Validation_Contract");
                    return;
                }

                // A played contract needs a declarer that equals one of the two pair labels; a
                // null or other value stops the save here.
                if (!isArtificialScore && Declarer != NorthSouthPairLabel && Declarer != EastWestPairLabel)
                {
                    ValidationText = SafeResourceLoader.Instance.GetString("BoardDetail_Validation_Declarer");
                    return;
                }

                ValidationText = "*" + SafeResourceLoader.Instance.GetString("BoardDetail_Validation_Ok") + "*";
                // A new result gets the current ticks as its first argument and NoDatabaseId, so
                // the store treats it as a new record.
                if (BoardResultModel == null)
                {

                    BoardResultModel = new BoardResultModel(DateTime.Now.Ticks, NoDatabaseId, SectionLetters, TableNumber, RoundNumber, BoardNumber,
                            B3I_ScoringSide.NS,
                            B3I_Source.Scoring, false)
                    {
                        Opponent = 0
                    };
                }

                // For artificial scores the level holds this side's percentage and
                // OpponentArtificialResult the other side's, e.g. "40%60%".
                if (contract.IsArtificial)
                {
                    BoardResultModel.Level = contract.ArtificialResultLevel.ConvertToInfrastructure();
                    BoardResultModel.OpponentArtificialResult = contract.OpponentArtificialResultLevel.ConvertToInfrastructure();
                }
                else
                {
                    BoardResultModel.Level = contract.Level.ConvertToInfrastructure();
                }
                BoardResultModel.Denomination = contract.Denomination.ConvertToInfrastructure();
                BoardResultModel.Stake = contract.Stake.ConvertToInfrastructure();
                BoardResultModel.Tricks = (int)contract.TricksMade;
                BoardResultModel.DeclarerDirection = contract.Declarer.ConvertToInfrastructure();
                BoardResultModel.LeadCardSuit = contract.LeadSuit.ConvertToInfrastructure();
                // Single requires exactly one converted rank; any other count throws, which the
                // catch below logs without saving or closing.
                BoardResultModel.LeadCardRank = contract.LeadCard.ConvertToInfrastructure().Single();
                // PairSwitch is cleared first and set again only when the declarer label and the
                // seat direction disagree; with equal pair labels it stays false.
                BoardResultModel.PairSwitch = false;
                if (NorthSouthPairLabel != EastWestPairLabel)
                {
                    // Example: declarer is the NS pair label but the seat is East, so the NS pair
                    // sat East-West and the result is marked as switched.
                    if (Declarer == NorthSouthPairLabel
                        && ((BoardResultModel.DeclarerDirection == B3I_Direction.East) || (BoardResultModel.DeclarerDirection == B3I_Direction.West)))
                    {
                        BoardResultModel.PairSwitch = true;
                    }
                    else if (Declarer == EastWestPairLabel
                        && ((BoardResultModel.DeclarerDirection == B3I_Direction.North) || (BoardResultModel.DeclarerDirection == B3I_Direction.South)))
                    {
                        BoardResultModel.PairSwitch = true;
                    }
                }

                // Suspicion is written only when IsSuspicious is set; otherwise the model's
                // existing suspicion level is left untouched.
                if (IsSuspicious)
                {
                    if (IsSuspiciousAllayed)
                    {
                        BoardResultModel.SetToSuspicionAllayed();
                    }
                    else
                    {
                        BoardResultModel.SetToSuspicious();
                    }
                }

                var item = new SaveBoardResultEventQueueItem(
                    BoardResultModel, 
                    EventGuid, BoardResultModel.DatabaseId, 
                    B3I_Source.Scoring);

                // The item is queued first and the model is then updated directly; both awaits
                // must finish before the form asks to close.
                await _storeBoardResultInDatabase.HandleBoardEventQueueItemsAsync(new[] { item }, B3I_Source.Scoring);

                await _storeBoardResultInDatabase.UpdateBoardResults([BoardResultModel], B3I_Source.Scoring);
                // Reached only when both store calls succeed; an exception goes to the catch and
                // the form stays open.
                RaiseCloseRequested();
                return;
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(ex);
            }
        }

        /// <summary>
        /// Flips the seating of both pairs, then derives the declarer label again from the seat
        /// direction and the new PairSwitch value.
        /// </summary>
        private async Task SetSwitchedSeating()
        {
            try
            {
                // The Declarer setter below recomputes IsSwitched from DeclarerDirectionText, so
                // the value left at the end comes from DetermineIsSwitched and not only from this
                // toggle.
                IsSwitched = !IsSwitched;
                // With no BoardResultModel this line throws, and the catch logs the error.
                BoardResultModel.PairSwitch = !BoardResultModel.PairSwitch;
                Declarer = DetermineDeclarerPairNumber();
                OnPropertyChanged(nameof(SetSwitchedSeating));
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(ex);
            }
        }

        /// <summary>
        /// Enabled only while the base class records edits since the last ResetChanges.
        /// </summary>
        private bool CanUpdateChanges() => HasChanges;

        private bool CanSetSwitchedSeating() => true;

        public string EventGuid { get; }
        public string SectionLetters { get => _sectionLetters; set => _sectionLetters = value; }
        public int TableNumber { get => _tableNumber; set => _tableNumber = value; }
        public int RoundNumber { get => _roundNumber; set => _roundNumber = value; }
        public int BoardNumber { get => _boardNumber; set => _boardNumber = value; }
        public string NorthSouthPairLabel { get => _northSouthPairLabel; set => _northSouthPairLabel = value; }
        public string EastWestPairLabel { get => _eastWestPairLabel; set => _eastWestPairLabel = value; }
        /// <summary>
        /// Empty labels are dropped and duplicates removed, so two equal pair labels give a single
        /// choice.
        /// </summary>
        public IReadOnlyList<string> DeclarerAllowedValues =>
            (new[] { NorthSouthPairLabel, EastWestPairLabel })
                .Where(s => !string.IsNullOrEmpty(s))
                .Distinct()
                .ToArray();
        /// <summary>
        /// Computes the valid result values based on the level digit of ContractText.
        /// Level L → "=", 1–(7-L) over and 1–(L+6) under.
        /// Returns an empty array when no valid level digit is present.
        /// </summary>
        public IReadOnlyList<string> ResultAllowedValues
        {
            get
            {
                // Only the first character is read, e.g. "4Hx" gives 4 and "Pass" gives 0.
                int level = ParseContractLevelDigit(ContractText);
                if (level < 1 || level > 7)
                {
                    return Array.Empty<string>();
                }

                // With level L the contract needs L+6 tricks, so at most 7-L overtricks and at
                // most L+6 undertricks fit in 13 tricks.
                int overTricks = 7 - level;
                int underTricksB = level + 6;

                // Always 14 entries for a valid level, e.g. level 4 gives "=", "+1".."+3",
                // "-1".."-10"; level 7 gives no "+" entries because Range(1, 0) is empty.
                return new[] { "=" }
                    .Concat(Enumerable.Range(1, overTricks).Select(i => "+" + i))
                    .Concat(Enumerable.Range(1, underTricksB).Select(i => "-" + i))
                    .ToArray();
            }
        }

        /// <summary>
        /// Returns 0 for null, empty or any text whose first character is not 1 to 7.
        /// </summary>
        private static int ParseContractLevelDigit(string contractText)
        {
            if (string.IsNullOrEmpty(contractText))
            {
                return 0;
            }

            char first = contractText[0];
            return first >= '1' && first <= '7' ? first - '0' : 0;
        }

        /// <summary>
        /// Builds 120 contract codes: "Pass", "NP", "NG", then 105 played contracts (7 levels × 5
        /// denominations × 3 stakes, e.g. "3NTxx"), 3 single percentages and 9 percentage pairs
        /// such as "40%60%".
        /// </summary>
        private static IReadOnlyList<string> BuildContractAllowedValues()
        {
            string[] levels = { "1", "2", "3", "4", "5", "6", "7" };
            string[] denominations = { "S", "H", "D", "C", "NT" };
            string[] stakes = { "", "x", "xx" };

            var normal =
                from l in levels
                from d in denominations
                from s in stakes
                select l + d + s;

            string[] artificialSingles = { "40%", "50%", "60%" };
            var artificialCombos =
                from a in artificialSingles
                from b in artificialSingles
                select a + b;

            return new[] { "Pass", "NP", "NG" }
                .Concat(normal)
                .Concat(artificialSingles)
                .Concat(artificialCombos)
                .ToArray();
        }

        /// <summary>
        /// Both suspicion setters raise a change only when the value differs, which also requeries
        /// command state.
        /// </summary>
        public bool IsSuspicious { get => _isSuspicious; set { if (_isSuspicious != value) { _isSuspicious = value; OnPropertyChanged(); } } }
        public bool IsSuspiciousAllayed { get => _isSuspiciousAllayed; set { if (_isSuspiciousAllayed != value) { _isSuspiciousAllayed = value; OnPropertyChanged(); } } }
        /// <summary>
        /// Changing the declarer recomputes IsSwitched and also refreshes Remarks.
        /// </summary>
        public string Declarer
        {
            get => _declarer;
            set
            {
                // Skipping an equal value avoids a needless requery and keeps IsSwitched as it is.
                if (_declarer == value)
                {
                    return;
                }

                _declarer = value;
                IsSwitched = DetermineIsSwitched();
                OnPropertyChanged();
                OnPropertyChanged(nameof(Remarks));
            }
        }

        /// <summary>
        /// This setter has no equality check, so every assignment raises changes and refreshes
        /// ResultAllowedValues.
        /// </summary>
        public string ContractText
        {
            get => _contractText;
            set
            {
                _contractText = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ResultAllowedValues));

                // A contract with no level digit, such as "Pass" or "NP", clears any result, e.g.
                // "=" from a previous contract.
                if (ParseContractLevelDigit(value) == 0 && !string.IsNullOrEmpty(ResultText))
                {
                    ResultText = string.Empty;
                }
            }
        }

        public string DeclarerDirectionText
        {
            get => _declarerDirectionText;
            set
            {
                // Only a changed direction recomputes IsSwitched, using the current Declarer.
                if (value == _declarerDirectionText)
                {
                    return;
                }

                _declarerDirectionText = value;
                IsSwitched = DetermineIsSwitched();
                OnPropertyChanged();
            }
        }

        public string ResultText { get => resultText; set { resultText = value; OnPropertyChanged(); } }
        public string LeadCardText { get => _leadCardText; set { _leadCardText = value; OnPropertyChanged(); } }
        /// <summary>
        /// Raises a change only when the value differs.
        /// </summary>
        public bool IsSwitched { get => _isSwitched;
            set 
            {
                if (value == _isSwitched) return;
                _isSwitched = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Shown remarks come from BoardResultModel, not from the text fields: adjusted and
        /// not-played results take priority, then a switched pair; otherwise empty.
        /// </summary>
        public string Remarks
        {
            get
            {
                if (BoardResultModel == null)
                {
                    return "";
                }

                switch (BoardResultModel.Level)
                {
                    case B3I_ContractLevel.Forty:
                    case B3I_ContractLevel.Fifty:
                    case B3I_ContractLevel.Sixty:
                        return SafeResourceLoader.Instance.GetString("BoardDetail_Remark_Adjusted");
                    case B3I_ContractLevel.NotPlayed:
                        return SafeResourceLoader.Instance.GetString("BoardDetail_Remark_NotPlayed");
                    default:
                        break;
                }

                // Reached only for played contracts or passes, so a switched artificial result
                // still shows the adjusted remark.
                if (BoardResultModel.PairSwitch)
                {
                    return SafeResourceLoader.Instance.GetString("BoardDetail_Check_WrongDirection");
                }

                return "";
            }
        }
        /// <summary>
        /// Empty until a result exists; otherwise the model's TimeStamp in its default string form.
        /// </summary>
        public string DateModified
        {
            get
            {
                if (BoardResultModel == null)
                {
                    return "";
                }

                return BoardResultModel.TimeStamp.ToString();
            }
        }
        /// <summary>
        /// A plain property that raises no change; after assigning it, call InitializeFields to
        /// refresh the text fields.
        /// </summary>
        public BoardResultModel BoardResultModel { get => _boardResultModel; set => _boardResultModel = value; }
        public BoardResultListModel OtherBoardResults { get; set; }

        /// <summary>
        /// The scoring sheet this board belongs to.
        /// </summary>
        public ObservableBoardInScoringGroup Scoringsheet { get; set; }

        /// <summary>
        /// The hand record (deal) for the current board.
        /// </summary>
        public BridgeHandrecord HandRecord { get; set; }

        /// <summary>
        /// Validation feedback shown to the user.
        /// </summary>
        public string ValidationText { get => _validationText; set { _validationText = value; OnPropertyChanged(); } }

        /// <summary>
        /// Maps the declarer seat to a pair label: North or South gives the NS label unless
        /// PairSwitch is set, East or West gives the EW label unless PairSwitch is set; any other
        /// direction gives "".
        /// </summary>
        private string DetermineDeclarerPairNumber()
        {
            if (BoardResultModel == null)
            {
                return "";
            }

            if (BoardResultModel.DeclarerDirection == B3I_Direction.North || BoardResultModel.DeclarerDirection == B3I_Direction.South)
            {
                if (!BoardResultModel.PairSwitch)
                {
                    return NorthSouthPairLabel;
                }
                else
                {
                    return EastWestPairLabel;
                }
            }
            else if (BoardResultModel.DeclarerDirection == B3I_Direction.East || BoardResultModel.DeclarerDirection == B3I_Direction.West)
            {
                if (!BoardResultModel.PairSwitch)
                {
                    return EastWestPairLabel;
                }
                else
                {
                    return NorthSouthPairLabel;
                }
            }

            return "";
        }

        /// <summary>
        /// Joins level, denomination and stake, e.g. Level4, Heart, Doubled gives "4Hx".
        /// </summary>
        private string DetermineContractText()
        {
            return DetermineLevelText() + DetermineDenominationText() + DetermineStakeText();
        }

        /// <summary>
        /// Level1 to Level7 are written as the enum's underlying number; Pass and NotPlayed become
        /// the codes used in ContractAllowedValues, and AllPass or unknown levels become "".
        /// </summary>
        private string DetermineLevelText()
        {
            if (BoardResultModel == null)
            {
                return "";
            }

            switch (BoardResultModel.Level)
            {
                case B3I_ContractLevel.AllPass:
                    return "";
                case B3I_ContractLevel.Level1:
                case B3I_ContractLevel.Level2:
                case B3I_ContractLevel.Level3:
                case B3I_ContractLevel.Level4:
                case B3I_ContractLevel.Level5:
                case B3I_ContractLevel.Level6:
                case B3I_ContractLevel.Level7:
                    return ((int)BoardResultModel.Level).ToString();
                case B3I_ContractLevel.Pass:
                    return "Pass";
                case B3I_ContractLevel.Forty:
                case B3I_ContractLevel.Fifty:
                case B3I_ContractLevel.Sixty:
                    // Percentage results show both sides, e.g. Fifty and an opponent Sixty give
                    // "50%60%"; a null opponent value adds nothing.
                    return DetermineArticialScoreText(BoardResultModel.Level) + DetermineArticialScoreText(BoardResultModel.OpponentArtificialResult);
                case B3I_ContractLevel.NotPlayed:
                    return "NP";
                default:
                    break;
            }

            return "";
        }

        /// <summary>
        /// Maps a percentage level to its text; null or any non-percentage level gives an empty
        /// string.
        /// </summary>
        private string DetermineArticialScoreText(B3I_ContractLevel? artificialContractLevel)
        {
            if (artificialContractLevel == null)
            {
                return string.Empty;
            }

            string text;
            switch (artificialContractLevel)
            {
                case B3I_ContractLevel.Forty:
                    text = "40%";
                    break;
                case B3I_ContractLevel.Fifty:
                    text = "50%";
                    break;
                case B3I_ContractLevel.Sixty:
                    text = "60%";
                    break;
                default:
                    text = string.Empty;
                    break;
            }

            return text;
        }

        /// <summary>
        /// Uses the same suit letters as BuildContractAllowedValues, with "NT" for no trump and ""
        /// for all-pass or unknown values.
        /// </summary>
        private string DetermineDenominationText()
        {
            if (BoardResultModel == null)
            {
                return "";
            }

            switch (BoardResultModel.Denomination)
            {
                case B3I_Denomination.AllPass:
                    return "";
                case B3I_Denomination.Spade:
                    return "S";
                case B3I_Denomination.Heart:
                    return "H";
                case B3I_Denomination.Diamond:
                    return "D";
                case B3I_Denomination.Club:
                    return "C";
                case B3I_Denomination.NoTrump:
                    return "NT";
                default:
                    break;
            }

            return "";
        }

        /// <summary>
        /// Undoubled gives "", doubled "x", redoubled "xx", matching the stake suffixes in
        /// ContractAllowedValues.
        /// </summary>
        private string DetermineStakeText()
        {
            if (BoardResultModel == null)
            {
                return "";
            }

            switch (BoardResultModel.Stake)
            {
                case B3I_Stake.NoStake:
                    return "";
                case B3I_Stake.Doubled:
                    return "x";
                case B3I_Stake.Redoubled:
                    return "xx";
                default:
                    break;
            }

            return "";
        }

       
        /// <summary>
        /// Returns a single seat letter when the declarer seat is known; otherwise falls back to
        /// the scoring side, "NS" or "EW", and to "" when neither applies.
        /// </summary>
        public string DetermineDeclarerDirectionText()
        {
            if (BoardResultModel == null)
            {
                return "";
            }
            string result = "";

            switch (BoardResultModel.DeclarerDirection)
            {
                case B3I_Direction.North:
                    return "N";
                case B3I_Direction.East:
                    return "E";
                case B3I_Direction.South:
                    return "S";
                case B3I_Direction.West:
                    return "W";
                default:
                    switch (BoardResultModel.ScoringSide)
                    {
                        case B3I_ScoringSide.NS:
                            return "NS";
                        case B3I_ScoringSide.EW:
                            return "EW";
                        default:
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Gives the result relative to the contract, or "" when there is no result, more than 13
        /// tricks, or no level 1 to 7 contract.
        /// </summary>
        private string DetermineResultText()
        {

            if (BoardResultModel == null)
            {
                return "";
            }

            if (BoardResultModel.Tricks > 13)
            {
                return "";
            }

            // This range check depends on the enum order, so percentages, Pass and NotPlayed fall
            // outside it.
            if (BoardResultModel.Level < B3I_ContractLevel.Level1 || BoardResultModel.Level > B3I_ContractLevel.Level7)
            {
                return "";
            }

            // Tricks over the book of six plus the level, e.g. 4H with 11 tricks gives 11 - 4 - 6
            // = 1, shown "+1"; with 8 tricks it gives -2, shown "-2".
            int resultTricks = BoardResultModel.Tricks - (int)BoardResultModel.Level - 6;
            if (resultTricks == 0)
            {
                return "=";
            }
            else if (resultTricks > 0)
            {
                return "+" + resultTricks;
            }
            else
            {
                return resultTricks.ToString();
            }
        }

        /// <summary>
        /// Joins suit and rank, e.g. Spades and Ace give "SA"; no suit and no card give "".
        /// </summary>
        private string DetermineLeadCardText()
        {
            return DetermineLeadCardSuitText() + DetermineLeadCardRankText();
        }

        private string DetermineLeadCardSuitText()
        {
            if (BoardResultModel == null)
            {
                return "";
            }

            switch (BoardResultModel.LeadCardSuit)
            {
                case B3I_Suit.Spades:
                    return "S";
                case B3I_Suit.Hearts:
                    return "H";
                case B3I_Suit.Diamonds:
                    return "D";
                case B3I_Suit.Clubs:
                    return "C";
                default:
                    break;
            }

            return "";
        }

        /// <summary>
        /// Honours become letters and "T" for ten; AllPass and NoCard give ""; any other rank is
        /// written as its underlying enum number.
        /// </summary>
        private string DetermineLeadCardRankText()
        {
            if (BoardResultModel == null)
            {
                return "";
            }

            switch (BoardResultModel.LeadCardRank)
            {
                case B3I_CardRank.AllPass:
                case B3I_CardRank.NoCard:
                    return "";
                case B3I_CardRank.Ace:
                    return "A";
                case B3I_CardRank.King:
                    return "K";
                case B3I_CardRank.Queen:
                    return "Q";
                case B3I_CardRank.Jack:
                    return "J";
                case B3I_CardRank.Ten:
                    return "T";
                default:
                    break;
            }

            return ((int)BoardResultModel.LeadCardRank).ToString();
        }

        /// <summary>
        /// Reports whether the chosen declarer pair sits on the other axis from the direction text:
        /// a direction parsed as NorthSouth with the EW label, or EastWest with the NS label, is
        /// switched.
        /// </summary>
        private bool DetermineIsSwitched()
        {
            if (BoardResultModel == null)
            {
                return false;
            }

            var parser = new BridgeContractParser();
            PairDirection declarerDirection = parser.ParseDirection(DeclarerDirectionText);
            // A direction the parser cannot place on either axis never counts as switched.
            if (declarerDirection == PairDirection.None)
            {
                return false;
            }

            // When both pair labels are equal, one of these first two checks matches, so the
            // result is false.
            if (declarerDirection == PairDirection.NorthSouth && Declarer == NorthSouthPairLabel)
            {
                return false;
            }
            if (declarerDirection == PairDirection.EastWest && Declarer == EastWestPairLabel)
            {
                return false;
            }

            if (declarerDirection == PairDirection.NorthSouth && Declarer == EastWestPairLabel)
            {
                return true;
            }
            if (declarerDirection == PairDirection.EastWest && Declarer == NorthSouthPairLabel)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when the suspicion level equals SuspicionAllayed exactly.
        /// </summary>
        private bool DetermineIsSuspiciousAllayed()
        {
            if (BoardResultModel == null)
            {
                return false;
            }

            if (BoardResultModel.SuspicionLevel == SuspicionLevel.SuspicionAllayed)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// HasFlag also accepts combined levels that include the Suspicious flag.
        /// </summary>
        private bool DetermineIsSuspicious()
        {
            if (BoardResultModel == null)
            {
                return false;
            }

            if (BoardResultModel.SuspicionLevel.HasFlag(SuspicionLevel.Suspicious))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Refresh all fields from the current <see cref="BoardResultModel"/>.
        /// Command requery is done ONCE at the end, not for each property.
        /// </summary>
       
        public void InitializeFields()
        {
            // Suppression stops every setter below from requerying commands; the finally clears it
            // even if a Determine* call throws.
            _suppressCommandRequery = true;
            try
            {
                // Declarer is set before DeclarerDirectionText so the direction setter computes
                // IsSwitched with the loaded declarer.
                Declarer = DetermineDeclarerPairNumber();
                // ContractText comes before ResultText because its setter may clear the result;
                // the result is then set from the model.
                ContractText = DetermineContractText();
                DeclarerDirectionText = DetermineDeclarerDirectionText();
                ResultText = DetermineResultText();
                LeadCardText = DetermineLeadCardText();
                IsSuspicious = DetermineIsSuspicious();
                IsSuspiciousAllayed = DetermineIsSuspiciousAllayed();
            }
            finally
            {
                _suppressCommandRequery = false;
            }
            // One requery after all fields are loaded, then ResetChanges so the loaded values do
            // not count as edits and saving stays disabled.
            CommandManager.RaiseCanExecuteChanged();
            ResetChanges();
        }

        /// <summary>
        /// Every property change requeries command state, so the save button follows HasChanges,
        /// except while InitializeFields has set the suppression flag.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null, bool skipHasChanges = false)
        {
            if (!_suppressCommandRequery)
            {
                CommandManager.RaiseCanExecuteChanged();
            }
            base.OnPropertyChanged(propertyName, skipHasChanges);
        }
    }
}
