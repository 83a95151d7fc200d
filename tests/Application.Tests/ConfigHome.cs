using System.Runtime.CompilerServices;

namespace Application.Tests;

/// <summary>Off Windows the settings kept in the registry go to a file of the config folder: here a temporary one, not the user's.</summary>
internal static class ConfigHome
{
    [ModuleInitializer]
    internal static void UseTemporaryFolder() => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
}
