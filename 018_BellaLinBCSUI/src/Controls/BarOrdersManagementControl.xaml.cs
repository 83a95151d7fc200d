using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// UI for the Bar Orders Management window: category / item lists, price help, edit flyouts,
/// toolbar save/load/delete, order clean-up, bar-ordering switch and menu status.
/// </summary>
public sealed partial class BarOrdersManagementControl : UserControl
{
    /// <summary>Backs <see cref="Viewmodel"/>.</summary>
    public static readonly DependencyProperty ViewmodelProperty =
        DependencyProperty.Register(
            nameof(Viewmodel),
            typeof(BarOrdersManagementViewmodel),
            typeof(BarOrdersManagementControl),
            new PropertyMetadata(null));

    /// <summary>Backs <see cref="Server"/>.</summary>
    public static readonly DependencyProperty ServerProperty =
        DependencyProperty.Register(
            nameof(Server),
            typeof(ObservableServer),
            typeof(BarOrdersManagementControl),
            new PropertyMetadata(null));

    /// <summary>
    /// Gets or sets the server whose bar-order settings are shown.
    /// </summary>
    public ObservableServer? Server
    {
        get => (ObservableServer?)this.GetValue(ServerProperty);
        set => this.SetValue(ServerProperty, value);
    }

    /// <summary>
    /// Gets or sets the bar-orders management view model. Bind from XAML to access commands and state for this control.
    /// </summary>
    public BarOrdersManagementViewmodel? Viewmodel
    {
        get => (BarOrdersManagementViewmodel?)this.GetValue(ViewmodelProperty);
        set => this.SetValue(ViewmodelProperty, value);
    }

    /// <summary>
    /// Initializes a new instance of the BarOrdersManagementControl class and sets up input restrictions for category and item
    /// fields.
    /// </summary>
    /// <remarks>The constructor enforces maximum character lengths for the category and item name
    /// text boxes to ensure valid user input. This helps prevent invalid data from being entered into the management
    /// interface.</remarks>
    public BarOrdersManagementControl()
    {
        this.InitializeComponent();
        // These caps apply to both the add and the edit box of each kind, since both write to the
        // same viewmodel field: 20 characters for categories and 25 for items.
        this.AddCategoryNameTextBox.MaxLength = 20;
        this.EditCategoryNameTextBox.MaxLength = 20;
        this.AddItemNameTextBox.MaxLength = 25;
        this.EditItemNameTextBox.MaxLength = 25;
    }

    /// <summary>
    /// Maps viewmodel status-error flag to InfoBar severity (red / green).
    /// </summary>
    /// <param name="isError">True when the last status is an error.</param>
    /// <returns>Error (red) or success (green).</returns>
    public static InfoBarSeverity ToSeverity(bool isError) =>
        isError ? InfoBarSeverity.Error : InfoBarSeverity.Success;

    /// <summary>
    /// Each Opening handler resets the shared edit fields on the viewmodel before the flyout
    /// appears, so add and edit never show stale text from each other.
    /// </summary>
    private void AddCategoryFlyout_Opening(object? sender, object e) => this.Viewmodel?.BeginAddCategory();

    private void EditCategoryFlyout_Opening(object? sender, object e) => this.Viewmodel?.BeginEditCategory();

    private void AddItemFlyout_Opening(object? sender, object e) => this.Viewmodel?.BeginAddItem();

    private void EditItemFlyout_Opening(object? sender, object e) => this.Viewmodel?.BeginEditItem();

    private void AddCategoryOk_Click(object sender, RoutedEventArgs e) => this.AddCategoryFlyout.Hide();

    private void EditCategoryOk_Click(object sender, RoutedEventArgs e) => this.EditCategoryFlyout.Hide();

    private void AddItemOk_Click(object sender, RoutedEventArgs e) => this.AddItemFlyout.Hide();

    private void EditItemOk_Click(object sender, RoutedEventArgs e) => this.EditItemFlyout.Hide();

    private void AddCategoryTextBox_KeyDown(object sender, KeyRoutedEventArgs e) =>
        CommitOnEnter(e, this.Viewmodel?.CommitAddCategoryCommand, this.AddCategoryFlyout);

    private void EditCategoryTextBox_KeyDown(object sender, KeyRoutedEventArgs e) =>
        CommitOnEnter(e, this.Viewmodel?.CommitEditCategoryCommand, this.EditCategoryFlyout);

    private void AddItemTextBox_KeyDown(object sender, KeyRoutedEventArgs e) =>
        CommitOnEnter(e, this.Viewmodel?.CommitAddItemCommand, this.AddItemFlyout);

    private void EditItemTextBox_KeyDown(object sender, KeyRoutedEventArgs e) =>
        CommitOnEnter(e, this.Viewmodel?.CommitEditItemCommand, this.EditItemFlyout);

    private static void CommitOnEnter(KeyRoutedEventArgs e, AsyncCommand? command, Flyout flyout)
    {
        // Every key other than Enter falls through untouched, so the text boxes still receive
        // normal typing.
        if (e.Key != Windows.System.VirtualKey.Enter)
        {
            return;
        }

        // Enter is marked handled even when the command can't run, so the keypress isn't routed
        // any further.
        e.Handled = true;
        // The flyout stays open when the commit is unavailable, so the user can correct the name
        // or price.
        if (command == null || !command.CanExecute())
        {
            return;
        }

        // The command runs before the flyout closes, matching the OK buttons, which execute their
        // bound command and then hide in the Click handler.
        command.Execute(null);
        flyout.Hide();
    }

    private void ItemsListView_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
    {
        // A double-tap on empty list space or with no viewmodel does nothing, so the edit flyout
        // never opens without an item to edit.
        if (this.Viewmodel?.SelectedItem == null)
        {
            return;
        }

        // The edit state is prepared here as well as in the Opening handler, so the fields are
        // filled before the flyout appears.
        this.Viewmodel.BeginEditItem();
        // The flyout is anchored to the Edit button, so it opens in the same place as a normal
        // button click.
        this.EditItemFlyout.ShowAt(this.EditItemButton);
    }
}
