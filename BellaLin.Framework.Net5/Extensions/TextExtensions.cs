using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BellaLin.Framework.Net5.Extensions
{
    public static class TextExtensions
    {
        /// <summary>The text trimmed, with every run of spaces reduced to one.</summary>
        public static string RemoveUnnecessarySpaces(this string text) => Regex.Replace(text.Trim(), " {2,}", " ");

        /// <summary>The date and time the text holds, or null when it holds none.</summary>
        public static DateTime? ConvertToDateTime(string text)
            => DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var value) ? value : null;
    }
}
