using System;
using System.Threading;
using System.Threading.Tasks;
using BackgroundUpdater.Models;

namespace BackgroundUpdater.Abstractions
{
	/// <summary>
	/// Fetches an update file to a local destination and returns the destination path.
	/// </summary>
	public interface IUpdateDownloader
	{
		Task<string> DownloadAsync(string downloadUrl, string destinationPath, long expectedSize, IProgress<DownloadProgress> progress, CancellationToken cancellationToken);
	}
}
