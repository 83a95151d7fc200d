using BellaLin.Framework.WinUI.Helpers;
using ComponentModel = System.ComponentModel.INotifyPropertyChanged;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Framework.WinUI.Commands
{
    /// <summary>
    /// Base for UI commands that can ask for a second click before running. It keeps the hover text
    /// and the context text in step with the confirmation, running and executed states.
    /// </summary>
    public abstract class UICommandBase : INotifyPropertyChanged
    {
        private bool _isRunning;
        private bool _canExecuteNow;
        private bool _awaitsConfirmation;
        private object _armedParameter;
        private string _commandDescription;
        private string _confirmationDescription;
        private string _currentCommandDescription;
        private string _currentContextDescription;
        private bool _hasBeenExecuted;
        private bool _hasBeenCancelled;

        /// <summary>
        /// Occurs when the command is being prepared to be executed for the first time.<br/>
        /// The recommended manner to use this event is to flag the view to temporarily change the functionality of its elements.<br/>
        /// When the command is confirmed, AwaitsConfirmation returns to false and the <see cref="Executed"/> event is raised.<br/>
        /// When the command is canceled by clicking on a different command button, AwaitsConfirmation returns to false without the <see cref="Executed"/> event being raised.
        /// </summary>
        public event EventHandler AwaitingConfirmation;
        /// <summary>Occurs when the ability of the command to execute may have changed.</summary>
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// Occurs after the command has been executed. Can thus not be used to visually prepare for command execution. Use <see cref="AwaitsConfirmation"/> instead.
        /// </summary>
        public event EventHandler Executed;
        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Descriptions never end up null. A null command description becomes empty, and a null
        /// confirmation description falls back to the localized "click again" text. Both current
        /// descriptions start as the command description.
        /// </summary>
        protected UICommandBase(bool needsConfirmation, string name, string commandDescription = null, string confirmationDescription = null, string disabledReason = null)
        {
            NeedsConfirmation = needsConfirmation;
            Name = name;
            CommandDescription = commandDescription ?? "";
            ConfirmationDescription = confirmationDescription ?? SafeResourceLoader.Instance.GetString("Common_ClickAgainToConfirm"); // null results in the default localized text being used
            CurrentCommandDescription = CommandDescription;
            CurrentContextDescription = CommandDescription;
            DisabledReason = disabledReason ?? "";
        }

        /// <summary>
        /// Name of the command, used in the debugder and the exception that is thrown when a command cannot be invoked, because <see cref="CanExecuteNow">CanExecuteNow</see> is false.
        /// </summary>
        public virtual string Name { get; }

        /// <summary>
        /// Gets or sets a value indicating whether some Action is executing asynchronously that is associated with this command.
        /// </summary>
        /// <value><see langword="true"/> if this instance is running; otherwise, <see langword="false"/>.</value>
        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                // Only switching on changes the context text. Switching off leaves the "executing"
                // text until RaiseExecuted or a confirmation change replaces it.
                if (value)
                {
                    CurrentContextDescription = SafeResourceLoader.Instance.GetString("Common_Executing");
                }
                _isRunning = value;
                // Raised on every assignment, even when the value is unchanged, because running
                // state usually feeds into CanExecute.
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the property which is kept updated with the result of the commad's <see cref="ICommand.CanExecute(object)">CanExecute</see> method. 
        /// </summary>		
        public bool CanExecuteNow
        {
            get => _canExecuteNow;
            set
            {
                if (value == _canExecuteNow)
                {
                    return;
                }
                _canExecuteNow = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanExecuteNow)));
            }
        }

        /// <summary>
        /// Gets whether the command needs confirmation before it can be executed.
        /// </summary>
        /// <value><see langword="true"/> if command needs confirmation; otherwise, <see langword="false"/>.</value>
        public bool NeedsConfirmation { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the command is awaiting confirmation to be executed. If <see langword="false"/> and <see cref="HasBeenExecuted"/> stil returns false, it must have been canceled.
        /// </summary>
        /// <value><see langword="true"/> if command is awaiting confirmation; otherwise, <see langword="false"/>.</value>
        public bool AwaitsConfirmation
        {
            get => _awaitsConfirmation;
            set
            {
                if (value == _awaitsConfirmation)
                {
                    return;
                }
                _awaitsConfirmation = value;
                // Dropping out of confirmation, whether by confirming or by cancelling, always
                // forgets the armed parameter.
                if (!_awaitsConfirmation) // Clear the armed parameter when no longer confirming; prevents stale state perpetuating when the parameter does not get consumed.
                {
                    ArmedParameter = null;
                }

                // PropertyChanged goes out before the description updates and before
                // AwaitingConfirmation is raised. A listener that reacts to this notification,
                // such as the manager's single-armed wiring, runs while the descriptions still
                // show the previous state.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AwaitsConfirmation)));
                RaiseCanExecuteChanged();
                CurrentCommandDescription = _awaitsConfirmation
                    ? ConfirmationDescription
                    : CommandDescription;
                CurrentContextDescription = _awaitsConfirmation
                    ? ConfirmationDescription
                    : CommandDescription;
                if (_awaitsConfirmation)
                {
                    // Arming clears the executed flag. A later false with HasBeenExecuted still
                    // false then means the arm was cancelled rather than confirmed.
                    HasBeenExecuted = false;
                }

                if (_awaitsConfirmation)
                {
                    AwaitingConfirmation?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The command parameter the command is armed for, or <see langword="null"/> when not awaiting confirmation or armed without a specific parameter.
        /// When <see cref="AwaitsConfirmation"/> is true and this is set, only clicks on the same parameter consume the confirmation;
        /// clicks on any other parameter merely re-arm. This lets a parameterless command (whose icon does not encode the parameter) confirm
        /// for the item it is armed for and prompt, rather than defer, when it is armed for a different item.
        /// </summary>
        public object ArmedParameter
        {
            get => _armedParameter;
            protected set
            {
                // Uses object.Equals, so two distinct parameters that compare equal count as the
                // same one and raise no notification.
                if (Equals(value, _armedParameter))
                {
                    return;
                }
                _armedParameter = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ArmedParameter)));
            }
        }

        /// <summary>
        /// True when the command is awaiting confirmation and is either not parameter-specific (<see cref="ArmedParameter"/> is <see langword="null"/>) or armed for
        /// <paramref name="commandParameter"/>. The command-view binding reads this to arm the command only when the menu item is actually armed for the bound parameter,
        /// instead of arming every command of the same type.
        /// </summary>
        public bool IsArmedFor(object commandParameter)
        {
            // A null ArmedParameter acts as a wildcard. Any parameter matches while confirmation
            // is pending, including a null parameter.
            return AwaitsConfirmation && (ArmedParameter == null || Equals(ArmedParameter, commandParameter));
        }

        /// <summary>
        /// Describes what the command does when the UICommand is not awaiting confirmation.
        /// </summary>
        public string CommandDescription
        {
            get => _commandDescription;
            set
            {
                if (value == _commandDescription)
                {
                    return;
                }
                _commandDescription = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CommandDescription)));
            }
        }

        /// <summary>
        /// Describes what the command does when the UICommand is awaiting confirmation.
        /// </summary>
        public string ConfirmationDescription
        {
            get => _confirmationDescription;
            set
            {
                if (value == _confirmationDescription)
                {
                    return;
                }
                _confirmationDescription = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConfirmationDescription)));
            }
        }

        /// <summary>
        /// Describes the command's functionality, when its button is hovered over, taking the command's execution status into account.
        /// </summary>
        public string CurrentCommandDescription
        {
            get => _currentCommandDescription;
            set
            {
                if (_currentCommandDescription == value)
                {
                    return;
                }
                _currentCommandDescription = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentCommandDescription)));
            }
        }

        /// <summary>
        /// Describes that the command is either calculating or calculated and the results have been accepted or declined.
        /// </summary>
        public string CurrentContextDescription
        {
            get => _currentContextDescription;
            set
            {
                if (_currentContextDescription == value)
                {
                    return;
                }
                _currentContextDescription = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentContextDescription)));
            }
        }

        /// <summary>
        /// Raises the <see cref="CanExecuteChanged"/> event.<br/>
        /// Call this method whenever a value that determines whether the command can be executed changes, and after the command has been executed.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets a value indicating whether command has been executed at least once.
        /// </summary>
        /// <value><see langword="true"/> if has been executed; otherwise, <see langword="false"/>.</value>
        public bool HasBeenExecuted
        {
            get => _hasBeenExecuted;
            set
            {
                if (_hasBeenExecuted == value)
                {
                    return;
                }
                _hasBeenExecuted = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasBeenExecuted)));
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether command execution has been Cancelled by the user.
        /// </summary>
        /// <value><see langword="true"/> if has been cancelled; otherwise, <see langword="false"/>.</value>
        public bool HasBeenCancelled
        {
            get => _hasBeenCancelled;
            set
            {
                if (_hasBeenCancelled == value)
                {
                    return;
                }
                _hasBeenCancelled = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasBeenCancelled)));
            }
        }
        /// <summary>
        /// This method must be called by concrete classes at the end of the actual task that the command executes.
        /// </summary>
        public void RaiseExecuted()
        {
            // Order matters. Executed handlers see HasBeenExecuted true and the final context
            // text, and they can still read HasBeenCancelled before it is reset to false for the
            // next run.
            HasBeenExecuted = true;
            CurrentContextDescription = HasBeenCancelled
                ? SafeResourceLoader.Instance.GetString("Common_Cancelled")
                : SafeResourceLoader.Instance.GetString("Common_Executed");
            Executed?.Invoke(this, EventArgs.Empty);
            HasBeenCancelled = false;
        }

        /// <summary>
        /// Gets or sets the reason why the command cannot be executed.
        /// </summary>
        public string? DisabledReason
        {
            get => _disabledReason;
            set
            {
                if (_disabledReason == value)
                {
                    return;
                }
                _disabledReason = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisabledReason)));
            }
        }

        private string? _disabledReason;
    }
}
