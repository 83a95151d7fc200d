/*
 * Imports hand records from a picked file, or generates them, and writes them through a reader and
 * writer obtained from factories. ImportCommand and GenerateCommand drive ImportHandrecordsAsync
 * and GenerateHandrecordsAsync. Both narrow the work to section letters from
 * GetTargetSectionLetters, run an importer, and pass a successful result to UpdateUI. UpdateUI
 * rebuilds the per-scoring-group table and raises HandrecordsImported. The calculation option and
 * the all-sections flag live in the injected settings, so the viewmodel keeps no copy of them.
 * Changing the flag or the group selection re-evaluates whether both commands can run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.BCS.Net.Application.Net.HandrecordImport;
using BellaLin.BCS.UI.Pickers;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;
using BellaLin.Framework.WinUI.Helpers;
using System.Windows;

namespace BellaLin.BCS.UI.Viewmodels
{
    public class ImportHandrecordsViewmodel : NotifyingObject
    {
        private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
        /// <summary>
        /// Every error is written to both the debug log and the error log.
        /// </summary>
        private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(DebugLogger, ErrorLogger);

        /// <summary>
        /// Falls back to a Progress&lt;string&gt; that nobody listens to, so Report can always be
        /// called.
        /// </summary>
        private readonly IProgress<string> _progress;
        /// <summary>
        /// These factories are called on each import and on each CanExecute check; a null result
        /// disables both commands.
        /// </summary>
        private readonly Func<IBwsReader> _getReader;
        private readonly Func<IBwsWriter> _getWriter;
        private readonly IApplicationSettings _settings;
        private RangeObservableCollection<ObservableScoringGroup> _scoringGroups;
        private IList<ObservableScoringGroup> _selectedScoringGroups;

        /// <summary>
        /// Board count used by the generator when the target scoring groups list no boards at all.
        /// </summary>
        private const int DefaultNumberOfGeneratedBoards = 24;
        /// <summary>
        /// Raised after UpdateUI has replaced HandrecordsPerScoringGroup with the new assignment.
        /// </summary>
        public event EventHandler HandrecordsImported;

        public ImportHandrecordsViewmodel(
            Func<PickFileOptions, Task<string>> pickFile,
            IProgress<string> progress,
            IApplicationSettings applicationSettings,
            Func<IBwsReader> getReader,
            Func<IBwsWriter> getWriter
        )
        {
            _progress = progress ?? new Progress<string>();
            _getReader = getReader ?? throw new ArgumentNullException(nameof(getReader));
            _getWriter = getWriter ?? throw new ArgumentNullException(nameof(getWriter));
            ImportCommand = CommandManager.CreateAsyncCommand(ImportHandrecordsAsync, CanImportHandrecords, new ErrorLogger(CompositeErrorLogger));
            // The extra arguments pass resource strings for the generate button and its
            // confirmation text.
            GenerateCommand = CommandManager.CreateAsyncCommand(GenerateHandrecordsAsync, CanGenerateHandrecords, new ErrorLogger(CompositeErrorLogger), true, "", SafeResourceLoader.Instance.GetString("HandrecordImport_Button_Generate"), SafeResourceLoader.Instance.GetString("HandrecordImport_Confirm_Generate"));
            _settings = applicationSettings ?? throw new ArgumentNullException(nameof(applicationSettings));
            PickFile = pickFile ?? throw new ArgumentNullException(nameof(pickFile));
            _scoringGroups = new RangeObservableCollection<ObservableScoringGroup>();
            _selectedScoringGroups = new RangeObservableCollection<ObservableScoringGroup>();
            ImportedBoards = new RangeObservableCollection<HandRecordModel>();
            HandrecordsPerScoringGroup = new ScoringGroupListModel();
        
        }

        public AsyncCommand ImportCommand { get; set; }
        public AsyncCommand GenerateCommand { get; set; }

        public Func<PickFileOptions, Task<string>> PickFile { get; set; }

        /// <summary>
        /// This property and the two below behave like radio buttons over a single enum value. Each
        /// getter compares against CalculationOption.
        /// </summary>
        public bool DoNotCalculate
        {
            get => CalculationOption == OptimalContractCalculationOptions.DoNotCalculate;
            set
            {
                // Writes of false are ignored, because the newly chosen option's own setter
                // already changes the enum.
                if (value)
                {
                    CalculationOption = OptimalContractCalculationOptions.DoNotCalculate;
                }
            }
        }

        public bool CalculateIfEmpty
        {
            get => CalculationOption == OptimalContractCalculationOptions.CalculateIfEmpty;
            set
            {
                if (value)
                {
                    CalculationOption = OptimalContractCalculationOptions.CalculateIfEmpty;
                }
            }
        }

        public bool CalculateAlways
        {
            get => CalculationOption == OptimalContractCalculationOptions.CalculateAlways;
            set
            {
                if (value)
                {
                    CalculationOption = OptimalContractCalculationOptions.CalculateAlways;
                }
            }
        }

        /// <summary>
        /// Stored only in the settings. A change notifies all three boolean views, so the radio
        /// buttons switch together.
        /// </summary>
        public OptimalContractCalculationOptions CalculationOption
        {
            get => _settings.OptimalContractCalculationOptions;
            set
            {
                // The equality guard stops a repeated value from writing the settings again and
                // re-raising the notifications.
                if (value != _settings.OptimalContractCalculationOptions)
                {
                    _settings.OptimalContractCalculationOptions = value;
                    OnPropertyChanged(nameof(CalculateAlways));
                    OnPropertyChanged(nameof(CalculateIfEmpty));
                    OnPropertyChanged(nameof(DoNotCalculate));
                }
            }
        }

        /// <summary>
        /// When true, importing targets every section. When false,
        /// importing targets only the selected scoring groups.
        /// </summary>
        public bool SelectAllSections
        {
            get => _settings.ImportHandrecordsForAllSections;
            set
            {
                if (value != _settings.ImportHandrecordsForAllSections)
                {
                    _settings.ImportHandrecordsForAllSections = value;
                    OnPropertyChanged(nameof(SelectAllSections));
                    // Both commands depend on this flag through HasScoringGroupTarget.
                    ImportCommand.RaiseCanExecuteChanged();
                    GenerateCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        public RangeObservableCollection<ObservableScoringGroup> ScoringGroups
        {
            get => _scoringGroups;
            set
            {
                _scoringGroups = value;
                OnPropertyChanged();
                ImportCommand?.RaiseCanExecuteChanged();
                GenerateCommand?.RaiseCanExecuteChanged();
            }
        }

        public IList<ObservableScoringGroup> SelectedScoringGroups
        {
            get => _selectedScoringGroups;
            set
            {
                _selectedScoringGroups = value;
                OnPropertyChanged();
                ImportCommand?.RaiseCanExecuteChanged();
                GenerateCommand?.RaiseCanExecuteChanged();
            }
        }

        public RangeObservableCollection<HandRecordModel> ImportedBoards { get; set; }

        public ScoringGroupListModel HandrecordsPerScoringGroup { get; protected set; }

        private async Task ImportHandrecordsAsync()
        {
            try
            {
                // Either factory returning null throws here; the catch below logs the exception
                // instead of letting it escape.
                var readerCache = _getReader() ?? throw new InvalidOperationException("Reader may not be empty");
                var writerCache = _getWriter() ?? throw new InvalidOperationException("Reader may not be empty");

                // Clearing happens before the picker opens. If the pick returns null, the board
                // list ends up empty while the per-group table is left untouched.
                ImportedBoards.Clear();

                // 1) Choose a file to import
                string fileName = await PickFile(new PickFileOptions()
                {
                     FileTypeChoices = new Dictionary<string, IList<string>>()
                     {
                         [SafeResourceLoader.Instance.GetString("HandrecordImport_Picker_AllFiles")] = [".pbn", ".csv", ".dge", ".dup", ".bri"],
                         ["PBN (*.pbn)"] = [".pbn"],
                         ["Duplimate (*.dup, *.bri)"] = [".dup", ".bri"],
                         ["DGE (*.dge)"] = [".dge"],
                         ["CSV (*.csv)"] = [".csv"],
                     },
                    Title = SafeResourceLoader.Instance.GetString("HandrecordImport_Picker_Title"),
                    SettingsIdentifier = "BCS.ImportHandrecords",
                });

                // A null file name ends the import without calling any importer.
                if (fileName != null)
                {
                    // Determine file type
                    var extension = Path.GetExtension(fileName);

                    // The importer is chosen from the file extension, for example ".pbn" or
                    // ".dup".
                    var importer = HandrecordImportSupport.GetHandrecordImporterExporterByExtension(extension);

                    ImportedBoards.Clear();
                    // Both tables are emptied before the importer runs, so an unsuccessful import
                    // leaves them empty.
                    HandrecordsPerScoringGroup.Clear();

                    // Restrict the import to the selected scoring groups, unless the
                    // "select all sections" setting says otherwise. An empty list means "all sections".
                    var targetSectionLetters = GetTargetSectionLetters();
                    // The status text appears while the importer runs and is reset by reporting an
                    // empty string.
                    _progress.Report(SafeResourceLoader.Instance.GetString("HandrecordImport_Status_Importing"));
                    var result = await importer.ImportHandrecordsAsync(fileName, readerCache, writerCache, CalculationOption, targetSectionLetters);
                    _progress.Report("");

                    // A successful result that inserted and updated nothing leaves the tables
                    // empty and raises no event.
                    if (result.Success && (result.NumberOfInsertedHandrecords > 0 || result.NumberOfUpdatedHandrecords > 0))
                    {
                        UpdateUI(result);
                    }

                    readerCache = null;
                    writerCache = null;
                 }
            }
            catch (Exception ex)
            {
                // Any exception from the picker, the factories or the importer is logged here and
                // not rethrown.
                CompositeErrorLogger.Error(ex);
            }
        }

        /// <summary>
        /// The section letters to restrict the import to. Empty when all sections should be updated,
        /// e.g. the setting asks for every section or no scoring group is selected.
        /// </summary>
        private List<string> GetTargetSectionLetters()
        {
            // Collects the section letters of every selected group without removing duplicates.
            // For example, groups with sections A, B and C give ["A", "B", "C"].
            if (!SelectAllSections)
            {
                return SelectedScoringGroups
                    .SelectMany(sg => sg.Sections.Select(s => s.Letter))
                    .ToList();
            }
            return [];
        }

        /// <summary>
        /// Assigns the imported handrecords to each target scoring group
        /// and shows them in the table of boards per scoring group.
        /// </summary>
        private void UpdateUI(HandrecordImportResult result)
        {
            // Uses the same flag as GetTargetSectionLetters, so the table shows the same groups
            // the importer was told to update.
            var scoringGroupIds = SelectAllSections
                ? ScoringGroups.Select(sg => sg.Id)          // all sections
                : SelectedScoringGroups.Select(sg => sg.Id); // only the selected sections

            ImportedBoards.Clear();
            // Creates one model per imported record, keyed by that record's board number.
            ImportedBoards.AddRange(result.ImportedHandrecords.Select(hr => new HandRecordModel(1, hr.BoardNumber.Value, BM3Infrastructure.Enums.B3I_Source.FromHandRecordFile, hr)));

            // Each target group gets its own clone of every imported board, made with that group's
            // id. For example, two groups and 24 boards yield 48 clones. The query runs only when
            // ToList enumerates it below.
            var scoringGroupsModels = scoringGroupIds.Select(id => new ScoringGroupModel(id, BM3Infrastructure.Enums.ScoringTypes.NoScoring)
            {
                HandRecords = new HandRecordListModel(ImportedBoards.Select(br => br.Clone(id)))
            });
            // The whole list model is replaced rather than cleared. Listeners learn about the
            // change from the event.
            HandrecordsPerScoringGroup = new ScoringGroupListModel(scoringGroupsModels.ToList());
            HandrecordsImported?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// True when the set chosen by the flag contains at least one group: the selected groups
        /// when the flag is off, otherwise all groups.
        /// </summary>
        private bool HasScoringGroupTarget
        {
            get
            {
                if (!SelectAllSections)
                {
                    return SelectedScoringGroups.Any();
                }
                else
                {
                    return ScoringGroups.Any();
                }
            }
        }

        private bool CanImportHandrecords()
        {
             // Calls both factories on every evaluation. The check fails if either factory returns
             // null or if there is no target group.
             return (_getReader.Invoke() != null) && (_getWriter() != null) && HasScoringGroupTarget;
        }

        /// <summary>
        /// Generating and importing need exactly the same preconditions.
        /// </summary>
        private bool CanGenerateHandrecords() => CanImportHandrecords();

        private async Task GenerateHandrecordsAsync()
        {

            // Board numbers are taken from the same set of groups that HasScoringGroupTarget
            // checks, and duplicates are removed. For example, groups with boards 1–24 and 13–36
            // give 36 numbers.
            var scoringGroups = SelectAllSections ? ScoringGroups : SelectedScoringGroups;
            var boardNumbers = scoringGroups
                .SelectMany(sg => sg.Boards.Select(board => board.BoardNumber))
                .Distinct()
                .ToList();

            // When the groups list no boards, DefaultNumberOfGeneratedBoards boards are generated
            // instead.
            var importer = boardNumbers.Any() ? new GeneratedHandrecordImporterExporter(boardNumbers) : new GeneratedHandrecordImporterExporter(DefaultNumberOfGeneratedBoards);
            // An empty file name is passed because the generator reads no file; the section filter
            // is the same one the import path uses.
            var result = await importer.ImportHandrecordsAsync("", _getReader(), _getWriter(), CalculationOption, GetTargetSectionLetters());

            // Unlike the import path, the tables are not cleared first, so an unsuccessful result
            // leaves the earlier tables as they were.
            if (!result.Success)
            {
                return;
            }

            // UpdateUI runs for any successful result, including one with no inserted or updated
            // records.
            UpdateUI(result);
        }
    }
}
