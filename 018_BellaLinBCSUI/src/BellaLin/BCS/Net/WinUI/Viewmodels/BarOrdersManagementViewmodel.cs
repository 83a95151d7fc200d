using System.Collections;
using System.Globalization;
using System.Text.Json;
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
/// The menu is saved to and loaded from a file (its items as JSON), and the server's bar orders are deleted here.
/// </summary>
public class BarOrdersManagementViewmodel : NotifyingObjectWithLogging
{
    private static readonly JsonSerializerOptions MenuFile = new() { IncludeFields = true };
    private const string MenuFileExtension = ".json";
    private readonly BM3 _bm3;
    private readonly Func<Func<PickFileOptions, Task<string>>> _getPickFile;
    private readonly Func<Func<PickSaveOptions, Task<string>>> _getPickSaveFile;
    private readonly List<(string Category, string ItemName, decimal Price)> _menu = new();
    private string _selectedCategory;
    private BarItemRow _selectedItem;
    private string _editCategoryName = "";
    private string _editItemName = "";
    private string _editItemPriceText = "";
    private string _statusMessage = "";
    private bool _isStatusError;
    private bool _deleteProcessedOrdersOnly;

    /// <summary>The pickers are those of the main window; they are handed over for the menu files of the screen.</summary>
    public BarOrdersManagementViewmodel(BM3 bm3, Func<Func<PickFileOptions, Task<string>>> getPickFile,
        Func<Func<PickSaveOptions, Task<string>>> getPickSaveFile, ILoggingService debugLogger, ILoggingService errorLogger,
        ILoggingService performanceLogger)
        : base(debugLogger, errorLogger, performanceLogger)
    {
        _bm3 = bm3 ?? throw new ArgumentNullException(nameof(bm3));
        _getPickFile = getPickFile;
        _getPickSaveFile = getPickSaveFile;
        RefreshCommand = CommandManager.CreateAsyncCommand(RefreshAsync, () => true, AsyncCommandErrorHandler);
        CommitAddCategoryCommand = CommandManager.CreateAsyncCommand(CommitAddCategoryAsync,
            () => IsNewCategoryName(EditCategoryName), AsyncCommandErrorHandler);
        CommitEditCategoryCommand = CommandManager.CreateAsyncCommand(CommitEditCategoryAsync,
            () => SelectedCategory != null && IsNewCategoryName(EditCategoryName), AsyncCommandErrorHandler);
        CommitAddItemCommand = CommandManager.CreateAsyncCommand(CommitAddItemAsync,
            () => SelectedCategory != null && IsNewItemName(EditItemName, null) && TryGetPrice(out _), AsyncCommandErrorHandler);
        CommitEditItemCommand = CommandManager.CreateAsyncCommand(CommitEditItemAsync,
            () => SelectedItem != null && IsNewItemName(EditItemName, SelectedItem.Model.ItemName) && TryGetPrice(out _), AsyncCommandErrorHandler);
        DeleteCategoryCommand = CommandManager.CreateAsyncCommand(DeleteCategoryAsync, () => HasSelectedCategory, AsyncCommandErrorHandler, true, "",
            "Delete the category and its items");
        DeleteItemCommand = CommandManager.CreateAsyncCommand(DeleteItemAsync, () => HasSelectedItem, AsyncCommandErrorHandler, true, "",
            "Delete the item");
        MoveCategoryUpCommand = CommandManager.CreateAsyncCommand(() => MoveCategoryAsync(-1), () => CanMove(Categories, SelectedCategory, -1),
            AsyncCommandErrorHandler);
        MoveCategoryDownCommand = CommandManager.CreateAsyncCommand(() => MoveCategoryAsync(1), () => CanMove(Categories, SelectedCategory, 1),
            AsyncCommandErrorHandler);
        MoveItemUpCommand = CommandManager.CreateAsyncCommand(() => MoveItemAsync(-1), () => CanMove(ItemsOfSelectedCategory, SelectedItem, -1),
            AsyncCommandErrorHandler);
        MoveItemDownCommand = CommandManager.CreateAsyncCommand(() => MoveItemAsync(1), () => CanMove(ItemsOfSelectedCategory, SelectedItem, 1),
            AsyncCommandErrorHandler);
        SaveMenuCommand = CommandManager.CreateAsyncCommand(SaveMenuAsync, () => true, AsyncCommandErrorHandler);
        LoadMenuCommand = CommandManager.CreateAsyncCommand(LoadMenuAsync, () => true, AsyncCommandErrorHandler, true, "",
            "Load a menu from a file in place of the server's");
        DeleteOrdersCommand = CommandManager.CreateAsyncCommand(DeleteOrdersAsync, () => true, AsyncCommandErrorHandler, true, "",
            "Delete the server's bar orders");
        Categories.CollectionChanged += (_, _) =>
        {
            OnPropertyChanged(nameof(HasNoCategories));
            RaiseCommandStates();
        };
    }

    public AsyncCommand RefreshCommand { get; }
    public AsyncCommand CommitAddCategoryCommand { get; }
    public AsyncCommand CommitEditCategoryCommand { get; }
    public AsyncCommand CommitAddItemCommand { get; }
    public AsyncCommand CommitEditItemCommand { get; }
    public AsyncCommand DeleteCategoryCommand { get; }
    public AsyncCommand DeleteItemCommand { get; }
    public AsyncCommand MoveCategoryUpCommand { get; }
    public AsyncCommand MoveCategoryDownCommand { get; }
    public AsyncCommand MoveItemUpCommand { get; }
    public AsyncCommand MoveItemDownCommand { get; }
    public AsyncCommand SaveMenuCommand { get; }
    public AsyncCommand LoadMenuCommand { get; }
    public AsyncCommand DeleteOrdersCommand { get; }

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
            OnPropertyChanged(nameof(HasSelectedCategory));
            OnPropertyChanged(nameof(ItemsHeader));
            ShowItemsOfSelectedCategory(null);
        }
    }

    public bool HasNoCategories => Categories.Count == 0;

    public bool HasSelectedCategory => SelectedCategory != null;

    public bool HasSelectedItem => SelectedItem != null;

    public string ItemsHeader => SelectedCategory == null ? "Items" : $"Items of {SelectedCategory}";

    public BarItemRow SelectedItem
    {
        get => _selectedItem;
        set
        {
            _selectedItem = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(HasSelectedItem));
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

    /// <summary>The two choices of the orders deleted: all of them, or only those processed.</summary>
    public bool DeleteAllOrders
    {
        get => !DeleteProcessedOrdersOnly;
        set => DeleteProcessedOrdersOnly = !value;
    }

    public bool DeleteProcessedOrdersOnly
    {
        get => _deleteProcessedOrdersOnly;
        set { _deleteProcessedOrdersOnly = value; OnPropertyChanged(); OnPropertyChanged(nameof(DeleteAllOrders)); }
    }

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

    private async Task DeleteCategoryAsync()
    {
        _menu.RemoveAll(i => i.Category == SelectedCategory);
        Categories.Remove(SelectedCategory);
        SelectedCategory = Categories.FirstOrDefault();
        await PushAsync();
    }

    private async Task DeleteItemAsync()
    {
        _menu.Remove(Find(SelectedItem.Model.ItemName).Value);
        ShowItemsOfSelectedCategory(null);
        await PushAsync();
    }

    /// <summary>The menu lists its items category by category, in the order of the categories.</summary>
    private async Task MoveCategoryAsync(int step)
    {
        var category = SelectedCategory;
        var at = Categories.IndexOf(category);
        Categories.Move(at, at + step);
        // A list may drop its selection while its item moves.
        SelectedCategory = category;
        var items = Categories.SelectMany(c => _menu.Where(i => i.Category == c)).ToList();
        _menu.Clear();
        _menu.AddRange(items);
        await PushAsync();
    }

    private async Task MoveItemAsync(int step)
    {
        var places = Enumerable.Range(0, _menu.Count).Where(n => _menu[n].Category == SelectedCategory).ToList();
        var at = ItemsOfSelectedCategory.IndexOf(SelectedItem);
        var (from, to) = (places[at], places[at + step]);
        (_menu[from], _menu[to]) = (_menu[to], _menu[from]);
        ShowItemsOfSelectedCategory(SelectedItem.Model.ItemName);
        await PushAsync();
    }

    private async Task SaveMenuAsync()
    {
        var file = await _getPickSaveFile()(new PickSaveOptions
        {
            Title = "Save the bar menu",
            SettingsIdentifier = "BCS.BarMenu",
            SuggestedFileName = "Bar menu",
            FileTypeChoices = new Dictionary<string, IList<string>> { ["Bar menu"] = new[] { MenuFileExtension } }
        });
        if (string.IsNullOrWhiteSpace(file)) return;
        await File.WriteAllTextAsync(file, JsonSerializer.Serialize(_menu, MenuFile));
    }

    private async Task LoadMenuAsync()
    {
        var file = await _getPickFile()(new PickFileOptions
        {
            Title = "Load a bar menu",
            SettingsIdentifier = "BCS.BarMenu",
            FileTypeFilter = new[] { MenuFileExtension }
        });
        if (string.IsNullOrWhiteSpace(file)) return;
        var items = JsonSerializer.Deserialize<List<(string, string, decimal)>>(await File.ReadAllTextAsync(file), MenuFile);
        var result = await _bm3.PutBarMenuAsync(items);
        Report(result);
        if (result.Item1 == CommunicationResult.Success) await RefreshAsync();
    }

    private async Task DeleteOrdersAsync() => Report(await _bm3.DeleteBarOrdersAsync(DeleteProcessedOrdersOnly));

    private async Task PushAsync() => Report(await _bm3.PutBarMenuAsync(_menu.ToList()));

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

    /// <summary>Shows the server's message of a failed call, and clears the status after a successful one.</summary>
    private void Report((CommunicationResult Status, string Message) result)
        => Report(result.Status == CommunicationResult.Success ? "" : result.Message, result.Status != CommunicationResult.Success);

    private static bool CanMove(IList list, object selected, int step)
    {
        var at = list.IndexOf(selected);
        return at >= 0 && at + step >= 0 && at + step < list.Count;
    }

    private void RaiseCommandStates()
    {
        CommitAddCategoryCommand?.RaiseCanExecuteChanged();
        CommitEditCategoryCommand?.RaiseCanExecuteChanged();
        CommitAddItemCommand?.RaiseCanExecuteChanged();
        CommitEditItemCommand?.RaiseCanExecuteChanged();
        DeleteCategoryCommand?.RaiseCanExecuteChanged();
        DeleteItemCommand?.RaiseCanExecuteChanged();
        MoveCategoryUpCommand?.RaiseCanExecuteChanged();
        MoveCategoryDownCommand?.RaiseCanExecuteChanged();
        MoveItemUpCommand?.RaiseCanExecuteChanged();
        MoveItemDownCommand?.RaiseCanExecuteChanged();
    }
}
