/*
 * Hosts a SettingViewmodel in a WinUI user control through a dependency property, so markup can
 * bind a view model to it; the constructor loads the control's XAML.
 */
namespace BellaLin.Framework.WinUI.Controls
{
    public sealed partial class SettingControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        public SettingControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Reads and writes go through the dependency property store, so bindings and code see the
        /// same value.
        /// </summary>
        public global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel Viewmodel
        {
            get
            {
                return (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)this.GetValue(ViewmodelProperty);
            }
            set
            {
                this.SetValue(ViewmodelProperty, value);
            }
        }

        /// <summary>
        /// Default is null, so Viewmodel stays null until assigned; no change callback is
        /// registered.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ViewmodelProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
            "Viewmodel", typeof(global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel), typeof(global::BellaLin.Framework.WinUI.Controls.SettingControl), new global::Microsoft.UI.Xaml.PropertyMetadata(null)
        );
    }
}
