using System.Security.Cryptography;
using System.Text.Json;
using App;
using SolvaTia.Launcher.Infrastructure;
using SolvaTia.Launcher.Models;

namespace Accounts;

/// <summary>
/// The files verified in this session, one entry per manifest path, saved as one document.
/// </summary>
internal sealed class IntegrityCacheStore(RotatingFileLogger logger, string? path)
{
    private readonly string _path = path ?? AppPaths.IntegrityCachePath;
    private readonly Dictionary<string, IntegrityCacheEntry> _entries = new(StringComparer.OrdinalIgnoreCase);
    private readonly object _gate = new();

    /// <summary>Downloads verify files in parallel, so entries are set under a lock.</summary>
    internal void Set(IntegrityCacheEntry entry)
    {
        lock (_gate)
        {
            _entries[entry.Path] = entry;
        }
    }

    internal async Task SaveAsync(CancellationToken cancellationToken)
    {
        IntegrityCacheDocument document;
        lock (_gate)
        {
            document = new IntegrityCacheDocument { Entries = _entries.Values.OrderBy(entry => entry.Path, StringComparer.OrdinalIgnoreCase).ToList() };
        }

        Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
        await using (FileStream stream = new(_path, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            await JsonSerializer.SerializeAsync(stream, document, LauncherJsonContext.Default.IntegrityCacheDocument, cancellationToken);
        }

        logger.Log("integrity-cache", "saved", new { path = _path, entries = document.Entries.Count });
    }
}

internal sealed class UpdateVerifier
{
    private readonly IntegrityCacheStore _cache;
    private readonly RotatingFileLogger _logger;

    public UpdateVerifier(IntegrityCacheStore cache, RotatingFileLogger logger)
    {
        _cache = cache;
        _logger = logger;
    }

    /// <summary>Lowercase hex, the form the manifest check stores.</summary>
    internal static async Task<string> ComputeSha256Async(string path, CancellationToken cancellationToken)
    {
        await using FileStream stream = new(path, FileMode.Open, FileAccess.Read, FileShare.Read, 131072,
            FileOptions.SequentialScan | FileOptions.Asynchronous);
        return Convert.ToHexStringLower(await SHA256.HashDataAsync(stream, cancellationToken));
    }
}
