/*
 * A user control whose view model is held in a dependency property, so a binding from the host
 * page can supply it.
 */
using BellaLin.BCS.Net.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class WifiConnectionControl : UserControl
    {
        public WifiConnectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes pass through the dependency property system; the getter returns null
        /// until a view model is assigned.
        /// </summary>
        public WifiConnectionsViewmodel Viewmodel
        {
            get { return (WifiConnectionsViewmodel)GetValue(ViewmodelProperty); }
            set { SetValue(ViewmodelProperty, value); }
        }

        /// <summary>
        /// The default value is null.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register("WifiConnectionControl", typeof(WifiConnectionsViewmodel), typeof(WifiConnectionControl), new PropertyMetadata(null));
    }
}
