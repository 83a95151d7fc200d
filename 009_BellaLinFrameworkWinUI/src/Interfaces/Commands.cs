/*
 * Declares command contracts: an undoable command with a parameter, do, undo and redo entry
 * points, delegates for undo and redo, and signals that set its execution status, plus async
 * commands with and without a typed parameter.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BellaLin.Framework.WinUI.Interfaces;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Interfaces;

public interface IUndoableCommand : ICommand
{
    string Name { get; }

    Guid Guid { get; set; }

    CommandExecutionStatus ExecutionStatus { get; set; }

    object Parameter
    { get; set; }

    Func<object, bool> CanCommandExecute { get; set; }

    Action<IUndoableCommand, object> ParameterizedUndoAction { get; set; }

    Action<IUndoableCommand, object> ParameterizedRedoAction { get; set; }

    bool CanBeUndone { get; }

    object PreviousParameter { get; set; }

    bool IsVisible { get; set; }

    bool IsFixed { get; set; }

    void DoExecute(object parameter = null);

    void Undo(object parameter = null);

    void Redo(object parameter = null);

    void RaiseCanExecuteChanged();

    event EventHandler<Framework.WinUI.Commands.CommandExecutedEventArgs> Executed;

    void SignalCancellation();

    void SignalError();

    void SignalCompletion();

    void ResetExecutionStatus();

    bool CanExecute(object parameter = null);
}

public interface IAsyncCommand : ICommand
{
    Task ExecuteAsync();

    bool CanExecute();
}

public interface IAsyncCommand<T> : ICommand
{
    Task ExecuteAsync(T parameter);

    bool CanExecute(T parameter);
}

/// <summary>
/// Each combined state adds one phase bit (Active, Aborted, Ready or Exception) to one operation
/// bit (Do, Undo or Redo).
/// </summary>
[Flags]
public enum CommandExecutionStatus
{
    /// <summary>
    /// NotSet is zero, so Enum.HasFlag with it returns true for every value.
    /// </summary>
    NotSet = 0,
    NotActive = 1,
    Active = 2,
    Aborted = 4,
    Ready = 8,
    Do = 16,
    Undo = 32,
    Redo = 64,
    Exception = 128,
    /// <summary>
    /// Active (2) plus Do (16) gives 18; the bits don't overlap, so the sum equals a bitwise OR.
    /// </summary>
    ExecutingDo = Active + Do,
    ExecutingUndo = Active + Undo,
    ExecutingRedo = Active + Redo,
    CancelledDo = Aborted + Do,
    CancelledUndo = Aborted + Undo,
    CancelledRedo = Aborted + Redo,
    CompletedDo = Ready + Do,
    CompletedUndo = Ready + Undo,
    CompletedRedo = Ready + Redo,
    ErrorDo = Exception + Do,
    ErrorUndo = Exception + Undo,
    ErrorRedo = Exception + Redo,
}
