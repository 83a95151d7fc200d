using System;

namespace BellaLin.Framework.Net5.Interfaces
{
    /// <summary>Handles an exception that a command or a background task raised.</summary>
    public interface IErrorHandler
    {
        void HandleError(object sender, Exception exception);
    }

    /// <summary>An error handler that ignores the error.</summary>
    public class EmptyAsyncCommandErrorHandler : IErrorHandler
    {
        public void HandleError(object sender, Exception exception) { }
    }
}
