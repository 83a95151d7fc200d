/*
 * Turns every logging call into a call to Viewmodel.AddToLog, adding the level that matches the
 * method. Calls that carry only a format string tag the entry with B3I_Source.BCS and the category
 * given to the constructor. The overloads that take a source and category pass them through
 * unchanged. No level is filtered here, since every Is*Enabled property returns true.
 */
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.UI.Logging;

/// <summary>
/// Logger implementation that forwards log entries to the ViewModel's logging method
/// </summary>
public class RelayLogger : ILoggingService<B3I_Source, LogCategory>
{
    /// <summary>
    /// Receives every entry; the constructor rejects null with ArgumentNullException, so later
    /// calls can use it without checks.
    /// </summary>
    private readonly Viewmodel _viewmodel;
    /// <summary>
    /// Category used by all overloads that take no category, fixed for the logger's lifetime.
    /// </summary>
    private readonly LogCategory _defaultLogCategory;

    public RelayLogger(Viewmodel viewmodel, LogCategory defaultLogCategory)
    {
        _viewmodel = viewmodel ?? throw new ArgumentNullException(nameof(viewmodel));
        _defaultLogCategory = defaultLogCategory;
    }

    #region ILoggingService Implementation

    public string Name { get; } = "RelayLogger";

    public bool IsDebugEnabled => true;

    public bool IsErrorEnabled => true;

    public bool IsFatalEnabled => true;

    public bool IsInfoEnabled => true;

    public bool IsTraceEnabled => true;

    public bool IsWarnEnabled => true;

    public bool SupportsDynamicLoggingPath { get; } = false;

    public void Debug(string format, params object[] args)
    {
        // The format string is filled with the arguments when any are given; otherwise it is logged as it stands.
        _viewmodel.AddToLog(args is { Length: > 0 } ? string.Format(format, args) : format, B3I_Source.BCS, _defaultLogCategory, LogLevel.Debug);
    }

    /// <summary>
    /// Only the exception's Message reaches the log; the exception object itself is not passed,
    /// unlike the source-and-category overloads below, which hand over ex as well.
    /// </summary>
    public void Error(Exception exception)
    {
        _viewmodel.AddToLog(exception.Message, B3I_Source.BCS, _defaultLogCategory, LogLevel.Error);
    }

    /// <summary>
    /// A null args array fails the pattern test, and the format is logged unchanged; with args,
    /// string.Format throws FormatException on a malformed placeholder, while Error("Board {0}
    /// failed", 7) logs Board 7 failed.
    /// </summary>
    public void Error(string format, params object[] args)
    {
        _viewmodel.AddToLog(args is { Length: > 0 } ? string.Format(format, args) : format, B3I_Source.BCS, _defaultLogCategory, LogLevel.Error);
    }

    public void Fatal(Exception exception)
    {
        _viewmodel.AddToLog(exception.Message, B3I_Source.BCS, _defaultLogCategory, LogLevel.Fatal);
    }

    public void Fatal(string format, params object[] args)
    {
        _viewmodel.AddToLog(args is { Length: > 0 } ? string.Format(format, args) : format, B3I_Source.BCS, _defaultLogCategory, LogLevel.Fatal);
    }

    public void Info(string format, params object[] args)
    {
        _viewmodel.AddToLog(args is { Length: > 0 } ? string.Format(format, args) : format, B3I_Source.BCS, _defaultLogCategory, LogLevel.Info);
    }

    public void Trace(string format, params object[] args)
    {
        _viewmodel.AddToLog(args is { Length: > 0 } ? string.Format(format, args) : format, B3I_Source.BCS, _defaultLogCategory, LogLevel.Trace);
    }

    public void Warn(string format, params object[] args)
    {
        _viewmodel.AddToLog(args is { Length: > 0 } ? string.Format(format, args) : format, B3I_Source.BCS, _defaultLogCategory, LogLevel.Warn);
    }

    public event EventHandler<string>? MessageLogged;

    #endregion

    #region ILoggingService<B3I_Source, LogCategory> Implementation

    /// <summary>
    /// These overloads take source and category from the caller instead of the defaults, so an
    /// entry from another source keeps its own tag.
    /// </summary>
    public void Trace(B3I_Source source, LogCategory category, string message)
    {
        _viewmodel.AddToLog(message, source, category, LogLevel.Trace);
    }

    public void Debug(B3I_Source source, LogCategory category, string message)
    {
        _viewmodel.AddToLog(message, source, category, LogLevel.Debug);
    }

    public void Info(B3I_Source source, LogCategory category, string message)
    {
        _viewmodel.AddToLog(message, source, category, LogLevel.Info);
    }

    public void Warn(B3I_Source source, LogCategory category, string message)
    {
        _viewmodel.AddToLog(message, source, category, LogLevel.Warn);
    }

    public void Warn(B3I_Source source, LogCategory category, Exception ex)
    {
        // The exception is handed to AddToLog along with its Message, so the view model receives
        // both.
        _viewmodel.AddToLog(ex.Message, source, category, LogLevel.Warn, ex);
    }

    public void Error(B3I_Source source, LogCategory category, string message)
    {
        _viewmodel.AddToLog(message, source, category, LogLevel.Error);
    }

    public void Error(B3I_Source source, LogCategory category, Exception ex)
    {
        _viewmodel.AddToLog(ex.Message, source, category, LogLevel.Error, ex);
    }

    public void Fatal(B3I_Source source, LogCategory category, string message)
    {
        _viewmodel.AddToLog(message, source, category, LogLevel.Fatal);
    }

    public void Fatal(B3I_Source source, LogCategory category, Exception ex)
    {
        _viewmodel.AddToLog(ex.Message, source, category, LogLevel.Fatal, ex);
    }

    #endregion
}
