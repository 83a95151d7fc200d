using System;
using System.Threading;
using System.Threading.Tasks;

namespace BellaLin.Framework.Net5.Threading
{
    /// <summary>
    /// Lets one holder at a time access a server. A request waits at most its time-out (the gate's
    /// own time-out when none is given) and gives up when the cancellation token is cancelled.
    /// </summary>
    public class ServerAccessGate
    {
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private readonly int _timeOut;
        private readonly Func<CancellationToken> _cancellationToken;

        public ServerAccessGate(int timeOut) : this(timeOut, () => CancellationToken.None) { }

        public ServerAccessGate(int timeOut, Func<CancellationToken> cancellationToken)
        {
            _timeOut = timeOut;
            _cancellationToken = cancellationToken;
        }

        /// <summary>The caller that holds the gate, or null when it is free.</summary>
        public string CurrentHolder { get; private set; }

        public bool IsHeld => _semaphore.CurrentCount == 0;

        public async Task<bool> GetServerAccessAsync(int? timeOut = null, string caller = "")
        {
            try
            {
                if (!await _semaphore.WaitAsync(timeOut ?? _timeOut, _cancellationToken()).ConfigureAwait(false))
                    return false;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            CurrentHolder = caller;
            return true;
        }

        public bool GetServerAccess(int? timeOut = null, string caller = "")
        {
            try
            {
                if (!_semaphore.Wait(timeOut ?? _timeOut, _cancellationToken()))
                    return false;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            CurrentHolder = caller;
            return true;
        }

        /// <summary>Frees the gate; releasing a free gate does nothing.</summary>
        public void ReleaseServerAccess()
        {
            lock (_semaphore)
            {
                if (_semaphore.CurrentCount > 0)
                    return;
                CurrentHolder = null;
                _semaphore.Release();
            }
        }

        /// <summary>Throws when the gate is not held, i.e. when a caller works on the server without access.</summary>
        public void ThrowOnUnlockedServer()
        {
            if (!IsHeld)
                throw new InvalidOperationException("The server is accessed without holding the server access gate.");
        }
    }
}
