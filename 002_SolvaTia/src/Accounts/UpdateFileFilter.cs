/*
 * Decides which manifest files an update or repair may write, using preserved and
 * runtime-generated patterns, a seed-if-missing list and pinned hashes. A path matching either
 * pattern set is never downloaded or repaired. A seed-if-missing file is written only when absent
 * on disk, and any other file is eligible. ValidateRequiredHashes separately rejects a manifest
 * whose pinned files are absent or carry an unlisted SHA-256.
 */
using SolvaTia.Launcher.Models;
using Resources;

namespace Accounts;

internal sealed class UpdateFileFilter
{
    private readonly PatternMatcher _preservedFiles;
    private readonly PatternMatcher _runtimeGeneratedFiles;
    private readonly HashSet<string> _seedIfMissingFiles;
    private readonly Dictionary<string, string[]> _requiredManagedFileHashes;

    private UpdateFileFilter(
        IEnumerable<string> preservedFiles,
        IEnumerable<string> runtimeGeneratedFiles,
        IEnumerable<string> seedIfMissingFiles,
        IDictionary<string, string> requiredManagedFileHashes)
    {
        _preservedFiles = new PatternMatcher(preservedFiles);
        _runtimeGeneratedFiles = new PatternMatcher(runtimeGeneratedFiles);
        // Stored normalized and case-insensitive; IsSeedIfMissing normalizes its input too, so
        // separator and case differences still match.
        _seedIfMissingFiles = seedIfMissingFiles.Select(ResourceValidator.NormalizeRelativePath).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // Each value is a comma-separated list of allowed hashes, e.g. "ab12, CD34," becomes
        // ["AB12","CD34"]; two keys that normalize to the same path make ToDictionary throw.
        _requiredManagedFileHashes = requiredManagedFileHashes
            .ToDictionary(
                pair => ResourceValidator.NormalizeRelativePath(pair.Key),
                pair => pair.Value.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                    .Select(value => value.ToUpperInvariant())
                    .ToArray(),
                StringComparer.OrdinalIgnoreCase);
    }

    internal static UpdateFileFilter FromConfiguration(LauncherConfiguration configuration)
    {
        return new UpdateFileFilter(
            configuration.PreserveFiles,
            configuration.RuntimeGeneratedFiles,
            configuration.SeedIfMissingFiles,
            configuration.RequiredManagedFileHashes);
    }

    /// <summary>
    /// With the other lists empty, IsRuntimeGenerated and IsSeedIfMissing are always false, and
    /// ValidateRequiredHashes has nothing to check.
    /// </summary>
    internal static UpdateFileFilter FromPreservedFiles(IEnumerable<string> preservedFiles)
    {
        return new UpdateFileFilter(preservedFiles, Array.Empty<string>(), Array.Empty<string>(), new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
    }

    internal bool IsRuntimeGenerated(string relativePath)
    {
        return _runtimeGeneratedFiles.IsMatch(relativePath);
    }

    internal bool IsSeedIfMissing(string relativePath)
    {
        return _seedIfMissingFiles.Contains(ResourceValidator.NormalizeRelativePath(relativePath));
    }

    internal bool IsPreserved(string relativePath)
    {
        return _preservedFiles.IsMatch(relativePath);
    }

    internal bool ShouldDownloadManifestFile(string gameDirectory, ManifestFile manifestFile)
    {
        if (IsRuntimeGenerated(manifestFile.Path) || IsPreserved(manifestFile.Path))
        {
            return false;
        }

        // A seed-if-missing file already on disk gives false, an absent one gives true, and a
        // non-seed file gives true; ResolveSafePath runs only for seed files because of the
        // short-circuit.
        return !IsSeedIfMissing(manifestFile.Path) || !File.Exists(ResourceValidator.ResolveSafePath(gameDirectory, manifestFile.Path));
    }

    /// <summary>
    /// Applies the same rule as ShouldDownloadManifestFile to the file named by the issue.
    /// </summary>
    internal bool ShouldRepairFile(string gameDirectory, FileIssue issue)
    {
        if (IsRuntimeGenerated(issue.File.Path) || IsPreserved(issue.File.Path))
        {
            return false;
        }

        return !IsSeedIfMissing(issue.File.Path) || !File.Exists(ResourceValidator.ResolveSafePath(gameDirectory, issue.File.Path));
    }

    internal void ValidateRequiredHashes(UpdateManifest manifest)
    {
        foreach (var requiredFile in _requiredManagedFileHashes)
        {
            // Takes the first manifest entry whose path matches the key case-insensitively.
            var manifestFile = manifest.Files.FirstOrDefault(file => string.Equals(file.Path, requiredFile.Key, StringComparison.OrdinalIgnoreCase));
            if (manifestFile is null)
            {
                throw new InvalidDataException(StringTable.Resource205() + requiredFile.Key);
            }

            // The manifest hash is trimmed and uppercased to match the stored form, so case or
            // surrounding whitespace alone does not fail validation.
            if (!requiredFile.Value.Contains(manifestFile.Sha256.Trim().ToUpperInvariant()))
            {
                throw new InvalidDataException(StringTable.Resource206() + requiredFile.Key);
            }
        }
    }
}
