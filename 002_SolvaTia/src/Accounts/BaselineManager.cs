/*
 * Keeps a game folder's protected settings file pinned to the first approved copy, and records any
 * drift around a launch. CaptureBaseline builds a per-client state folder from a fingerprint of
 * one file plus the game folder path. It backs up the current settings file by its SHA-256, then
 * either adopts it as the approved baseline or writes the earlier approved copy back over it, and
 * it copies a fixed set of companion files. PrepareLaunch takes the LaunchBaseline that
 * CaptureBaseline returned, stages a drifted settings file and restores the approved bytes again.
 * Every restore and every JSON write goes through a temporary file that is then renamed over the
 * target.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using App;
using B;
using SolvaTia.Launcher.Infrastructure;
using SolvaTia.Launcher.Services;
using Resources;

namespace Accounts;

/// <summary>
/// The primary constructor parameters are captured into readonly fields of the same names, so the
/// methods below read those fields, with the null defaults already applied.
/// </summary>
internal sealed class BaselineManager(
    RotatingFileLogger logger,
    string? launcherStatePath = null,
    IFileVerifier? processGuard = null)
{
    /// <summary>
    /// Count of the newest backup folders, by creation time, that PruneOldBackupsAsync keeps in
    /// addition to the approved one, so up to 11 can remain when the approved folder is older than
    /// the newest ten.
    /// </summary>
    private const int MaxBackupGenerations = 10;
    /// <summary>
    /// BackupFilesAsync snapshots each of these three names, and they become the dictionary keys
    /// that RecordCompanionChangesAsync later walks.
    /// </summary>
    private static readonly string[] CompanionFileNames =
        new[] { StringTable.Resource281(), StringTable.Resource282(), StringTable.Resource283() };
    private readonly RotatingFileLogger logger = logger;
    /// <summary>
    /// Root of all per-client state, where each client fingerprint gets its own subfolder.
    /// </summary>
    private readonly string launcherStatePath = launcherStatePath
        ?? Path.Combine(AppPaths.DataRoot, StringTable.Resource275());
    private readonly IFileVerifier processGuard = processGuard ?? new ProcessGuard();

    /// <summary>
    /// Builds the LaunchBaseline that PrepareLaunch later checks against. Throws if the guard
    /// reports target processes, if either required file is missing, or if the settings file still
    /// differs from the approved copy after a restore.
    /// </summary>
    internal async Task<LaunchBaseline> CaptureBaseline(
        string gameDirectory,
        string attemptId,
        string launcherVersion,
        IReadOnlyCollection<string> processNames,
        CancellationToken cancellationToken)
    {
        // The full path is stored in the returned baseline and logged, and PrepareLaunch reuses it
        // for the guard check and the companion lookup.
        string fullGameDirectory = Path.GetFullPath(gameDirectory);
        string companionDirectory = ResourceValidator.ResolveSafePath(fullGameDirectory, StringTable.Resource731());
        string iniPath = ResourceValidator.ResolveSafePath(fullGameDirectory, StringTable.Resource676());
        string fingerprintSourcePath = ResourceValidator.ResolveSafePath(fullGameDirectory, StringTable.Resource481());
        // Checked before any hashing or copying, so nothing is written to the state folder while
        // the guard reports target processes.
        EnsureNoTargetProcesses(fullGameDirectory, processNames);
        if (!File.Exists(iniPath))
            throw new FileNotFoundException(StringTable.Resource732(), iniPath);
        if (!File.Exists(fingerprintSourcePath))
            throw new FileNotFoundException(StringTable.Resource733(), fingerprintSourcePath);

        // The fingerprint is more than the file hash, because the full game path is mixed in. The
        // same client file in two folders therefore gets two separate state folders.
        string clientFingerprint = await HashFileAsync(fullGameDirectory, fingerprintSourcePath, cancellationToken);
        string generationDirectory = Path.Combine(launcherStatePath, clientFingerprint);
        Directory.CreateDirectory(generationDirectory);
        // The snapshot and the bytes come from two separate reads. BackupProtectedFileAsync
        // re-hashes what it writes and throws on a mismatch, which catches the file changing
        // between them.
        ProtectedFileSnapshot snapshot = await SnapshotFileAsync(iniPath, cancellationToken);
        byte[] acceptedBytes = await File.ReadAllBytesAsync(iniPath, cancellationToken);
        // Backups are keyed by content hash, so a capture of unchanged content reuses the existing
        // backup instead of writing a new one.
        string backupPath = await BackupProtectedFileAsync(generationDirectory, snapshot, acceptedBytes,
            fullGameDirectory, launcherVersion, attemptId, cancellationToken);
        (ProtectedFileSnapshot approved, string approvedBackupPath) = await ResolveApprovedBaselineAsync(
            generationDirectory, snapshot, backupPath, cancellationToken);
        // The approved copy can differ from the current file only when a baseline JSON already
        // existed. In that case the drifted content is staged under this attempt first, then the
        // approved bytes are restored and the file is re-snapshotted.
        if (!SameSnapshot(snapshot, approved))
        {
            await StageMutationAsync(generationDirectory, attemptId, StringTable.Resource734(), iniPath, snapshot,
                cancellationToken);
            await RestoreFileAsync(iniPath, approvedBackupPath, approved, fullGameDirectory, processNames,
                cancellationToken);
            snapshot = await SnapshotFileAsync(iniPath, cancellationToken);
        }

        // Checked again after the optional restore, so a restore that did not land, or a change
        // made right after it, stops the capture here.
        if (!SameSnapshot(snapshot, approved))
            throw new IOException(StringTable.Resource735());
        // Companion files are captured only once the settings file matches. Their snapshots travel
        // in the baseline so PrepareLaunch can report which ones changed.
        IReadOnlyDictionary<string, ProtectedFileSnapshot> companionFiles = await BackupFilesAsync(
            generationDirectory, attemptId, companionDirectory, cancellationToken);
        // The approved hash is passed so that its backup folder survives pruning even when it is
        // older than the newest ten.
        await PruneOldBackupsAsync(generationDirectory, approved.Sha256, cancellationToken);
        logger.Log(StringTable.Resource692(), StringTable.Resource736(), new
        {
            attemptId,
            gameDirectory = fullGameDirectory,
            iniPath,
            length = snapshot.Length,
            sha256 = snapshot.Sha256,
            format = snapshot.HeaderType,
            clientFingerprint,
            backupPath = approvedBackupPath
        });
        // On this path the snapshot and the approved copy already agree on length and hash, and
        // PrepareLaunch compares against the approved hash.
        return new LaunchBaseline(attemptId, fullGameDirectory, iniPath, clientFingerprint, approved.Sha256,
            approvedBackupPath, snapshot, companionFiles, processNames);
    }

    /// <summary>
    /// Returns true, true and the staged path when a restore was needed. Returns false, false and
    /// null when the file already matched. In both cases the last value is the settings file's
    /// snapshot after this call.
    /// </summary>
    internal async Task<PrepareLaunchResult> PrepareLaunch(LaunchBaseline request, CancellationToken cancellationToken)
    {
        EnsureNoTargetProcesses(request.GameDirectory, request.ProcessNames);
        ProtectedFileSnapshot current = await SnapshotFileAsync(request.IniPath, cancellationToken);
        // The fast path needs both the hash and the captured length to match, and then only
        // companion drift is recorded.
        if (string.Equals(current.Sha256, request.ApprovedSha256, StringComparison.OrdinalIgnoreCase)
            && current.Length == request.PreLaunchIni.Length)
        {
            await RecordCompanionChangesAsync(request, cancellationToken);
            return new PrepareLaunchResult(false, false, null, current);
        }

        // Rebuilds the same per-client folder that CaptureBaseline used, from the fingerprint
        // carried in the request.
        string generationDirectory = Path.Combine(launcherStatePath, request.ClientFingerprint);
        // The drifted file is staged before anything is overwritten, so its content survives the
        // restore. If the file is missing, only metadata is written.
        string mutationPath = await StageMutationAsync(generationDirectory, request.AttemptId,
            StringTable.Resource723(), request.IniPath, current, cancellationToken);
        // The backup itself is re-hashed, so a backup altered since capture throws instead of
        // being copied over the settings file.
        ProtectedFileSnapshot approved = await SnapshotFileAsync(request.ApprovedBackupPath, cancellationToken);
        if (!string.Equals(approved.Sha256, request.ApprovedSha256, StringComparison.OrdinalIgnoreCase))
            throw new InvalidDataException(StringTable.Resource724());
        await RestoreFileAsync(request.IniPath, request.ApprovedBackupPath, approved, request.GameDirectory,
            request.ProcessNames, cancellationToken);
        // Re-read after the rename to confirm that the bytes now on disk are the approved ones.
        ProtectedFileSnapshot restored = await SnapshotFileAsync(request.IniPath, cancellationToken);
        if (!SameSnapshot(restored, approved))
            throw new IOException(StringTable.Resource725());
        await RecordCompanionChangesAsync(request, cancellationToken);
        logger.LogTrace(StringTable.Resource692(), StringTable.Resource726(), new
        {
            attemptId = request.AttemptId,
            expected = request.ApprovedSha256,
            actual = current.Sha256,
            format = current.HeaderType,
            mutationPath,
            restored = restored.Sha256
        });
        return new PrepareLaunchResult(true, true, mutationPath, restored);
    }

    /// <summary>
    /// A missing file yields Exists false and length 0 rather than an exception, so SameSnapshot
    /// can compare presence. An existing file is read whole, and both the hash and the header type
    /// come from those same bytes.
    /// </summary>
    internal static async Task<ProtectedFileSnapshot> SnapshotFileAsync(string path, CancellationToken cancellationToken)
    {
        if (!File.Exists(path))
            return new ProtectedFileSnapshot(path, false, 0, string.Empty, DateTime.MinValue, StringTable.Resource737());

        byte[] bytes = await File.ReadAllBytesAsync(path, cancellationToken);
        FileInfo info = new(path);
        return new ProtectedFileSnapshot(
            path,
            true,
            bytes.Length,
            Convert.ToHexString(SHA256.HashData(bytes)),
            info.LastWriteTimeUtc,
            DetectHeaderType(bytes));
    }

    /// <summary>
    /// Inputs of 28 bytes or more are first decoded as UTF-16LE, which gives 14 characters, and
    /// tested for an exact match or a prefix. A prefix match returns the decoded header without
    /// trailing NULs. Otherwise up to 128 bytes are decoded as UTF-8, a leading BOM, NULs, spaces
    /// and line breaks are trimmed, and a prefix test picks one of two fixed labels.
    /// </summary>
    internal static string DetectHeaderType(ReadOnlySpan<byte> bytes)
    {
        if (bytes.Length >= 28)
        {
            string header = Encoding.Unicode.GetString(bytes[..28]);
            if (string.Equals(header, StringTable.Resource276(), StringComparison.Ordinal))
                return StringTable.Resource276();
            if (header.StartsWith(StringTable.Resource277(), StringComparison.Ordinal))
                return header.TrimEnd('\0');
        }

        string text = bytes.Length == 0
            ? string.Empty
            : Encoding.UTF8.GetString(bytes[..Math.Min(bytes.Length, 128)])
                .TrimStart('\uFEFF', '\0', ' ', '\r', '\n');
        return text.StartsWith(StringTable.Resource278(), StringComparison.Ordinal)
            ? StringTable.Resource279()
            : StringTable.Resource280();
    }

    /// <summary>
    /// If the baseline JSON exists, the backup it names must exist and match the recorded hash, or
    /// InvalidDataException is thrown. If it is absent, the current file is adopted, but only when
    /// its header type equals the one expected value, so a first approval never adopts another
    /// format.
    /// </summary>
    private async Task<(ProtectedFileSnapshot Snapshot, string Path)> ResolveApprovedBaselineAsync(
        string generationDirectory,
        ProtectedFileSnapshot currentSnapshot,
        string backupPath,
        CancellationToken cancellationToken)
    {
        string baselinePath = Path.Combine(generationDirectory, StringTable.Resource742());
        if (File.Exists(baselinePath))
        {
            string json = await File.ReadAllTextAsync(baselinePath, cancellationToken);
            ApprovedBaseline baseline = JsonSerializer.Deserialize(json,
                LauncherJsonContext.Indented.ApprovedBaseline)
                ?? throw new InvalidDataException(StringTable.Resource743());
            ProtectedFileSnapshot accepted = await SnapshotFileAsync(baseline.BackupPath, cancellationToken);
            if (!accepted.Exists ||
                !string.Equals(accepted.Sha256, baseline.Sha256, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException(StringTable.Resource744());
            return (accepted, baseline.BackupPath);
        }

        if (!string.Equals(currentSnapshot.HeaderType, StringTable.Resource276(), StringComparison.Ordinal))
            throw new InvalidDataException(StringTable.Resource745());

        // This class writes the baseline JSON only when it is absent, so later captures keep
        // restoring to this first approved copy.
        ApprovedBaseline approved = new()
        {
            Sha256 = currentSnapshot.Sha256,
            BackupPath = backupPath,
            ApprovedUtc = DateTimeOffset.UtcNow
        };
        await WriteJsonAsync(baselinePath, approved, cancellationToken);
        return (currentSnapshot, backupPath);
    }

    /// <summary>
    /// Stores one backup per distinct content hash, with a metadata JSON beside it. If that hash's
    /// backup already exists, it must match the snapshot or InvalidDataException is thrown;
    /// otherwise it is returned untouched and nothing new is written.
    /// </summary>
    private async Task<string> BackupProtectedFileAsync(
        string generationDirectory,
        ProtectedFileSnapshot snapshot,
        byte[] content,
        string selectedGameDirectory,
        string launcherVersion,
        string attemptId,
        CancellationToken cancellationToken)
    {
        string backupDirectory = Path.Combine(generationDirectory, StringTable.Resource727(), snapshot.Sha256);
        string backupPath = Path.Combine(backupDirectory, StringTable.Resource727());
        string metadataPath = Path.Combine(backupDirectory, StringTable.Resource757());
        Directory.CreateDirectory(backupDirectory);
        if (File.Exists(backupPath))
        {
            ProtectedFileSnapshot existing = await SnapshotFileAsync(backupPath, cancellationToken);
            if (!SameSnapshot(snapshot, existing))
                throw new InvalidDataException(StringTable.Resource758());
            return backupPath;
        }

        DiagnosticsReporter.Report(StringTable.Resource748(), backupPath, StringTable.Resource759(),
            StringTable.Resource760(), snapshot.Path);
        // CreateNew fails instead of overwriting if a file appears after the existence check.
        // WriteThrough and the flush push the bytes to disk before they are re-hashed.
        await using (FileStream stream = new(backupPath, FileMode.CreateNew, FileAccess.Write, FileShare.Read, 16384,
            FileOptions.WriteThrough | FileOptions.Asynchronous))
        {
            await stream.WriteAsync(content, cancellationToken);
            await stream.FlushAsync(cancellationToken);
        }

        // The metadata is written only after the copy verifies, so a metadata file here sits
        // beside a backup that matched its snapshot.
        ProtectedFileSnapshot copied = await SnapshotFileAsync(backupPath, cancellationToken);
        if (!SameSnapshot(snapshot, copied))
            throw new IOException(StringTable.Resource761());
        await WriteJsonAsync(metadataPath, new BackupMetadata
        {
            SourcePath = snapshot.Path,
            BackupPath = backupPath,
            Sha256 = snapshot.Sha256,
            Length = snapshot.Length,
            CreationUtc = DateTimeOffset.UtcNow,
            HeaderType = snapshot.HeaderType,
            SelectedGameDirectory = selectedGameDirectory,
            LauncherVersion = launcherVersion,
            LaunchAttemptId = attemptId
        }, cancellationToken);
        return backupPath;
    }

    /// <summary>
    /// Copies the source into a folder per attempt and per stage, overwriting, so a repeated
    /// attempt and stage keeps only the latest content. When the source is missing, only metadata
    /// is written and the returned path may not exist.
    /// </summary>
    private async Task<string> StageMutationAsync(
        string generationDirectory,
        string attemptId,
        string stage,
        string sourcePath,
        ProtectedFileSnapshot source,
        CancellationToken cancellationToken)
    {
        string stageDirectory = Path.Combine(generationDirectory, StringTable.Resource717(), attemptId, stage);
        Directory.CreateDirectory(stageDirectory);
        string mutationPath = Path.Combine(stageDirectory, StringTable.Resource718());
        if (source.Exists)
        {
            DiagnosticsReporter.Report(StringTable.Resource719(), mutationPath, StringTable.Resource720(),
                StringTable.Resource721(), sourcePath);
            File.Copy(sourcePath, mutationPath, true);
        }

        await WriteJsonAsync(Path.Combine(stageDirectory, StringTable.Resource722()), new MutationMetadata
        {
            AttemptId = attemptId,
            Stage = stage,
            SourcePath = sourcePath,
            MutationPath = mutationPath,
            Sha256 = source.Sha256,
            Length = source.Length,
            LastWriteUtc = source.LastWriteUtc,
            HeaderType = source.HeaderType,
            CapturedUtc = DateTimeOffset.UtcNow
        }, cancellationToken);
        return mutationPath;
    }

    /// <summary>
    /// The backup is checked against the expected length and hash before anything is written. The
    /// guard is consulted at entry and again just before the rename, since the write takes time.
    /// The finally block removes the temp file after any failure; after a successful move the temp
    /// file is already gone.
    /// </summary>
    private async Task RestoreFileAsync(
        string targetPath,
        string backupPath,
        ProtectedFileSnapshot expected,
        string gameDirectory,
        IReadOnlyCollection<string> processNames,
        CancellationToken cancellationToken)
    {
        EnsureNoTargetProcesses(gameDirectory, processNames);
        // The Guid makes each temp name unique beside the target, so CreateNew does not collide
        // with a leftover from an earlier run.
        string temp = targetPath + StringTable.Resource746()
            + Guid.NewGuid().ToString(StringTable.Resource292()) + StringTable.Resource713();
        try
        {
            byte[] content = await File.ReadAllBytesAsync(backupPath, cancellationToken);
            if (content.Length != expected.Length
                || !string.Equals(Convert.ToHexString(SHA256.HashData(content)), expected.Sha256,
                    StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException(StringTable.Resource747());

            DiagnosticsReporter.Report(StringTable.Resource748(), temp, StringTable.Resource749(),
                StringTable.Resource750(), backupPath);
            await using (FileStream stream = new(temp, FileMode.CreateNew, FileAccess.Write, FileShare.None, 16384,
                FileOptions.WriteThrough | FileOptions.Asynchronous))
            {
                await stream.WriteAsync(content, cancellationToken);
                await stream.FlushAsync(cancellationToken);
            }

            EnsureNoTargetProcesses(gameDirectory, processNames);
            DiagnosticsReporter.Report(StringTable.Resource211(), targetPath, StringTable.Resource751(),
                StringTable.Resource750(), temp);
            File.Move(temp, targetPath, true);
        }
        finally
        {
            if (File.Exists(temp)) File.Delete(temp);
        }
    }

    /// <summary>
    /// Copies the companion files that exist into this attempt's folder and writes all snapshots to
    /// a JSON index. Missing files are recorded too, with Exists false, so a file that appears
    /// later counts as a change.
    /// </summary>
    private async Task<IReadOnlyDictionary<string, ProtectedFileSnapshot>> BackupFilesAsync(
        string generationDirectory,
        string attemptId,
        string sourceDirectory,
        CancellationToken cancellationToken)
    {
        Dictionary<string, ProtectedFileSnapshot> snapshots = new(StringComparer.OrdinalIgnoreCase);
        string destinationRoot = Path.Combine(generationDirectory, StringTable.Resource738(), attemptId,
            StringTable.Resource752());
        Directory.CreateDirectory(destinationRoot);
        foreach (string fileName in CompanionFileNames)
        {
            string sourcePath = Path.Combine(sourceDirectory, fileName);
            ProtectedFileSnapshot snapshot = await SnapshotFileAsync(sourcePath, cancellationToken);
            snapshots[fileName] = snapshot;
            if (!snapshot.Exists)
                continue;
            string destination = Path.Combine(destinationRoot, fileName);
            DiagnosticsReporter.Report(StringTable.Resource719(), destination,
                StringTable.Resource753() + fileName + StringTable.Resource754(), StringTable.Resource755(), sourcePath);
            File.Copy(sourcePath, destination, true);
        }

        await WriteJsonAsync(Path.Combine(destinationRoot, StringTable.Resource756()), snapshots, cancellationToken);
        return snapshots;
    }

    /// <summary>
    /// Compares each captured companion snapshot with the file now on disk. Only when at least one
    /// differs are the before and after pairs written and logged.
    /// </summary>
    private async Task RecordCompanionChangesAsync(LaunchBaseline request, CancellationToken cancellationToken)
    {
        string companionDirectory = Path.Combine(request.GameDirectory, StringTable.Resource731());
        List<CompanionFileChange> changes = new();
        foreach (KeyValuePair<string, ProtectedFileSnapshot> file in request.CompanionFiles)
        {
            ProtectedFileSnapshot current = await SnapshotFileAsync(Path.Combine(companionDirectory, file.Key),
                cancellationToken);
            if (!SameSnapshot(file.Value, current))
                changes.Add(new CompanionFileChange { File = file.Key, Before = file.Value, After = current });
        }

        if (changes.Count == 0)
            return;

        // Same per-attempt folder that BackupFilesAsync wrote the companion copies to, in a
        // different subfolder.
        string mutationDirectory = Path.Combine(launcherStatePath, request.ClientFingerprint,
            StringTable.Resource738(), request.AttemptId, StringTable.Resource739());
        Directory.CreateDirectory(mutationDirectory);
        await WriteJsonAsync(Path.Combine(mutationDirectory, StringTable.Resource740()), changes, cancellationToken);
        logger.LogTrace(StringTable.Resource692(), StringTable.Resource741(),
            new { attemptId = request.AttemptId, changes = changes.Count });
    }

    /// <summary>
    /// With twelve folders and the approved one oldest, eleven are kept and one is deleted. If the
    /// approved folder is among the newest ten, two are deleted. Cancellation is checked before
    /// each delete, so a cancel can leave pruning partly done.
    /// </summary>
    private async Task PruneOldBackupsAsync(string generationDirectory, string approvedSha256,
        CancellationToken cancellationToken)
    {
        string backupRoot = Path.Combine(generationDirectory, StringTable.Resource727());
        if (!Directory.Exists(backupRoot))
            return;

        List<DirectoryInfo> generations = Directory.GetDirectories(backupRoot)
            .Select(path => new DirectoryInfo(path))
            .OrderByDescending(directory => directory.CreationTimeUtc)
            .ToList();
        HashSet<string> retained = new(generations.Take(MaxBackupGenerations).Select(directory => directory.Name),
            StringComparer.OrdinalIgnoreCase) { approvedSha256 };
        foreach (DirectoryInfo removed in generations.Where(directory => !retained.Contains(directory.Name)))
        {
            cancellationToken.ThrowIfCancellationRequested();
            DiagnosticsReporter.Report(StringTable.Resource728(), removed.FullName, StringTable.Resource729(),
                StringTable.Resource730(), null);
            Directory.Delete(removed.FullName, true);
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Streams the file through SHA-256, then hashes the upper-cased full location, a fixed
    /// separator and that hex hash. Upper-casing maps paths that differ only in letter case to one
    /// fingerprint.
    /// </summary>
    private static async Task<string> HashFileAsync(string location, string filePath,
        CancellationToken cancellationToken)
    {
        await using FileStream stream = new(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 131072,
            FileOptions.SequentialScan | FileOptions.Asynchronous);
        string fileHash = Convert.ToHexString(await SHA256.HashDataAsync(stream, cancellationToken));
        byte[] marker = Encoding.UTF8.GetBytes(Path.GetFullPath(location).ToUpperInvariant()
            + StringTable.Resource79() + fileHash);
        return Convert.ToHexString(SHA256.HashData(marker));
    }

    /// <summary>
    /// A true result from the guard's Verify for this folder and these names aborts the caller with
    /// TargetProcessRunningException.
    /// </summary>
    private void EnsureNoTargetProcesses(string gameDirectory, IReadOnlyCollection<string> processNames)
    {
        if (processGuard.Verify(gameDirectory, processNames))
            throw new TargetProcessRunningException();
    }

    /// <summary>
    /// Timestamps and header type are ignored, so a file rewritten with identical bytes counts as
    /// unchanged. Two missing files compare equal because SnapshotFileAsync gives them the same
    /// length and hash.
    /// </summary>
    private static bool SameSnapshot(ProtectedFileSnapshot left, ProtectedFileSnapshot right) =>
        left.Exists == right.Exists
        && left.Length == right.Length
        && string.Equals(left.Sha256, right.Sha256, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Serialises to a uniquely named temp file, then renames it over the target, so readers see
    /// either the old JSON or the complete new one. T must be known to LauncherJsonContext, because
    /// type information is resolved there.
    /// </summary>
    private static async Task WriteJsonAsync<T>(string path, T value, CancellationToken cancellationToken)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        string temp = path + StringTable.Resource49()
            + Guid.NewGuid().ToString(StringTable.Resource292()) + StringTable.Resource713();
        DiagnosticsReporter.Report(StringTable.Resource748(), temp, StringTable.Resource762(),
            StringTable.Resource763(), null);
        await using (FileStream stream = new(temp, FileMode.CreateNew, FileAccess.Write, FileShare.None, 16384,
            FileOptions.WriteThrough | FileOptions.Asynchronous))
        {
            await JsonSerializer.SerializeAsync(stream, value, typeof(T), LauncherJsonContext.Indented,
                cancellationToken);
            await stream.FlushAsync(cancellationToken);
        }

        DiagnosticsReporter.Report(StringTable.Resource211(), path, StringTable.Resource764(),
            StringTable.Resource763(), temp);
        File.Move(temp, path, true);
    }
}
