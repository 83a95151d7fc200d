/*
 * Creates the ribbon control and loads its markup-defined content.
 */
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon : UserControl
{
	public BcsRibbon()
    {
		// Builds the element tree; named parts stay null without this call.
		this.InitializeComponent();
	}
}
