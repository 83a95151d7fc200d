namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class RoundTimersOptionsControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        /// <summary>
        /// RoundTimersOptionsControl Constructor
        /// </summary>
        public RoundTimersOptionsControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the Viewmodel reference
        /// </summary>
        public BellaLin.BCS.UI.Viewmodels.Viewmodel Viewmodel
        {
            get
            {
                return (BellaLin.BCS.UI.Viewmodels.Viewmodel)GetValue(ViewmodelProperty);
            }
            set
            {
                SetValue(ViewmodelProperty, value);
            }
        }

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ViewmodelProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
            nameof(Viewmodel),
            typeof(global::BellaLin.BCS.UI.Viewmodels.Viewmodel),
            typeof(global::BellaLin.BCS.UI.Controls.RoundTimersOptionsControl),
            new global::Microsoft.UI.Xaml.PropertyMetadata(null));


        private async void CopyEndpoint_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            var text = this.Viewmodel?.SelectedRoundTimer?.BridgeTimerViewmodel?.RemoteConnectEndpoint;
            if (string.IsNullOrEmpty(text)) return;
            var dp = new Windows.ApplicationModel.DataTransfer.DataPackage();
            dp.SetText(text);
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dp);
            if (sender is not BellaLin.Framework.WinUI.Controls.AnimatedButton btn) return;
            btn.CommandHasExecuted = true;
            await System.Threading.Tasks.Task.Delay(1200);
            btn.CommandHasExecuted = false;
        }

        private async void CopyTimerPageUrl_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            var text = this.Viewmodel?.SelectedRoundTimer?.BridgeTimerViewmodel?.TimerWebPageUrl;
            if (string.IsNullOrEmpty(text)) return;
            var dp = new Windows.ApplicationModel.DataTransfer.DataPackage();
            dp.SetText(text);
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dp);
            if (sender is not BellaLin.Framework.WinUI.Controls.AnimatedButton btn) return;
            this.TimerPageQrImage.Source = await Reporting.QrCodeHelper.CreateAsync(text, 8);
            btn.Flyout?.ShowAt(btn);
            btn.CommandHasExecuted = true;
            await System.Threading.Tasks.Task.Delay(1200);
            btn.CommandHasExecuted = false;
        }

        private void tbSectionRange_TextChanged(object sender, Microsoft.UI.Xaml.Controls.TextChangedEventArgs e)
        {
            if (sender is not Microsoft.UI.Xaml.Controls.TextBox tb) return;
            var pos = tb.SelectionStart;
            tb.Text = tb.Text.ToUpper();
            tb.SelectionStart = pos;
        }

        private void HoursCombo_SelectionChanged(object sender, Microsoft.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;
            if (e.AddedItems[0] is not int hours) return;
            if ((sender as Microsoft.UI.Xaml.Controls.ComboBox)?.DataContext
                is not BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel wrapper) return;
            if (wrapper.BridgeTimerViewmodel is not { } tvm) return;
            if (tvm.SelectedHours != hours) tvm.SelectedHours = hours;
        }

        private void MinutesCombo_SelectionChanged(object sender, Microsoft.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;
            if (e.AddedItems[0] is not int minutes) return;
            if ((sender as Microsoft.UI.Xaml.Controls.ComboBox)?.DataContext
                is not BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel wrapper) return;
            if (wrapper.BridgeTimerViewmodel is not { } tvm) return;
            if (tvm.SelectedMinutes != minutes) tvm.SelectedMinutes = minutes;
        }

        private void WarningCombo_SelectionChanged(object sender, Microsoft.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;
            if (e.AddedItems[0] is not int warning) return;
            if ((sender as Microsoft.UI.Xaml.Controls.ComboBox)?.DataContext
                is not BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel wrapper) return;
            if (wrapper.BridgeTimerViewmodel is not { } tvm) return;
            if (tvm.SelectedWarningMinutes != warning) tvm.SelectedWarningMinutes = warning;
        }

        private void ChangeCombo_SelectionChanged(object sender, Microsoft.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;
            if (e.AddedItems[0] is not int change) return;
            if ((sender as Microsoft.UI.Xaml.Controls.ComboBox)?.DataContext
                is not BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel wrapper) return;
            if (wrapper.BridgeTimerViewmodel is not { } tvm) return;
            if (tvm.SelectedChangeMinutes != change) tvm.SelectedChangeMinutes = change;
        }

        private void RoundsCombo_SelectionChanged(object sender, Microsoft.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;
            if (e.AddedItems[0] is not int rounds) return;
            if ((sender as Microsoft.UI.Xaml.Controls.ComboBox)?.DataContext
                is not BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel wrapper) return;
            if (wrapper.BridgeTimerViewmodel is not { } tvm) return;
            if (tvm.SelectedNumberOfRounds != rounds) tvm.SelectedNumberOfRounds = rounds;
        }
    }
}
