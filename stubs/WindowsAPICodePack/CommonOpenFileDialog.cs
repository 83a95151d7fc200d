// Stands in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog (Windows shell file/folder dialog):
// no shell dialog can be shown here, so ShowDialog answers as a dialog the user closed.
namespace Microsoft.WindowsAPICodePack.Dialogs;

public enum CommonFileDialogResult { None, Ok, Cancel }

public class CommonOpenFileDialog
{
    public bool IsFolderPicker { get; set; }
    public string? InitialDirectory { get; set; }
    public string FileName { get; private set; } = "";

    public CommonFileDialogResult ShowDialog() => CommonFileDialogResult.Cancel;
}
