// Stands in for the CommunityToolkit.WinUI dispatcher-queue helpers (EnqueueAsync), which NuGet does not serve here.
using Microsoft.UI.Dispatching;

namespace CommunityToolkit.WinUI
{
    public static class DispatcherQueueExtensions
    {
        /// <summary>Runs the action on the queue's thread; the task ends when it has run (or failed).</summary>
        public static Task EnqueueAsync(this DispatcherQueue dispatcher, Action function,
            DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
        {
            return dispatcher.EnqueueAsync(() =>
            {
                function();
                return true;
            }, priority);
        }

        /// <summary>Runs the function on the queue's thread and gives its result.</summary>
        public static Task<T> EnqueueAsync<T>(this DispatcherQueue dispatcher, Func<T> function,
            DispatcherQueuePriority priority = DispatcherQueuePriority.Normal)
        {
            // Already on the queue's thread: run at once, as queueing and awaiting here would wait on itself.
            if (dispatcher.HasThreadAccess)
            {
                try
                {
                    return Task.FromResult(function());
                }
                catch (Exception ex)
                {
                    return Task.FromException<T>(ex);
                }
            }

            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (!dispatcher.TryEnqueue(priority, () =>
                {
                    try
                    {
                        completion.SetResult(function());
                    }
                    catch (Exception ex)
                    {
                        completion.SetException(ex);
                    }
                }))
            {
                completion.SetException(new InvalidOperationException("The dispatcher queue did not take the work item."));
            }
            return completion.Task;
        }
    }
}
