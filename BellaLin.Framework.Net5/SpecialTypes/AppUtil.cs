using System;
using System.Reflection;

namespace BellaLin.Framework.Net5.SpecialTypes
{
    public static class AppUtil
    {
        /// <summary>The local application data folder of the current user.</summary>
        public static string LocalAppData => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>The program's version as major.minor.build.</summary>
        public static string Version3 => (Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0, 0)).ToString(3);
    }
}
