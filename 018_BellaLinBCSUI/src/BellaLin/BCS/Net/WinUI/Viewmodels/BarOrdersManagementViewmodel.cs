using System.Globalization;
using BellaLin.BCS.UI.Pickers;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.Net.WinUI.Viewmodels;

/// <summary>
/// The bar menu of a Bridgemate 3 server: its categories and their items with prices. The menu is read from the
/// server, and every change is written back to it. A category shows only while it holds items or was added here.
/// </summary>
public class BarOrdersManagementViewmodel : NotifyingObjectWithLogging
{
    private readonly BM3 _bm3;
    private readonly List<(string Category, string ItemName, decimal Price)> _menu = new();
    private string _selectedCategory;
    private BarItemRow _selectedItem;
    private string _editCategoryName = "";
    private string _editItemName = "";
    private string _editItemPriceText = "";
    private string _statusMessage = "";
    private bool _isStatusError;

    /// <summary>The pickers are those of the main window; they are handed over for the menu files of the screen.</summary>
    public BarOrdersManagementViewmodel(BM3 bm3, Func<Func<PickFileOptions, Task<string>>> getPickFile,
        Func<Func<PickSaveOptions, Task<string>>> getPickSaveFile, ILoggingService debugLogger, ILoggingService errorLogger,
        ILoggingService performanceLogger)
        : base(debugLogger, errorLogger, performanceLogger)
    {
        _bm3 = bm3 ?? throw new ArgumentNullException(nameof(bm3));
        RefreshCommand = CommandManager.CreateAsyncCommand(RefreshAsync, () => true, AsyncCommandErrorHandler);
        CommitAddCategoryCommand = CommandManager.CreateAsyncCommand(CommitAddCategoryAsync,
            () => IsNewCategoryName(EditCategoryName), AsyncCommandErrorHandler);
        CommitEditCategoryCommand = CommandManager.CreateAsyncCommand(CommitEditCategoryAsync,
            () => SelectedCategory != null && IsNewCategoryName(EditCategoryName), AsyncCommandErrorHandler);
        CommitAddItemCommand = CommandManager.CreateAsyncCommand(CommitAddItemAsync,
            () => SelectedCategory != null && IsNewItemName(EditItemName, null) && TryGetPrice(out _), AsyncCommandErrorHandler);
        CommitEditItemCommand = CommandManager.CreateAsyncCommand(CommitEditItemAsync,
            () => SelectedItem != null && IsNewItemName(EditItemName, SelectedItem.Model.ItemName) && TryGetPrice(out _), AsyncCommandErrorHandler);
    }

    public AsyncCommand RefreshCommand { get; }
    public AsyncCommand CommitAddCategoryCommand { get; }
    public AsyncCommand CommitEditCategoryCommand { get; }
    public AsyncCommand CommitAddItemCommand { get; }
    public AsyncCommand CommitEditItemCommand { get; }

    public RangeObservableCollection<string> Categories { get; } = new();
    public RangeObservableCollection<BarItemRow> ItemsOfSelectedCategory { get; } = new();

    public string SelectedCategory
    {
        get => _selectedCategory;
        set
        {
            if (value == _selectedCategory) return;
            _selectedCategory = value;
            OnPropertyChanged();
            ShowItemsOfSelectedCategory(null);
        }
    }

    public BarItemRow SelectedItem
    {
        get => _selectedItem;
        set
        {
            _selectedItem = value;
            OnPropertyChanged();
            RaiseCommandStates();
        }
    }

    public string EditCategoryName
    {
        get => _editCategoryName;
        set { _editCategoryName = value ?? ""; OnPropertyChanged(); RaiseCommandStates(); }
    }

    public string EditItemName
    {
        get => _editItemName;
        set { _editItemName = value ?? ""; OnPropertyChanged(); RaiseCommandStates(); }
    }

    public string EditItemPriceText
    {
        get => _editItemPriceText;
        set { _editItemPriceText = value ?? ""; OnPropertyChanged(); RaiseCommandStates(); }
    }

    public string StatusMessage
    {
        get => _statusMessage;
        private set { _statusMessage = value; OnPropertyChanged(); OnPropertyChanged(nameof(HasStatusMessage)); }
    }

    public bool HasStatusMessage => !string.IsNullOrEmpty(StatusMessage);

    public bool IsStatusError
    {
        get => _isStatusError;
        private set { _isStatusError = value; OnPropertyChanged(); }
    }

    public void BeginAddCategory() => EditCategoryName = "";

    public void BeginEditCategory() => EditCategoryName = SelectedCategory ?? "";

    public void BeginAddItem()
    {
        EditItemName = "";
        EditItemPriceText = "";
    }

    public void BeginEditItem()
    {
        var item = Find(SelectedItem?.Model.ItemName);
        EditItemName = item?.ItemName ?? "";
        EditItemPriceText = item?.Price.ToString("0.00", CultureInfo.CurrentCulture) ?? "";
    }

    private async Task RefreshAsync()
    {
        var (status, message, items) = await _bm3.GetBarMenuAsync();
        if (status != CommunicationResult.Success)
        {
            Report(message, true);
            return;
        }

        _menu.Clear();
        _menu.AddRange(items);
        // Categories added here without items yet stay listed after a refresh.
        var categories = Categories.Where(c => !_menu.Any(i => i.Category == c)).ToList();
        Categories.Clear();
        Categories.AddRange(_menu.Select(i => i.Category).Distinct().Concat(categories));
        if (!Categories.Contains(SelectedCategory))
        {
            SelectedCategory = Categories.FirstOrDefault();
        }
        ShowItemsOfSelectedCategory(SelectedItem?.Model.ItemName);
        Report("", false);
    }

    private Task CommitAddCategoryAsync()
    {
        var name = EditCategoryName.Trim();
        Categories.Add(name);
        SelectedCategory = name;
        return Task.CompletedTask;
    }

    private async Task CommitEditCategoryAsync()
    {
        var oldName = SelectedCategory;
        var name = EditCategoryName.Trim();
        for (var i = 0; i < _menu.Count; i++)
        {
            if (_menu[i].Category == oldName) _menu[i] = _menu[i] with { Category = name };
        }
        Categories[Categories.IndexOf(oldName)] = name;
        SelectedCategory = name;
        await PushAsync();
    }

    private async Task CommitAddItemAsync()
    {
        TryGetPrice(out var price);
        var name = EditItemName.Trim();
        _menu.Add((SelectedCategory, name, price));
        ShowItemsOfSelectedCategory(name);
        await PushAsync();
    }

    private async Task CommitEditItemAsync()
    {
        TryGetPrice(out var price);
        var name = EditItemName.Trim();
        var index = _menu.FindIndex(i => i.Category == SelectedCategory && i.ItemName == SelectedItem.Model.ItemName);
        _menu[index] = (SelectedCategory, name, price);
        ShowItemsOfSelectedCategory(name);
        await PushAsync();
    }

    private async Task PushAsync()
    {
        var (status, message) = await _bm3.PutBarMenuAsync(_menu.ToList());
        Report(status == CommunicationResult.Success ? "" : message, status != CommunicationResult.Success);
    }

    private void ShowItemsOfSelectedCategory(string selectedItemName)
    {
        ItemsOfSelectedCategory.Clear();
        ItemsOfSelectedCategory.AddRange(_menu.Where(i => i.Category == SelectedCategory)
            .Select(i => new BarItemRow(new BarItemModel { ItemName = i.ItemName }, i.Price.ToString("0.00", CultureInfo.CurrentCulture))));
        SelectedItem = ItemsOfSelectedCategory.FirstOrDefault(r => r.Model.ItemName == selectedItemName);
    }

    private (string Category, string ItemName, decimal Price)? Find(string itemName)
        => _menu.Where(i => i.Category == SelectedCategory && i.ItemName == itemName).Select(i => ((string, string, decimal)?)i).FirstOrDefault();

    private bool IsNewCategoryName(string name) => !string.IsNullOrWhiteSpace(name) && !Categories.Contains(name.Trim());

    /// <summary>An item name is new when no other item of the selected category has it; the edited item may keep its own.</summary>
    private bool IsNewItemName(string name, string ownName)
        => !string.IsNullOrWhiteSpace(name) && (name.Trim() == ownName || Find(name.Trim()) == null);

    private bool TryGetPrice(out decimal price)
        => decimal.TryParse(EditItemPriceText, NumberStyles.Number, CultureInfo.CurrentCulture, out price) && price >= 0;

    private void Report(string message, bool isError)
    {
        StatusMessage = message;
        IsStatusError = isError;
    }

    private void RaiseCommandStates()
    {
        CommitAddCategoryCommand?.RaiseCanExecuteChanged();
        CommitEditCategoryCommand?.RaiseCanExecuteChanged();
        CommitAddItemCommand?.RaiseCanExecuteChanged();
        CommitEditItemCommand?.RaiseCanExecuteChanged();
    }
}
