/*
 * A WinUI user control whose only added member is a bindable Viewmodel dependency property; its
 * layout comes from the XAML loaded by InitializeComponent.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class BridgematePlayControl : UserControl
    {
        /// <summary>
        /// Defaults to null, so the property reads as null until XAML binding or code sets a
        /// viewmodel.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty =
            DependencyProperty.Register(nameof(Viewmodel), typeof(BridgematePlayViewmodel), typeof(BridgematePlayControl), new PropertyMetadata(null));

        public BridgematePlayControl()
        {
            InitializeComponent();
        }

        public BridgematePlayViewmodel? Viewmodel
        {
            // The CLR wrapper only forwards to GetValue and SetValue.
            get => (BridgematePlayViewmodel?)GetValue(ViewmodelProperty);
            set => SetValue(ViewmodelProperty, value);
        }
    }
}
