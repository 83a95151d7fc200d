/*
 * Builds two player-row cells in code: a presenter that shows the row's UpdateStatus as an icon
 * through a converter, and a check box that mirrors IsSelected. Converters are looked up by key,
 * first in this control's resources and then in the application's.
 */
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media.Animation;
using Windows.System;
using BM3Infrastructure.Enums;

using BoardResultsOverviewViewmodel = BellaLin.BCS.UI.Viewmodels.BoardResultsOverviewViewmodel;
using ImportHandrecordsViewmodel = BellaLin.BCS.UI.Viewmodels.ImportHandrecordsViewmodel;
using StatusDot = BellaLin.BCS.UI.Controls.StatusDot;


namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI : UserControl
{
    // Player row: icon for the player's update status.
    private FrameworkElement CreatePlayerUpdateStatusPresenter()
    {
        var presenter = new ContentPresenter();
        // No Source is set, so UpdateStatus is read from the presenter's inherited data context.
        presenter.SetBinding(ContentPresenter.ContentProperty, new Binding
        {
            Path = new PropertyPath("UpdateStatus"),
            Mode = BindingMode.OneWay,
            Converter = FindConverter("ResultCodeToIconConverter")
        });
        return presenter;
    }

    // Player row: check box that shows whether the player is selected.
    private static CheckBox CreatePlayerSelectionCheckBox()
    {
        var checkBox = new CheckBox();
        // OneWay means changes flow only from IsSelected to the box, and a click is not written
        // back to the source.
        checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding
        {
            Path = new PropertyPath("IsSelected"),
            Mode = BindingMode.OneWay
        });
        return checkBox;
    }

    /// <summary>
    /// A key in this control's resources wins over the same key in the application's, and a
    /// resource that is not an IValueConverter fails the cast.
    /// </summary>
    private IValueConverter FindConverter(string key) =>
        (IValueConverter)(Resources.ContainsKey(key) ? Resources[key] : Application.Current.Resources[key]);
}
