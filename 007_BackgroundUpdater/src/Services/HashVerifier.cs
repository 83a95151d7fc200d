using System;
using System.IO;
using System.Security.Cryptography;

namespace BackgroundUpdater.Services
{
    /// <summary>
    /// Computes SHA-256 hashes and verifies files against an expected hash.
    /// </summary>
    public static class HashVerifier
    {
        /// <summary>
        /// Returns true when the SHA-256 hash of <paramref name="filePath"/> matches
        /// <paramref name="expectedSha256Hex"/> (case-insensitive hex comparison).
        /// </summary>
        /// <param name="filePath">File whose hash should be computed.</param>
        /// <param name="expectedSha256Hex">Expected SHA-256 hash, in hex.</param>
        public static bool Verify(string filePath, string expectedSha256Hex)
        {
            // An empty expected hash is rejected rather than compared. Otherwise a missing hash
            // could never match and would look like a corrupted file.
            if (string.IsNullOrEmpty(expectedSha256Hex))
            {
                throw new ArgumentException("Expected hash must not be empty.", nameof(expectedSha256Hex));
            }

            using (var sha256 = SHA256.Create())
            using (var stream = File.OpenRead(filePath))
            {
                var hash = sha256.ComputeHash(stream);
                // BitConverter produces uppercase hex with dashes, such as "AB-CD-...". Removing
                // the dashes gives the 64-character form used in the manifest.
                var actualHex = BitConverter.ToString(hash).Replace("-", string.Empty);
                // The ordinal case-insensitive comparison accepts both upper- and lowercase hex
                // from the manifest.
                return string.Equals(actualHex, expectedSha256Hex, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
