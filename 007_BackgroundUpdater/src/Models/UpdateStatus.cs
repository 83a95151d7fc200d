namespace BackgroundUpdater.Models
{
	/// <summary>
	/// The outcome of an update check. The second names are the ones the UI switches on.
	/// </summary>
	public enum UpdateStatus
	{
		NoUpdateAvailable,
		UpdateAvailable,
		DownloadInProgress,
		Downloaded,
		ManifestNotFound,
		Error,
		Available = UpdateAvailable,
		DownloadInterrupted = DownloadInProgress,
		NoManifest = ManifestNotFound,
		Failed = Error
	}
}
