using System;
using System.IO;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using Xunit;

public class LoggingConfigurationTests
{
    [Fact]
    public void ConfiguredLoggers_WriteTheirFilesInTheConfiguredFolder_FromTheirLevelUp()
    {
        var folder = Path.Combine(Path.GetTempPath(), "fwlog-" + Guid.NewGuid().ToString("N"));
        try
        {
            // The shape App.SetLoggingPaths passes.
            (string name, string location, bool hideInViewer, LogLevel minLogLevelToDisplay, bool enableLogging)[] parameters =
            [
                ("DebugLogger", folder, true, LogLevel.Debug, true),
                ("ErrorLogger", folder, true, LogLevel.Error, true),
                ("BM2ByteLogger", folder, true, LogLevel.Debug, false)
            ];
            LoggingProvider.SetLoggingConfiguration(parameters);

            var debug = LoggingProvider.GetLogger("DebugLogger");
            var error = LoggingProvider.GetLogger("ErrorLogger");
            new CompositeLogger(debug, error).Error(new InvalidOperationException("boom {1}"));
            error.Warn("below the error level");
            debug.Trace("below the debug level");
            debug.Debug("value {0}", 7);
            LoggingProvider.GetLogger("BM2ByteLogger").Debug("disabled");
            NLog.LogManager.Flush();

            var debugText = File.ReadAllText(Path.Combine(folder, "DebugLogger.log"));
            var errorText = File.ReadAllText(Path.Combine(folder, "ErrorLogger.log"));
            Assert.Contains("boom {1}", debugText);
            Assert.Contains("value 7", debugText);
            Assert.DoesNotContain("below the debug level", debugText);
            Assert.Contains("boom {1}", errorText);
            Assert.DoesNotContain("below the error level", errorText);
            Assert.False(File.Exists(Path.Combine(folder, "BM2ByteLogger.log")));
        }
        finally
        {
            NLog.LogManager.Configuration = null;
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
