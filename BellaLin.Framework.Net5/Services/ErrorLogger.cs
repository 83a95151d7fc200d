using System;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.Framework.Net5.Services
{
    /// <summary>An error handler that writes the error to a logger.</summary>
    public class ErrorLogger : IErrorHandler
    {
        private readonly ILoggingService _logger;

        public ErrorLogger(ILoggingService logger) => _logger = logger;

        public void HandleError(object sender, Exception exception) => _logger.Error(exception, sender?.GetType().Name ?? "");
    }
}
