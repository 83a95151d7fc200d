#pragma warning disable 1591

namespace BellaLin.BCS.UI.Controls
{
    /// <summary>
    /// Lets the user pick an event from a list and confirm the choice.
    /// </summary>
    public sealed partial class EventSelectionControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        /// <summary>
        /// Identifies the Viewmodel dependency property.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ViewmodelProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
            nameof(Viewmodel),
            typeof(global::BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel),
            typeof(global::BellaLin.BCS.UI.Controls.EventSelectionControl),
            new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel)));

        public event global::System.EventHandler Confirmed;

        public EventSelectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the viewmodel that supplies the selectable events.
        /// </summary>
        public global::BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel Viewmodel
        {
            get
            {
                return (global::BellaLin.BCS.UI.Viewmodels.EventSelectionViewmodel)GetValue(ViewmodelProperty);
            }
            set
            {
                SetValue(ViewmodelProperty, value);
            }
        }

        private void AnimatedButton_Click(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            Confirmed?.Invoke(this, System.EventArgs.Empty);
        }

        private async void grdEventSelectionFlyout_KeyDown(object sender, global::Microsoft.UI.Xaml.Input.KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                await TryConfirm();
                e.Handled = true;
            }
        }

        private async global::System.Threading.Tasks.Task TryConfirm()
        {
            if (Viewmodel.ConfirmCommand.CanExecute())
            {
                // A failed load is logged here rather than escaping the async void handlers.
                try
                {
                    await Viewmodel.ConfirmCommand.ExecuteAsync();
                    Confirmed?.Invoke(this, System.EventArgs.Empty);
                }
                catch (global::System.Exception ex)
                {
                    App.CompositeErrorLogger.Error(ex);
                }
            }
        }

        private async void grdEventSelectionFlyout_DoubleTapped(object sender, global::Microsoft.UI.Xaml.Input.DoubleTappedRoutedEventArgs e)
        {
            await TryConfirm();
        }
    }
}

#pragma warning restore 1591
