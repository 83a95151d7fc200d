using System.Reflection;

namespace BellaLin.BCS.App
{
    /// <summary>Facts about the running program that the app server is told.</summary>
    public static class AppUtil
    {
        /// <summary>The program's version in three parts (major.minor.build).</summary>
        public static string Version3 => (Assembly.GetEntryAssembly() ?? typeof(AppUtil).Assembly).GetName().Version?.ToString(3) ?? "";
    }
}
