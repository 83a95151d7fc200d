namespace BellaLin.Framework.Net5.Interfaces
{
    /// <summary>A source of events of type <typeparamref name="TArgs"/> that consumers subscribe to.</summary>
    public interface IEventNotification<TArgs>
    {
        void Subscribe(IGlobalEventConsumer<TArgs> consumer);

        void Unsubscribe(IGlobalEventConsumer<TArgs> consumer);
    }

    public interface IGlobalEventConsumer<TArgs>
    {
        void Consume(TArgs args);
    }
}
