// Stands in for the tree helpers of the Syncfusion WinUI core (Syncfusion.UI.Xaml.Core VisualTree and LogicalTree),
// part of a library that needs a paid licence and is not served: finding an element's ancestors and descendants.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace Syncfusion.UI.Xaml.Core
{
    public static class VisualTree
    {
        /// <summary>The nearest visual ancestor of the given type, or null.</summary>
        public static DependencyObject? FindAscendant(DependencyObject element, Type type)
        {
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (type.IsInstanceOfType(parent))
                    return parent;
            }
            return null;
        }

        public static T? FindAscendant<T>(this DependencyObject element) where T : DependencyObject =>
            (T?)FindAscendant(element, typeof(T));

        /// <summary>The element's visual ancestors, nearest first.</summary>
        public static IEnumerable<DependencyObject> FindAscendants(DependencyObject element)
        {
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
                yield return parent;
        }

        public static DependencyObject? FindDescendant(DependencyObject element, Type type) =>
            FindDescendants<DependencyObject>(element).FirstOrDefault(type.IsInstanceOfType);

        /// <summary>The first visual descendant of the given type (depth first), or null.</summary>
        public static T? FindDescendant<T>(DependencyObject element) where T : DependencyObject =>
            FindDescendants<T>(element).FirstOrDefault();

        /// <summary>All visual descendants of the given type, depth first.</summary>
        public static IEnumerable<T> FindDescendants<T>(DependencyObject element) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T match)
                    yield return match;
                foreach (var descendant in FindDescendants<T>(child))
                    yield return descendant;
            }
        }

        /// <summary>The first visual descendant with the given x:Name, or null.</summary>
        public static FrameworkElement? FindDescendantByName(DependencyObject element, string name) =>
            FindDescendants<FrameworkElement>(element).FirstOrDefault(e => e.Name == name);
    }

    public static class LogicalTree
    {
        /// <summary>The nearest ancestor of the given type, through logical parents and, where there is none, visual ones.</summary>
        public static T? FindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            for (var parent = ParentOf(child); parent != null; parent = ParentOf(parent))
            {
                if (parent is T match)
                    return match;
            }
            return null;
        }

        private static DependencyObject? ParentOf(DependencyObject element) =>
            (element as FrameworkElement)?.Parent ?? VisualTreeHelper.GetParent(element);
    }
}
