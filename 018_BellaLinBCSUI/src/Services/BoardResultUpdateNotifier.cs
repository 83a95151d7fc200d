using BellaLin.BCS.Net.Application.Common.Notification;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.UI.Services;

/// <summary>Keeps the consumers of the board-in-round updates of one section.</summary>
public class BoardResultUpdateNotifier : IEventNotification<BoardInRoundUpdateEventArgs>
{
    private readonly List<IGlobalEventConsumer<BoardInRoundUpdateEventArgs>> _consumers = new();

    public void Subscribe(IGlobalEventConsumer<BoardInRoundUpdateEventArgs> consumer)
    {
        lock (_consumers) _consumers.Add(consumer);
    }

    public void Unsubscribe(IGlobalEventConsumer<BoardInRoundUpdateEventArgs> consumer)
    {
        lock (_consumers) _consumers.Remove(consumer);
    }
}
