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

        /// <summary>True when each number is one more than the one before it.</summary>
        public static bool AreIncremental(this IEnumerable<int> numbers)
        {
            var list = numbers.ToList();
            return list.Zip(list.Skip(1)).All(pair => pair.Second == pair.First + 1);
        }

        /// <summary>The numbers as ranges, e.g. 1, 2, 3, 5, 7, 8 gives "1-3, 5, 7-8"; with <paramref name="sort"/> they are sorted first.</summary>
        public static string ConstructRangeDescription(this IEnumerable<int> numbers, bool sort)
        {
            var list = sort ? numbers.OrderBy(n => n).ToList() : numbers.ToList();
            var ranges = new List<string>();
            for (int start = 0, end; start < list.Count; start = end + 1)
            {
                for (end = start; end + 1 < list.Count && list[end + 1] == list[end] + 1; end++) { }
                ranges.Add(end == start ? list[start].ToString() : $"{list[start]}-{list[end]}");
            }
            return string.Join(", ", ranges);
        }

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
