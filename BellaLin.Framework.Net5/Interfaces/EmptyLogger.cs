using System;

namespace BellaLin.Framework.Net5.Interfaces
{
    /// <summary>A logger that drops every entry.</summary>
    public class EmptyLogger : ILoggingService
    {
        public void Trace(string format, params object[] args) { }
        public void Debug(string format, params object[] args) { }
        public void Info(string format, params object[] args) { }
        public void Warn(string format, params object[] args) { }
        public void Error(string format, params object[] args) { }
        public void Fatal(string format, params object[] args) { }
        public void Error(Exception exception) { }
        public void Fatal(Exception exception) { }
    }
}
