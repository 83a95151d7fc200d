using System;
using System.Collections.Generic;

namespace BellaLin.Framework.Net5.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

        public static bool IsNullOrWhiteSpace(this string text) => string.IsNullOrWhiteSpace(text);

        /// <summary>True when the text is a whole number.</summary>
        public static bool IsNumber(this string text) => long.TryParse(text, out _);

        /// <summary>The number the text holds, or 0 when it holds none.</summary>
        public static int ToInteger(this string text) => int.TryParse(text, out var value) ? value : 0;

        /// <summary>The number the text holds, or 0 when it holds none.</summary>
        public static long ToLong(this string text) => long.TryParse(text, out var value) ? value : 0;

        /// <summary>The text starting with <paramref name="prefix"/>: "pbn" becomes ".pbn", ".pbn" stays.</summary>
        public static string EnsurePrefix(this string text, string prefix) => text.StartsWith(prefix) ? text : prefix + text;
        public static IEnumerable<string> EnsurePrefix(this IEnumerable<string> texts, string prefix) => System.Linq.Enumerable.Select(texts, text => text.EnsurePrefix(prefix));

        /// <summary>The text cut into pieces of <paramref name="length"/> characters (the last one may be shorter).</summary>
        public static IEnumerable<string> SplitString(this string text, int length = 1)
        {
            for (var i = 0; i < text.Length; i += length)
                yield return text.Substring(i, Math.Min(length, text.Length - i));
        }

        /// <summary>True when the path names an existing file (and so its folder exists too).</summary>
        public static bool FolderAndFilenameExists(this string path) => !string.IsNullOrEmpty(path) && System.IO.File.Exists(path);

        /// <summary>The text padded with leading zeros to <paramref name="length"/> characters.</summary>
        public static string AddLeadingZeros(this string text, int length) => (text ?? "").PadLeft(length, '0');

        public static string EmbedInDoubleQuotes(this string text) => "\"" + text + "\"";

        /// <summary>The text with each single quote doubled, as SQL text literals need.</summary>
        public static string EscapeSingleQuotes(this string text) => text?.Replace("'", "''");

        public static string RemoveLastCharacter(this string text) => string.IsNullOrEmpty(text) ? text : text[..^1];

        public static string ToNonNullable(this string text, string defaultValue = "") => text ?? defaultValue;

        /// <summary>The text with its first character in lower case.</summary>
        public static string Uncapitalize(this string text) => string.IsNullOrEmpty(text) ? text : char.ToLowerInvariant(text[0]) + text[1..];

        /// <summary>The part after the last <paramref name="separator"/>, or the whole text when there is none.</summary>
        public static string SubstringAfterLastIfPresent(this string text, string separator)
        {
            var index = text.LastIndexOf(separator, StringComparison.Ordinal);
            return index < 0 ? text : text[(index + separator.Length)..];
        }

        public static string ReplaceFirst(this string text, string oldValue, string newValue)
        {
            var index = text.IndexOf(oldValue, StringComparison.Ordinal);
            return index < 0 ? text : text[..index] + newValue + text[(index + oldValue.Length)..];
        }
    }
}
