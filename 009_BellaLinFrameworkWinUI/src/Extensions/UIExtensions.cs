using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.System;

namespace BellaLin.Framework.WinUI.Extensions
{
    /// <summary>
    /// Class contains UI extension methods.
    /// </summary>
    public static class UIExtensions
    {
        /// <summary>
        /// Buils a RangeObservable collection out of IEnumerable. Allows implicit buld-initialization in lambdas.
        /// </summary>
        /// <typeparam name="T">T is the type of the item in the collection</typeparam>
        /// <param name="items">Items to be added to the collection.</param>
        /// <returns>Range observable collection.</returns>
        public static RangeObservableCollection<T> ToRangeObservableCollection<T>(this IEnumerable<T> items)
        {
            var result = new RangeObservableCollection<T>();
            // Items are added one by one, so each add raises its own collection change
            // notification.
            foreach (var item in items)
            {
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Alters capability of DispatcherQueue to enqueue an action and with callback to return the exception the action may throw.
        /// </summary>
        /// <param name="dispatcherQueue">The DispatcherQueue.</param>
        /// <param name="action">The Action to be dispatched.</param>
        /// <param name="exceptionAction">Callback to create action to handle an exception thrown in given <paramref name="action"/>.</param>
        /// <returns>True if the Action callback is successfully queued.</returns>
        public static bool TryEnqueue(this DispatcherQueue dispatcherQueue, Action action, Action<Exception> exceptionAction)
        {
            // The wrapper catches only exceptions thrown by action. A null exceptionAction throws
            // inside the catch and escapes on the dispatcher thread.
            return dispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() => {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    exceptionAction(e);
                }
            }));
        }

        /// <summary>
        /// Searches for an object of type T in the visual tree of the given dependency object.
        /// </summary>
        /// <typeparam name="T">Type to search in the visual tree.</typeparam>
        /// <param name="dependencyObject">The dependency object from which the search begins.</param>
        /// <returns>T: parent object or null.</returns>
        public static T GetParent<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            // The search starts at the parent, so the object itself is never returned even if it
            // is a T.
            DependencyObject parent = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetParent(dependencyObject);

            if (parent != null)
            {
                // Recursion climbs one level per call; the depth of the visual tree bounds the
                // call stack.
                return parent as T ?? parent.GetParent<T>();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Shows the flyout attached to the element (FlyoutBase.AttachedFlyout).
        /// </summary>
        public static void ShowAttachedFlyout(this FrameworkElement element) => Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase.ShowAttachedFlyout(element);

        public static Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase GetAttachedFlyout(this FrameworkElement element) => Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase.GetAttachedFlyout(element);
    }
}
