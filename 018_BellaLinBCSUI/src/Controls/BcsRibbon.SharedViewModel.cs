/*
 * Ribbon user control that builds its XAML layout when constructed and holds one view model shared
 * by all ribbons.
 */
using System.Text.Json.Serialization;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WinRT;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon : UserControl
{
    #region Constructor
    public BcsRibbon()
    {
        this.InitializeComponent();
    }
    #endregion

    #region Private members
    /// <summary>
    /// Being static, this is read once per type, so every ribbon instance uses the same view model
    /// object.
    /// </summary>
    private static BcsRibbonViewModel _viewModel = BcsRibbonViewModel.Instance;
    #endregion
}
