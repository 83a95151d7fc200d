using System;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.Framework.Net5.Logging
{
    /// <summary>An <see cref="ILoggingService"/> that writes through the NLog logger of the same name.</summary>
    public class NLogLoggingService : ILoggingService
    {
        private readonly NLog.Logger _logger;

        public NLogLoggingService(NLog.Logger logger) => _logger = logger;

        private void Write(NLog.LogLevel level, string format, object[] args, Exception exception = null)
        {
            if (!_logger.IsEnabled(level))
                return;
            var message = args == null || args.Length == 0 ? format : string.Format(format, args);
            _logger.Log(new NLog.LogEventInfo(level, _logger.Name, message) { Exception = exception });
        }

        public void Trace(string format, params object[] args) => Write(NLog.LogLevel.Trace, format, args);
        public void Debug(string format, params object[] args) => Write(NLog.LogLevel.Debug, format, args);
        public void Info(string format, params object[] args) => Write(NLog.LogLevel.Info, format, args);
        public void Warn(string format, params object[] args) => Write(NLog.LogLevel.Warn, format, args);
        public void Error(string format, params object[] args) => Write(NLog.LogLevel.Error, format, args);
        public void Fatal(string format, params object[] args) => Write(NLog.LogLevel.Fatal, format, args);
        public void Error(Exception exception) => Write(NLog.LogLevel.Error, exception.Message, null, exception);
        public void Fatal(Exception exception) => Write(NLog.LogLevel.Fatal, exception.Message, null, exception);
        public void Warn(Exception exception) => Write(NLog.LogLevel.Warn, exception.Message, null, exception);
        public void Error(Exception exception, string message) => Write(NLog.LogLevel.Error, message, null, exception);
        public void Fatal(Exception exception, string message) => Write(NLog.LogLevel.Fatal, message, null, exception);
    }
}
