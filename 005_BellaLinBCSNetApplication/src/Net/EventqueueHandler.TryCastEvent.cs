using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;

namespace BellaLin.BCS.Net.Application.Net;

public partial class EventqueueHandler
{
    /// <summary>Casts an event to the class its type names; a mismatch is logged and gives false.</summary>
    private bool TryCastEvent<T>(EventQueueItem e, out T? item) where T : EventQueueItem
    {
        item = e as T;
        if (item is null)
            LogWrongEventqueueType(e.Type, e.Source);
        return item is not null;
    }
}
