using System.IO;

namespace BellaLin.Framework.Net5.IO
{
    public static class FileExtensions
    {
        /// <summary>Creates the directory when it is missing.</summary>
        public static void EnsureDirectory(this string path) => Directory.CreateDirectory(path);

        /// <summary>Creates the directory that is to hold the file <paramref name="path"/> when it is missing.</summary>
        public static void EnsureBaseDirectory(string path)
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
        }
    }
}
