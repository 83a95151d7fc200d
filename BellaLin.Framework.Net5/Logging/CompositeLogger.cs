using System;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.Framework.Net5.Logging
{
    /// <summary>Passes every entry on to each of the given loggers.</summary>
    public class CompositeLogger : ILoggingService
    {
        private readonly ILoggingService[] _loggers;

        public CompositeLogger(params ILoggingService[] loggers) => _loggers = loggers;

        private void Each(Action<ILoggingService> log)
        {
            foreach (var logger in _loggers)
                log(logger);
        }

        public void Trace(string format, params object[] args) => Each(l => l.Trace(format, args));
        public void Debug(string format, params object[] args) => Each(l => l.Debug(format, args));
        public void Info(string format, params object[] args) => Each(l => l.Info(format, args));
        public void Warn(string format, params object[] args) => Each(l => l.Warn(format, args));
        public void Error(string format, params object[] args) => Each(l => l.Error(format, args));
        public void Fatal(string format, params object[] args) => Each(l => l.Fatal(format, args));
        public void Error(Exception exception) => Each(l => l.Error(exception));
        public void Fatal(Exception exception) => Each(l => l.Fatal(exception));
        public void Warn(Exception exception) => Each(l => l.Warn(exception));
        public void Error(Exception exception, string message) => Each(l => l.Error(exception, message));
        public void Fatal(Exception exception, string message) => Each(l => l.Fatal(exception, message));
    }
}
