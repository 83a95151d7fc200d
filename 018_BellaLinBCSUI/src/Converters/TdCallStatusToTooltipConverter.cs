/*
 * Builds tooltip text for the TD call control. While a call exists, the tooltip is a localized
 * status line followed by an action line. With no call, it is the localized call-TD menu text.
 */
using BM3Infrastructure.Enums;
using BellaLin.BCS.UI.EnumDescription;
using BellaLin.Framework.WinUI.Helpers;
using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.BCS.UI.Converters
{
    public class TdCallStatusToTooltipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // None, null and non-TDCallStatus values all take the else branch.
            if ((value is TDCallStatus) && ((TDCallStatus)value != TDCallStatus.None))
            {
                var status = (TDCallStatus)value;
                var statusText = TdCallStatusTextDescriptor.Instance.GetDescription(status, "");
                var actionText = TdCallActionTextDescriptor.Instance.GetDescription(status, "");

                // The localized status resource is a format string filled with the status text;
                // the action text follows after a newline.
                return string.Format(SafeResourceLoader.Instance.GetString(nameof(Keys.TdCall_ToolTip_Status)), statusText) + "\n"
                       + actionText;
            }
            else
            {
                return SafeResourceLoader.Instance.GetString(nameof(Keys.Bridgemates_Menu_CallTd));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
