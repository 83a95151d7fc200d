// Stands in for the WinUI XAML compiler's output, which is not in the repo (see XamlComponent.cs).
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class BarOrdersManagementControl
{
    Flyout AddCategoryFlyout, EditCategoryFlyout, AddItemFlyout, EditItemFlyout;
    Button EditItemButton;
    TextBox AddCategoryNameTextBox, EditCategoryNameTextBox, AddItemNameTextBox, EditItemNameTextBox;

    void InitializeComponent()
    {
        XamlComponent.Load(this, nameof(BarOrdersManagementControl));
        AddCategoryFlyout = (Flyout)FindName(nameof(AddCategoryFlyout));
        EditCategoryFlyout = (Flyout)FindName(nameof(EditCategoryFlyout));
        AddItemFlyout = (Flyout)FindName(nameof(AddItemFlyout));
        EditItemFlyout = (Flyout)FindName(nameof(EditItemFlyout));
        EditItemButton = (Button)FindName(nameof(EditItemButton));
        AddCategoryNameTextBox = (TextBox)FindName(nameof(AddCategoryNameTextBox));
        EditCategoryNameTextBox = (TextBox)FindName(nameof(EditCategoryNameTextBox));
        AddItemNameTextBox = (TextBox)FindName(nameof(AddItemNameTextBox));
        EditItemNameTextBox = (TextBox)FindName(nameof(EditItemNameTextBox));
        AddCategoryFlyout.Opening += AddCategoryFlyout_Opening;
        EditCategoryFlyout.Opening += EditCategoryFlyout_Opening;
        AddItemFlyout.Opening += AddItemFlyout_Opening;
        EditItemFlyout.Opening += EditItemFlyout_Opening;
        ((ListView)FindName("ItemsListView")).DoubleTapped += ItemsListView_DoubleTapped;
    }
}
