using System;
using System.Diagnostics;

namespace ProcessUtilities
{
    public static class FileUtil
    {
        /// <summary>Starts the program with the arguments; false when it could not be started.</summary>
        public static bool StartProcess(string fileName, string arguments, string workingDirectory = null)
        {
            try
            {
                return Process.Start(new ProcessStartInfo(fileName, arguments) { WorkingDirectory = workingDirectory ?? string.Empty }) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
