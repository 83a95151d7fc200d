/*
 * Shows a GroupedOptions view model, taken from the DataContext whenever it changes, and can
 * switch which group-header labels are visible. Both a DataContext change and a change to
 * UseSectionGroupHeader run ApplyGroupHeaderMode. This way the header state is right whichever of
 * the two is set first.
 */
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.Framework.WinUI.Controls;

public sealed partial class OptionsControl
{
    public static readonly DependencyProperty ViewmodelProperty =
        DependencyProperty.Register(
            nameof(Viewmodel),
            typeof(GroupedOptions),
            typeof(OptionsControl),
            new PropertyMetadata(null));
    
    public GroupedOptions Viewmodel
    {
        get => (GroupedOptions)GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    public static readonly DependencyProperty UseSectionGroupHeaderProperty =
        DependencyProperty.Register(nameof(UseSectionGroupHeader), typeof(bool), typeof(OptionsControl), new PropertyMetadata(false, OnUseSectionGroupHeaderChanged));

    public bool UseSectionGroupHeader
    {
        get => (bool)GetValue(UseSectionGroupHeaderProperty);
        set => SetValue(UseSectionGroupHeaderProperty, value);
    }

    /// <summary>
    /// Reapplies the header mode so that setting the flag after the view model is in place still
    /// takes effect.
    /// </summary>
    private static void OnUseSectionGroupHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((OptionsControl)d).ApplyGroupHeaderMode();
    }

    public OptionsControl()
    {
        InitializeComponent();
    }

    private void UserControl_DataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
    {
        // A null DataContext gives a null Viewmodel, which ApplyGroupHeaderMode treats as having
        // no header.
        Viewmodel = (GroupedOptions)DataContext;
        ApplyGroupHeaderMode();
    }

    private void ApplyGroupHeaderMode()
    {
        // When the flag is false, nothing is changed, and the labels keep whatever visibility they
        // currently have.
        if (!UseSectionGroupHeader)
        {
            return;
        }
        var hasHeader = !string.IsNullOrWhiteSpace(Viewmodel?.GroupHeader);
        // In section mode, the regular header labels are always hidden, and the L2 labels appear
        // only when the view model has a non-blank GroupHeader.
        ComboGroupHeaderLabel.Visibility = Visibility.Collapsed;
        RadioGroupHeaderLabel.Visibility = Visibility.Collapsed;
        ComboGroupHeaderL2.Visibility = hasHeader ? Visibility.Visible : Visibility.Collapsed;
        RadioGroupHeaderL2.Visibility = hasHeader ? Visibility.Visible : Visibility.Collapsed;
    }
}
