/*
 * Immutable progress snapshot: state, current file, file and byte counts, speed, optional
 * remaining time, retry attempt.
 */
namespace SolvaTia.Launcher.Models;

internal sealed record UpdateProgress(
    LauncherState State,
    string Operation,
    string CurrentFile,
    int ProcessedFiles,
    int TotalFiles,
    long ProcessedBytes,
    long TotalBytes,
    double BytesPerSecond,
    TimeSpan? Remaining,
    int RetryAttempt = 0);
