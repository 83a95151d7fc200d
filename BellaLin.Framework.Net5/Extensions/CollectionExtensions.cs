using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaLin.Framework.Net5.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Remove(item);
        }

        /// <summary>The texts joined with <paramref name="separator"/> between them.</summary>
        public static string Concatenate(this IEnumerable<string> texts, string separator = "") => string.Join(separator, texts);

        public static string ToEnumerationText<T>(this IEnumerable<T> items, string separator) => string.Join(separator, items);

        /// <summary>Each text with <paramref name="before"/> in front and <paramref name="after"/> behind it.</summary>
        public static IEnumerable<string> Surround(this IEnumerable<string> texts, string before, string after) => texts.Select(t => before + t + after);

        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> items) => items.Where(item => item != null);

        /// <summary>The element at the index, or <paramref name="defaultValue"/> when the index is out of range.</summary>
        public static T SafeGetAtIndex<T>(this IList<T> items, int index, T defaultValue = default)
            => items != null && index >= 0 && index < items.Count ? items[index] : defaultValue;

        public static TResult MaxOrDefault<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector, TResult defaultValue = default)
            => items.Any() ? items.Max(selector) : defaultValue;

        public static TResult MinOrDefault<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector, TResult defaultValue = default)
            => items.Any() ? items.Min(selector) : defaultValue;
    }
}
