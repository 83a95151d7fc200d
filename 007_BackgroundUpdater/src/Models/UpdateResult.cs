using System;

namespace BackgroundUpdater.Models
{
	/// <summary>
	/// Represents the result of an update check operation.
	/// </summary>
	public class UpdateResult : EventArgs
	{
		/// <summary>
		/// Gets or sets the status of the update check.
		/// </summary>
		public UpdateStatus Status { get; set; }

		/// <summary>
		/// Gets or sets the latest version available.
		/// </summary>
		public Version LatestVersion { get; set; }

		/// <summary>
		/// Gets or sets the full path to the downloaded update file (if update was downloaded).
		/// </summary>
		public string DownloadedFilePath { get; set; }

		/// <summary>
		/// Gets or sets the release notes for the available update.
		/// </summary>
		public string ReleaseNotes { get; set; }

		/// <summary>
		/// Gets or sets the release notes URL for the available update.
		/// </summary>
		public string ReleaseNotesUrl { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the update is required.
		/// </summary>
		public bool IsRequired { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the current connection is metered.
		/// </summary>
		public bool IsMeteredConnection { get; set; }

		/// <summary>
		/// Gets or sets an error message if the update check failed.
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the UTC date after which this version is no longer supported (null = no expiration).
		/// </summary>
		public DateTime? SupportedUntilUtc { get; set; }
	}
}
