using System;

namespace BellaLin.Framework.Net5.Interfaces
{
    public interface ILoggingService
    {
        void Trace(string format, params object[] args);
        void Debug(string format, params object[] args);
        void Info(string format, params object[] args);
        void Warn(string format, params object[] args);
        void Error(string format, params object[] args);
        void Fatal(string format, params object[] args);
        void Error(Exception exception);
        void Fatal(Exception exception);

        void Warn(Exception exception) => Warn(exception.ToString());
        void Error(Exception exception, string message) => Error(message + Environment.NewLine + exception);
        void Fatal(Exception exception, string message) => Fatal(message + Environment.NewLine + exception);
        void Error(Type source, Exception exception) => Error(exception, source.FullName);
    }

    /// <summary>A logger that also takes the source and category of each entry.</summary>
    public interface ILoggingService<TSource, TCategory> : ILoggingService
    {
        void Trace(TSource source, TCategory category, string message);
        void Debug(TSource source, TCategory category, string message);
        void Info(TSource source, TCategory category, string message);
        void Warn(TSource source, TCategory category, string message);
        void Error(TSource source, TCategory category, string message);
        void Fatal(TSource source, TCategory category, string message);
    }
}
