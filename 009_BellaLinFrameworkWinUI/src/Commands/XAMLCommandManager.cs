/*
 * Keeps an undo stack and a redo stack of command/parameter pairs and moves pairs between them as
 * registered commands report the end of their actions. AddCommand subscribes CommandExecuted to a
 * command's Executed event, and that handler reads the command's ExecutionStatus flags to tell a
 * finished Do, Undo or Redo apart. It then pushes the pair onto the matching stack. Undo and Redo
 * only pop a pair and start the command's own Undo or Redo. The pair reaches the opposite stack,
 * or returns to its own, once the command signals completion, cancellation or error, and a command
 * flagged with Exception clears both stacks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.WPF.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using InfoLevel = BellaLin.Framework.WinUI.Interfaces.InfoLevel;
using NLog;
using System.Linq.Expressions;

namespace BellaLin.Framework.WinUI.Commands
{
    /// <summary>
    /// Manages undoable commands and their undo and redo stacks.
    /// </summary>
    public class XAMLCommandManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Passing this as the undo action leaves the created command's CanBeUndone false.
        /// </summary>
        public const Action<IUndoableCommand, object> NoUndoAction = null;

        private Stack<CommandParameterPair> undoStack;
        private Stack<CommandParameterPair> redoStack;
        private INotify feedbackService;
        /// <summary>
        /// When true, CanRedo always returns false so Redo refuses, although redo pushes still fill
        /// redoStack.
        /// </summary>
        private bool disableRedo;
        private List<UndoableCommand> _commands;
        private Object commandLock = new Object();
        private object raiseAllCanExecuteChangedLock = new object();

        public XAMLCommandManager(INotify feedbackService, bool disableRedo = false)
        {
            this.disableRedo = disableRedo;
            this.undoStack = new Stack<CommandParameterPair>();
            this.redoStack = new Stack<CommandParameterPair>();
            this.feedbackService = feedbackService;
            Commands = new List<UndoableCommand>();
        }

        /// <summary>
        /// Handles the cancellation of a command's execution.
        /// </summary>
        public delegate void CommandExecutionCancelledEventHandler(IUndoableCommand command);

        /// <summary>
        /// Raised when the execution of a command has been aborted.
        /// </summary>
        public event CommandExecutionCancelledEventHandler? CommandExecutionCancelled;

        /// <summary>
        /// Does not add a command to the collection. Use AddCommand for that.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="parameter"></param>
        public void Invoke(UndoableCommand command, object? parameter = null)
        {
            // DoExecute may only arm the command for confirmation, or set CancelledDo when
            // CanExecute fails. The stacks change only if the command was registered through
            // AddCommand and later signals its end.
            command.DoExecute(parameter);
        }

        /// <summary>Adds a command to the internal collection.</summary>
        /// <param name="command"></param>
        public UndoableCommand AddCommand(UndoableCommand command)
        {
            lock (raiseAllCanExecuteChangedLock)
            {
                Commands.Add(command);
                // This subscription is the only link from a command to the stacks; a command used
                // without AddCommand never appears in undo or redo history.
                command.Executed += CommandExecuted;
            }
            return command;
        }

        /// <summary>
        /// Will check whether or not undoing a command is possible and if it is, it will be undone.
        /// </summary>
        /// <returns>can be checked for a cancelled status</returns>
        public CommandExecutionResult Undo()
        {
            CommandParameterPair cmdParameterPair;
            cmdParameterPair = new CommandParameterPair();
            IUndoableCommand command = null;
            if (!this.CanUndo())
            {
                PlayNoCando();
                return CommandExecutionResult.Cancelled();
            }

            try
            {
                // The pair leaves the undo stack before the undo action runs. HandleExecutedUndo
                // later puts it on the redo stack, or back on this one if cancelled, when the
                // command raises Executed.
                cmdParameterPair = undoStack.Pop();
                command = cmdParameterPair.Command;
                command.Undo(cmdParameterPair.Parameter);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // An exception from the undo action is logged and turned into SignalError, whose
                // Exception flag makes ClearOnError empty both stacks.
                command?.SignalError();
            }
            return CommandExecutionResult.Completed();
        }

        /// <summary>
        /// Will check whether or not redoing a command is possible and if it is, it will be redone.
        /// </summary>
        /// <returns>can be checked for a cancelled status</returns>
        public CommandExecutionResult Redo()
        {
            if (!this.CanRedo())
            {
                this.PlayNoCando();
                return CommandExecutionResult.Cancelled();
            }

            CommandParameterPair cmdParameterPair = redoStack.Pop();
            // Unlike Undo, no try block guards this call, so an exception from the redo action
            // reaches the caller and the popped pair is not restored.
            cmdParameterPair.Command.Redo(cmdParameterPair.Parameter);
            return CommandExecutionResult.Completed();
        }

        public void ClearUndoRedoStack()
        {
            logger.Warn("Undo and redostacks cleared.");
            this.undoStack.Clear();
            this.redoStack.Clear();
        }

        public IUndoableCommand LastCommand
        {
            get
            {
                // Returns the command of the most recent undoable execution without popping it, or
                // null when nothing can be undone.
                if (this.undoStack == null || this.undoStack.Count == 0)
                {
                    return null;
                }
                else
                {
                    return this.undoStack.Peek().Command;
                }
            }
        }

        private List<UndoableCommand> Commands
        {
            get
            {
                lock (commandLock)
                {
                    return _commands;
                }
            }

            set
            {
                _commands = value;
            }

        }

        public bool CanUndo()
        {
            if (undoStack.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public bool CanRedo()
        {
            if (this.disableRedo)
            {
                return false;
            }

            if (this.redoStack.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Plays the no cando sound.
        /// </summary>
        protected void PlayNoCando()
        {
            try
            {
                // Any failure of the feedback service is logged and swallowed, so refusing an undo
                // or redo never throws from here.
                feedbackService.Notify("", "", InfoLevel.Warning, false, true);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return;
            }
        }

        private void CommandExecuted(object? sender, CommandExecutedEventArgs args)
        {
            if (args is null)
            {
                throw new ArgumentNullException(nameof(args));
            }
            if (args.Command is null)
            {
                throw new ArgumentNullException(nameof(args.Command));
            }

            CommandExecutionStatus commandExecutionStatus = args.Command.ExecutionStatus;

            // Do is tested first, then Undo, then Redo, so a status carrying more than one of
            // these flags is handled by the first match; a status with none of them is rejected.
            if (commandExecutionStatus.HasFlag(CommandExecutionStatus.Do))
            {
                HandleExecutedDo(args);
            }
            else if (commandExecutionStatus.HasFlag(CommandExecutionStatus.Undo))
            {
                HandleExecutedUndo(args);
            }
            else if (commandExecutionStatus.HasFlag(CommandExecutionStatus.Redo))
            {
                HandleExecutedRedo(args);
            }
            else
            {
                throw new InvalidOperationException($"Invalid commandexection status: '{commandExecutionStatus}'.");
            }

            RaiseAllCanexEcuteChanged();
        }

        private void HandleExecutedDo(CommandExecutedEventArgs args)
        {
            var command = args.Command;

            // Executions not meant for the undo history skip all stack changes. Aborted ones only
            // notify CommandExecutionCancelled, leaving both stacks, including redo, as they were.
            if (args.PushToUndoStack)
            {
                if (command.ExecutionStatus.HasFlag(CommandExecutionStatus.Aborted))
                {
                    CommandExecutionCancelled?.Invoke(command);
                    return;
                }

                // ThrowOnInvalidStatus must run before ClearOnError, because ClearOnError resets
                // the status to NotSet, which carries none of the flags ThrowOnInvalidStatus
                // accepts.
                ThrowOnInvalidStatus(command);
                ClearOnError(command);

                // A new Do clears redoStack before its pair is pushed. After an error,
                // ClearOnError has already emptied both stacks, which leaves this pair as the only
                // entry.
                redoStack.Clear();
                undoStack.Push(new CommandParameterPair(command, args.CommandParameter));
            }
        }

        private void HandleExecutedUndo(CommandExecutedEventArgs args)
        {
            var command = args.Command;
            // The cancelled undo is put back on the undo stack and is not pushed onto the redo
            // stack.
            if (command.ExecutionStatus == CommandExecutionStatus.CancelledUndo)
            {
                CommandExecutionResult.Cancelled();
                command.ResetExecutionStatus();
                // The pair is rebuilt with PreviousParameter, which the command's Undo stored from
                // the popped pair's parameter, so the same command and argument return to the undo
                // stack. The status is reset first, so the command is not left in the cancelled
                // state.
                undoStack.Push(new CommandParameterPair(command, command.PreviousParameter));
            }
            else
            {
                ThrowOnInvalidStatus(command);
                ClearOnError(command);
                redoStack.Push(new CommandParameterPair(command, command.PreviousParameter));
            }
        }

        private void HandleExecutedRedo(CommandExecutedEventArgs args)
        {
            var command = args.Command;
            if (command.ExecutionStatus == CommandExecutionStatus.CancelledRedo)
            {
                CommandExecutionResult.Cancelled();
                redoStack.Push(new CommandParameterPair(command, command.PreviousParameter));
            }
            else
            {
                ThrowOnInvalidStatus(command);
                ClearOnError(command);
                // A redone pair goes back onto the undo stack without clearing redoStack, so
                // further redos stay possible, unlike after a fresh Do.
                undoStack.Push(new CommandParameterPair(command, command.PreviousParameter));
            }
            RaiseAllCanexEcuteChanged();
        }

        private void ClearOnError(IUndoableCommand command)
        {
            // A Do, Undo or Redo ending with the Exception flag resets the command to NotSet and
            // wipes both stacks.
            if (command.ExecutionStatus.HasFlag(CommandExecutionStatus.Exception))
            {
                command.ResetExecutionStatus();
                ClearUndoRedoStack();
            }
        }

        private void ThrowOnInvalidStatus(IUndoableCommand command)
        {
            // Passes when the action signalled its end through SignalCancellation, SignalError or
            // SignalCompletion, which set Aborted, Exception or Ready. A status lacking all three
            // means the action returned without signalling.
            if (command.ExecutionStatus.HasFlag(CommandExecutionStatus.Aborted) ||
                command.ExecutionStatus.HasFlag(CommandExecutionStatus.Exception) ||
                command.ExecutionStatus.HasFlag(CommandExecutionStatus.Ready))
            {
                return;
            }

            throw new InvalidCommandExecutionStatusException(
                "A method that executes one of the command's actions must signal either Cancellation, Completion or Error on the passed command instance.",
                new CommandExecutionStatusEventArgs(command, command.ExecutionStatus));
        }

        /// <summary>
        /// Not supported; throws a <see cref="NotSupportedException"/>.
        /// </summary>
        public void RaiseAllCanexEcuteChanged()
        {
            throw new NotSupportedException();
        }

    }
    /// <summary>
    /// Records a command together with the parameter it ran with, so Undo and Redo can replay it
    /// with the same argument; a default instance has a null Command.
    /// </summary>
    public struct CommandParameterPair
    {
        public CommandParameterPair(IUndoableCommand commmand, object parameter = null)
        {
            Command = commmand;
            Parameter = parameter;
        }

        public IUndoableCommand Command { get; set; }

        public object Parameter { get; set; }
    }
}
