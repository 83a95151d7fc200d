namespace BellaLin.Framework.Net5.Interfaces
{
    /// <summary>Levels of a log entry; the synonyms the callers use share one value.</summary>
    public enum LogLevel
    {
        None,
        Trace,
        Verbose = Trace,
        Debug,
        DebugSource,
        Event,
        Info,
        Information = Info,
        IMPORTANT = Info,
        Warn,
        Warning = Warn,
        Error,
        Exception = Error,
        ExceptionOnly,
        Fatal,
        Critical = Fatal
    }
}
