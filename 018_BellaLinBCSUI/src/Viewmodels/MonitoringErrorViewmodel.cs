/*
 * Wraps one monitoring error for display in the view. It passes through the error's blocking flag,
 * items and reason, and adds `Has*` flags so the view can hide empty parts. It maps the blocking
 * flag to an LED severity and formats the error time. It looks up a localized title, explanation
 * and advice text for each known error kind through `SafeResourceLoader`. The dismiss command is
 * supplied by the caller and only exposed here.
 */
using BellaLin.BCS.Net.Application.Common;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using Microsoft.UI.Xaml.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BellaLin.BCS.UI.Viewmodels;

public sealed class MonitoringErrorViewmodel
{
    /// <summary>
    /// The error is required and a null one throws `ArgumentNullException`. Subject and command are
    /// stored as given, so a null or empty subject simply makes `HasSubject` false.
    /// </summary>
    public MonitoringErrorViewmodel(MonitoringError error, string subject, UndoableCommand dismissCommand)
    {
        Error = error ?? throw new ArgumentNullException(nameof(error));
        Subject = subject;
        DismissCommand = dismissCommand;
    }

    public MonitoringError Error { get; }

    public bool IsBlocking => Error.IsBlocking;

    /// <summary>
    /// Blocking errors show the Error LED state. Every other error shows Busy.
    /// </summary>
    public LEDStatus Severity => IsBlocking ? LEDStatus.Error : LEDStatus.Busy;

    /// <summary>
    /// Uses a 24-hour clock with the date dropped, so an error at 2:05:09 PM shows as "14:05:09".
    /// </summary>
    public string Time => Error.Time.ToString(@"HH:mm:ss");

    public string? Subject { get; }
    public bool HasSubject => !string.IsNullOrEmpty(Subject);

    public IReadOnlyList<string> Items => Error.Items;
    public bool HasItems => Items.Any();

    public string Reason => Error.Reason;
    /// <summary>
    /// A whitespace-only reason counts as absent here, while `HasSubject` only treats null or empty
    /// as absent.
    /// </summary>
    public bool HasReason => !string.IsNullOrWhiteSpace(Reason);

    public string Title
    {
        get
        {

            // Each of the four handled kinds maps to a title resource key. Any other kind falls
            // back to its enum name, so a new kind still gets a non-localized title until a key is
            // added here, in `Explanation` and in `Advice`.
            return Error.Kind switch
            {
                MonitoringErrorKind.RefusedByDestination => SafeResourceLoader.Instance.GetString("MonitoringErrors_Title_ResultsRefused"),
                MonitoringErrorKind.ResultsNotStored => SafeResourceLoader.Instance.GetString("MonitoringErrors_Title_ResultsNotStored"),
                MonitoringErrorKind.MonitorAssemblyLost => SafeResourceLoader.Instance.GetString("MonitoringErrors_Title_MonitoringStopped"),
                MonitoringErrorKind.ScoringGroupsCouldNotBeUpdated => SafeResourceLoader.Instance.GetString("MonitoringErrors_Title_ScoringGroupsNotUpdated"),
                _ => Error.Kind.ToString(),
            };
        }
    }

    public string Explanation
    {
        get
        {
            // Unhandled kinds get no explanation text, unlike `Title`, which falls back to the
            // kind's name.
            return Error.Kind switch
            {
                MonitoringErrorKind.RefusedByDestination => SafeResourceLoader.Instance.GetString("MonitoringErrors_Text_ResultsRefused"),
                MonitoringErrorKind.ResultsNotStored => SafeResourceLoader.Instance.GetString("MonitoringErrors_Text_ResultsNotStored"),
                MonitoringErrorKind.MonitorAssemblyLost => SafeResourceLoader.Instance.GetString("MonitoringErrors_Text_MonitoringStopped"),
                MonitoringErrorKind.ScoringGroupsCouldNotBeUpdated => SafeResourceLoader.Instance.GetString("MonitoringErrors_Text_ScoringGroupsNotUpdated"),
                _ => "",
            };
        }
    }
    public string Advice
    {
        get
        {
            // Uses the same four kinds as `Title` and `Explanation` with `Advice_` keys. Unhandled
            // kinds get an empty string.
            return Error.Kind switch
            {
                MonitoringErrorKind.RefusedByDestination => SafeResourceLoader.Instance.GetString("MonitoringErrors_Advice_ResultsRefused"),
                MonitoringErrorKind.ResultsNotStored => SafeResourceLoader.Instance.GetString("MonitoringErrors_Advice_ResultsNotStored"),
                MonitoringErrorKind.MonitorAssemblyLost => SafeResourceLoader.Instance.GetString("MonitoringErrors_Advice_MonitoringStopped"),
                MonitoringErrorKind.ScoringGroupsCouldNotBeUpdated => SafeResourceLoader.Instance.GetString("MonitoringErrors_Advice_ScoringGroupsNotUpdated"),
                _ => "",
            };
        }
    }
    public UndoableCommand DismissCommand { get; }
}
