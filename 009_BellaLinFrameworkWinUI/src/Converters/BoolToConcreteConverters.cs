/*
 * Closes the generic BoolToValueConverter over concrete types: integers, double, byte, color,
 * brush, thickness, font weight, grid length, password reveal mode and string. Each gets its own
 * non-generic class with no members of its own, since XAML markup cannot name a generic type
 * directly.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using Windows.UI;

namespace BellaLin.Framework.WinUI.Converters
{
    public class BooltToPasswordRevealModeConverter : BoolToValueConverter<PasswordRevealMode>
    {
    }

    public class BoolToInt32Converter : BoolToValueConverter<int>
    {
    }

    public class BoolToInt64Converter : BoolToValueConverter<Int64>
    {
    }

    public class BoolToInt16Converter : BoolToValueConverter<Int16>
    {
    }

    public class BoolToByteConverter : BoolToValueConverter<Byte>
    {
    }

    public class BoolToDoubleConverter : BoolToValueConverter<double>
    {
    }

    public class BoolToColorConverter : BoolToValueConverter<Color>
    {
    }

    public class BoolToSolidColorBrushConverter : BoolToValueConverter<SolidColorBrush>
    {
    }

    public class BoolToThicknessConverter : BoolToValueConverter<Thickness>
    {
    }

    public class BoolToFontWeightConverter : BoolToValueConverter<Windows.UI.Text.FontWeight>
    {
    }

    public class BoolToGridLengthConverter : BoolToValueConverter<GridLength>
    {
    }

    public class BoolToStringConverter : BoolToValueConverter<string>
    {
    }

}
