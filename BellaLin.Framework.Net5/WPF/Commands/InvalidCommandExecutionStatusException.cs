using System;

namespace BellaLin.Framework.Net5.WPF.Commands
{
    /// <summary>Thrown when a command's action ended without signalling cancellation, completion or error.</summary>
    public class InvalidCommandExecutionStatusException : Exception
    {
        public InvalidCommandExecutionStatusException(string message, EventArgs commandEventArgs) : base(message) { }
    }
}
