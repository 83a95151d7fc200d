/*
 * Three subclasses narrow the persistent client by overriding its virtual operations:
 * ProducerClient turns off polling, ConsumerClient turns off producing, and
 * DisconnectedPollingClient turns off both. Each disabled operation returns Inactive at once
 * without touching the gate or the socket. SendAsync, PingAsync and ConnectAsync are not virtual,
 * so those stay as defined in the base class.
 */
namespace BellaLin.InterProcessCommunicationLibrary;

public class ProducerClient : PersistentTcpQueueClient
{
    public ProducerClient(string hostName, int portNumber, string owner)
        : base(hostName, portNumber, owner) { }

    public override async Task<InterprocessDTO> PollAsync(int connectTimeoutMs = 100, int? readTimeoutMs = null, bool pollLast = false, CancellationToken cancellationToken = default)
    {
        // Awaiting an already-completed task keeps the method async while letting it finish
        // synchronously.
        await Task.CompletedTask;
        return new InterprocessDTO { Command = InterProcessCommands.Inactive };
    }
}
public class ConsumerClient : PersistentTcpQueueClient
{
    public ConsumerClient(string hostName, int portNumber, string owner) 
        : base(hostName, portNumber, owner) { }

    public override async Task<InterprocessDTO> ProduceAsync(string payload, int connectTimeoutMs = 100, int? readTimeoutMs = null, CancellationToken cancellationToken = default)
    {
        await Task.CompletedTask;
        return new InterprocessDTO { Command = InterProcessCommands.Inactive };
    }
}

public class DisconnectedPollingClient : PersistentTcpQueueClient
{
    /// <summary>
    /// The empty host and port 0 are only stored by the base constructor; neither override here
    /// ever reaches ConnectAsync.
    /// </summary>
    public DisconnectedPollingClient(string owner)
        : base("", 0, owner) { }


    public override async Task<InterprocessDTO> PollAsync(int connectTimeoutMs = 100, int? readTimeoutMs = null, bool pollLast = false, CancellationToken cancellationToken = default)
    {
        await Task.CompletedTask;
        return new InterprocessDTO { Command = InterProcessCommands.Inactive };
    }

    public override async Task<InterprocessDTO> ProduceAsync(string payload, int connectTimeoutMs = 100, int? readTimeoutMs = null, CancellationToken cancellationToken = default)
    {
        await Task.CompletedTask;
        return new InterprocessDTO { Command = InterProcessCommands.Inactive };
    }
}
