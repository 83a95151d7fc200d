/*
 * A WinUI user control that exposes a Viewmodel dependency property, so XAML can bind a view model
 * into the control.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls
{
	public sealed partial class GeneralOptionsControl : UserControl
	{
		#region Constructors and Finalizers
		public GeneralOptionsControl()
		{
			// Loads the control's XAML markup, which must happen before its elements are used.
			InitializeComponent();
		}
		#endregion Constructors and Finalizers

		#region Methods and Functions
		public BellaLin.BCS.UI.Viewmodels.Viewmodel Viewmodel
		{
			get
			{
				return (Viewmodels.Viewmodel)GetValue(ViewmodelProperty);
			}
			set
			{
				SetValue(ViewmodelProperty, value);
			}
		}

		/// <summary>
		/// The default is null, so Viewmodel reads null until a binding or caller sets it.
		/// </summary>
		public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register("Viewmodel", typeof(BellaLin.BCS.UI.Viewmodels.Viewmodel), typeof(GeneralOptionsControl), new PropertyMetadata(null));
		#endregion Methods and Functions
	}
}
