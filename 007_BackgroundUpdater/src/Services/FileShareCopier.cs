using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BackgroundUpdater.Abstractions;
using BackgroundUpdater.Models;

namespace BackgroundUpdater.Services
{
    /// <summary>
    /// Copies an update file from a UNC or local file share instead of downloading
    /// it over HTTP.
    /// </summary>
    /// <remarks>
    /// No resume is supported for file-share copies — the file is always copied in full.
    /// </remarks>
    internal class FileShareCopier : IUpdateDownloader
    {
        private const int BufferSize = 81920; // 80 KB

        private readonly IUpdateLogger _logger;

        public FileShareCopier(IUpdateLogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <inheritdoc />
        public async Task<string> DownloadAsync(
            string sourcePath,
            string destinationPath,
            long expectedSize,
            IProgress<DownloadProgress> progress,
            CancellationToken cancellationToken = default)
        {
            var directory = Path.GetDirectoryName(destinationPath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            _logger.LogInfo($"Copying from {sourcePath} to {destinationPath}");

            // An expectedSize of zero or less falls back to the source file's actual length.
            // Progress then still has a total to compare against.
            var totalBytes = expectedSize > 0 ? expectedSize : new FileInfo(sourcePath).Length;

            // The copy goes to a ".partial" file that is renamed when complete, so an interrupted
            // copy never leaves a truncated file under the final name.
            var partialPath = destinationPath + ".partial";
            // FileShare.Read lets other clients read the same installer on the share while this
            // copy is running.
            using (var sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read, BufferSize, useAsync: true))
            using (var destStream = new FileStream(partialPath, FileMode.Create, FileAccess.Write, FileShare.None, BufferSize, useAsync: true))
            {
                var buffer = new byte[BufferSize];
                long totalRead = 0;
                int bytesRead;
                var reporter = new PercentProgressReporter(progress, totalBytes);

                while ((bytesRead = await sourceStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
                {
                    await destStream.WriteAsync(buffer, 0, bytesRead, cancellationToken).ConfigureAwait(false);
                    totalRead += bytesRead;

                    reporter.Update(totalRead);
                }
            }
            File.Move(partialPath, destinationPath, true);

            _logger.LogInfo($"Copy completed: {destinationPath}");
            return destinationPath;
        }
    }
}
