/*
 * A user control that exposes a pagers viewmodel and a selected pager as dependency properties, so
 * XAML can bind and style both; each starts out null.
 */
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Commands;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class PagersControl : UserControl
{
    public PagersControl()
    {
        InitializeComponent();
    }

    #region Viewmodel

    public PagersViewmodel Viewmodel
    {
        // Returns null until a value is set or bound, because the registered default is null,
        // despite the non-nullable property type.
        get => (PagersViewmodel?) GetValue(ViewmodelProperty);
        set => SetValue(ViewmodelProperty, value);
    }

    public static readonly DependencyProperty ViewmodelProperty =
        DependencyProperty.Register(nameof(Viewmodel), typeof(PagersViewmodel), typeof(PagersControl), new PropertyMetadata(null));
        

    #endregion

    #region SelectedPager

    public ObservablePager SelectedPager
    {
        // The cast succeeds on the null default because ObservablePager is a reference type.
        get => (ObservablePager) GetValue(SelectedPagerProperty);
        set => SetValue(SelectedPagerProperty, value);
    }

    public static readonly DependencyProperty SelectedPagerProperty =
        DependencyProperty.Register(nameof(SelectedPager), typeof(ObservablePager), typeof(PagersControl), new PropertyMetadata(null));

    #endregion
}
