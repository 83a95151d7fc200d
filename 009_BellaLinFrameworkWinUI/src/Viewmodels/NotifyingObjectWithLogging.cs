/*
 * A base view model that takes debug, error and performance loggers and combines the debug and
 * error loggers into one error handler for async commands. It also builds a confirm command
 * through the inherited CommandManager. Running that command raises Confirmed, and CanConfirm,
 * which derived classes can override, decides whether it may run.
 */
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Services;
using System;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;

namespace BellaLin.Framework.WinUI.Viewmodels
{
    public class NotifyingObjectWithLogging : NotifyingObject
    {
        protected readonly ILoggingService CompositeErrorLogger;
        protected readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        protected readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
        protected readonly ILoggingService PerformanceLogger = LoggingProvider.GetLogger("PerformanceLogger");
        protected readonly IErrorHandler AsyncCommandErrorHandler;
        /// <summary>
        /// It is captured in the constructor, so it is the queue of the thread that created the
        /// object. GetForCurrentThread returns null on a thread that has no queue.
        /// </summary>
        protected readonly DispatcherQueue _dispatcherQueue;

        public event EventHandler<EventArgs> Confirmed;

        public NotifyingObjectWithLogging(
            ILoggingService debugLogger,
            ILoggingService errorLogger,
            ILoggingService performanceLogger)
        {
            // Necessary if I use it as base class for classes that need a DispatcherQueue in the constructor.
            _dispatcherQueue = DispatcherQueue.GetForCurrentThread();

            // Each null logger throws ArgumentNullException, and the values passed in replace the
            // ones from the field initializers.
            DebugLogger = debugLogger ?? throw new ArgumentNullException(nameof(debugLogger));
            ErrorLogger = errorLogger ?? throw new ArgumentNullException(nameof(errorLogger));
            PerformanceLogger = performanceLogger ?? throw new ArgumentNullException(nameof(performanceLogger));

            CompositeErrorLogger = new CompositeLogger(new[] { DebugLogger, ErrorLogger });
            AsyncCommandErrorHandler = new Net5.Services.ErrorLogger(CompositeErrorLogger);

            ConfirmCommand = CommandManager.CreateAsyncCommand(
                Confirm,
                CanConfirm,
                AsyncCommandErrorHandler);
        }

        public Commands.AsyncCommand ConfirmCommand { get; set; }

        protected virtual async Task Confirm()
        {
            // The awaited task is already complete, so Confirmed is raised synchronously on the
            // calling thread.
            await Task.CompletedTask;
            Confirmed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual bool CanConfirm()
        {
            // The base never allows confirming, so an override decides when confirming is allowed.
            return false;
        }
    }
}
