/*
 * Drives exporting and printing of hand records for chosen scoring groups, with host-supplied
 * delegates for picking a save file, getting the current reader and showing a report. The
 * constructor wires two async commands that share one enablement rule: a reader must exist, and
 * either SelectAllSections is set or at least one group is selected. Export asks for a path,
 * gathers section letters from the chosen groups and hands them to the exporter matched to the
 * current extension. Print builds one snapshot per group from its first section's hand records,
 * renders HTML and passes it to the report delegate. Any exception in either command is caught,
 * shown in ExportResultText and logged instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.BCS.Net.Application.Net.HandrecordImport;
using BellaLin.BCS.UI.Pickers;
using BellaLin.BCS.UI.Reporting;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.UI.Viewmodels;

public class ExportHandrecordsViewmodel : NotifyingObjectWithLogging
{
    private readonly Func<PickSaveOptions, Task<string?>> _pickSaveFile;
    private readonly IProgress<string> _progress;
    /// <summary>
    /// The reader delegate is called again on every CanExecute check and every command run, so it
    /// always yields the reader current at that moment, possibly null.
    /// </summary>
    private readonly Func<IBwsReader?> _getReader;
    private readonly Func<PrintPayload, Task> _showReport;

    /// <summary>
    /// Holds the chosen extension with its leading dot. It serves as the exporter lookup key, the
    /// picker's only file type and the suggested file name suffix.
    /// </summary>
    private string _exportFormat = ".pbn";
    private bool _selectAllSections;
    private RangeObservableCollection<ObservableScoringGroup> _scoringGroups;
    private IList<ObservableScoringGroup> _selectedScoringGroups;
    private string? _exportResultText;

    public ExportHandrecordsViewmodel(Func<PickSaveOptions, Task<string?>> pickSaveFile, IProgress<string>? progress,
        ILoggingService debugLogger,
        ILoggingService errorLogger, ILoggingService performanceLogger, Func<IBwsReader?> getReader,
        Func<PrintPayload, Task> showReport) : base(
        debugLogger, errorLogger, performanceLogger)
    {
        _pickSaveFile = pickSaveFile ?? throw new ArgumentNullException(nameof(pickSaveFile));
        // A null progress is replaced with a fresh Progress<string>, so the Report calls below
        // need no null checks.
        _progress = progress ?? new Progress<string>();
        _getReader = getReader ?? throw new ArgumentNullException(nameof(getReader));
        _showReport = showReport ?? throw new ArgumentNullException(nameof(showReport));
        ExportCommand = CommandManager.CreateAsyncCommand(ExportHandrecords, CanExportHandrecords,
            new ErrorLogger(errorLogger));
        PrintCommand = CommandManager.CreateAsyncCommand(PrintHandrecords, CanPrintHandrecords,
            new ErrorLogger(errorLogger));
        ScoringGroups = new RangeObservableCollection<ObservableScoringGroup>();
        // Starts empty so CanExportHandrecords can call Any() before any selection is bound; the
        // setter accepts any IList.
        SelectedScoringGroups = new RangeObservableCollection<ObservableScoringGroup>();
    }

    // Exporting
    public string ExportFormat
    {
        get => _exportFormat;
        set
        {
            // The five Is*ExportSelected flags are all derived from _exportFormat, so one change
            // raises a notification for each of them.
            if (value == _exportFormat) return;
            _exportFormat = value;
            OnPropertyChanged(nameof(IsPbnExportSelected));
            OnPropertyChanged(nameof(IsDupExportSelected));
            OnPropertyChanged(nameof(IsCsvExportSelected));
            OnPropertyChanged(nameof(IsBriExportSelected));
            OnPropertyChanged(nameof(IsDgeExportSelected));
        }
    }

    public bool IsPbnExportSelected
    {
        get => _exportFormat == ".pbn";
        set
        {
            // False is ignored, so unchecking a radio button never clears the format; the newly
            // checked button's true sets it. Checking CSV sets ".csv", after which
            // IsPbnExportSelected reads false.
            if (value) ExportFormat = ".pbn";
        }
    }

    public bool IsDupExportSelected
    {
        get => _exportFormat == ".dup";
        set
        {
            if (value) ExportFormat = ".dup";
        }
    }

    public bool IsCsvExportSelected
    {
        get => _exportFormat == ".csv";
        set
        {
            if (value) ExportFormat = ".csv";
        }
    }

    public bool IsBriExportSelected
    {
        get => _exportFormat == ".bri";
        set
        {
            if (value) ExportFormat = ".bri";
        }
    }

    public bool IsDgeExportSelected
    {
        get => _exportFormat == ".dge";
        set
        {
            if (value) ExportFormat = ".dge";
        }
    }

    public bool SelectAllSections
    {
        get => _selectAllSections;
        set
        {
            if (value == _selectAllSections) return;
            _selectAllSections = value;
            OnPropertyChanged(nameof(SelectAllSections));
        }
    }

    public RangeObservableCollection<ObservableScoringGroup> ScoringGroups
    {
        get => _scoringGroups;
        set
        {
            // There is no equality check, so assigning the same instance still raises a change and
            // re-queries the commands.
            _scoringGroups = value;
            OnPropertyChanged(nameof(ScoringGroups));
        }
    }

    public IList<ObservableScoringGroup> SelectedScoringGroups
    {
        get => _selectedScoringGroups;
        set
        {
            _selectedScoringGroups = value;
            OnPropertyChanged(nameof(SelectedScoringGroups));
        }
    }

    public string? ExportResultText
    {
        get => _exportResultText;
        set
        {
            _exportResultText = value;
            OnPropertyChanged(nameof(ExportResultText));
        }
    }

    public AsyncCommand ExportCommand { get; set; }

    private async Task ExportHandrecords()
    {
        try
        {
            var reader = _getReader();
            // CanExportHandrecords may have passed earlier, but the delegate is queried again here
            // and can now return null.
            if (reader is null)
            {
                throw new InvalidOperationException("Reader may not be empty");
            }

            // The exporter is chosen only by the extension string, such as ".dup".
            var handrecordExporter = HandrecordImportSupport.GetHandrecordImporterExporterByExtension(_exportFormat);

            // Pick export file.
            var filePath = await _pickSaveFile(new PickSaveOptions
            {
                Title = string.Format(SafeResourceLoader.Instance.GetString("HandrecordExport_Picker_Title"), ExportFormat),
                SettingsIdentifier = "BCS.ExportHandrecords",
                FileTypeChoices = new Dictionary<string, IList<string>>
                {
                    [SafeResourceLoader.Instance.GetString("HandrecordExport_Picker_FileType")] = new[] { _exportFormat }
                },
                SuggestedFileName = "handrecords" + ExportFormat
            });

            // A blank path, or one whose folder does not exist, ends the export silently and
            // leaves ExportResultText unchanged.
            if (!filePath.IsNullOrWhiteSpace() && Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                // With SelectAllSections set, every section letter of every group is exported;
                // otherwise only letters from the selected groups are. For groups {A, B} and {C}
                // with only the second selected, the list is ["C"].
                var sectionNames = SelectAllSections switch
                {
                    true => ScoringGroups.SelectMany(sg => sg.Sections.Select(s => s.Letter)),
                    false => SelectedScoringGroups.SelectMany(sg => sg.Sections.Select(s => s.Letter))
                };

                await handrecordExporter.ExportHandrecordAsync(filePath, reader, sectionNames.ToList());
                ExportResultText = SafeResourceLoader.Instance.GetString("Export_Text_Complete");
                // The completion text is reported, then cleared after about a second by reporting
                // an empty string.
                _progress.Report(ExportResultText);
                await Task.Delay(1000);
                _progress.Report("");
                reader = null;
                handrecordExporter = null;
            }
        }
        catch (Exception e)
        {
            ExportResultText = e.Message;
            ErrorLogger.Error(e);
        }
    }

    private bool CanExportHandrecords()
    {
        // Same rule as CanPrintHandrecords. It is re-evaluated whenever any property changes,
        // through the OnPropertyChanged override.
        return _getReader() is not null && (SelectedScoringGroups.Any() || SelectAllSections);
    }

    public AsyncCommand PrintCommand { get; set; }

    public int PrintBoardsPerPage
    {
        get => _printBoardsPerPage;
        set
        {
            // Values other than 15 or 24 are stored but leave both radio-style flags false.
            if (value == _printBoardsPerPage) return;
            _printBoardsPerPage = value;
            OnPropertyChanged(nameof(PrintFifteenBoardsPerPage));
            OnPropertyChanged(nameof(PrintTwentyFourBoardsPerPage));
        }
    }

    private int _printBoardsPerPage = 15;

    public bool PrintFifteenBoardsPerPage
    {
        get => PrintBoardsPerPage == 15;
        set { if (value) PrintBoardsPerPage = 15; }
    }

    public bool PrintTwentyFourBoardsPerPage
    {
        get => PrintBoardsPerPage == 24;
        set { if (value) PrintBoardsPerPage = 24; }
    }

    private bool CanPrintHandrecords()
    {
        return _getReader() is not null && (SelectedScoringGroups.Any() || SelectAllSections);
    }

    private async Task PrintHandrecords()
    {
        try
        {
            var reader = _getReader();
            if (reader is null)
            {
                throw new InvalidOperationException("Reader may not be empty");
            }

            // Uses the same all-or-selected rule as export, but takes whole groups rather than
            // section letters.
            var selectedGroups = SelectAllSections switch
            {
                false => SelectedScoringGroups,
                true => ScoringGroups
            };

            var groupSnapshots = new List<HandrecordGroupSnapshot>();
            foreach (var scoringGroup in selectedGroups)
            {
                // Only each group's first section is read. A group with no sections, or whose
                // first letter is blank, is skipped.
                var sectionLetter = scoringGroup.Sections.FirstOrDefault()?.Letter;
                if (sectionLetter.IsNullOrWhiteSpace()) continue;

                // Each read runs on the thread pool through Task.Run. The groups are still read
                // one after another, in selection order.
                var handrecordModelRecords = await Task.Run(() => reader.GetHandrecordsForSection(sectionLetter!));
                // A group whose section returns no hand records is left out of the printout
                // entirely.
                if (handrecordModelRecords.Any())
                {
                    groupSnapshots.Add(SnapshotBuilder.BuildHandrecordGroup(
                        scoringGroup.Name,
                        handrecordModelRecords.Select(hr => hr.GetHandrecord())));
                }
            }

            // If every group was skipped, no report is shown. The "nothing to print" text is
            // reported for about a second and then cleared.
            if (groupSnapshots.Count == 0)
            {
                ExportResultText = SafeResourceLoader.Instance.GetString("HandrecordExport_Text_NothingToPrint");
                _progress.Report(ExportResultText);
                await Task.Delay(1000);
                _progress.Report("");
                return;
            }

            var snapshot = new HandrecordsSnapshot(groupSnapshots);
            // The board count sets the page layout; it is 15 unless the user picks 24.
            var html = HtmlRenderer.RenderHandrecordsForPrint(snapshot, PrintBoardsPerPage);

            await _showReport(new PrintPayload(html, string.Empty, string.Empty));
        }
        catch (Exception e)
        {
            ExportResultText = e.Message;
            ErrorLogger.Error(e);
        }
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null,
        bool skipHasChanges = false)
    {
        // Every property change, including the derived flags, makes all commands re-check
        // CanExecute. This is how Export and Print become enabled once a selection or
        // SelectAllSections changes.
        CommandManager.RaiseCanExecuteChanged();
        base.OnPropertyChanged(propertyName, skipHasChanges);
    }
}
