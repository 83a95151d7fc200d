/*
 * Creates UI commands, keeps each created one in Commands, and hooks two handlers onto it so that
 * at most one of them is armed for confirmation at a time. Arming a command raises its
 * PropertyChanged for AwaitsConfirmation, and WireSingleArmedConfirmation's handler then disarms
 * every other registered command. Executing a command disarms all of them. The bulk methods
 * (raising CanExecuteChanged, resetting confirmations, resetting executed flags) reach only
 * commands made by the Create methods that register them.
 */
using System.Collections.Generic;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Interfaces;
using System;
using System.Threading.Tasks;

namespace BellaLin.Framework.WinUI.Commands
{
    public class UICommandManager
    {
        public UICommandManager()
        {
            Commands = new List<UICommandBase>();
        }

        internal List<UICommandBase> Commands { get; set; }

        /// <summary>
        /// The handler below subscribes to the UndoableCommand's own Executed event, which its
        /// SignalCompletion, SignalError and SignalCancellation raise, so pending confirmations are
        /// cleared when the action signals its end.
        /// </summary>
        public UndoableCommand CreateUndoableCommand(Action<IUndoableCommand, object> parameterizedAction,
            Action<IUndoableCommand, object> parameterizedUndoAction = null, Func<object, bool> canExecute = null,
            Action<IUndoableCommand, object>? dedicatedRedoAction = null, bool isVisible = true, bool isFixed = true,
            Guid guid = new(), string name = "", bool needsConfirmation = false, string commandDescription = "",
            string confirmationDescription = null, string? disabledReason = null)
        {
            UndoableCommand command = new UndoableCommand(parameterizedAction, parameterizedUndoAction, canExecute, dedicatedRedoAction, isVisible,
                isFixed, guid, name, needsConfirmation, commandDescription, confirmationDescription, disabledReason);

            command.Executed += (s, e) => ResetPendingConfirmations();
            WireSingleArmedConfirmation(command);
            Commands.Add(command);
            return command;
        }

        public AsyncCommand CreateAsyncCommand(Func<Task> execute, Func<bool> canExecute, IErrorHandler errorHandler, bool hasConfirmationDialog = false, string name = "",
            string buttontext = "", string confirmation = null, string? disabledReason = null)
        {
            AsyncCommand command = new AsyncCommand(execute, canExecute, errorHandler, hasConfirmationDialog, name, buttontext, confirmation, disabledReason);

            command.Executed += (s, e) => ResetPendingConfirmations();
            WireSingleArmedConfirmation(command);
            Commands.Add(command);
            return command;
        }

        public AsyncCommand CreateAsyncDoNothingCommand()
        {
            // This command is not added to Commands and gets no handlers, so the manager's bulk
            // methods never reach it; its canExecute always returns false.
            return new AsyncCommand(async () => await Task.CompletedTask, () => false, new EmptyAsyncCommandErrorHandler(), false, "", null, null, null);
        }

        public AsyncCommand<TParameter> CreateAsyncCommand<TParameter>(
            Func<TParameter, Task> execute,
            Func<TParameter, bool> canExecute,
            IErrorHandler errorHandler,
            bool hasConfirmationDialog = false,
            string name = "",
            string buttontext = "",
            string confirmation = null,
            string? disabledReason = null)
        {
            AsyncCommand<TParameter> command = new AsyncCommand<TParameter>(
                execute,
                canExecute,
                errorHandler,
                hasConfirmationDialog,
                name,
                buttontext,
                confirmation, disabledReason);

            command.Executed += (s, e) => ResetPendingConfirmations();
            WireSingleArmedConfirmation(command);
            Commands.Add(command);
            return command;
        }


        /// <summary>
        /// A null list is treated as empty, and every registered command not in the list raises
        /// CanExecuteChanged; for example, with commands A, B and C and excepted [B], only A and C
        /// raise it.
        /// </summary>
        public void RaiseCanExecuteChanged(List<UICommandBase> exceptedCommands)
        {
            if (exceptedCommands == null)
            {
                exceptedCommands = new List<UICommandBase>();
            }
            foreach (UICommandBase command in Commands)
            {
                if (!exceptedCommands.Contains(command))
                {
                    command.RaiseCanExecuteChanged();
                }
            }
        }

        public void RaiseCanExecuteChanged()
        {
            foreach (UICommandBase command in Commands)
            {
                command.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Clears AwaitsConfirmation on all commands.
        /// </summary>
        public void ResetPendingConfirmations()
        {
            // The AwaitsConfirmation setter returns early when the value is unchanged, so only
            // armed commands raise events. Each cleared command also drops its ArmedParameter and
            // switches its descriptions back to CommandDescription.
            foreach (UICommandBase command in Commands)
            {
                command.AwaitsConfirmation = false;
            }
        }

        /// <summary>
        /// Clears AwaitsConfirmation on every command EXCEPT the one passed.
        /// </summary>
        public void ResetPendingConfirmationsExcept(UICommandBase armedCommand)
        {
            foreach (UICommandBase command in Commands)
            {
                // Compared by reference, so only that exact instance keeps its armed state.
                if (!ReferenceEquals(command, armedCommand))
                {
                    command.AwaitsConfirmation = false;
                }
            }
        }

        /// <summary>
        /// Hooks a command so that being armed for confirmation clears the arm state on every other command.
        /// </summary>
        private void WireSingleArmedConfirmation(UICommandBase command)
        {
            // The base AwaitsConfirmation setter raises PropertyChanged before
            // AwaitingConfirmation, so by the time AwaitingConfirmation handlers run, every other
            // command has already been disarmed. For example, with A armed, arming B sets A to
            // false (A raises its own change events), and an unarmed C is left untouched.
            // Disarming also raises PropertyChanged, but the AwaitsConfirmation check ignores it.
            command.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(UICommandBase.AwaitsConfirmation) && command.AwaitsConfirmation)
                {
                    ResetPendingConfirmationsExcept(command);
                }
            };
        }

        /// <summary>
        /// Clears visual feedback from previous command executions.
        /// </summary>
        public void ResetExecutionStatus()
        {
            foreach (UICommandBase command in Commands)
            {
                // Only the HasBeenExecuted flag is cleared; CurrentContextDescription keeps
                // whatever RaiseExecuted last set.
                command.HasBeenExecuted = false;
            }
        }
    }
}
