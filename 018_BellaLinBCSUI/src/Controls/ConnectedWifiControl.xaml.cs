/*
 * A WinUI user control that holds a Wi-Fi connections view model in a bindable dependency
 * property, so XAML and outside bindings share one value.
 */
namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class ConnectedWifiControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        /// <summary>
        /// Registered under the name Viewmodel with a null default, so the control has no view
        /// model until one is set or bound.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ViewmodelProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
                    "Viewmodel",
                    typeof(global::BellaLin.BCS.Net.WinUI.Viewmodels.WifiConnectionsViewmodel),
                    typeof(global::BellaLin.BCS.UI.Controls.ConnectedWifiControl),
                    new global::Microsoft.UI.Xaml.PropertyMetadata(null)
                );

        public ConnectedWifiControl()
        {
            // Loads the control's XAML markup, which must happen before its named elements are
            // used.
            this.InitializeComponent();
        }

        /// <summary>
        /// Viewmodel Dependency Property
        /// </summary>
        public global::BellaLin.BCS.Net.WinUI.Viewmodels.WifiConnectionsViewmodel Viewmodel
        {
            get
            {
                return (global::BellaLin.BCS.Net.WinUI.Viewmodels.WifiConnectionsViewmodel)this.GetValue(ViewmodelProperty);
            }
            set
            {
                // Stores through the dependency property system rather than a field, so bindings
                // see the change.
                this.SetValue(ViewmodelProperty, value);
            }
        }
    }
}
