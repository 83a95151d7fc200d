using BM3Infrastructure.Enums;
using R = System.ValueTuple<BM3Infrastructure.Enums.CommunicationResult, string>;

namespace BellaLin.Bridgemate3.Client;

/// <summary>The bar menu the server offers at the tables: its items, each with its category and price, and the orders taken from it.</summary>
public partial class BM3
{
    public Task<(CommunicationResult status, string message, List<(string Category, string ItemName, decimal Price)> items)> GetBarMenuAsync()
        => Call<(CommunicationResult, string, List<(string, string, decimal)>)>(nameof(GetBarMenuAsync));
    public Task<R> PutBarMenuAsync(List<(string Category, string ItemName, decimal Price)> items) => Call<R>(nameof(PutBarMenuAsync), items);
    /// <summary>Deletes the server's bar orders: all, or only those the bar has processed.</summary>
    public Task<R> DeleteBarOrdersAsync(bool processedOnly) => Call<R>(nameof(DeleteBarOrdersAsync), processedOnly);
}
