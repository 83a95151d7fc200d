/*
 * A base for view models that keep undo and redo history as two stacks of TState values.
 * PerformUndoablePropertyChanged pushes a state, empties the redo stack and raises the change.
 * Undo and Redo pass the top state to the derived RestoreState and move it to the other stack only
 * when restoring completes. The commands returned by RegisterCommands are stored once, at
 * construction, so that their can-execute state can be refreshed together.
 */
using System;
using System.Collections.Generic;
using BellaLin.Framework.WinUI.Commands;
using System.Runtime.CompilerServices;
using System.Linq;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Framework.WinUI.Viewmodels
{
    public abstract class UndoRedoViewmodel<TState> : NotifyingObject
    {
        private List<UndoableCommand> _registeredCommands;

        protected abstract IEnumerable<UndoableCommand> RegisterCommands();


        #region Constructors and intialization
        public UndoRedoViewmodel()
        {
            UndoCommand = new UndoableCommand(
                Undo,
                null,
                CanUndo);
            RedoCommand = new UndoableCommand(
                Redo,
                null,
                CanRedo);
            UndoStack = new Stack<TState>();
            RedoStack = new Stack<TState>();

            // RegisterCommands is called from this base constructor, so an override runs before
            // the derived constructor body and must not depend on state that body sets.
            StoreCommands();
        }


        #endregion

        public UndoableCommand UndoCommand { get; set; }
        protected virtual bool CanUndo(object arg = null)
        {
            return true;
        }
        protected virtual void Undo(IUndoableCommand command, object parameter = null)
        {
            // CanUndo always allows the command, so an empty stack is handled here by doing
            // nothing.
            if (!UndoStack.Any())
                return;

            // Peeking before popping keeps the state on the stack if restoring is cancelled or
            // fails. For example, when restoring completes, an undo stack of [s1, s2] with s2 on
            // top becomes undo [s1] and redo [s2].
            var state = UndoStack.Peek();
            var result = RestoreState(state);

            switch (result)
            {
                case RestoreResult.Completed:
                    RedoStack.Push(state);
                    UndoStack.Pop();
                    return;
                case RestoreResult.Cancelled:
                    return;
                case RestoreResult.Error:
                    return;
                default:
                    // NotSet and any other value throw.
                    throw new ArgumentOutOfRangeException(nameof(result), result.ToString());
            }
        }

        public UndoableCommand RedoCommand { get; set; }
        protected virtual bool CanRedo(object arg = null)
        {
            return true;
        }

        protected virtual void Redo(IUndoableCommand command, object parameter = null)
        {
            if (!RedoStack.Any())
                return;

            var state = RedoStack.Peek();
            var result = RestoreState(state);
            switch (result)
            {
                case RestoreResult.Completed:
                    UndoStack.Push(state);
                    RedoStack.Pop();
                    return;
                case RestoreResult.Cancelled:
                    return;
                case RestoreResult.Error:
                    return;
                default:
                    throw new ArgumentOutOfRangeException(nameof(result), result.ToString());
            }
        }

        protected virtual void StoreCommands()
        {
            var registered = RegisterCommands();

            // A null result becomes an empty list, so RaiseCommandCanExecuteChanged always has a
            // list to iterate.
            _registeredCommands = registered?.NotNull().ToList()
                   ?? new List<UndoableCommand>();
        }

        protected virtual void RaiseCommandCanExecuteChanged()
        {
            _registeredCommands.ForEach(c => c.RaiseCanExecuteChanged());
        }

        public enum RestoreResult
        {
            NotSet,
            Completed,
            Cancelled,
            Error
        }

        protected abstract RestoreResult RestoreState(TState state);


        protected Stack<TState> UndoStack { get; }
        protected Stack<TState> RedoStack { get; }

        protected virtual void PerformUndoablePropertyChanged(TState state, [CallerMemberName] string propertyName = "", bool skipHasChanges = false)
        {
            UndoStack.Push(state);
            // A new undoable change drops every redo state, because those states followed history
            // that has now been replaced.
            RedoStack.Clear();
            OnPropertyChanged(propertyName, skipHasChanges);
        }
    }
}
