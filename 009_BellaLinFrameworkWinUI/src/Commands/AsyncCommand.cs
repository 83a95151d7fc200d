using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Interfaces;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaLin.Framework.WinUI.Commands;

/// <summary>
/// Asynchronous command
/// </summary>
public class AsyncCommand : UICommandBase, IAsyncCommand
{
    private readonly Func<Task> _execute;
    private readonly Func<bool>? _canExecute;
    private readonly IErrorHandler _errorHandler;

    internal AsyncCommand(
        Func<Task> execute,
        Func<bool>? canExecute,
        IErrorHandler errorHandler,
        bool needsConfirmation = false,
        string name = "",
        string? commandDescription = null,
        string? confirmationDescription = null,
        string? disabledReason = null)
        : base(needsConfirmation, name, commandDescription, confirmationDescription, disabledReason)
    {
        _execute = execute;
        _canExecute = canExecute;
        _errorHandler = errorHandler;
    }

    /// <summary>
    /// Also stores the result in CanExecuteNow; a running command always reports false, so it
    /// cannot be started twice at once.
    /// </summary>
    public bool CanExecute() => CanExecuteNow = !IsRunning && ( _canExecute?.Invoke() ?? true );
    bool ICommand.CanExecute(object? parameter) => CanExecute();

    public void Execute(object? parameter)
    {
        // With confirmation required, the first click only arms the command; the second click runs
        // it.
        if (NeedsConfirmation && !AwaitsConfirmation)
        {
            AwaitsConfirmation = true;

            return;
        }

#pragma warning disable 4014
        // Not awaited so Execute can return at once; failures go to the error handler instead of
        // being lost.
        ExecuteAsync().FireAndForgetSafeAsync(this, _errorHandler);
#pragma warning restore 4014
    }

    public async Task ExecuteAsync()
    {
        if (CanExecute())
        {
            try
            {
                IsRunning = true;
                await _execute();
                // Confirmation is cleared only after success; if the action throws, the command
                // stays armed and the next click runs it again.
                AwaitsConfirmation = false; // Reset confirmation state on successful execution
                RaiseExecuted(); //Does ONLY run if executed successfully
            }
            finally
            {
                // Always cleared, even on failure, so the command does not stay blocked.
                IsRunning = false;
            }
        }

        // Raised whether or not the action ran, so bound controls pick up the new IsRunning and
        // CanExecute state.
        RaiseCanExecuteChanged();
    }
}

/// <summary>
/// An asynchronous command with a parameter
/// </summary>

public class AsyncCommand<T> : UICommandBase, IAsyncCommand<T>
{
    private readonly Func<T, Task> _execute;
    private readonly Func<T, bool>? _canExecute;
    private readonly IErrorHandler _errorHandler;

    internal AsyncCommand(
        Func<T, Task> execute,
        Func<T, bool>? canExecute,
        IErrorHandler errorHandler,
        bool needsConfirmation = false,
        string name = "",
        string? commandDescription = null,
        string? confirmationDescription = null,
        string? disabledReason = null)
        : base(needsConfirmation, name, commandDescription, confirmationDescription, disabledReason)
    {
        _execute = execute;
        _canExecute = canExecute;
        _errorHandler = errorHandler;
    }

    /// <summary>
    /// Unlike the command without a parameter, this overload does not update CanExecuteNow; only
    /// the ICommand path does.
    /// </summary>
    public bool CanExecute(T parameter) => !IsRunning && (_canExecute?.Invoke(parameter) ?? true);

    /// <summary>
    /// A null parameter becomes default(T), so for value types the predicate sees 0 or false
    /// instead of null.
    /// </summary>
    bool ICommand.CanExecute(object? parameter) => CanExecuteNow = CanExecute(parameter is null ? default! : (T)parameter);

    public void Execute(object? parameter)
    {
        if (NeedsConfirmation)
        {
            // 1. Is this the first click (not armed)?
            // 2. Are we armed, but for a different parameter?
            if (!AwaitsConfirmation || !Equals(ArmedParameter, parameter))
            {
                // Arm the command with the new parameter and wait for confirmation.
                ArmedParameter = parameter;
                AwaitsConfirmation = true;

                return;
            }
        }

#pragma warning disable 4014
        // A null parameter becomes default(T), the same value that CanExecute checks.
        ExecuteAsync(parameter is null ? default! : (T)parameter).FireAndForgetSafeAsync(this, _errorHandler);
#pragma warning restore 4014
    }

    public async Task ExecuteAsync(T parameter)
    {
        if (CanExecute(parameter))
        {
            try
            {
                IsRunning = true;
                await _execute(parameter);
                // Confirmation is cleared only on success; ArmedParameter is kept, so a repeat
                // click with the same parameter after a failure runs at once.
                AwaitsConfirmation = false; // Reset confirmation state on successful execution
                RaiseExecuted(); //Does ONLY run if executed successfully
            }
            finally
            {
                IsRunning = false;
            }
        }

        RaiseCanExecuteChanged();
    }
}



#region CommandExecutedEventArgs Class

/// <summary>
/// Signals that some command has been made, along with the parameter
/// </summary>
public class CommandExecutedEventArgs : EventArgs
{
    /// <summary>
    /// A reference to the command that was executed
    /// </summary>
    public IUndoableCommand Command { get; set; }

    /// <summary>
    /// The parameter given to the command that was executed
    /// </summary>
    public object? CommandParameter { get; set; }

    /// <summary>
    /// If true, the command has been executed, pushed to undo stack, if not just generated to be 
    /// called later if required
    /// </summary>
    public bool PushToUndoStack { get; set; }

    /// <summary>
    /// Constructor, taking the command and the parameter as parameters
    /// </summary>
    /// <param name="command">The command being executed</param>
    /// <param name="parameter">The parameter provided to the command</param>
    /// <param name="pushToUndoStack">Optional on how to treat this command</param>

    public CommandExecutedEventArgs(IUndoableCommand command,
                                    object? parameter = null,
                                    bool pushToUndoStack = true)
    {
        CommandParameter = parameter;
        Command = command;
        PushToUndoStack = pushToUndoStack;
    }

    /// <summary>
    /// Simple constructor allowing for building from the command
    /// </summary>
    /// <param name="command">The full command to be executed</param>
    public CommandExecutedEventArgs(IUndoableCommand command) :
        this(command, command.Parameter, true) { }
}

#endregion CommandExecutedEventArgs Class

#region CommandExecutionResult Class

/// <summary>
/// A class to provide easy exection results back to the command-caller
/// </summary>
public struct CommandExecutionResult
{
    /// <summary>
    /// Simple, default error return - no error/message/status to return
    /// </summary>
    /// <returns>Basic return with no error</returns>
    public static CommandExecutionResult Completed() =>
        new CommandExecutionResult(Interfaces.CommandExecutionStatus.Ready);

    public static CommandExecutionResult Cancelled() =>
        new CommandExecutionResult(Interfaces.CommandExecutionStatus.Aborted);

    /// <summary>
    /// Standard error seeding constructor
    /// </summary>
    /// <param name="executionStatus">Type of message being returned</param>
    public CommandExecutionResult(Interfaces.CommandExecutionStatus executionStatus)
    {
        ExecutionStatus = executionStatus;
    }

    public Interfaces.CommandExecutionStatus ExecutionStatus { get; set; }
}

#endregion commandExecutionResult Class
