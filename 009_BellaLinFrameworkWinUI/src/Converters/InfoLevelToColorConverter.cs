/*
 * Picks one of three settable brushes by InfoLevel and returns the brush itself, or the brush's
 * color when the binding target wants a Color and the brush is solid.
 */
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Interfaces;
using Microsoft.UI;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;

namespace BellaLin.Framework.WinUI.Converters
{
    public class InfoLevelToColorConverter : IValueConverter
    {
        public Brush InfoBrush { get; set; } = new SolidColorBrush(Colors.LightSlateGray);
        public Brush WarningBrush { get; set; } = new SolidColorBrush(Colors.Yellow);
        public Brush ErrorBrush { get; set; } = new SolidColorBrush(Colors.Red);

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Error and Warning get their own brushes, and every other level falls back to
            // InfoBrush.
            InfoLevel infoLevel = (InfoLevel)value;
            Brush brush = infoLevel switch
            {
                InfoLevel.Error => ErrorBrush,
                InfoLevel.Warning => WarningBrush,
                _ => InfoBrush
            };
            // A brush that is not solid has no single Color, so it is returned as a brush even
            // when a Color was requested.
            if (targetType == typeof(Windows.UI.Color))
            {
                if (brush is SolidColorBrush solidColor)
                {
                    return solidColor.Color;
                }
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
