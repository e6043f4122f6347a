/*
 * Applies an update package to a target directory as a staged, verified transaction that can roll
 * back. Install runs a fixed sequence: wait for the launcher process to end, clear leftovers,
 * extract the zip into a staging folder, check signatures there, back up every target the update
 * may affect, delete replaceable top-level entries, copy the staged files in, and verify them. The
 * backup step fills a journal of targets, and the delete and copy steps mark paths as touched. On
 * a failure after backup, Rollback replays that journal in reverse for touched paths only.
 * Progress is reported as a percentage from 4 to 100, and file operations are appended to audit
 * and error logs in the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using Localization;

namespace Codes;

/// <summary>
/// Installs an update package into the target directory, with backup and rollback.
/// </summary>
internal sealed class UpdateInstaller
{
    /// <summary>
    /// Supplies the target directory, package path, process id to wait for and optional transaction
    /// directory used throughout Install.
    /// </summary>
    private UpdateArguments _context;
    /// <summary>
    /// Progress callback taking a stage text and a percentage. Install and its steps keep the value
    /// in the 0 to 100 range, and 0 is sent when rollback starts.
    /// </summary>
    private Action<string, double> _progress;
    internal const string StagingFolderName = ".launcher-update-staging";
    internal const string BackupFolderName = ".launcher-update-backup";
    /// <summary>
    /// Backup journal filled by BackupTargets in order: staged files mapped to the target first,
    /// then known targets. Nothing deduplicates it, so a path that is both staged and known appears
    /// twice, each time with its own entry. Rollback walks it from the end.
    /// </summary>
    private readonly List<JournalEntry> _journal;
    /// <summary>
    /// Paths deleted or overwritten in the target. Compared case-insensitively, so the same path
    /// spelled with different case counts once. Rollback restores only journal entries whose path
    /// is in this set, since untouched targets still hold their original content.
    /// </summary>
    private readonly HashSet<string> _touchedPaths;
    /// <summary>
    /// Created at the start of Install. Its Record calls mark each phase reached and the outcome.
    /// </summary>
    private UpdateTransaction _transaction;

    public UpdateInstaller(UpdateArguments context, Action<string, double> progress)
    {
        _context = context;
        _progress = progress;
        _journal = new List<JournalEntry>();
        _touchedPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns success once copying and verification pass, even if a later cleanup step throws. A
    /// failure before backup completes only removes the staging and backup folders, since until
    /// then the target has only been read. A failure after backup triggers Rollback. If that
    /// succeeds, the temporary folders are removed. Otherwise they are kept, the result is marked
    /// RollbackFailed and the details carry the extra not-rolled-back line.
    /// </summary>
    internal UpdateResult Install()
    {
        string transactionDirectory = _context.TransactionDirectory;
        if (transactionDirectory == null)
        {
            // Without a supplied directory, a fresh one under the temp path is named from a fixed
            // prefix and the first 12 characters of a formatted new GUID, so repeated runs get
            // distinct folders.
            transactionDirectory = Path.Combine(Path.GetTempPath(), StringTable.Text51() + Guid.NewGuid().ToString(StringTable.Text52()).Substring(0, 12));
        }
        _transaction = new UpdateTransaction(transactionDirectory);
        string stagingDirectory = _transaction.StagingDirectory;
        string backupDirectory = _transaction.BackupDirectory;
        bool backedUp = false;
        bool installed = false;
        try
        {
            _transaction.Record(LevelCode.Zero, ModeCode.Zero, StringTable.Text53());
            _progress(StringTable.Text54(), 4d);
            // The launcher must be gone before its files are backed up or replaced. A timeout
            // aborts here, before any backup exists, so Install only cleans up.
            WaitForLauncherExit();
            _progress(StringTable.Text54(), 10d);
            CleanupLeftovers();
            PrepareDirectory(stagingDirectory);
            Directory.CreateDirectory(backupDirectory);
            _progress(StringTable.Text55(), 16d);
            ExtractPackage(stagingDirectory);
            _progress(StringTable.Text55(), 44d);
            // Signatures are checked on the staged copy, so a bad package fails while the target
            // is still untouched.
            SignatureVerifier.VerifyDirectorySignatures(stagingDirectory);
            _transaction.Record(LevelCode.One, ModeCode.Zero, StringTable.Text53());
            _progress(StringTable.Text56(), 50d);
            BackupTargets(stagingDirectory, backupDirectory);
            _transaction.Record(LevelCode.Two, ModeCode.Zero, StringTable.Text53());
            // From here on a failure leads to rollback, because the next steps delete and
            // overwrite target files.
            backedUp = true;
            _progress(StringTable.Text57(), 60d);
            RemoveReplacedEntries();
            List<(string TargetPath, long Length, string Sha256)> installedFiles = CopyStagedFiles(stagingDirectory);
            _transaction.Record(LevelCode.Three, ModeCode.Zero, StringTable.Text53());
            VerifyInstalled(installedFiles);
            // Set only after every copied file and both required files have been verified. The
            // remaining steps only record, report progress and clean up.
            installed = true;
            _transaction.Record(LevelCode.Four, ModeCode.One, StringTable.Text53());
            _transaction.Record(LevelCode.Five, ModeCode.One, StringTable.Text53());
            _progress(StringTable.Text1(), 95d);
            DeleteDirectoryQuietly(stagingDirectory);
            DeleteDirectoryQuietly(backupDirectory);
            _progress(StringTable.Text1(), 100d);
            return UpdateResult.Success();
        }
        catch (Exception ex)
        {
            LogError(ex);
            if (installed)
            {
                _transaction.Record(LevelCode.Five, ModeCode.One, StringTable.Text58());
                return UpdateResult.Success();
            }
            if (!backedUp)
            {
                _transaction.Record(LevelCode.Zero, ModeCode.Four, Describe(ex));
                DeleteDirectoryQuietly(stagingDirectory);
                DeleteDirectoryQuietly(backupDirectory);
                return new UpdateResult(false, true, FormatDetails(ex, true));
            }
            _progress(StringTable.Text59(), 0d);
            if (Rollback())
            {
                _transaction.Record(LevelCode.Two, ModeCode.Two, Describe(ex));
                DeleteDirectoryQuietly(stagingDirectory);
                DeleteDirectoryQuietly(backupDirectory);
                return new UpdateResult(false, true, FormatDetails(ex, true));
            }
            _transaction.Record(LevelCode.Two, ModeCode.Three, Describe(ex));
            // Staging and backup folders are not deleted on this path, so the backup copies remain
            // on disk.
            return new UpdateResult(false, false, FormatDetails(ex, false)) { RollbackFailed = true };
        }
    }

    /// <summary>Waits up to two minutes for the launcher process to exit.</summary>
    private void WaitForLauncherExit()
    {
        try
        {
            // GetProcessById throws ArgumentException when no process has that id, which the empty
            // catch below treats as the launcher having already exited.
            using (Process process = Process.GetProcessById(_context.WaitProcessId))
            {
                // Two minutes is 120000 milliseconds. Exceeding it throws TimeoutException out of
                // Install's try block.
                if (!process.WaitForExit((int)TimeSpan.FromMinutes(2d).TotalMilliseconds))
                {
                    throw new TimeoutException(StringTable.Text60());
                }
            }
        }
        catch (ArgumentException)
        {
        }
    }

    /// <summary>
    /// Removes a fixed leftover folder and any top-level directories in the target matching a
    /// pattern. Every failure is ignored, so leftovers never stop the update.
    /// </summary>
    private void CleanupLeftovers()
    {
        try
        {
            DeleteDirectoryQuietly(Path.Combine(_context.TargetDirectory, StringTable.Text61()));
            foreach (string directory in Directory.GetDirectories(_context.TargetDirectory, StringTable.Text62(), SearchOption.TopDirectoryOnly))
            {
                DeleteDirectoryQuietly(directory);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Guarantees an empty directory: an existing one is audited and deleted recursively before
    /// being recreated.
    /// </summary>
    private static void PrepareDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            Audit(StringTable.Text63(), path, null, StringTable.Text64(), StringTable.Text65());
            Directory.Delete(path, true);
        }
        Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Extracts every zip entry under the staging folder, overwriting existing files and reporting
    /// progress from 16 toward 42 as files are written.
    /// </summary>
    private void ExtractPackage(string stagingDirectory)
    {
        int extracted = 0;
        using (ZipArchive archive = ZipFile.OpenRead(_context.PackagePath))
        {
            int total = Math.Max(1, archive.Entries.Count);
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                string fullPath = Path.GetFullPath(Path.Combine(stagingDirectory, entry.FullName));
                // Appending the separator makes the prefix check match whole folder names, so a
                // sibling folder whose name merely starts with the staging name does not pass. An
                // entry whose resolved path leaves the folder, for example through parent
                // segments, aborts the install before backup.
                string root = stagingDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException(StringTable.Text66());
                }
                // An empty Name marks a directory record, which only creates the folder and is not
                // counted in the progress numerator.
                if (string.IsNullOrEmpty(entry.Name))
                {
                    Directory.CreateDirectory(fullPath);
                }
                else
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                    Audit(StringTable.Text67(), fullPath, _context.PackagePath + StringTable.Text68() + entry.FullName, StringTable.Text69(), StringTable.Text70());
                    entry.ExtractToFile(fullPath, true);
                    extracted++;
                }
                // Total is at least 1, so an empty archive cannot divide by zero. With 10 entries,
                // after 5 files the value is 16 + 26 * 5 / 10 = 29.
                _progress(StringTable.Text55(), 16d + 26d * extracted / total);
            }
        }
    }

    /// <summary>
    /// Builds the list of targets that may change and snapshots each into the backup folder, adding
    /// one journal entry per target for Rollback.
    /// </summary>
    private void BackupTargets(string stagingDirectory, string backupDirectory)
    {
        List<(string TargetPath, bool IsDirectory)> targets = new List<(string TargetPath, bool IsDirectory)>();
        foreach (string file in Directory.GetFiles(stagingDirectory, StringTable.Text4(), SearchOption.AllDirectories))
        {
            targets.Add((MapToTarget(stagingDirectory, file), false));
        }
        foreach ((string TargetPath, bool IsDirectory) known in EnumerateKnownTargets())
        {
            targets.Add(known);
        }
        int total = Math.Max(1, targets.Count);
        int index = 0;
        foreach ((string targetPath, bool isDirectory) in targets)
        {
            index++;
            _progress(StringTable.Text56(), 50d + 8d * index / total);
            if (isDirectory)
            {
                // A listed directory that no longer exists gets no journal entry, so Rollback
                // never recreates it.
                if (Directory.Exists(targetPath))
                {
                    string backupPath = Path.Combine(backupDirectory, Path.GetRelativePath(_context.TargetDirectory, targetPath));
                    CopyDirectory(targetPath, backupPath);
                    _journal.Add(new JournalEntry(targetPath, backupPath, string.Empty, true, true));
                }
            }
            else if (!File.Exists(targetPath))
            {
                // A staged file with no current counterpart is journaled with an empty backup path
                // and hash, so Rollback deletes the new file rather than restoring one.
                _journal.Add(new JournalEntry(targetPath, string.Empty, string.Empty, false, false));
            }
            else
            {
                string relativePath = Path.GetRelativePath(_context.TargetDirectory, targetPath);
                string backupPath = Path.Combine(backupDirectory, relativePath);
                Directory.CreateDirectory(Path.GetDirectoryName(backupPath));
                // The backup copy is hashed and compared with the original. A mismatch throws
                // before backedUp is set, so Install cleans up without touching the target.
                string originalHash = ComputeHash(targetPath);
                Audit(StringTable.Text71(), backupPath, targetPath, StringTable.Text72(), StringTable.Text73());
                File.Copy(targetPath, backupPath, true);
                string backupHash = ComputeHash(backupPath);
                if (!string.Equals(originalHash, backupHash, StringComparison.Ordinal))
                {
                    throw new IOException(StringTable.Text74() + Path.GetFileName(targetPath) + StringTable.Text75());
                }
                _journal.Add(new JournalEntry(targetPath, backupPath, originalHash, true, false));
            }
        }
    }

    /// <summary>
    /// Yields top-level files matching four patterns, two named files if present, and named
    /// subdirectories if present, all under the target. These are backed up even when the package
    /// does not replace them.
    /// </summary>
    private IEnumerable<(string TargetPath, bool IsDirectory)> EnumerateKnownTargets()
    {
        foreach (string pattern in new[] { StringTable.Text140(), StringTable.Text141(), StringTable.Text142(), StringTable.Text143() })
        {
            foreach (string file in Directory.GetFiles(_context.TargetDirectory, pattern, SearchOption.TopDirectoryOnly))
            {
                yield return (file, false);
            }
        }
        foreach (string name in new[] { StringTable.Text83(), StringTable.Text84() })
        {
            string path = Path.Combine(_context.TargetDirectory, name);
            if (File.Exists(path))
            {
                yield return (path, false);
            }
        }
        foreach (string name in new[]
        {
            StringTable.Text144(), StringTable.Text145(), StringTable.Text146(), StringTable.Text147(),
            StringTable.Text148(), StringTable.Text149(), StringTable.Text150(), StringTable.Text151(),
            StringTable.Text152(), StringTable.Text153(), StringTable.Text154(), StringTable.Text155(),
            StringTable.Text156(), StringTable.Text157()
        })
        {
            string path = Path.Combine(_context.TargetDirectory, name);
            if (Directory.Exists(path))
            {
                yield return (path, true);
            }
        }
    }

    /// <summary>
    /// Deletes only journaled targets that existed and pass IsReplaceableTarget, adding each
    /// deleted path to the touched set so Rollback restores it. Files in subfolders are not removed
    /// here and are simply overwritten by the copy step.
    /// </summary>
    private void RemoveReplacedEntries()
    {
        foreach (JournalEntry entry in _journal.Where(e => e.Existed))
        {
            if (IsReplaceableTarget(entry.TargetPath))
            {
                if (entry.IsDirectory)
                {
                    if (Directory.Exists(entry.TargetPath))
                    {
                        Audit(StringTable.Text63(), entry.TargetPath, null, StringTable.Text76(), StringTable.Text77());
                        Directory.Delete(entry.TargetPath, true);
                        _touchedPaths.Add(entry.TargetPath);
                    }
                }
                else if (File.Exists(entry.TargetPath))
                {
                    Audit(StringTable.Text78(), entry.TargetPath, null, StringTable.Text79(), StringTable.Text77());
                    File.Delete(entry.TargetPath);
                    _touchedPaths.Add(entry.TargetPath);
                }
            }
        }
    }

    /// <summary>
    /// Accepts only entries directly in the target folder. A relative path containing a separator,
    /// which includes any path outside the target, is rejected. Top-level files qualify by one of
    /// four extensions or one of two names, and any existing top-level directory qualifies as well.
    /// </summary>
    private bool IsReplaceableTarget(string path)
    {
        string relativePath = Path.GetRelativePath(_context.TargetDirectory, path);
        if (relativePath.Contains(Path.DirectorySeparatorChar))
        {
            return false;
        }
        string extension = Path.GetExtension(relativePath);
        if (extension == StringTable.Text6() || extension == StringTable.Text80() || extension == StringTable.Text81() || extension == StringTable.Text82())
        {
            return true;
        }
        if (relativePath == StringTable.Text83() || relativePath == StringTable.Text84())
        {
            return true;
        }
        return Directory.Exists(path);
    }

    /// <summary>
    /// Copies every staged file to its mapped target, overwriting. Returns each target with the
    /// source length and SHA-256 taken before the copy, for VerifyInstalled to compare.
    /// </summary>
    private List<(string TargetPath, long Length, string Sha256)> CopyStagedFiles(string stagingDirectory)
    {
        string[] files = Directory.GetFiles(stagingDirectory, StringTable.Text4(), SearchOption.AllDirectories);
        int total = Math.Max(1, files.Length);
        List<(string TargetPath, long Length, string Sha256)> copied = new List<(string TargetPath, long Length, string Sha256)>(files.Length);
        for (int i = 0; i < files.Length; i++)
        {
            string sourcePath = files[i];
            string targetPath = MapToTarget(stagingDirectory, sourcePath);
            long length = new FileInfo(sourcePath).Length;
            string hash = ComputeHash(sourcePath);
            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
            Audit(StringTable.Text85(), targetPath, sourcePath, StringTable.Text86(), StringTable.Text87());
            File.Copy(sourcePath, targetPath, true);
            _touchedPaths.Add(targetPath);
            copied.Add((targetPath, length, hash));
            // Progress rises from 60 to 85. With 4 files, after the second it is 60 + 25 * 2 / 4 =
            // 72.5.
            _progress(StringTable.Text57(), 60d + 25d * (i + 1) / total);
        }
        return copied;
    }

    /// <summary>
    /// Rebases a staged path onto the target folder and rejects results that resolve outside it,
    /// using the same whole-folder prefix check as extraction.
    /// </summary>
    private string MapToTarget(string stagingDirectory, string file)
    {
        string relativePath = Path.GetRelativePath(stagingDirectory, file);
        string fullPath = Path.GetFullPath(Path.Combine(_context.TargetDirectory, relativePath));
        string root = _context.TargetDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidDataException(StringTable.Text88());
        }
        return fullPath;
    }

    /// <summary>
    /// Each installed file must exist with the expected length and hash. Then two required files
    /// must exist in the target, and finally the target signatures must pass. Any failure throws
    /// and leads Install into rollback.
    /// </summary>
    private void VerifyInstalled(List<(string TargetPath, long Length, string Sha256)> installed)
    {
        _progress(StringTable.Text89(), 88d);
        foreach ((string path, long expectedLength, string expectedHash) in installed)
        {
            if (!File.Exists(path))
            {
                throw new InvalidDataException(StringTable.Text90() + Path.GetFileName(path));
            }
            long actualLength = new FileInfo(path).Length;
            // The cheap length check runs first, so a truncated copy fails without being hashed.
            if (actualLength != expectedLength)
            {
                throw new InvalidDataException(StringTable.Text91() + Path.GetFileName(path) + StringTable.Text92() + actualLength + StringTable.Text93() + expectedLength + StringTable.Text94());
            }
            if (!string.Equals(ComputeHash(path), expectedHash, StringComparison.Ordinal))
            {
                throw new InvalidDataException(StringTable.Text95() + Path.GetFileName(path) + StringTable.Text31());
            }
        }
        _progress(StringTable.Text89(), 92d);
        foreach (string requiredFile in new[] { StringTable.Text12(), StringTable.Text13() })
        {
            if (!File.Exists(Path.Combine(_context.TargetDirectory, requiredFile)))
            {
                throw new InvalidDataException(StringTable.Text14() + requiredFile + StringTable.Text15());
            }
        }
        SignatureVerifier.VerifyRequiredFiles(_context.TargetDirectory);
    }

    /// <summary>
    /// Restores touched targets in reverse journal order and returns false if any entry could not
    /// be restored. Each entry runs in its own try block, so one failure is logged and the rest are
    /// still attempted.
    /// </summary>
    private bool Rollback()
    {
        bool succeeded = true;
        for (int i = _journal.Count - 1; i >= 0; i--)
        {
            JournalEntry entry = _journal[i];
            if (!_touchedPaths.Contains(entry.TargetPath))
            {
                continue;
            }
            try
            {
                if (!entry.Existed)
                {
                    if (File.Exists(entry.TargetPath))
                    {
                        Audit(StringTable.Text78(), entry.TargetPath, null, StringTable.Text96(), StringTable.Text97());
                        File.Delete(entry.TargetPath);
                    }
                    // Checked again after deletion, so a file that survives counts as a failed
                    // restore.
                    if (File.Exists(entry.TargetPath))
                    {
                        succeeded = false;
                    }
                    continue;
                }
                if (entry.IsDirectory)
                {
                    // The current directory is removed before the backup tree is copied back.
                    // Success is judged only by the directory existing afterwards.
                    if (Directory.Exists(entry.TargetPath))
                    {
                        Directory.Delete(entry.TargetPath, true);
                    }
                    Audit(StringTable.Text98(), entry.TargetPath, entry.BackupPath, StringTable.Text99(), StringTable.Text97());
                    CopyDirectory(entry.BackupPath, entry.TargetPath);
                    if (!Directory.Exists(entry.TargetPath))
                    {
                        succeeded = false;
                    }
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(entry.TargetPath));
                Audit(StringTable.Text85(), entry.TargetPath, entry.BackupPath, StringTable.Text100(), StringTable.Text97());
                File.Copy(entry.BackupPath, entry.TargetPath, true);
                // The restored file is compared with the hash recorded when it was backed up.
                if (!string.Equals(ComputeHash(entry.TargetPath), entry.Sha256, StringComparison.Ordinal))
                {
                    LogError(new IOException(StringTable.Text101() + Path.GetFileName(entry.TargetPath) + StringTable.Text31()));
                    succeeded = false;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                succeeded = false;
            }
        }
        return succeeded;
    }

    /// <summary>
    /// Returns the SHA-256 of the file contents as uppercase hex. All comparisons use ordinal
    /// equality on values produced by this method.
    /// </summary>
    private static string ComputeHash(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        {
            return Convert.ToHexString(SHA256.HashData(stream));
        }
    }

    /// <summary>
    /// Recreates the file tree of the source under the destination, overwriting existing files.
    /// </summary>
    private static void CopyDirectory(string sourceDirectory, string destinationDirectory)
    {
        Directory.CreateDirectory(destinationDirectory);
        foreach (string file in Directory.GetFiles(sourceDirectory, StringTable.Text4(), SearchOption.AllDirectories))
        {
            string destination = Path.Combine(destinationDirectory, Path.GetRelativePath(sourceDirectory, file));
            Directory.CreateDirectory(Path.GetDirectoryName(destination));
            File.Copy(file, destination, true);
        }
    }

    /// <summary>
    /// Recursive delete whose errors are ignored, so cleanup never replaces the result or the
    /// exception already being handled.
    /// </summary>
    private static void DeleteDirectoryQuietly(string path)
    {
        try
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Short form, type name plus message, used for transaction records.
    /// </summary>
    private static string Describe(Exception ex)
    {
        return ex.GetType().Name + StringTable.Text102() + ex.Message;
    }

    /// <summary>
    /// Full exception text including the stack trace. When the change was not rolled back, an extra
    /// line is appended.
    /// </summary>
    private static string FormatDetails(Exception ex, bool rolledBack)
    {
        string details = ex.ToString();
        if (!rolledBack)
        {
            return details + Environment.NewLine + StringTable.Text103();
        }
        return details;
    }

    /// <summary>
    /// Appends a UTC-timestamped exception dump to a temp-folder log. Any failure is swallowed, so
    /// it can be called from catch blocks and Rollback without throwing.
    /// </summary>
    internal static void LogError(Exception ex)
    {
        try
        {
            string logPath = Path.Combine(Path.GetTempPath(), StringTable.Text104());
            Audit(StringTable.Text105(), logPath, null, StringTable.Text106(), StringTable.Text107());
            File.AppendAllText(logPath, DateTimeOffset.UtcNow.ToString(StringTable.Text108()) + Environment.NewLine + ex + Environment.NewLine + Environment.NewLine);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Appends one JSON line per file operation to a temp-folder audit log, holding local time,
    /// operation, target, source, reason and phase. Write errors are ignored, so auditing never
    /// stops an install.
    /// </summary>
    private static void Audit(string operation, string target, string source, string reason, string phase)
    {
        try
        {
            AuditRecord<DateTimeOffset, string, string, string, string, string> record = new AuditRecord<DateTimeOffset, string, string, string, string, string>(DateTimeOffset.Now, operation, target, source, reason, phase);
            File.AppendAllText(Path.Combine(Path.GetTempPath(), StringTable.Text109()), JsonSerializer.Serialize(record) + Environment.NewLine);
        }
        catch
        {
        }
    }
}
