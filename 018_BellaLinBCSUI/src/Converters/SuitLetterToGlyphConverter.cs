using System;
using System.Text;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    /// <summary>
    /// Shows the suit letters of a contract or card text (S, H, D, C) as suit symbols, and turns typed symbols back into
    /// letters; all other characters pass as they are.
    /// </summary>
    public partial class SuitLetterToGlyphConverter : IValueConverter
    {
        private const string Letters = "SHDC";
        private const string Glyphs = "\u2660\u2665\u2666\u2663";

        public object Convert(object value, Type targetType, object parameter, string language) => Map(value as string, Letters, Glyphs);

        public object ConvertBack(object value, Type targetType, object parameter, string language) => Map(value as string, Glyphs, Letters);

        private static string Map(string text, string from, string to)
        {
            if (string.IsNullOrEmpty(text))
                return text ?? string.Empty;
            var mapped = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                var i = from.IndexOf(char.ToUpperInvariant(c));
                mapped.Append(i >= 0 ? to[i] : c);
            }
            return mapped.ToString();
        }
    }
}
