using System;
using BellaLin.Framework.WinUI.Helpers;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    /// <summary>Whether this installation is registered with the app server, as text.</summary>
    public partial class RegistrationStatusToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language) =>
            SafeResourceLoader.Instance.GetString(value is true ? "ServerRegistration_Text_Registered" : "ServerRegistration_Text_NotRegistered");

        public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
    }
}
