/*
 * Shows the details of one server as a WinUI user control and lets its sub-panels be closed. The
 * server comes in through the ObservableServer dependency property. Every panel close button
 * shares one click handler. That handler reads the button's Tag string and sets the matching Show
 * flag on the server to false, which hides that panel. If no server is set, or the Tag is missing
 * or unknown, nothing changes.
 */
namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class ServerDetailPageControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        public ServerDetailPageControl()
        {
            InitializeComponent();
        }

        public global::BellaLin.BCS.UI.Viewmodels.ObservableServer ObservableServer
        {
            get
            {
                return (global::BellaLin.BCS.UI.Viewmodels.ObservableServer)GetValue(ObservableServerProperty);
            }
            set
            {
                SetValue(ObservableServerProperty, value);
            }
        }

        /// <summary>
        /// Registered with a null default and a change callback, so the control starts with no
        /// server until one is bound or set.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ObservableServerProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register("ObservableServer", typeof(global::BellaLin.BCS.UI.Viewmodels.ObservableServer), typeof(global::BellaLin.BCS.UI.Controls.ServerDetailPageControl), new global::Microsoft.UI.Xaml.PropertyMetadata(null, new global::Microsoft.UI.Xaml.PropertyChangedCallback(OnViewmodelChanged)));

        static void OnViewmodelChanged(global::Microsoft.UI.Xaml.DependencyObject d, global::Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
        }

        private void PanelClose_Click(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            if (ObservableServer == null)
                return;
            // Only a FrameworkElement sender whose Tag is a string gets past here; any other
            // sender or Tag type returns quietly.
            if (!((sender as global::Microsoft.UI.Xaml.FrameworkElement)?.Tag is string s))
                return;
            // A Tag with no matching case leaves every flag as it was.
            switch (s)
            {
                case "Channel":
                    ObservableServer.ShowChannelControl = false;
                    break;
                case "Registration":
                    ObservableServer.ShowRegistrationControl = false;
                    break;
                case "Wifi":
                    ObservableServer.ShowWifiControl = false;
                    break;
                case "WifiManagement":
                    ObservableServer.ShowWifimanagement = false;
                    break;
                case "BarOrders":
                    ObservableServer.ShowBarOrdersControl = false;
                    break;
                // The Tag name does not always match the flag name; for example, "Overview" clears
                // ShowResultsPerTable.
                case "Overview":
                    ObservableServer.ShowResultsPerTable = false;
                    break;
                case "Firmware":
                    ObservableServer.ShowDeviceFirmwareUpdateControl = false;
                    break;
                case "Handrecords":
                    ObservableServer.ShowHandrecords = false;
                    break;
            }
        }
    }
}
