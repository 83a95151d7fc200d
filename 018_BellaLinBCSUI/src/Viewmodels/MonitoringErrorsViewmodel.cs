using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.BCS.Net.Application.Common;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels
{
    /// <summary>
    /// Observable collection of the problems detected by the non-disruptive monitoring checks.
    /// Blocking problems show as an error on the LED, other problems as busy. Problems stay in
    /// the list until the operator dismisses them.
    /// </summary>
    public sealed class MonitoringErrorsViewmodel : NotifyingObject
    {
        private readonly Func<string, string> _describeSession;

        public MonitoringErrorsViewmodel(Func<string, string> describeSession)
        {
            _describeSession = describeSession ?? throw new ArgumentNullException(nameof(describeSession));

            // The command only runs for a MonitoringErrorViewmodel parameter; anything else
            // disables it.
            DismissCommand = CommandManager.CreateUndoableCommand(Dismiss, null, parameter => parameter is MonitoringErrorViewmodel);
        }

        public RangeObservableCollection<MonitoringErrorViewmodel> Errors { get; } = [];

        public event EventHandler Changed;

        public bool HasErrors => Errors.Any();

        public bool HasNoErrors => !HasErrors;

        public bool HasBlockingErrors => Errors.Any(error => error.IsBlocking);

        /// <summary>
        /// A blocking error outranks any number of non-blocking ones. An empty list switches the
        /// LED off.
        /// </summary>
        public LEDStatus Severity => HasBlockingErrors ? LEDStatus.Error : (HasErrors ? LEDStatus.Busy : LEDStatus.Off);

        public string ToolTip => string.Format(SafeResourceLoader.Instance.GetString("MonitoringErrors_ToolTip_Count"), Errors.Count);

        public UndoableCommand DismissCommand { get; }

        /// <summary>
        /// Adds the problems detected during a check cycle at the top of the list.
        /// </summary>
        /// <returns>True when at least one blocking problem is among the added errors.</returns>
        public bool Add(IEnumerable<MonitoringError> errors)
        {
            // The input is materialised once, so it is enumerated a single time. The blocking
            // check below then runs over the same view models that were added.
            var newErrors = errors
                .Select(error => new MonitoringErrorViewmodel(error, DescribeSubject(error), DismissCommand))
                .ToList();
            if (!newErrors.Any())
            {
                return false; // Nothing new to report.
            }

            foreach (var error in newErrors)
            {
                // Inserting each error at index 0 reverses the batch, so a batch [A, B] ends up as
                // B above A, on top of older entries.
                Errors.Insert(0, error);
            }
            NotifyChanged();
            return newErrors.Any(error => error.IsBlocking);
        }

        /// <summary>
        /// Turns a session or server identifier into a human readable label.
        /// </summary>
        private string DescribeSubject(MonitoringError error)
        {
            return error.Kind switch
            {
                MonitoringErrorKind.MateSessionWithoutComputer
                or MonitoringErrorKind.DeviceWithoutSession
                    => string.Format(SafeResourceLoader.Instance.GetString("MonitoringErrors_Label_Session"), _describeSession(error.Subject)),
                MonitoringErrorKind.ServerUnavailable
                    => string.Format(SafeResourceLoader.Instance.GetString("MonitoringErrors_Label_Server"), error.Subject),
                _ => "",
            };
        }

        private void Dismiss(BellaLin.Framework.WinUI.Interfaces.IUndoableCommand command, object parameter)
        {
            if (parameter is not MonitoringErrorViewmodel error)
            {
                return;
            }
            // The problem disappears from the list.
            Errors.Remove(error);
            NotifyChanged();
        }

        private void NotifyChanged()
        {
            OnPropertyChanged(nameof(HasErrors));
            OnPropertyChanged(nameof(HasNoErrors));
            OnPropertyChanged(nameof(HasBlockingErrors));
            OnPropertyChanged(nameof(Severity));
            OnPropertyChanged(nameof(ToolTip));
            // Listeners are told after the property notifications, so by then they read the
            // updated counts and severity.
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
