/*
 * Repairs a set of reported file issues by downloading each affected file again, in parallel, into
 * a resumable partial file, then verifying and installing it. UpdateFromIssuesAsync filters the
 * issues, checks disk space and runs DownloadFileAsync for each file. DownloadFileAsync retries
 * DownloadStreamAsync, checks size and SHA-256, moves the file into place through
 * ReplaceOrMoveFile and records it in the shared integrity cache, which is saved once after all
 * downloads end. Per-file failures become sorted error messages in the result, while cancellation
 * of the caller's token ends the whole run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using App;
using SolvaTia.Launcher.Models;
using Resources;

namespace Accounts;

internal sealed partial class UpdateService
{
    private readonly HttpClient client;
    /// <summary>
    /// Shared by every parallel download through Set. It is written to disk once, in
    /// UpdateFromIssuesAsync, after the loop.
    /// </summary>
    private readonly IntegrityCacheStore cache;
    private readonly RotatingFileLogger logger;

    public UpdateService(HttpClient client, IntegrityCacheStore cache, RotatingFileLogger logger)
    {
        this.client = client;
        this.cache = cache;
        this.logger = logger;
    }

    internal async Task<UpdateResult> UpdateAsync(string rootPath, string channel, IReadOnlyList<FileIssue> issues, IReadOnlyCollection<string> excludedPaths, bool verify, bool force, int parallelism, int retries, int timeoutSeconds, IProgress<UpdateProgress>? progress, CancellationToken token) => await UpdateFromIssuesAsync(rootPath, channel, issues, UpdateFileFilter.FromPreservedFiles(excludedPaths), verify, force, parallelism, retries, timeoutSeconds, progress, token);
    /// <summary>
    /// Both verify and force must be true, or the call logs and throws before any work. Disk space
    /// is checked against the sum of the pending files' manifest sizes.
    /// </summary>
    internal async Task<UpdateResult> UpdateFromIssuesAsync(string rootPath, string channel, IReadOnlyList<FileIssue> issues, UpdateFileFilter filter, bool verify, bool force, int parallelism, int retries, int timeoutSeconds, IProgress<UpdateProgress>? progress, CancellationToken token)
    {
        if (!verify || !force) { logger.Log(StringTable.Resource575(), StringTable.Resource662(), new { rootPath, verify, force, issueCount = issues.Count, reason = StringTable.Resource663() }); throw new InvalidOperationException(StringTable.Resource664()); }
        var pendingIssues = issues.Where(i => filter.ShouldRepairFile(rootPath, i)).ToList();
        // Bytes received so far for each file still downloading, keyed case-insensitively by
        // manifest path. Added to completedBytes, this gives the live total for progress.
        var inFlightBytes = new ConcurrentDictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        var completedBytes = 0L;
        var completedFiles = 0;
        var updatedFiles = 0;
        var errorMessages = new ConcurrentBag<string>();
        long totalBytes = pendingIssues.Sum(f => f.File.Size);
        var clock = System.Diagnostics.Stopwatch.StartNew();
        var syncRoot = new object();
        var smoothedSpeed = 0d;
        CheckDiskSpace(rootPath, totalBytes);
        // The degree of parallelism is clamped to 1–12, so 0 or a negative value still runs one
        // download at a time.
        await Parallel.ForEachAsync(pendingIssues, new ParallelOptions { MaxDegreeOfParallelism = Math.Clamp(parallelism, 1, 12), CancellationToken = token }, async (issue, ct) =>
        {
            try
            {
                await DownloadFileAsync(rootPath, channel, issue.File, retries, timeoutSeconds, (bytes, percent) =>
                {
                    inFlightBytes[issue.File.Path] = bytes;
                    // Progress callbacks run on several download tasks at once, so the completed
                    // total is read atomically and summed with every file still in flight.
                    var gameBytes = Interlocked.Read(ref completedBytes) + inFlightBytes.Values.Sum();
                    // Elapsed time is floored at 0.1 s so the first callbacks cannot divide by
                    // zero or report a huge speed.
                    var rawSpeed = gameBytes / Math.Max(clock.Elapsed.TotalSeconds, 0.1);
                    double speed;
                    lock (syncRoot)
                    {
                        // Exponential smoothing under a lock, since callbacks race. The first
                        // sample is taken as is. With 10 MB/s smoothed and 20 MB/s raw, the new
                        // value is 8.2 + 3.6 = 11.8 MB/s.
                        smoothedSpeed = smoothedSpeed == 0 ? rawSpeed : smoothedSpeed * 0.82 + rawSpeed * 0.18;
                        speed = smoothedSpeed;
                    }
                    // Clamped so the reported total never passes the planned total, which also
                    // keeps the remaining-time estimate from going negative.
                    var reportableBytes = Math.Min(totalBytes, gameBytes);
                    // The time remaining is only given once the speed exceeds 1 byte/s. Otherwise
                    // it is null.
                    progress?.Report(new UpdateProgress(LauncherState.Updating, StringTable.Resource643(), issue.File.Path, Volatile.Read(ref completedFiles), pendingIssues.Count, reportableBytes, totalBytes, speed, speed > 1 ? TimeSpan.FromSeconds((totalBytes - reportableBytes) / speed) : null, percent));
                }, ct);
                // The file's bytes move from the in-flight table to the completed counter, so they
                // are not counted twice.
                inFlightBytes.TryRemove(issue.File.Path, out _);
                Interlocked.Add(ref completedBytes, issue.File.Size);
                Interlocked.Increment(ref completedFiles);
                Interlocked.Increment(ref updatedFiles);
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested) { throw; }
            catch (Exception ex)
            {
                // A failed file's bytes leave the in-flight table and never join completedBytes,
                // so progress no longer counts them.
                inFlightBytes.TryRemove(issue.File.Path, out _);
                var error = issue.File.Path + StringTable.Resource622() + Friendly(ex);
                errorMessages.Add(error);
                logger.LogException(StringTable.Resource647(), StringTable.Resource914(), ex, new { file = issue.File.Path });
            }
        });
        await cache.SaveAsync(token);
        // The run succeeds only when no file failed. Errors are sorted so their order does not
        // depend on which download finished first.
        var result = new UpdateResult(errorMessages.IsEmpty, updatedFiles, errorMessages.OrderBy(static value => value).ToList());
        logger.Log(StringTable.Resource363(), StringTable.Resource665(), new { result.Succeeded, result.UpdatedFiles, errorCount = result.Errors.Count });
        return result;
    }

    private async Task DownloadStreamAsync(string baseUrl, ManifestFile file, string destinationPath, int attempt, Action<long, int> reportFileProgress, CancellationToken token)
    {
        // destinationPath here is the partial file. Its current length is where a resumed download
        // starts.
        var existing = File.Exists(destinationPath) ? new FileInfo(destinationPath).Length : 0L;
        // A partial file longer than the manifest size cannot be resumed, so it is deleted and the
        // download starts from byte zero.
        if (existing > file.Size) { DiagnosticsReporter.Report(StringTable.Resource644(), destinationPath, StringTable.Resource645(), StringTable.Resource646(), null); File.Delete(destinationPath); existing = 0; }
        var url = ResourceValidator.CombineUrl(baseUrl, file.Path);
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        // Asks the server for only the missing tail, from byte `existing` onward.
        if (existing > 0) request.Headers.Range = new RangeHeaderValue(existing, null);
        logger.Log(StringTable.Resource647(), StringTable.Resource648(), new { file = file.Path, url, attempt, existingBytes = existing });
        using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token);
        // A 416 reply while the partial file already holds the full size means nothing is left to
        // fetch. Size and hash are still checked by the caller.
        if (response.StatusCode == System.Net.HttpStatusCode.RequestedRangeNotSatisfiable && existing == file.Size) return;
        response.EnsureSuccessStatusCode();
        bool resumed = existing > 0 && response.StatusCode == System.Net.HttpStatusCode.PartialContent;
        // The server answered a range request with the whole file, so the partial bytes are
        // discarded and FileMode.Create truncates them.
        if (existing > 0 && !resumed) existing = 0;
        await using var stream = await response.Content.ReadAsStreamAsync(token);
        DiagnosticsReporter.Report(resumed ? StringTable.Resource650() : StringTable.Resource649(), destinationPath, resumed ? StringTable.Resource652() : StringTable.Resource651(), StringTable.Resource646(), null);
        await using var output = new FileStream(destinationPath, resumed ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.None, 1024 * 1024, FileOptions.Asynchronous | FileOptions.SequentialScan);
        var buffer = new byte[128 * 1024]; long downloaded = existing; int r;
        // The callback receives the file's cumulative byte count, counting any resumed bytes,
        // together with the attempt number.
        while ((r = await stream.ReadAsync(buffer, token)) > 0) { await output.WriteAsync(buffer.AsMemory(0, r), token); downloaded += r; reportFileProgress(downloaded, attempt); }
        await output.FlushAsync(token);
    }

    /// <summary>
    /// Downloads one manifest file into a partial file beside its destination, resuming what an
    /// earlier attempt left, then checks size and SHA-256 against the manifest before moving it
    /// into place and recording it in the integrity cache.
    /// </summary>
    private async Task DownloadFileAsync(string rootPath, string channel, ManifestFile file, int retries, int timeoutSeconds, Action<long, int> report, CancellationToken token)
    {
        var destinationPath = ResourceValidator.ResolveSafePath(rootPath, file.Path);
        var partialPath = destinationPath + ".partial";
        Directory.CreateDirectory(Path.GetDirectoryName(destinationPath)!);
        // With retries = 2 a file gets up to three attempts, because attempt 3 still satisfies
        // attempt <= retries and attempt 4 cannot start.
        for (var attempt = 1; ; attempt++)
        {
            // The timeout covers one attempt only. Each retry gets a fresh linked source, while
            // the caller's token still cancels it.
            using var timeout = CancellationTokenSource.CreateLinkedTokenSource(token);
            if (timeoutSeconds > 0) timeout.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            try { await DownloadStreamAsync(channel, file, partialPath, attempt, report, timeout.Token); break; }
            // A failed or timed-out attempt is retried, keeping its partial file to resume from;
            // the caller's own cancellation is not.
            catch (Exception ex) when (attempt <= retries && !token.IsCancellationRequested && ex is HttpRequestException or IOException or OperationCanceledException)
            {
                logger.LogTrace(StringTable.Resource647(), ex.Message, new { file = file.Path, attempt });
            }
        }
        var sha256 = await UpdateVerifier.ComputeSha256Async(partialPath, token);
        // A mismatch throws after the retry loop, so it is not retried. The partial file is
        // deleted so a later run does not resume corrupt bytes.
        if (new FileInfo(partialPath).Length != file.Size || !string.Equals(sha256, file.Sha256, StringComparison.OrdinalIgnoreCase))
        {
            File.Delete(partialPath);
            throw new InvalidDataException("The downloaded file does not match the manifest: " + file.Path);
        }
        ReplaceOrMoveFile(partialPath, destinationPath);
        var installed = new FileInfo(destinationPath);
        // Records the size and write time the installed file has after the move, together with its
        // verified hash.
        cache.Set(new IntegrityCacheEntry { Path = file.Path, Size = installed.Length, LastWriteUtc = installed.LastWriteTimeUtc, Sha256 = sha256 });
    }

    internal static void ReplaceOrMoveFile(string temporaryPath, string finalPath)
    {
        if (!File.Exists(temporaryPath)) throw new FileNotFoundException(StringTable.Resource207(), temporaryPath);
        // File.Replace is tried only when the target exists. If it is unsupported or fails with an
        // IOException, the file is moved over the target with overwrite instead.
        if (File.Exists(finalPath))
        {
            try { DiagnosticsReporter.Report(StringTable.Resource208(), finalPath, StringTable.Resource209(), StringTable.Resource210(), temporaryPath); File.Replace(temporaryPath, finalPath, null, true); return; }
            catch (PlatformNotSupportedException) { }
            catch (IOException) { }
        }
        DiagnosticsReporter.Report(StringTable.Resource211(), finalPath, StringTable.Resource212(), StringTable.Resource210(), temporaryPath);
        File.Move(temporaryPath, finalPath, true);
    }

    private static void CheckDiskSpace(string path, long required)
    {
        var drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)) ?? throw new InvalidOperationException(StringTable.Resource57()));
        // Keeps 512 MiB free beyond the download. For example, 2 GiB of pending files needs 2.5
        // GiB available.
        const long reserve = 512L * 1024 * 1024;
        if (drive.AvailableFreeSpace < required + reserve) throw new InsufficientSpaceException(required + reserve, drive.AvailableFreeSpace);
    }

    /// <summary>
    /// Turns an exception into the message stored in the result. A manifest mismatch keeps its own
    /// message, which names the file, and unmatched types fall back to ex.Message.
    /// </summary>
    private static string Friendly(Exception ex) => ex switch
    {
        UnauthorizedAccessException => StringTable.Resource213(),
        IOException io when io.Message.Contains(StringTable.Resource214(), StringComparison.OrdinalIgnoreCase) => StringTable.Resource215(),
        InvalidDataException invalid => invalid.Message,
        HttpRequestException => StringTable.Resource216(),
        _ => ex.Message
    };
}

/// <summary>
/// Thrown by CheckDiskSpace before any download starts. It derives from IOException, so catch
/// blocks for IOException also catch it.
/// </summary>
internal sealed class InsufficientSpaceException(long required, long available)
    : IOException($"Not enough free disk space: {required} bytes are needed and {available} are free.");
