using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using BackgroundUpdater.Abstractions;
using BackgroundUpdater.Models;

namespace BackgroundUpdater.Services
{
    /// <summary>
    /// Fetches and parses the <see cref="UpdateManifest"/> from a remote server
    /// (HTTP/HTTPS) or from a local/UNC file share path.
    /// </summary>
    internal class ManifestFetcher
    {
        private readonly HttpClient _httpClient;
        private readonly IUpdateLogger _logger;

        public ManifestFetcher(HttpClient httpClient, IUpdateLogger logger)
        {
            // No null check here, because file-based manifests never touch the HttpClient. An HTTP
            // location with a null client fails when the request is sent.
            _httpClient = httpClient;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Fetches the manifest. <paramref name="manifestFileName"/> is appended to
        /// <paramref name="serverBaseUrl"/> to form the full location.
        /// </summary>
        /// <returns>The parsed manifest. Throws <see cref="ManifestNotFoundException"/>
        /// when the manifest does not exist at the location.</returns>
        public async Task<UpdateManifest> FetchAsync(string serverBaseUrl, string manifestFileName, CancellationToken cancellationToken)
        {
            var fullPath = serverBaseUrl.TrimEnd('/', '\\') + "/" + manifestFileName;

            if (PathHelper.IsFileBasedPath(serverBaseUrl))
            {
                // Forward slashes are turned into backslashes so a share path written with either
                // separator becomes a Windows path.
                var localPath = fullPath.Replace('/', '\\');
                return FetchFromFile(localPath);
            }

            _logger.LogInfo($"Fetching update manifest from {fullPath}");

            using (var response = await _httpClient.GetAsync(fullPath, cancellationToken).ConfigureAwait(false))
            {
                // Only 404 and 410 mean the manifest is absent. Any other failure status throws
                // HttpRequestException from EnsureSuccessStatusCode, so callers can tell "no
                // release" apart from a server error.
                if (response.StatusCode == HttpStatusCode.NotFound ||
                    response.StatusCode == HttpStatusCode.Gone)
                {
                    throw new ManifestNotFoundException($"Manifest not found ({(int)response.StatusCode}): {fullPath}");
                }

                response.EnsureSuccessStatusCode();

                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return DeserializeManifest(json);
            }
        }

        private UpdateManifest FetchFromFile(string filePath)
        {
            _logger.LogInfo($"Reading update manifest from {filePath}");

            if (!File.Exists(filePath))
            {
                // Distinguish "unreachable share" from "file missing" where possible.
                var folder = Path.GetDirectoryName(filePath);
                // A missing folder usually means the share is offline or unreachable. That case is
                // reported as a DirectoryNotFoundException rather than as an absent manifest.
                if (!Directory.Exists(folder))
                {
                    throw new DirectoryNotFoundException($"Manifest folder not reachable: {folder}");
                }

                throw new ManifestNotFoundException($"Manifest file not found: {filePath}");
            }

            var json = File.ReadAllText(filePath);
            return DeserializeManifest(json);
        }

        private UpdateManifest DeserializeManifest(string json)
        {
            // The literal JSON "null" deserializes to null and is caught below. Malformed JSON
            // throws a JsonException instead.
            var manifest = JsonSerializer.Deserialize<UpdateManifest>(json);
            if (manifest == null)
            {
                throw new InvalidOperationException("Failed to deserialize update manifest.");
            }

            _logger.LogInfo($"Manifest fetched: latest version = {manifest.LatestVersion}");
            return manifest;
        }
    }

    /// <summary>
    /// Thrown when the update manifest cannot be found at the configured location.
    /// </summary>
    internal class ManifestNotFoundException : Exception
    {
        public ManifestNotFoundException(string message) : base(message)
        {
        }
    }
}
