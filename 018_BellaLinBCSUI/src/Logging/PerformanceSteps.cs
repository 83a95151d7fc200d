using System;
using System.Diagnostics;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.UI.Logging
{
    /// <summary>
    /// One measured operation. Steps record the elapsed time of the segment since
    /// the previous step/start and the text lookups made during it; the total line
    /// covers the whole operation. Every line is handed to the supplied log callback.
    /// </summary>
    internal sealed class PerformanceSteps
    {
        private readonly string _operation;
        private readonly Action<string> _log;
        private readonly long _startLookups;
        private readonly long _startThrown;
        private long _lastElapsed;
        private long _lastLookups;
        private long _lastThrown;
        /// <summary>
        /// The stopwatch starts at construction, so the first Step covers the time since the object
        /// was made.
        /// </summary>
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public PerformanceSteps(string operation, Action<string> log)
        {
            _operation = operation;
            _log = log;
            // The lookup and thrown counters are global, so these baselines let each step and the
            // total report only the counts added since.
            _startLookups = _lastLookups = SafeResourceLoader.LookupCount;
            _startThrown = _lastThrown = SafeResourceLoader.ThrownCount;
        }

        public void Step(string step, string detail = "")
        {
            var elapsed = _stopwatch.ElapsedMilliseconds;
            var lookups = SafeResourceLoader.LookupCount;
            var thrown = SafeResourceLoader.ThrownCount;
            // Each step reports the difference since the previous step; e.g. steps at 40ms and
            // 95ms report 40ms and 55ms.
            Write(step, elapsed - _lastElapsed, lookups - _lastLookups, thrown - _lastThrown, detail);
            _lastElapsed = elapsed;
            _lastLookups = lookups;
            _lastThrown = thrown;
        }

        public void Total(string detail = "")
        {
            // Total measures from the start, not from the last step, and does not reset the step
            // baselines, so it can be called repeatedly.
            Write("TOTAL", _stopwatch.ElapsedMilliseconds, SafeResourceLoader.LookupCount - _startLookups, SafeResourceLoader.ThrownCount - _startThrown, detail);
        }

        private void Write(string step, long milliseconds, long lookups, long thrown, string detail)
        {
            _log($"{_operation} | {step}: {milliseconds}ms (text lookups {lookups}, thrown {thrown})"
                + (string.IsNullOrEmpty(detail) ? "" : " [" + detail + "]"));
        }
    }
}
