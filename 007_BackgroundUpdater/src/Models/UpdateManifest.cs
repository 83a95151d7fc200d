using System;
using System.Text.Json.Serialization;

namespace BackgroundUpdater.Models
{
	/// <summary>
	/// Represents the update manifest file structure that contains version information
	/// and download details for application updates.
	/// </summary>
	public class UpdateManifest
	{
		/// <summary>
		/// Gets or sets the application identifier this manifest is for.
		/// </summary>
		[JsonPropertyName("appIdentifier")]
		public string AppIdentifier { get; set; }

		/// <summary>
		/// Gets or sets the latest version available for download.
		/// </summary>
		[JsonPropertyName("latestVersion")]
		public string LatestVersion { get; set; }

		/// <summary>
		/// Gets or sets the minimum required version for the application to function.
		/// </summary>
		[JsonPropertyName("minimumRequiredVersion")]
		public string MinimumRequiredVersion { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the update is mandatory.
		/// </summary>
		[JsonPropertyName("isRequired")]
		public bool IsRequired { get; set; }

		/// <summary>
		/// Gets or sets the download URL for the update installer.
		/// </summary>
		[JsonPropertyName("downloadUrl")]
		public string DownloadUrl { get; set; }

		/// <summary>
		/// Gets or sets the SHA256 hash of the installer file for validation.
		/// </summary>
		[JsonPropertyName("sha256Hash")]
		public string Sha256Hash { get; set; }

		/// <summary>
		/// Gets or sets the file size in bytes.
		/// </summary>
		[JsonPropertyName("fileSizeBytes")]
		public long FileSizeBytes { get; set; }

		/// <summary>
		/// Gets or sets the release notes describing what's new in this version.
		/// </summary>
		[JsonPropertyName("releaseNotes")]
		public string ReleaseNotes { get; set; }

		/// <summary>
		/// Gets or sets the URL to the release notes document.
		/// </summary>
		[JsonPropertyName("releaseNotesUrl")]
		public string ReleaseNotesUrl { get; set; }

		/// <summary>
		/// Gets or sets the date when this version was published (UTC).
		/// </summary>
		[JsonPropertyName("publishedDateUtc")]
		public DateTime PublishedDateUtc { get; set; }

		/// <summary>
		/// Gets or sets the UTC date after which this version is no longer supported (null = no expiration).
		/// </summary>
		[JsonPropertyName("supportedUntilUtc")]
		public DateTime? SupportedUntilUtc { get; set; }
	}
}
