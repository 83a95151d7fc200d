/*
 * Turns a bool into a SolidColorBrush that is red for true and lime green for false at full
 * opacity, unless the converter parameter overrides them. The parameter is a semicolon-separated
 * string of true color name, false color name and opacity, with each part optional, and color
 * names are resolved through System.Drawing. ConvertBack is not supported.
 */
using BellaLin.Framework.WinUI.Extensions;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using System.Globalization;
using Windows.UI;

namespace BellaLin.Framework.WinUI.Converters
{
    public class BoolToColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            Color trueColor = Microsoft.UI.Colors.Red;
            Color falseColor = Microsoft.UI.Colors.LimeGreen;
            double opacity = 1.0;

            if (parameter != null)
            {
                string fullparam = parameter.ToString();
                if (!String.IsNullOrEmpty(fullparam))
                {
                    // Example: "Blue;Gray;0.5" gives blue for true, gray for false and opacity
                    // 0.5, while ";Gray" keeps red for true because an empty part is skipped.
                    string[] parameters = fullparam.Split(new char[] { ';' });
                    int paramlen = parameters.Length;
                    if (paramlen > 0 && !String.IsNullOrEmpty(parameters[0]))
                    {
                        trueColor = ColorFromName(parameters[0]);
                    }
                    if (paramlen > 1 && !String.IsNullOrEmpty(parameters[1]))
                    {
                        falseColor = ColorFromName(parameters[1]);
                    }
                    // Only a decimal point is allowed, under the invariant culture, so "0.5"
                    // parses but "0,5" or "-1" fail and leave opacity at 1.0.
                    if (paramlen > 2 && !String.IsNullOrEmpty(parameters[2]) && double.TryParse(parameters[2], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out double opacityParam))
                    {
                        opacity = opacityParam;
                    }
                }
            }

            // The value is unboxed directly, so it has to be a bool.
            if ((bool)value)
            {
                return new SolidColorBrush(trueColor) { Opacity = opacity };
            }
            else
            {
                return new SolidColorBrush(falseColor) { Opacity = opacity };
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }

        public static Windows.UI.Color ColorFromName(string colorName)
        {
            // FromName gives a color with all components zero for a name it does not know, so a
            // misspelled name yields a fully transparent brush.
            System.Drawing.Color winsysColor = System.Drawing.Color.FromName(colorName);
            return Windows.UI.Color.FromArgb(winsysColor.A, winsysColor.R, winsysColor.G, winsysColor.B);
        }
    }
}
