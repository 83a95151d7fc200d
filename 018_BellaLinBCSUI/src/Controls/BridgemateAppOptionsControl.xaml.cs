using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BridgemateAppOptionsControl : UserControl {
    /// <summary>
    /// View model dependancy property
    /// </summary>
    public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register(
        nameof(Viewmodel), typeof(Viewmodel), typeof(BridgemateAppOptionsControl), new PropertyMetadata(null));

    /// <summary>
    /// Builds the bindings declared in the markup. The x:Bind paths to Viewmodel resolve against
    /// this property, so until a view model is assigned the checkbox, text and settings editor show
    /// nothing.
    /// </summary>
    public BridgemateAppOptionsControl() {
        InitializeComponent();
    }

    /// <summary>
    /// Gets or sets a Viewmodel object that provides the data to this control. If this is not initialized
    /// the control will not display any data.  Viewmodel is a dependancy property.
    /// </summary>
    public Viewmodel Viewmodel {
        // Setting a new view model through this property raises change notification, which
        // refreshes the one-way bindings in the markup.
        get => (Viewmodel)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }
}
