/*
 * A WinUI user control that holds a bridge timer viewmodel in a dependency property, so the
 * viewmodel can be set or bound from XAML.
 */
namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// RoundTimerControl
    /// </summary>
    public sealed partial class RoundTimerControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        public RoundTimerControl()
        {
            InitializeComponent();
        }

        public BridgeTimerControls.Viewmodels.BridgeTimerViewmodel Viewmodel
        {
            get => (BridgeTimerControls.Viewmodels.BridgeTimerViewmodel)GetValue(ViewmodelProperty);
            set => SetValue(ViewmodelProperty, value);
        }

        /// <summary>
        /// The default is null and there is no change callback, so Viewmodel is null until assigned
        /// and assigning it runs no code in this class.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ViewmodelProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(Viewmodel),
                typeof(BridgeTimerControls.Viewmodels.BridgeTimerViewmodel),
                typeof(RoundTimerControl),
                new global::Microsoft.UI.Xaml.PropertyMetadata(null));
    }
}
