/*
 * Hosts two ribbon elements and switches between them through the ShowLegacyRibbon dependency
 * property, whose change callback swaps their visibility, while the Viewmodel dependency property
 * carries a view model that can be set or bound from outside.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BcsRibbon : UserControl
{
    public BcsRibbon()
    {
        // Creates the named ShellRibbon and ShellRibbonLegacyAsync elements, which the visibility
        // callback reads, so it has to run before ShowLegacyRibbon changes.
        this.InitializeComponent();
    }

    /// <summary>
    /// Defaults to null until a value is set or bound.
    /// </summary>
    public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register(nameof(Viewmodel), typeof(Viewmodel), typeof(BcsRibbon), new(null));
    public Viewmodel Viewmodel
    {
        get => (Viewmodel)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    /// <summary>
    /// The callback runs only when the value actually changes, so the default of true never
    /// triggers it, and both ribbons keep their initial Visibility until the first real change.
    /// </summary>
    public static readonly DependencyProperty ShowLegacyRibbonProperty = DependencyProperty.Register(nameof(ShowLegacyRibbon), typeof(bool), typeof(BcsRibbon), new(defaultValue: true, propertyChangedCallback: (target, args) => ((BcsRibbon)target).OnShowLegacyRibbonChanged((bool)args.OldValue, (bool)args.NewValue)));
    public bool ShowLegacyRibbon
    {
        get => (bool)GetValue(ShowLegacyRibbonProperty);
        set => SetValue(ShowLegacyRibbonProperty, value);
    }
    /// <summary>
    /// Exactly one ribbon is visible at a time. True shows ShellRibbonLegacyAsync and collapses
    /// ShellRibbon, and false does the reverse. The old value is not used.
    /// </summary>
    private void OnShowLegacyRibbonChanged(bool oldValue, bool newValue) => (ShellRibbon.Visibility, ShellRibbonLegacyAsync.Visibility) = newValue ? (Visibility.Collapsed, Visibility.Visible) : (Visibility.Visible, Visibility.Collapsed);
}
