namespace BackgroundUpdater.Services
{
    /// <summary>
    /// Helpers for distinguishing HTTP/HTTPS URLs from local/UNC file-system paths.
    /// </summary>
    internal static class PathHelper
    {
        /// <summary>
        /// Returns true when <paramref name="path"/> is a UNC path (\\server\share\...)
        /// or a drive-letter path (C:\... / D:\...), i.e. a file-system location rather
        /// than an HTTP/HTTPS URL.
        /// </summary>
        public static bool IsFileBasedPath(string path)
        {
            // Null or empty is treated as a URL, so such a value falls through to the HTTP path.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            // UNC path: \\server\share
            if (path.StartsWith(@"\\"))
            {
                return true;
            }

            // Drive-letter path: C:\ or D:\ etc.
            if (path.Length >= 3 && char.IsLetter(path[0]) && path[1] == ':' && (path[2] == '\\' || path[2] == '/'))
            {
                return true;
            }

            return false;
        }
    }
}
