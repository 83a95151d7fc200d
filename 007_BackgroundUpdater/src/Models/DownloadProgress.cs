using System;

namespace BackgroundUpdater.Models
{
	/// <summary>
	/// Represents the progress of a file download operation.
	/// </summary>
	public class DownloadProgress : EventArgs
	{
		/// <summary>
		/// Gets or sets the number of bytes downloaded so far.
		/// </summary>
		public long BytesDownloaded { get; set; }

		/// <summary>
		/// Gets or sets the total number of bytes to download.
		/// </summary>
		public long TotalBytes { get; set; }

		/// <summary>
		/// Gets or sets the percentage of the download that has been completed (0-100).
		/// </summary>
		public int PercentComplete { get; set; }
	}
}
