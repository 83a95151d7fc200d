using System.Threading.Tasks;
using BellaLin.Framework.WinUI.Interfaces;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// Members of the Viewmodel that its callers use and that no piece of the class defines, written from those callers.
/// </summary>
public partial class Viewmodel
{
    #region INotify
    /// <summary>Asks the user through the notifier the main window set.</summary>
    public Task<ContentDialogResult> Ask(string message, string title = null, string yesButtonText = null, string noButtonText = null,
        string cancelButtonText = null, ContentDialogResult defaultResult = ContentDialogResult.None, bool addCancel = false, string confirmationCode = null)
        => Notifier.Ask(message, title, yesButtonText, noButtonText, cancelButtonText, defaultResult, addCancel, confirmationCode);

    public Task<string> AskInput(string defaultInput, string title = null, int maxLength = 40)
        => Notifier.AskInput(defaultInput, title, maxLength);
    #endregion
}
