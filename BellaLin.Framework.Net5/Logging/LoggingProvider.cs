using System;
using System.IO;
using BellaLin.Framework.Net5.Interfaces;
using NLog.Config;
using NLog.Targets;

namespace BellaLin.Framework.Net5.Logging
{
    /// <summary>Hands out named loggers backed by NLog and sets where each of them writes.</summary>
    public static class LoggingProvider
    {
        public static ILoggingService GetLogger(string name) => new NLogLoggingService(NLog.LogManager.GetLogger(name));

        public static ILoggingService GetClassLogger(Type type) => GetLogger(type.FullName);

        /// <summary>
        /// Each enabled logger writes its entries from the given level up to the file
        /// "&lt;name&gt;.log" in its location.
        /// </summary>
        public static void SetLoggingConfiguration(params (string name, string location, bool hideInViewer, LogLevel minLogLevelToDisplay, bool enableLogging)[] parameters)
        {
            var configuration = new LoggingConfiguration();
            foreach (var (name, location, _, minLevel, enable) in parameters)
            {
                if (!enable)
                    continue;
                var target = new FileTarget(name)
                {
                    FileName = Path.Combine(location, name + ".log"),
                    Layout = "${longdate} ${level:uppercase=true:padding=-5} ${message}${onexception:${newline}${exception:format=tostring}}"
                };
                configuration.AddRule(ToNLog(minLevel), NLog.LogLevel.Fatal, target, name, true);
            }
            NLog.LogManager.Configuration = configuration;
        }

        private static NLog.LogLevel ToNLog(LogLevel level) => level switch
        {
            LogLevel.None or LogLevel.Trace => NLog.LogLevel.Trace,
            LogLevel.Debug or LogLevel.DebugSource => NLog.LogLevel.Debug,
            LogLevel.Event or LogLevel.Info => NLog.LogLevel.Info,
            LogLevel.Warn => NLog.LogLevel.Warn,
            LogLevel.Error or LogLevel.ExceptionOnly => NLog.LogLevel.Error,
            _ => NLog.LogLevel.Fatal
        };
    }
}
