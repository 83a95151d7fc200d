using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using BackgroundUpdater.Abstractions;
using BackgroundUpdater.Models;

namespace BackgroundUpdater.Services
{
    /// <summary>
    /// Downloads an update file over HTTP(S), supporting resume via Range requests.
    /// </summary>
    /// <remarks>
    /// Download is written to a temporary ".partial" file first — the final file name
    /// is only created after the complete file has downloaded. If a
    /// ".partial" file already exists, the download resumes from where it left off.
    /// If the server does not support range requests, the download restarts.
    /// </remarks>
    internal class FileDownloader : IUpdateDownloader
    {
        /// <summary>
        /// Matches the copier's buffer size; it stays below the 85,000-byte large object heap
        /// threshold, so each download buffer is an ordinary short-lived allocation.
        /// </summary>
        private const int BufferSize = 81920; // 80 KB
        private const string PartialFileExtension = ".partial";

        private readonly HttpClient _httpClient;
        private readonly IUpdateLogger _logger;

        public FileDownloader(HttpClient httpClient, IUpdateLogger logger)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <inheritdoc />
        public async Task<string> DownloadAsync(
            string downloadUrl,
            string destinationPath,
            long expectedSize,
            IProgress<DownloadProgress> progress,
            CancellationToken cancellationToken)
        {
            // GetDirectoryName returns null for a root path, and Directory.CreateDirectory then
            // throws, so the destination must name a file inside a folder.
            var directory = Path.GetDirectoryName(destinationPath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // The partial file sits next to the final file and is keyed only by the destination
            // path, so a leftover partial from a different download URL would be resumed as if it
            // matched.
            var partialPath = destinationPath + PartialFileExtension;

            // Determine where to resume from, if a partial download exists.
            long existingLength = 0;
            if (File.Exists(partialPath))
            {
                // A zero-length partial file is treated like no partial file: the request is sent
                // without a Range header.
                existingLength = new FileInfo(partialPath).Length;
                _logger.LogInfo($"Found partial download ({existingLength} bytes), attempting to resume from {downloadUrl}");
            }
            else
            {
                _logger.LogInfo($"Downloading update from {downloadUrl}");
            }

            var requestMessage = new HttpRequestMessage(HttpMethod.Get, downloadUrl);
            if (existingLength > 0)
            {
                // An open-ended range (bytes=N-) asks for everything from the first byte not yet
                // on disk.
                requestMessage.Headers.Range = new RangeHeaderValue(existingLength, null);
            }

            using (var response = await _httpClient
                .SendAsync(requestMessage, HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                .ConfigureAwait(false))
            {
                // Partial content = resume worked.
                if (existingLength > 0 && response.StatusCode == HttpStatusCode.PartialContent)
                {
                    // On a 206 the Content-Length covers only the remaining bytes, so the total
                    // adds the bytes already on disk. For example, 4,000,000 on disk and 6,000,000
                    // remaining gives a total of 10,000,000. Without Content-Length, expectedSize
                    // is used instead.
                    var totalBytes = existingLength + (response.Content.Headers.ContentLength ?? (expectedSize - existingLength));
                    _logger.LogInfo($"Resuming download from byte {existingLength} of {totalBytes}");
                    // Append mode continues the partial file, and progress starts from
                    // existingLength so the percentage reflects the whole file.
                    await DownloadToFileAsync(response, partialPath, FileMode.Append, existingLength, totalBytes, progress, cancellationToken)
                        .ConfigureAwait(false);
                }
                // Server ignored the Range header — start over from the beginning.
                else if (existingLength > 0 && response.StatusCode == HttpStatusCode.OK)
                {
                    // A 200 after a Range request carries the whole body, so appending it would
                    // duplicate the bytes already on disk.
                    _logger.LogWarning("Server does not support range requests, restarting download from the beginning");
                    var totalBytes = response.Content.Headers.ContentLength ?? expectedSize;
                    // FileMode.Create truncates the stale partial file before the full body is
                    // written.
                    await DownloadToFileAsync(response, partialPath, FileMode.Create, 0, totalBytes, progress, cancellationToken)
                        .ConfigureAwait(false);
                }
                else
                {
                    // This covers fresh downloads and any unexpected status on a resume attempt. A
                    // failure status throws here, and the partial file is left in place for the
                    // next attempt, except when the server rejects its range as unsatisfiable.
                    if (existingLength > 0 && response.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                    {
                        File.Delete(partialPath);
                    }
                    response.EnsureSuccessStatusCode();
                    var totalBytes = response.Content.Headers.ContentLength ?? expectedSize;
                    await DownloadToFileAsync(response, partialPath, FileMode.Create, 0, totalBytes, progress, cancellationToken)
                        .ConfigureAwait(false);
                }
            }

            // Only after the full download has completed do we rename the partial file
            // to its final name, so an interrupted download never leaves a truncated final file.
            if (File.Exists(destinationPath))
            {
                // File.Move on .NET Standard 2.0 does not overwrite an existing file, so any
                // previous installer has to be removed first.
                File.Delete(destinationPath);
            }
            // The move runs only after the response is disposed and the file stream is closed, so
            // the file is no longer locked when it is renamed.
            File.Move(partialPath, destinationPath);

            _logger.LogInfo($"Download completed: {destinationPath}");
            return destinationPath;
        }

        private async Task DownloadToFileAsync(
            HttpResponseMessage response,
            string filePath,
            FileMode fileMode,
            long alreadyDownloaded,
            long totalBytes,
            IProgress<DownloadProgress> progress,
            CancellationToken cancellationToken)
        {
            // FileShare.None stops other processes from opening the partial file while bytes are
            // still being written to it.
            using (var contentStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
            using (var fileStream = new FileStream(filePath, fileMode, FileAccess.Write, FileShare.None, BufferSize, useAsync: true))
            {
                var buffer = new byte[BufferSize];
                // The running total starts at the resume offset, so reported progress covers the
                // whole file rather than only this request.
                long totalRead = alreadyDownloaded;
                int bytesRead;
                var reporter = new PercentProgressReporter(progress, totalBytes);

                while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
                {
                    await fileStream.WriteAsync(buffer, 0, bytesRead, cancellationToken).ConfigureAwait(false);
                    totalRead += bytesRead;

                    reporter.Update(totalRead);
                }
            }
        }
    }
}
