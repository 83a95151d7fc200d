/*
 * Turns a bool into a brush looked up by key in the application resources. The two keys are set
 * through the TrueKey and FalseKey properties.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.Converters;

public class BoolToBrushKeyConverter : IValueConverter
{
    public string TrueKey  { get; set; }
    public string FalseKey { get; set; }

    public object Convert( object value,
                           System.Type targetType,
                           object parameter,
                           string language )
    {
        // Null and non-bool values count as false and use FalseKey.
        bool isMatch = value is bool b && b;
        string key = isMatch
            ? TrueKey
            : FalseKey;

        // Returns null if the chosen key is unset, is not found in Application.Current.Resources,
        // or names a resource that is not a Brush.
        if ( key != null &&
             Application.Current.Resources.TryGetValue( key, out var resource ) &&
             resource is Brush brush )
            return brush;

        return null;
    }

    public object ConvertBack( object value,
                               System.Type targetType,
                               object parameter,
                               string language )
        => throw new System.NotImplementedException();
}
