using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.Bridgemate3.Client;
using BellaLin.Framework.Net5.Interfaces;
using Xunit;

/// <summary>The bar-orders screen of a Bridgemate 3 server over the server's stand-in, its menu file a temporary one.</summary>
public class BarOrdersTests
{
    private readonly Bm3USBDotNetService _server = new();
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"bcs-bar-menu-{Guid.NewGuid()}.json");

    private BarOrdersManagementViewmodel Screen()
    {
        var logger = new EmptyLogger();
        return new(new BM3(_server), () => _ => Task.FromResult(_file), () => _ => Task.FromResult(_file), logger, logger, logger);
    }

    [Fact]
    public async Task A_saved_menu_changed_on_the_screen_is_put_back_on_the_server_from_its_file()
    {
        List<(string, string, decimal)> menu = [("Drinks", "Beer", 3.5m), ("Drinks", "Wine", 4m), ("Drinks", "Cola", 2m), ("Food", "Soup", 5m)];
        var bm3 = new BM3(_server);
        await bm3.PutBarMenuAsync(menu);
        var screen = Screen();
        await screen.RefreshCommand.ExecuteAsync();
        await screen.SaveMenuCommand.ExecuteAsync();

        screen.SelectedItem = screen.ItemsOfSelectedCategory[0];
        await screen.DeleteItemCommand.ExecuteAsync();
        screen.SelectedItem = screen.ItemsOfSelectedCategory[1];
        await screen.MoveItemUpCommand.ExecuteAsync();
        screen.SelectedCategory = "Food";
        await screen.MoveCategoryUpCommand.ExecuteAsync();
        Assert.Equal([("Food", "Soup", 5m), ("Drinks", "Cola", 2m), ("Drinks", "Wine", 4m)], (await bm3.GetBarMenuAsync()).items);
        Assert.False(screen.MoveCategoryUpCommand.CanExecute());
        await screen.DeleteCategoryCommand.ExecuteAsync();
        Assert.Equal(("Drinks", "Items of Drinks"), (screen.SelectedCategory, screen.ItemsHeader));

        await screen.LoadMenuCommand.ExecuteAsync();
        Assert.Equal(menu, (await bm3.GetBarMenuAsync()).items);
        Assert.Equal(["Drinks", "Food"], screen.Categories);
        Assert.Equal(["Beer", "Wine", "Cola"], screen.ItemsOfSelectedCategory.Select(r => r.Model.ItemName));
        File.Delete(_file);
    }

    [Fact]
    public async Task Deleting_orders_takes_the_processed_ones_or_all()
    {
        _server.BarOrders.AddRange([("Beer", true), ("Wine", false)]);
        var screen = Screen();

        screen.DeleteProcessedOrdersOnly = true;
        await screen.DeleteOrdersCommand.ExecuteAsync();
        Assert.Equal([("Wine", false)], _server.BarOrders);
        screen.DeleteAllOrders = true;
        await screen.DeleteOrdersCommand.ExecuteAsync();
        Assert.Empty(_server.BarOrders);
    }
}
