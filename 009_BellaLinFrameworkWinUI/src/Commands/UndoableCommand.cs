using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ComponentModel = System.ComponentModel.INotifyPropertyChanged;

namespace BellaLin.Framework.WinUI.Commands
{
    public class UndoableCommand : UICommandBase, IUndoableCommand, ICommand, INotifyPropertyChanged
    {
        /// <summary>
        /// Created lazily on the first call with no locking, so concurrent first calls may each
        /// build their own instance.
        /// </summary>
        private static UndoableCommand _doNothingCommand;
        private CommandExecutionStatus _executionStatus;
        private object _parameter;
        private object _previousParameter;
        private Func<object, bool> _canCommandExecute;
        private bool _isVisible;
        private bool _isFixed;
        private Action<IUndoableCommand, object> _parameterizedAction;
        private Action<IUndoableCommand, object> _parameterizedUndoAction;
        private Action<IUndoableCommand, object> _parameterizedRedoAction;

        /// <summary>
        /// Gets a read-only command that is available for use as a binding target when no action is required.
        /// </summary>
        /// <returns>The <see cref="UndoableCommand">UndoableCommand</see> that does nothing.</returns>
        public static UndoableCommand DoNothingCommand()
        {
            if (_doNothingCommand == null)
            {
                Action<IUndoableCommand, object> emptyAction = (IUndoableCommand c, Object p) => { c = null; };
                // Despite its name, this predicate always returns false, so DoNothingCommand can
                // never run.
                Func<object, bool> canAlwaysExecute = (object o) => { return false; };
                _doNothingCommand = new UndoableCommand(emptyAction, null, canAlwaysExecute);
            }
            return _doNothingCommand;
        }

        /// <summary>
        /// Name of the type, used in the debugder and the exception that is thrown when a command cannot be invoked.
        /// </summary>
        public new string? Name => base.Name;


        /// <summary>
        /// The guid assigned by the user to a command.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// Gets or sets the execution status and raises its PropertyChanged event when it changes.
        /// </summary>
        public CommandExecutionStatus ExecutionStatus
        {
            get { return _executionStatus; }
            set
            {
                if (value != _executionStatus)
                {
                    _executionStatus = value; OnPropertyChanged();
                }
            }
        }

        /// <summary>The command parameter that is passed to an Action when its Execute method is called. May be null.</summary>
        public object Parameter
        {
            get { return _parameter; }
            set
            {
                // Unlike the other setters, this raises PropertyChanged on every assignment, even
                // when the value is unchanged.
                _parameter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Previous value of the command parameter.</summary>
        public object PreviousParameter
        {
            get { return _previousParameter; }
            set
            {
                _previousParameter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// When the Func&lt;object, bool&gt; is assigned to this property, its INPC event is raised in the setter.
        /// </summary>
        public Func<object, bool> CanCommandExecute
        {
            get { return _canCommandExecute; }
            set
            {
                if (value != _canCommandExecute)
                {
                    _canCommandExecute = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UndoableCommand"/> is visible as context or main menu item.
        /// </summary>
        public virtual bool IsVisible
        {
            // A fixed command is always reported visible, whatever IsVisible was set to.
            get => IsFixed || _isVisible;
            set
            {
                if (value == _isVisible)
                {
                    return;
                }
                _isVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UndoableCommand"/> can be modified by the user by drag-and-droping commands or re-arranging them. Set it to <see langword="true"/> when the command is an essential service (default).
        /// </summary>
        public virtual bool IsFixed
        {
            get => _isFixed;
            set
            {
                if (value == _isFixed)
                {
                    return;
                }
                _isFixed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Action that will be executed when the <see cref="Execute(object)"/> method is called.<br/>
        /// If this action has methods executed asynchronously, it must signall cancellation, completion or error. This modifies its <see cref="ExecutionStatus"/>.
        /// </summary>
        protected Action<IUndoableCommand, object> ParameterizedAction
        {
            get { return _parameterizedAction; }
            set
            {
                if (value != _parameterizedAction)
                {
                    _parameterizedAction = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Action that will be executed when the <see cref="Undo"/> method is called.<br/>
        /// If this action has methods executed asynchronously, it must signall cancellation, completion or error. This modifies its <see cref="ExecutionStatus"/>.
        /// </summary>
        public Action<IUndoableCommand, object> ParameterizedUndoAction
        {
            get { return _parameterizedUndoAction; }
            set
            {
                if (value != _parameterizedUndoAction)
                {
                    _parameterizedUndoAction = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Action that will be executed when the <see cref="Redo"/> method is called.<br/>
        /// If this action has methods executed asynchronously, it must signall cancellation, completion or error. This modifies its <see cref="ExecutionStatus"/>.
        /// </summary>
        public Action<IUndoableCommand, object> ParameterizedRedoAction
        {
            get { return _parameterizedRedoAction; }
            set
            {
                if (value != _parameterizedRedoAction)
                {
                    _parameterizedRedoAction = value;
                    OnPropertyChanged();
                }

            }
        }


        /// <summary>
        /// Getter. Returns true if there is an action fot undo.
        /// </summary>
        public bool CanBeUndone
        {
            // Only the undo action is checked here. A redo action always exists because it
            // defaults to the main action.
            get { return ParameterizedUndoAction != null; }
        }
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="UndoableCommand"/> class.
        /// </summary>
        /// <param name="parameterizedAction">	
        /// Action that will be executed when the command's <see cref="Execute(object)">Execute</see> method is called. 
        /// Needs to signal its <see cref="ExecutionStatus"/> before returning, Doing this with one of its methods completes its implementation.
        /// </param>
        /// <param name="parameterizedUndoAction">	
        /// Action that will be executed when the command's <see cref="Undo">Undo</see> method is called. 
        /// Needs to signal its <see cref="ExecutionStatus"/> before returning, Doing this with one of its methods completes its implementation.
        /// </param>
        /// <param name="canExecute">    
        ///		<br/>Func&lt;object, bool&gt; that is being called every time the Execute method is called, to test wether the command should be executed or not.<br/>
        /// This makes it possible to prevent users of the software from selecting these menuitems/buttons unless there are useable items to select.
        /// Pass <see langword="null"/> if the underlying logic does not require execution to be suspended at any point.
        /// </param>
        /// <param name="dedicatedRedoAction">	
        /// Gets or sets a <see cref="Action&lt;T&gt;"/> that will be executed when the command's <see cref="Redo">Redo</see> method is called.
        /// Needs to signal its <see cref="ExecutionStatus"/> before returning, Doing this with one of its methods completes its implementation.
        /// </param>
        /// <param name="isVisible">
        /// Visible commands are behind menu items and buttons, invisible ones are not.
        /// </param>
        /// <param name="isFixed">
        /// Fixed commands cannot be moved.
        /// </param>
        /// <param name="guid">
        /// Unique guid to identify the action.
        /// </param>
        /// <param name="name">
        /// User-defined name of the command.
        /// </param>
        /// <param name="needsConfirmation">To be used for actions that cannot be undone. Not deterministic until I/O is also executed commands.</param>
        /// <param name="commandDescription">Describes what the command does.</param>
        /// <param name="confirmationDescription">Describes what the command does at the time the run button is hovered over.</param>
        /// <param name="disabledReason">
        /// Explicit reason why this command cannot execute, suitable as a context-menu header and tooltip.
        /// </param>
        internal UndoableCommand(Action<IUndoableCommand, object> parameterizedAction,
                               Action<IUndoableCommand, object> parameterizedUndoAction
                                , Func<object, bool> canExecute = null, Action<IUndoableCommand, object>? dedicatedRedoAction = null, bool isVisible = true, bool isFixed = true, Guid guid = new(),
            string name = "", bool needsConfirmation = false, string commandDescription = "", string? confirmationDescription = "", string? disabledReason = null)
            : base(needsConfirmation, name, commandDescription, confirmationDescription, disabledReason)
        {
            ParameterizedAction = parameterizedAction;
            ParameterizedUndoAction = parameterizedUndoAction;
            // A null predicate means the command can always run.
            CanCommandExecute = canExecute ?? ReturnTrue;
            // Without a dedicated redo action, redo replays the original action.
            ParameterizedRedoAction = dedicatedRedoAction ?? parameterizedAction;
            IsVisible = isVisible;
            IsFixed = isFixed;
            Guid = guid;
        }
        #endregion ctor

        /// <summary>
        /// Use this method when Command is executed by the UI. See its override for how it works.
        /// </summary>
        /// <param name="parameter"></param>
        public virtual void DoExecute(object parameter = null)
        {
            // Every call re-evaluates CanExecute, which also refreshes CanExecuteNow for bindings.
            if (!CanExecute(parameter))
            {
                ExecutionStatus = CommandExecutionStatus.CancelledDo;
                return;
            }

            // The first click of a confirming command only arms it. The second click, while
            // AwaitsConfirmation is still true, falls through and runs the action.
            if (NeedsConfirmation && !AwaitsConfirmation)
            {
                AwaitsConfirmation = true;
                return;
            }

            ExecutionStatus = CommandExecutionStatus.ExecutingDo;
            InvokeAction(parameter);

            return;
        }



        public virtual void Undo(object parameter = null)
        {
            if (ParameterizedUndoAction == null)
            {
                ExecutionStatus = CommandExecutionStatus.CancelledUndo;
                return;
            }
            ExecutionStatus = CommandExecutionStatus.ExecutingUndo;
            // The parameter is stored as PreviousParameter before the action runs. The manager
            // later pushes that value onto the redo stack.
            ParameterizedUndoAction.Invoke(this, PreviousParameter = parameter);
        }

        public virtual void Redo(object parameter = null)
        {
            if (ParameterizedRedoAction == null)
            {
                ExecutionStatus = CommandExecutionStatus.CancelledRedo;
                return;
            }

            ExecutionStatus = CommandExecutionStatus.ExecutingRedo;
            ParameterizedRedoAction.Invoke(this, PreviousParameter = parameter);
        }


        /// <summary>
        /// Do not use directly, use DoExecute instead.
        /// </summary>
        /// <param name="parameter"></param>
        protected void InvokeAction(object parameter = null)
        {
            // Parameter is assigned before the action runs, so the action and any Signal method it
            // calls can read it. RaiseExecuted, which runs the base Executed event, fires after
            // the action returns, even if the action is asynchronous.
            ParameterizedAction.Invoke(this, Parameter = parameter);
            RaiseExecuted();
        }

        /// <summary>
        /// Marks the command as aborted and raises its <see cref="Executed"/> event.
        /// </summary>
        public void SignalCancellation()
        {
            // Clears the Active flag and sets Aborted, keeping the Do, Undo or Redo flag. The
            // manager relies on that kept flag to route the result.
            ExecutionStatus = ExecutionStatus.ResetFlag(CommandExecutionStatus.Active).SetFlag(CommandExecutionStatus.Aborted);
            // This is the typed Executed event the XAMLCommandManager listens to. It is separate
            // from the base class's Executed event.
            Executed?.Invoke(this, new CommandExecutedEventArgs(this, Parameter, CanBeUndone));
        }
        /// <summary>
        /// Marks the command as failed and raises its <see cref="Executed"/> event.
        /// </summary>
        public void SignalError()
        {
            ExecutionStatus = ExecutionStatus.ResetFlag(CommandExecutionStatus.Active).SetFlag(CommandExecutionStatus.Exception);
            Executed?.Invoke(this, new CommandExecutedEventArgs(this, Parameter, CanBeUndone));
        }
        /// <summary>
        /// Marks the command as completed and raises its <see cref="Executed"/> event.
        /// </summary>
        public void SignalCompletion()
        {
            ExecutionStatus = ExecutionStatus.ResetFlag(CommandExecutionStatus.Active).SetFlag(CommandExecutionStatus.Ready);
            Executed?.Invoke(this, new CommandExecutedEventArgs(this, Parameter, CanBeUndone));
        }

        /// <summary>
        /// In an UndoableCommand instance, simply set this instance's ExecutionStatus property to NotSet.
        /// </summary>
        public void ResetExecutionStatus()
        {
            ExecutionStatus = CommandExecutionStatus.NotSet;
        }
        /// <summary>
        /// Returns a copy of this command. The copy can be modified to a certain extent, either before cloning or after cloning.
        /// </summary>
        /// <returns></returns>
        public UndoableCommand Clone()
        {
            // This is a shallow copy. The clone shares its action delegates, its parameter objects
            // and the event subscribers already attached.
            return (UndoableCommand)MemberwiseClone();
        }


        /// <summary>
        /// This method is made available so a programmer can create an ICommand that always returns true from its canExecute method.
        /// <para> The only Action that must be assigned by the Programer is the command Action, the others can be null.</para>
        /// <para>To invoke an Undo or Redo method may attempt to invoke undo or Redo Actions if they are not null.</para>
        /// </summary>
        /// <returns>True.</returns>
        private bool ReturnTrue(object parameter = null)
        {
            return true;
        }

        /// <summary>
        /// Event for use by a XAMLCommandManager. 
        /// Not advised to use this event to execute complex underlying logic. Use <see cref="DoExecute">ICommand.Execute</see> for that.
        /// Also chcek out whether or not one of the other members of this class gets you where you need to go.
        /// </summary>
        public event EventHandler<CommandExecutedEventArgs>? Executed;

        public bool CanExecute(object parameter)
        {
            // Throws if the predicate field is null. The constructor always sets it, but the
            // CanCommandExecute setter accepts null.
            CanExecuteNow = _canCommandExecute(parameter);
            return CanExecuteNow;
        }
        public bool CanExecute_1(object parameter = null)
        {
            return this.CanExecute(parameter);
        }

        /// <summary>
        /// This event gets raised whenever a property of this instance changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Is invoked by each type of <see cref="ICommand"/> implementation within the WinUI framework.<br/>
        /// User code can override this method if required to inject server-side logic triggered by the command.<br/>
        /// Use the accompanied <see cref="CanExecute(object)">CanExecute</see> method to determine whether, under the current program state, this method can be executed.
        /// </summary>
        public virtual void Execute(object parameter)
        {
            DoExecute(parameter);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            // Returns the name exactly as given, which is empty by default.
            return Name;
        }
    }
}
