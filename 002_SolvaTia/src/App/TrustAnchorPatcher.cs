/*
 * Replaces one executable under an install directory with a downloaded patched copy, but only when
 * the file's current SHA256 matches a known original hash. CheckTargetAsync classifies the target
 * by hash. ApplyPatchAsync runs that check again, copies the target to a per-user backup and
 * verifies the copy, downloads the patched file next to the backup, checks its size and hash,
 * swaps it in and reads it back. Failures after the backup is verified go through RollbackAsync,
 * which copies the backup back unless the target still holds the original bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Accounts;
using SolvaTia.Launcher.Models;

namespace App;

/// <summary>
/// Launch-time executable trust anchor. Confirms the local binary by SHA256, applies the published
/// patch atomically, verifies it, and rolls back on failure. Pure service: returns a result object;
/// the caller is responsible for turning the result into UI.
/// </summary>
internal sealed class TrustAnchorPatcher
{
    private readonly HttpClient _httpClient;
    private readonly RotatingFileLogger _logger;

    public TrustAnchorPatcher(HttpClient httpClient, RotatingFileLogger logger)
    {
        _httpClient = httpClient;
        _logger = logger;
    }

    // Local backups are kept only in the per-user cache directory so they never
    // sit next to -- and get counted / archived as -- unpacked install payload files.
    private static string BackupDirectory => Path.Combine(AppPaths.CacheDirectory, "exe-backups");

    /// <summary>
    /// The patched hash is tested before the list of originals, so a file matching both reports
    /// AlreadyPatched. Comparisons ignore case, so upper- and lower-case hex in the patch metadata
    /// both match.
    /// </summary>
    internal async Task<TrustAnchorResult> CheckTargetAsync(string installRoot, TrustAnchorPatch patch, CancellationToken cancellationToken)
    {
        var fullPath = ResourceValidator.ResolveSafePath(installRoot, patch.TargetPath);
        if (!File.Exists(fullPath))
        {
            return new TrustAnchorResult(
                TrustAnchorStatus.TargetMissing, patch.TargetPath, "目标文件不存在。");
        }

        var current = await UpdateVerifier.ComputeSha256Async(fullPath, cancellationToken);
        if (EqualsIgnoreCase(current, patch.PatchedSha256))
        {
            return new TrustAnchorResult(TrustAnchorStatus.AlreadyPatched, patch.TargetPath, patch.AnchorId);
        }
        // With an empty SupportedOriginalSha256 list, Any is false and every file that is not
        // already patched comes back as UnrecognizedBinary.
        var recognized = patch.SupportedOriginalSha256.Any(hash => EqualsIgnoreCase(current, hash));
        if (recognized)
        {
            return new TrustAnchorResult(TrustAnchorStatus.ReadyToPatch, patch.TargetPath, patch.AnchorId);
        }
        return new TrustAnchorResult(
            TrustAnchorStatus.UnrecognizedBinary, patch.TargetPath, "体检未通过，已跳过 exe 补丁。");
    }

    internal async Task<TrustAnchorResult> ApplyPatchAsync(string installDirectory, TrustAnchorPatch patch, string baseUrl, CancellationToken cancellationToken)
    {
        var check = await CheckTargetAsync(installDirectory, patch, cancellationToken);
        // Missing, already patched and unrecognized targets return the check result unchanged, and
        // the file is never touched.
        if (check.Status != TrustAnchorStatus.ReadyToPatch)
        {
            return check;
        }

        var targetPath = ResourceValidator.ResolveSafePath(installDirectory, patch.TargetPath);
        // The check result does not carry the hash it computed, so the file is hashed again. This
        // value names the backup and is the reference for every later rollback decision.
        var originalHash = await UpdateVerifier.ComputeSha256Async(targetPath, cancellationToken);
        Directory.CreateDirectory(BackupDirectory);
        // Example: anchor "v1.2/fix" sanitizes to "v12fix", and a hash starting "ab12cd34ef56aa00"
        // gives "v12fix.ab12cd34ef56aa00.orig.exe". The same anchor and original always reuse and
        // overwrite one backup file.
        var backupLocalPath = Path.Combine(BackupDirectory,
            SanitizeId(patch.AnchorId) + "." + originalHash[..16] + ".orig.exe");
        File.Copy(targetPath, backupLocalPath, overwrite: true);
        var backupHash = await UpdateVerifier.ComputeSha256Async(backupLocalPath, cancellationToken);
        // A bad backup is discarded before the target is modified, so no rollback is needed here.
        if (!EqualsIgnoreCase(backupHash, originalHash))
        {
            TryDelete(backupLocalPath);
            _logger.LogException("EXE_PATCH", "Local exe backup hash did not match original target.", null, new { patch.TargetPath, patch.AnchorId });
            return new TrustAnchorResult(
                TrustAnchorStatus.UnrecognizedBinary, patch.TargetPath, "原始文件备份校验失败，已跳过 exe 补丁。");
        }

        // The temporary download sits beside the backup in the per-user directory, so its name is
        // unique per anchor and original.
        var downloadedPath = backupLocalPath + ".patched.download";
        try
        {
            await DownloadPatchedAsync(baseUrl, patch, downloadedPath, cancellationToken);
            var patchedHash = await UpdateVerifier.ComputeSha256Async(downloadedPath, cancellationToken);
            // The target has not been replaced yet at this point, so RolledBack is returned
            // without restoring anything.
            if (!EqualsIgnoreCase(patchedHash, patch.PatchedSha256))
            {
                TryDelete(downloadedPath);
                _logger.LogException("EXE_PATCH", "Downloaded patched exe hash did not match patch hash.", null, new { patch.TargetPath, patch.AnchorId });
                return new TrustAnchorResult(
                    TrustAnchorStatus.RolledBack, patch.TargetPath, "补丁文件哈希校验失败，已取消补丁。");
            }

            // From here on the target may hold new bytes, so any failure must go through
            // RollbackAsync.
            UpdateService.ReplaceOrMoveFile(downloadedPath, targetPath);

            var afterHash = await UpdateVerifier.ComputeSha256Async(targetPath, cancellationToken);
            if (!EqualsIgnoreCase(afterHash, patch.PatchedSha256))
            {
                return await RollbackAsync(targetPath, backupLocalPath, originalHash, patch, cancellationToken,
                    "补丁应用后回读校验失败");
            }

            _logger.Log("EXE_PATCH", "Applied exe patch", new { patch.TargetPath, patch.AnchorId, originalHash = originalHash[..16], patchedHash = afterHash[..16] });
            return new TrustAnchorResult(TrustAnchorStatus.Patched, patch.TargetPath, patch.AnchorId);
        }
        catch (Exception ex)
        {
            // Download errors, HTTP status errors, size mismatches and cancellation all land here.
            // The partial download is removed, and rollback decides from the target's hash whether
            // a restore is needed.
            TryDelete(downloadedPath);
            // CancellationToken.None lets the rollback run when the failure was the cancellation.
            return await RollbackAsync(targetPath, backupLocalPath, originalHash, patch, CancellationToken.None, ex.Message);
        }
    }

    private async Task DownloadPatchedAsync(string baseUrl, TrustAnchorPatch patch, string destinationPath, CancellationToken cancellationToken)
    {
        var patchUri = ResourceValidator.CombineUrl(baseUrl, patch.PatchedFileUrl);
        // ResponseHeadersRead streams the body to disk instead of buffering the whole executable
        // in memory. EnsureSuccessStatusCode throws on non-success codes into the caller's catch.
        using var response = await _httpClient.GetAsync(patchUri, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
        response.EnsureSuccessStatusCode();
        // The output stream is closed at the end of this block, so FileInfo below reads the final
        // length.
        await using (var stream = await response.Content.ReadAsStreamAsync(cancellationToken))
        {
            await using var output = new FileStream(destinationPath, FileMode.Create, FileAccess.Write, FileShare.None);
            await stream.CopyToAsync(output, cancellationToken);
        }
        var fileSize = new FileInfo(destinationPath).Length;
        // A PatchedSize of zero or less skips the size check. For example, metadata of 1048576
        // with 1000 bytes downloaded deletes the file and throws.
        if (patch.PatchedSize > 0 && fileSize != patch.PatchedSize)
        {
            TryDelete(destinationPath);
            throw new InvalidDataException($"下载得到的 exe 大小 {fileSize} 与补丁元数据 {patch.PatchedSize} 不一致。");
        }
    }

    private async Task<TrustAnchorResult> RollbackAsync(
        string targetPath, string backupLocalPath, string originalHash,
        TrustAnchorPatch patch, CancellationToken cancellationToken, string reason)
    {
        try
        {
            // If the target is missing, alreadyOriginal stays false and the backup is copied in.
            // If the target still hashes as the original, for example when the failure came before
            // the swap, nothing is copied.
            var alreadyOriginal = File.Exists(targetPath);
            if (alreadyOriginal)
            {
                alreadyOriginal = EqualsIgnoreCase(await UpdateVerifier.ComputeSha256Async(targetPath, cancellationToken), originalHash);
            }
            if (alreadyOriginal)
            {
                _logger.LogTrace("EXE_PATCH", "Target exe still matches original, no restore needed", new { reason, patch.AnchorId });
                return new TrustAnchorResult(
                    TrustAnchorStatus.RolledBack, patch.TargetPath, reason);
            }
            // Overwrites whatever is at the target, then verifies it. A mismatch ends as
            // FailedAndUnrecovered, with the backup path in the message so the file can be
            // restored by hand.
            File.Copy(backupLocalPath, targetPath, overwrite: true);
            var restoredHash = await UpdateVerifier.ComputeSha256Async(targetPath, cancellationToken);
            if (EqualsIgnoreCase(restoredHash, originalHash))
            {
                _logger.LogTrace("EXE_PATCH", "Rolled back exe patch after failure", new { reason, patch.AnchorId });
                return new TrustAnchorResult(
                    TrustAnchorStatus.RolledBack, patch.TargetPath, reason);
            }
            _logger.LogException("EXE_PATCH", "Rolled back exe patch but restored hash did not match original.", null, new { reason, patch.AnchorId, backupLocalPath });
            return new TrustAnchorResult(
                TrustAnchorStatus.FailedAndUnrecovered, patch.TargetPath, "回滚后文件校验仍失败：" + backupLocalPath);
        }
        catch (Exception rollbackEx)
        {
            _logger.LogException("EXE_PATCH", "Rollback attempt failed", rollbackEx, new { reason, patch.AnchorId, backupLocalPath });
            return new TrustAnchorResult(
                TrustAnchorStatus.FailedAndUnrecovered, patch.TargetPath, "回滚失败，请重新下载游戏完整包并联系开发者。备份位于：" + backupLocalPath);
        }
    }

    /// <summary>
    /// Null-tolerant: two nulls compare equal, while null against a value does not.
    /// </summary>
    private static bool EqualsIgnoreCase(string? a, string? b)
    {
        return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Keeps only letters, digits, '-' and '_' so the id is usable in a file name.
    /// char.IsLetterOrDigit also keeps non-ASCII letters. An id with nothing left falls back to
    /// "exe".
    /// </summary>
    private static string SanitizeId(string id)
    {
        var safe = new string(id.Where(c => char.IsLetterOrDigit(c) || c == '-' || c == '_').ToArray());
        return string.IsNullOrEmpty(safe) ? "exe" : safe;
    }

    /// <summary>
    /// A failed delete is logged at trace level and swallowed, so cleanup never replaces the result
    /// the caller is about to return.
    /// </summary>
    private void TryDelete(string path)
    {
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (Exception ex)
        {
            _logger.LogTrace("EXE_PATCH", "Could not delete exe patch temp file", new { path, error = ex.Message });
        }
    }
}
