/*
 * A WinUI user control that holds a WifiManagementViewmodel in a dependency property, so XAML can
 * bind to it and set it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using System.Runtime.InteropServices.Marshalling;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class WifiManagementControl : UserControl
    {
        public WifiManagementControl()
        {
            this.InitializeComponent();
        }

        public BellaLin.BCS.Net.WinUI.Viewmodels.WifiManagementViewmodel? Viewmodel
        {
            // Returns null until a value is set, because the registration's default is null.
            get { return (BellaLin.BCS.Net.WinUI.Viewmodels.WifiManagementViewmodel?)GetValue(ViewmodelProperty); }
            set { this.SetValue(ViewmodelProperty, value); }
        }

        /// <summary>
        /// The registered name "Viewmodel" matches the wrapper property, so bindings and
        /// GetValue/SetValue refer to the same property.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty =
            DependencyProperty.Register("Viewmodel", typeof(BellaLin.BCS.Net.WinUI.Viewmodels.WifiManagementViewmodel), typeof(BellaLin.BCS.UI.Controls.WifiManagementControl), new PropertyMetadata(null));
    }
}
