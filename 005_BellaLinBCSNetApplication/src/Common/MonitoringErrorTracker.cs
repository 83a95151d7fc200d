/*
 * Records monitoring errors in a concurrent queue that is drained in arrival order, and counts
 * retry attempts per key up to a limit. Add stamps each error with local time and copies its items
 * into a list, and TakeAll empties the queue and returns what it held.
 */
namespace BellaLin.BCS.Net.Application.Common;

public sealed record MonitoringError(
    MonitoringErrorKind Kind,
    DateTime Time,
    string Subject,
    IReadOnlyList<string> Items,
    string Reason)
{
    /// <summary>
    /// Every kind except ScoringGroupUpdateDiscarded counts as blocking.
    /// </summary>
    public bool IsBlocking =>
        Kind != MonitoringErrorKind.ScoringGroupUpdateDiscarded;
}

public sealed class MonitoringErrorCollector
{
    private readonly System.Collections.Concurrent.ConcurrentQueue<MonitoringError> _errors = new();

    public void Add(
        MonitoringErrorKind kind,
        string subject,
        IEnumerable<string> items,
        string reason)
    {
        _errors.Enqueue(new(
            kind,
            DateTime.Now,
            subject,
            items.ToList(),
            reason));
    }

    public List<MonitoringError> TakeAll()
    {
        var errors = new List<MonitoringError>();

        // Errors enqueued while draining may also be taken in this call.
        while (_errors.TryDequeue(out var error))
            errors.Add(error);

        return errors;
    }
}

public sealed class AttemptCounter<TKey>(int maximumAttempts)
    where TKey : notnull
{
    private readonly Dictionary<TKey, int> _attempts = [];

    public int MaximumAttempts { get; } = maximumAttempts;

    public bool RetryLater(TKey key, out int attempts)
    {
        // A key never seen before starts at zero, so its first call yields 1.
        attempts = _attempts.GetValueOrDefault(key) + 1;

        // With a maximum of 3, calls give 1 true, 2 true, then 3 false.
        if (attempts < MaximumAttempts)
        {
            _attempts[key] = attempts;
            return true;
        }

        // Giving up clears the count, so the next call for this key starts over at 1.
        _attempts.Remove(key);

        return false;
    }

    public void Reset(TKey key)
    {
        _attempts.Remove(key);
    }
}
