using System;
using System.Diagnostics;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.Framework.Net5.Extensions
{
    public static class LoggingExtensions
    {
        /// <summary>Traces the start of <paramref name="name"/>; disposing the result traces its end with the time it took.</summary>
        public static IDisposable TraceWithDuration(this ILoggingService logger, string name) => new DurationScope(logger, name);

        private sealed class DurationScope : IDisposable
        {
            private readonly ILoggingService _logger;
            private readonly string _name;
            private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

            public DurationScope(ILoggingService logger, string name)
            {
                _logger = logger;
                _name = name;
                logger.Trace($"Enter {name}");
            }

            public void Dispose() => _logger.Trace($"Leave {_name} after {_stopwatch.ElapsedMilliseconds} ms");
        }
    }
}
