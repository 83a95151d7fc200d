/*
 * Maps values to Visibility for bindings. The base converter turns a truthy value into Visible and
 * anything else into Collapsed, reversed when the parameter ends in "inverted". The string, number
 * and type converters reduce their input to a bool and pass it to the base Convert; the number and
 * type converters pass a fixed parameter, so they cannot be inverted. The enum converter stands
 * alone and matches the enum's name against a list. None of them convert back.
 */
using BellaLin.Framework.WinUI.Extensions;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using System.Text;

namespace BellaLin.Framework.WinUI.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, string language)
        {
            // A null parameter becomes "none", which does not end in "inverted"; ToLower makes the
            // test case-insensitive, so "Inverted" also counts.
            string paramString = System.Convert.ToString(parameter) ?? "none";

            string param = paramString.ToLower();

            // Null counts as false; other values go through Convert.ToBoolean, so the string
            // "True" and nonzero numbers count as true.
            bool boolvalue = ((value != null) && System.Convert.ToBoolean(value));

            bool invert = param.EndsWith("inverted");
            if (invert)
            {
                boolvalue = !boolvalue;
            }

            return boolvalue ? Visibility.Visible : Visibility.Collapsed;
        }


        public virtual object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }

    public class HideEmptyStringConverter : BoolToVisibilityConverter
    {
        public override object Convert(object value, Type targetType, object parameter, string language)
        {
            // True when the string has content, so a non-empty string shows and a null or empty
            // one collapses, unless the parameter ends in "inverted".
            bool emptyString = !string.IsNullOrEmpty((string)value);
            return base.Convert(emptyString, targetType, parameter, language);
        }
    }

    public class NumberToVisibilityConverter : BoolToVisibilityConverter
    {
        public override object Convert(object value, Type targetType, object parameter, string language)
        {
            int? count = value as int?;
            string requiredCountStr = (string)parameter ?? "";
            bool moreMode = false;

            // A trailing plus switches from an exact match to an at-least match: "3" shows only
            // for 3, while "3+" shows for 3 or more.
            if (requiredCountStr.EndsWith('+'))
            {
                moreMode = true;
                requiredCountStr = requiredCountStr.Substring(0, requiredCountStr.Length-1);
            }

            bool success = int.TryParse(requiredCountStr, out int requiredCount);
            // A value that is not an int, or a parameter that does not parse, collapses the
            // element.
            bool isMatch = ((count != null) && success &&
                (!moreMode ? (count == requiredCount) : (count >= requiredCount)));

            return base.Convert(isMatch, targetType, "collapse", language);
        }
    }



    /// <summary>
    /// Type to visibility converter: Takes a Type and creates a visibly of it where applicable
    /// </summary>
    public class TypeToVisibilityConverter : BoolToVisibilityConverter
    {
        public override object Convert(object value, Type targetType, object parameter, string language)
        {
            // An unresolved name gives null, which matches nothing; the match is exact type
            // equality, so derived types do not match.
            Type param = System.Type.GetType(parameter.ToString());
            bool isMatch = ((Type)value).Equals(param);

            return base.Convert(isMatch, targetType, "collapse", language);
        }
    }

    /// <summary>
    /// EnumToVisibilityConverter: used in xaml to hide or show components depending on an enum value
    /// </summary>
    public class EnumToVisibilityConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, string language)
        {
            if (value == null || parameter == null || value is not Enum)
            {
                return Visibility.Collapsed;
            }

            string valueText = value.ToString();
            string parameterText = parameter.ToString();
            bool isMatch = false;
            // Example: the value Red with parameter "Red, Blue" shows; the comparison is
            // case-sensitive on the enum's text, so "red" would not match.
            foreach (string param in parameterText.Split(','))
            {
                isMatch = valueText == param.Trim();
                if (isMatch)
                {
                    break;
                }
            }

            return isMatch ? Visibility.Visible : Visibility.Collapsed;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, String language)
        {
            throw new NotImplementedException();
        }
    }
}
