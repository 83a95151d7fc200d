using BellaLin.Framework.Net5.Interfaces;
using System;
using System.Threading.Tasks;

namespace BellaLin.Framework.WinUI.Extensions
{
    /// <summary>
    /// Utility class for task operations.
    /// </summary>
    public static class TaskUtilities
    {
        /// <summary>
        /// Safely runs a given task asynchronously in fire-and-forget fashion and handles exceptions based on an optional error handler function.
        /// This method is useful when you need to run a task without waiting for its completion and also want to handle exceptions that may occur during
        /// the task's execution.
        /// </summary>
        /// <param name="task">The task to run asynchronously and handle in a fire-and-forget fashion.</param>
        /// <param name="sender">The sender associated with the task.</param>
        /// <param name="handler">The Error handler to pass any error thrown by the task. Can be null.</param>
        public static async void FireAndForgetSafeAsync(this Task task, object sender, IErrorHandler handler = null)
        {
            try
            {
                // If the task is null, awaiting it throws NullReferenceException, which is then
                // passed to the handler like any task error.
                await task;
            }
            
            // Call error handler function with sender and exception as arguments. 
            catch (Exception e)
            {
                // Without a handler, exceptions are swallowed silently.
                handler?.HandleError(sender, e);
            }
        }
    }
}
