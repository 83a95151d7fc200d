/*
 * Holds the options and commands of a player CSV export dialog. The export mode flags and the
 * export folder are not stored here: each read and write goes through the getter and setter
 * delegates passed to the constructor. The four bool properties are views over single flags of
 * SelectedExportMode. SelectExportFolderCommand picks a folder that later seeds the save picker.
 * ExportPlayersCommand asks for a .csv file name, writes the lines PlayerRecordExportCreator
 * builds from the player list and mode, and reports the result; PlayerExportFinished follows a
 * completed or cancelled export and is also raised by Confirm.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.UI.Pickers;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class PlayerExportViewmodel : NotifyingObjectWithLogging {
    /// <summary>
    /// Holds the caller's list reference, not a copy, so CanExportPlayers and the exported count
    /// see that list as it is when they run.
    /// </summary>
    private readonly List<PlayerModel>                           _players;
    /// <summary>
    /// Getter and setter pair over the stored mode; SelectedExportMode calls it on every access, so
    /// a change made elsewhere shows on the next read, though this class raises no PropertyChanged
    /// for it.
    /// </summary>
    private readonly Func<PlayerExportMode>                      _getExportMode;
    private readonly Action<PlayerExportMode>                    _setExportMode;
    private readonly Func<PickFolderOptions, Task<string>>       _pickFolder;
    private readonly Func<PickSaveOptions, Task<string>>         _pickSaveFile;
    /// <summary>
    /// Same pattern for the export folder, which both pickers use as their suggested folder.
    /// </summary>
    private readonly Func<string>                                _getExportFolder;
    private readonly Action<string>                              _setExportFolder;
    private          string                                      _exportResult;
    public           event EventHandler                          PlayerExportFinished;

    public PlayerExportViewmodel (
            Func<string>                                   getExportFolder,
            Action<string>                                 setExportFolder,
            Func<PickFolderOptions, Task<string>>          pickFolder,
            Func<PickSaveOptions, Task<string>>            pickSaveFile,
            Func<PlayerExportMode>                         getExportMode,
            Action<PlayerExportMode>                       setExportMode,
            List<PlayerModel>                              players,
            INotify                                        notifier,
            ILoggingService                                debugLogger,
            ILoggingService                                errorLogger
    ) : base(debugLogger, errorLogger, new EmptyLogger()) {
        Notifier         = notifier;
        _getExportFolder = getExportFolder;
        _setExportFolder = setExportFolder;
        _pickFolder      = pickFolder;
        _pickSaveFile    = pickSaveFile;

        _getExportMode      = getExportMode;
        _setExportMode      = setExportMode;
        _players            = players;
        SelectExportFolderCommand = CommandManager.CreateAsyncCommand (SelectExportFolder,    CanSelectExportFolder,    AsyncCommandErrorHandler, false);
        ExportPlayersCommand      = CommandManager.CreateAsyncCommand (ExportPlayers,         CanExportPlayers,         AsyncCommandErrorHandler, false);
    }

    /// <summary>
    /// Checkbox view of one mode flag: true calls SetFlag, false calls ResetFlag, and an unchanged
    /// value returns early; the SelectedExportMode setter then notifies all four option properties.
    /// </summary>
    public bool ExportColumnHeaders {
        get => SelectedExportMode.HasFlag (PlayerExportMode.ExportColumnHeaders);
        set {
            if (value == SelectedExportMode.HasFlag (PlayerExportMode.ExportColumnHeaders)) {
                return;
            }
            if (value) {
                SelectedExportMode = SelectedExportMode.SetFlag (PlayerExportMode.ExportColumnHeaders);
            }
            else {
                SelectedExportMode = SelectedExportMode.ResetFlag (PlayerExportMode.ExportColumnHeaders);
            }

            OnPropertyChanged (nameof (ExportColumnHeaders));
        }
    }

    /// <summary>
    /// Works like ExportColumnHeaders, for its own flag.
    /// </summary>
    public bool EmbedInDoubleQuotes {
        get => SelectedExportMode.HasFlag (PlayerExportMode.EmbedInDoubleQuotes);
        set {
            if (SelectedExportMode.HasFlag (PlayerExportMode.EmbedInDoubleQuotes) == value) {
                return;
            }
            if (value) {
                SelectedExportMode = SelectedExportMode.SetFlag (PlayerExportMode.EmbedInDoubleQuotes);
            }
            else {
                SelectedExportMode = SelectedExportMode.ResetFlag (PlayerExportMode.EmbedInDoubleQuotes);
            }

            OnPropertyChanged (nameof (EmbedInDoubleQuotes));
        }
    }

    /// <summary>
    /// Radio-button style: only setting true acts, by clearing the semicolon flag and then setting
    /// the comma flag; false is ignored, so a delimiter is cleared only by choosing the other.
    /// Example: with semicolon on, setting this true makes two SelectedExportMode assignments, each
    /// notifying when it changes the mode.
    /// </summary>
    public bool UseCommaAsDelimiter {
        get => SelectedExportMode.HasFlag (PlayerExportMode.UseCommaAsDelimiter);
        set {
            if (!value) {
                return;
            }
            if (SelectedExportMode.HasFlag (PlayerExportMode.UseCommaAsDelimiter) == value) {
                return;
            }

            SelectedExportMode = SelectedExportMode.ResetFlag (PlayerExportMode.UseSemicolonAsDelimiter);
            SelectedExportMode = SelectedExportMode.SetFlag (PlayerExportMode.UseCommaAsDelimiter);
        }
    }

    /// <summary>
    /// Mirror of UseCommaAsDelimiter with the two flags swapped.
    /// </summary>
    public bool UseSemicolonAsDelimiter {
        get => SelectedExportMode.HasFlag (PlayerExportMode.UseSemicolonAsDelimiter);
        set {
            if (!value) {
                return;
            }
            if (SelectedExportMode.HasFlag (PlayerExportMode.UseSemicolonAsDelimiter) == value) {
                return;
            }

            SelectedExportMode = SelectedExportMode.ResetFlag (PlayerExportMode.UseCommaAsDelimiter);
            SelectedExportMode = SelectedExportMode.SetFlag (PlayerExportMode.UseSemicolonAsDelimiter);
        }
    }

    /// <summary>
    /// Skips the setter delegate when the value is unchanged; otherwise stores it and notifies the
    /// mode and every bool derived from it, so bound checkboxes and radio buttons refresh together.
    /// </summary>
    public PlayerExportMode SelectedExportMode {
        get => _getExportMode ();
        set {
            if (_getExportMode () == value) {
                return;
            }

            _setExportMode (value);

            OnPropertyChanged (nameof (SelectedExportMode));
            OnPropertyChanged (nameof (ExportColumnHeaders));
            OnPropertyChanged (nameof (EmbedInDoubleQuotes));
            OnPropertyChanged (nameof (UseCommaAsDelimiter));
            OnPropertyChanged (nameof (UseSemicolonAsDelimiter));
        }
    }

    /// <summary>
    /// A null value is stored as an empty string.
    /// </summary>
    public string ExportFolder {
        get => _getExportFolder ();
        set {
            if (_getExportFolder () == value) {
                return;
            }

            _setExportFolder (value ?? "");
            OnPropertyChanged (nameof (ExportFolder));
        }
    }

    public AsyncCommand SelectExportFolderCommand { get; set; }

    /// <summary>
    /// Opens the folder picker at the current export folder; a blank result or a path that is not
    /// an existing directory leaves ExportFolder unchanged. Exceptions go to the error logger and
    /// are not rethrown.
    /// </summary>
    private async Task SelectExportFolder () {
        try {
            var folder = await _pickFolder (new PickFolderOptions {
                Title = SafeResourceLoader.Instance.GetString ("PlayerExport_Picker_Folder"),
                SettingsIdentifier = "BCS.PlayerExportFolder",
                SuggestedFolder = ExportFolder
            });

            if (folder.IsNullOrWhiteSpace() || !Directory.Exists (folder)) {
                return;
            }

            ExportFolder = folder;
            
        }
        catch (Exception error) {
            CompositeErrorLogger.Error (error);
        }
    }

    private bool CanSelectExportFolder()=> true;

    public AsyncCommand ExportPlayersCommand { get; set; }

    /// <summary>
    /// Text shown after an export: empty at the start of each run, then the count and file path on
    /// success.
    /// </summary>
    public string ExportResult {
        get => _exportResult;
        set {
            if (_exportResult == value) {
                return;
            }

            _exportResult = value;
            OnPropertyChanged (nameof (ExportResult));
        }
    }

    /// <summary>
    /// The finally block notifies and raises PlayerExportFinished, even after a cancelled pick;
    /// ExportResult is then still empty. A failure is only logged, without either.
    /// </summary>
    private async Task ExportPlayers () {
        var failed = false;
        try {
            // Cleared first so text from an earlier run does not remain when this run ends without
            // writing.
            ExportResult = string.Empty;

            var filename = await _pickSaveFile (new PickSaveOptions {
                Title = SafeResourceLoader.Instance.GetString ("PlayerExport_Picker_Title"),
                SettingsIdentifier = "BCS.PlayerExport",
                SuggestedFileName = "playerexport",
                SuggestedFolder = ExportFolder,
                FileTypeChoices = new Dictionary<string, IList<string>> {
                    { SafeResourceLoader.Instance.GetString ("PlayerExport_Picker_FileType"), new[] { ".csv" } }
                }
            });
            
            // An empty or null file name ends the run here; the finally block still runs.
            if (filename.IsNullOrEmpty()) {
                return;
            }

            // Lines use the mode as it is now; File.WriteAllLines replaces any existing file at
            // that path.
            var lines = PlayerRecordExportCreator.CreateExportData (_players, SelectedExportMode);
            File.WriteAllLines (filename, lines);
            // Example: with 12 players the resource text is formatted with 12, and the chosen path
            // follows on a new line.
            ExportResult = $"{string.Format (SafeResourceLoader.Instance.GetString ("PlayerExport_Text_Exported"), _players.Count)}{Environment.NewLine}{filename}";
        }
        catch (Exception error) {
            CompositeErrorLogger.Error (error);
            failed = true;
        }
        finally {
            // Awaited inside finally, so the command completes only after the notification
            // finishes.
            if (Notifier != null && !failed) {
                await Notifier.Notify (ExportResult, SafeResourceLoader.Instance.GetString ("Export_Text_Complete"), InfoLevel.Notification);
            }

            if (!failed) {
                PlayerExportFinished?.Invoke (this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Export is unavailable while the player list has no entries.
    /// </summary>
    private bool CanExportPlayers() {
        return _players.Any();
    }

    /// <summary>
    /// Raises PlayerExportFinished without writing any file; awaiting a completed task only keeps
    /// the method asynchronous in form.
    /// </summary>
    protected override async Task Confirm () {
        await Task.CompletedTask;
        PlayerExportFinished?.Invoke (this, EventArgs.Empty);
    }

    protected override bool CanConfirm() {
        return true;
    }
}
