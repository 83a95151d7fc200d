using System;
using BackgroundUpdater.Models;

namespace BackgroundUpdater.Services
{
    /// <summary>
    /// Reports <see cref="DownloadProgress"/> no more often than once per whole-percent
    /// change. This keeps progress reporting cheap during downloads and copies that
    /// move many small chunks per second.
    /// </summary>
    internal sealed class PercentProgressReporter
    {
        private readonly IProgress<DownloadProgress> _progress;
        private readonly long _totalBytes;
        /// <summary>
        /// Starting at -1 guarantees that the first update, even at 0%, is always reported.
        /// </summary>
        private int _lastPercent = -1;

        public PercentProgressReporter(IProgress<DownloadProgress> progress, long totalBytes)
        {
            _progress = progress;
            _totalBytes = totalBytes;
        }

        /// <summary>
        /// Reports progress only when the whole-percent value has changed since the
        /// last report. No-op when there is no progress instance or no known total.
        /// </summary>
        public void Update(long bytesDownloaded)
        {
            // With an unknown or zero total no percentage can be computed, and returning here also
            // prevents a division by zero.
            if (_progress == null || _totalBytes <= 0)
            {
                return;
            }

            // Multiplying before dividing keeps whole-percent precision. If more bytes arrive than
            // the total predicts, the result can exceed 100.
            var percent = (int)((bytesDownloaded * 100) / _totalBytes);
            // Only an exact repeat of the last value is skipped, so a change in either direction
            // is reported.
            if (percent == _lastPercent)
            {
                return;
            }

            _lastPercent = percent;
            _progress.Report(new DownloadProgress
            {
                BytesDownloaded = bytesDownloaded,
                TotalBytes = _totalBytes,
                PercentComplete = percent
            });
        }
    }
}
