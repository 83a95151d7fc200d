using System;
using System.Threading;
using System.Threading.Tasks;
using BackgroundUpdater.Models;

namespace BackgroundUpdater.Abstractions
{
	/// <summary>
	/// Checks for, and downloads, application updates.
	/// </summary>
	public interface IUpdateChecker
	{
		event EventHandler<DownloadProgress> ProgressChanged;
		event EventHandler<UpdateResult> UpdateCheckCompleted;
		string StagingFolder { get; }
		Task<UpdateResult> CheckAndDownloadAsync(CancellationToken cancellationToken = default);
		Task<UpdateResult> CheckForPendingOrNewUpdateAsync(CancellationToken cancellationToken = default);
	}
}
