namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// DataConnectorOptionsControl
    /// </summary>
    public sealed partial class DataConnectorOptionsControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ViewmodelProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
            "Viewmodel", typeof(global::BellaLin.BCS.UI.Viewmodels.Viewmodel), typeof(global::BellaLin.BCS.UI.Controls.DataConnectorOptionsControl), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::BellaLin.BCS.UI.Viewmodels.Viewmodel)));

        public global::Windows.Globalization.NumberFormatting.DecimalFormatter PortFormatter { get; } = new()
        {
            IntegerDigits = 1,
            FractionDigits = 0,
            IsGrouped = false
        };

        /// <summary>
        /// DataConnectorOptionsControl
        /// </summary>
        public DataConnectorOptionsControl()
        {
            this.InitializeComponent();
        }
        
        private void CopyLanAddress_Click(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            ((sender as global::Microsoft.UI.Xaml.FrameworkElement)?.DataContext as global::BellaLin.BCS.UI.Viewmodels.LanAddress)?.CopyUrlToClipboard();
        }

        public global::BellaLin.BCS.UI.Viewmodels.Viewmodel Viewmodel
        {
            get => (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)GetValue(ViewmodelProperty);
            set => SetValue(ViewmodelProperty, value);
        }
    }
}
