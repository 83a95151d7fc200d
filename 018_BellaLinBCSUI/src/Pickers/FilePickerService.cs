using Microsoft.Windows.Storage.Pickers;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Storage;

namespace BellaLin.BCS.UI.Pickers;

/// <summary>
/// Parameter bundle for <see cref="FilePickerService.PickFileAsync"/>. Use the object initializer so future settings can be added without changing every call site.
/// </summary>
public sealed class PickFileOptions
{
    /// <summary>Shown as the system dialog title.</summary>
    public required string Title { get; init; }

    /// <summary>
    /// Stable key per dialog kind, so different dialogs can remember different folders.
    /// </summary>
    public required string SettingsIdentifier { get; init; }

    /// <summary>Optional filter presets: each key is a display label, each value its extensions (for example "*.wpjson", "*.txt").</summary>
    public IDictionary<string, IList<string>>? FileTypeChoices { get; init; }

    /// <summary>Optional list of file type filters.</summary>
    public IList<string>? FileTypeFilter { get; init; }

    /// <summary>Zero-based index of the filter initially selected in the dialog.</summary>
    public int InitialFileTypeIndex { get; init; }

    /// <summary>Optional start folder for this picker kind.</summary>
    public string? SuggestedFolder { get; init; }
}

/// <summary>
/// Parameter bundle for <see cref="FilePickerService.PickSaveFileAsync"/> — same idea as <see cref="PickFileOptions"/>, plus save semantics.
/// </summary>
public sealed class PickSaveOptions
{
    /// <summary>
    /// Shown as the system dialog title.
    /// </summary>
    public required string Title { get; init; }

    /// <summary>
    /// Stable key per dialog kind, so save dialogs can remember their own folder apart from open
    /// and folder dialogs.
    /// </summary>
    public required string SettingsIdentifier { get; init; }

    /// <summary>Default name shown in the Save As field.</summary>
    public required string SuggestedFileName { get; init; }

    /// <summary>File type choices offered by the save dialog.</summary>
    public required IDictionary<string, IList<string>> FileTypeChoices { get; init; }

    /// <summary>
    /// Optional start folder; when null, no start folder is suggested.
    /// </summary>
    public string? SuggestedFolder { get; init; }

    /// <summary>
    /// Defaults to true, so callers that set nothing get a confirmation before an existing file is
    /// replaced; set false only where overwriting silently is intended.
    /// </summary>
    public bool ShowOverwritePrompt { get; init; } = true;
}

/// <summary>
/// Parameter bundle for <see cref="FilePickerService.PickSingleFolderAsync"/>.
/// </summary>
public sealed class PickFolderOptions
{
    /// <summary>
    /// Shown as the system dialog title.
    /// </summary>
    public required string Title { get; init; }

    /// <summary>
    /// Stable key per dialog kind; reusing another dialog's key would share its remembered folder.
    /// </summary>
    public required string SettingsIdentifier { get; init; }

    /// <summary>
    /// Optional start folder for this picker kind.
    /// </summary>
    public string? SuggestedFolder { get; init; }
}
