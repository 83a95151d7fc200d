using System;
using Microsoft.UI;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.Converters
{
    /// <summary>
    /// Tints the update notification's icon: green once the update has been downloaded and is ready to
    /// install, the program's blue while it is only available; both brushes can be set in XAML.
    /// </summary>
    public class UpdateNotificationColorConverter : IValueConverter
    {
        public Brush DownloadedBrush { get; set; } = new SolidColorBrush(Colors.SeaGreen);
        public Brush AvailableBrush  { get; set; } = new SolidColorBrush(Windows.UI.Color.FromArgb(255, 0x1F, 0x5F, 0xAD));

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Null and non-bool values count as not downloaded.
            var downloaded = value is bool b && b;
            return downloaded ? DownloadedBrush : AvailableBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
            => throw new NotImplementedException();
    }
}
