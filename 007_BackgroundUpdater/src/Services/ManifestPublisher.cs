using System;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using BackgroundUpdater.Models;

namespace BackgroundUpdater.Services
{
    /// <summary>
    /// Generates and publishes <see cref="UpdateManifest"/> artifacts for
    /// release builds.
    /// </summary>
    /// <remarks>
    /// Call <see cref="Publish"/> after the setup installer has been built. The
    /// manifest file is written next to the installer under
    /// <see cref="UpdateConfiguration.ManifestFileName"/>.
    /// </remarks>
    public static class ManifestPublisher
    {
        /// <summary>
        /// Generates an <see cref="UpdateManifest"/> for the given installer file,
        /// computing its SHA-256 hash and size, writing it as JSON next to the
        /// installer, and returning the full path of the generated manifest file.
        /// </summary>
        /// <param name="installerFilePath">Full path of the built setup installer.</param>
        /// <param name="releaseVersion">Version number of this release (e.g. 1.2.0.0).</param>
        /// <param name="config">Configuration (server and download base URLs, manifest file name, release notes location, etc.).</param>
        /// <param name="minimumRequiredVersion">Minimum required version written to the manifest.
        /// Defaults to <paramref name="releaseVersion"/> for required releases when left empty.</param>
        /// <param name="releaseNotes">Release notes text shown to users.</param>
        /// <param name="isRequired">True when the release is mandatory.</param>
        /// <param name="supportedUntilUtc">Optional end-of-support date for this release (UTC).</param>
        public static string Publish(
            string installerFilePath,
            Version releaseVersion,
            UpdateConfiguration config,
            string minimumRequiredVersion = "",
            string releaseNotes = "",
            bool isRequired = false,
            DateTime? supportedUntilUtc = null)
        {
            if (string.IsNullOrEmpty(installerFilePath))
            {
                throw new ArgumentException("Installer file path must not be empty.", nameof(installerFilePath));
            }

            if (!File.Exists(installerFilePath))
            {
                throw new FileNotFoundException("Installer file not found.", installerFilePath);
            }

            if (releaseVersion == null)
            {
                throw new ArgumentNullException(nameof(releaseVersion));
            }

            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            if (string.IsNullOrEmpty(config.AppIdentifier))
            {
                throw new ArgumentException("AppIdentifier must be set on the configuration.", nameof(config));
            }

            if (string.IsNullOrEmpty(config.ServerBaseUrl))
            {
                throw new ArgumentException("ServerBaseUrl must be set on the configuration.", nameof(config));
            }

            // For a required release with no minimum given, the minimum becomes this release's
            // version, so every older version is forced to update.
            if (isRequired && string.IsNullOrEmpty(minimumRequiredVersion))
            {
                minimumRequiredVersion = releaseVersion.ToString();
            }

            var installerInfo = new FileInfo(installerFilePath);

            string sha256Hex;
            using (var sha256 = SHA256.Create())
            using (var stream = File.OpenRead(installerFilePath))
            {
                // The hash is written as uppercase hex without dashes, the same form HashVerifier
                // computes. Clients still compare it case-insensitively.
                sha256Hex = BitConverter.ToString(sha256.ComputeHash(stream)).Replace("-", string.Empty);
            }

            // Installers may be hosted separately from the manifest. When no download base is
            // configured, they are expected next to the manifest on the server.
            var downloadBase = string.IsNullOrEmpty(config.DownloadBaseUrl)
                ? config.ServerBaseUrl
                : config.DownloadBaseUrl;
            // Only the installer's file name is used, so the file must be uploaded under the same
            // name at the download base.
            var downloadUrl = downloadBase.TrimEnd('/', '\\') + "/" + Path.GetFileName(installerFilePath);

            var releaseNotesUrl = "";
            if (!string.IsNullOrEmpty(config.ReleaseNotesBaseUrl) && !string.IsNullOrEmpty(config.ReleaseNotesFileNameRoot))
            {
                releaseNotesUrl = $"{config.ReleaseNotesBaseUrl.TrimEnd('/', '\\')}/{config.ReleaseNotesFileNameRoot}_{releaseVersion}.html";
            }

            var manifest = new UpdateManifest
            {
                AppIdentifier = config.AppIdentifier,
                LatestVersion = releaseVersion.ToString(),
                MinimumRequiredVersion = minimumRequiredVersion ?? string.Empty,
                IsRequired = isRequired,
                DownloadUrl = downloadUrl,
                Sha256Hash = sha256Hex,
                FileSizeBytes = installerInfo.Length,
                ReleaseNotes = releaseNotes ?? string.Empty,
                ReleaseNotesUrl = releaseNotesUrl,
                PublishedDateUtc = DateTime.UtcNow,
                SupportedUntilUtc = supportedUntilUtc
            };

            // The manifest lands beside the installer, and an existing manifest of the same name
            // is overwritten.
            var manifestPath = Path.Combine(installerInfo.DirectoryName, config.ManifestFileName);
            var json = JsonSerializer.Serialize(manifest, new JsonSerializerOptions { WriteIndented = true });
            File.WriteAllText(manifestPath, json);

            return manifestPath;
        }
    }
}
