using BellaLin.Framework.WinUI.Interfaces;
using System;

namespace BellaLin.Framework.WinUI.Commands
{
    /// <summary>
    /// Class stores information about the CommandExecutionStatus event.
    /// </summary>
    public class CommandExecutionStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Parameterless contructor, for clarity only.
        /// </summary>
        public CommandExecutionStatusEventArgs()
        {
        }

        /// <summary>
        /// Constructor taking the command and its execution status as arguments.
        /// </summary>
        /// <param name="command">Command being executed.</param>
        /// <param name="executionStatus">The new execution status.</param>
        public CommandExecutionStatusEventArgs(IUndoableCommand command, CommandExecutionStatus executionStatus) : this()
        {
            // Both values are stored as given with no null check, so a handler may see a null
            // Command when the caller passes null.
            Command = command;
            ExecutionStatus = executionStatus;
        }

        /// <summary>
        /// Gets or sets the current execution status.
        /// </summary>
        public CommandExecutionStatus ExecutionStatus { get; set; }

        /// <summary>
        /// Gets or sets the current Command instance.
        /// </summary>
        public IUndoableCommand Command { get; set; }
    }
}
