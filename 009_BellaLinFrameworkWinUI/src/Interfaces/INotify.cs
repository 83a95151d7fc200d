/*
 * Contract for talking to the user: notifications at an information level, questions that return
 * the dialog result, and text input with a length limit.
 */
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Interfaces;

public interface INotify
{
    Task Notify(string message = "", string title = "", InfoLevel level = InfoLevel.Information, bool askAcknowledgemet = false, bool soundOnly = false);

    Task<ContentDialogResult> Ask(string message, string title = null, string yesButtonText = null, string noButtonText = null, string cancelButtonText = null, ContentDialogResult defaultResult = ContentDialogResult.None, bool addCancel = false, string confirmationCode = null);

    Task<string> AskInput(string defaultInput, string title = null, int maxLength = 40);
}

public enum InfoLevel
{
    NotSet = 0,
    Information = 64,
    Warning = 48,
    Error = 16,
    /// <summary>
    /// These names take no explicit value, so they continue from Error (16): Default is 17 and
    /// WaitCursor is 30, below Warning's 48.
    /// </summary>
    Default, None, Info, Success, Notification, HelpfulTip, Attention, Action, Alert, Critical, Communication, Busy, Wait, WaitCursor
}
