/*
 * User control that exposes a bindable Viewmodel dependency property, which a parent sets through
 * XAML binding or in code.
 */
#nullable enable
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI;
using BellaLin.Framework.WinUI.Commands;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class ApplicationSettingsControl : UserControl
    {
        public ApplicationSettingsControl()
        {
            // Builds the control's content from its XAML markup.
            this.InitializeComponent();
        }

        public Viewmodel Viewmodel
        {
            get { return (Viewmodel)GetValue(ViewmodelProperty); }
            set { SetValue(ViewmodelProperty, value); }
        }

        /// <summary>
        /// The registered name "Viewmodel" must match the wrapper property so bindings resolve. The
        /// value is null until one is set.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty =
            DependencyProperty.Register("Viewmodel", typeof(Viewmodel), typeof(ApplicationSettingsControl), new PropertyMetadata(null));
    }
}
