/*
 * Downloads an update manifest and checks it before it is used. FetchManifestAsync fetches the
 * bytes and hands them to ParseManifest, which deserializes and then validates, normalizing paths
 * and hashes in place so later comparisons see canonical values. The files list must be non-empty
 * with unique paths; when packages are present, the files they contain must match the top-level
 * list exactly by path, size and hash. Malformed JSON and every validation failure surface as
 * InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using App;
using SolvaTia.Launcher.Infrastructure;
using SolvaTia.Launcher.Models;

namespace Accounts;

internal sealed class UpdateManifestFetcher
{
    private readonly HttpClient httpClient;
    private readonly RotatingFileLogger logger;

    public UpdateManifestFetcher(HttpClient client, RotatingFileLogger fileLogger)
    {
        httpClient = client;
        logger = fileLogger;
    }

    /// <summary>
    /// An invalid or non-web URL throws before any request. Headers are read first so the status is
    /// checked before the body is downloaded; 404 maps to FileNotFoundException, letting callers
    /// tell a missing manifest apart from the HttpRequestException that other error codes raise.
    /// </summary>
    internal async Task<UpdateManifest> FetchManifestAsync(string manifestUrl, CancellationToken cancellationToken)
    {
        if (!ResourceValidator.TryParseWebUri(manifestUrl, out Uri? uri) || uri is null)
            throw new InvalidDataException(Resources.StringTable.Resource841());

        logger.Log(Resources.StringTable.Resource842(), Resources.StringTable.Resource843(), new UriLogValue<Uri>(uri));
        using HttpRequestMessage request = new(HttpMethod.Get, uri);

        using HttpResponseMessage response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        if (response.StatusCode == HttpStatusCode.NotFound)
            throw new FileNotFoundException(Resources.StringTable.Resource844());

        response.EnsureSuccessStatusCode();
        return ParseManifest(await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false));
    }

    /// <summary>
    /// Static and takes raw bytes, so it needs no HttpClient; JsonException is wrapped with the
    /// original kept as the inner exception.
    /// </summary>
    internal static UpdateManifest ParseManifest(System.ReadOnlySpan<byte> bytes)
    {
        try
        {
            UpdateManifest? manifest = JsonSerializer.Deserialize(ConfigurationLoader.StripUtf8Bom(bytes), LauncherJsonContext.Indented.UpdateManifest);
            if (manifest is null)
                throw new InvalidDataException(Resources.StringTable.Resource394());

            ValidateManifest(manifest);
            return manifest;
        }
        catch (JsonException ex)
        {
            throw new InvalidDataException(Resources.StringTable.Resource395(), ex);
        }
    }

    /// <summary>
    /// The manifest's objects are modified: each path is normalized before the duplicate check, so
    /// "Bin\a.dll" and "bin/a.dll" collide. A size of zero is accepted; only negative sizes fail.
    /// </summary>
    private static void ValidateManifest(UpdateManifest manifest)
    {
        if (string.IsNullOrWhiteSpace(manifest.Version))
            throw new InvalidDataException(Resources.StringTable.Resource396());
        if (manifest.Files.Count == 0)
            throw new InvalidDataException(Resources.StringTable.Resource397());

        HashSet<string> paths = new(StringComparer.OrdinalIgnoreCase);
        foreach (ManifestFile file in manifest.Files)
        {
            file.Path = ResourceValidator.NormalizeRelativePath(file.Path);
            // Lowercased to match the form compared elsewhere; the pattern itself accepts either
            // case.
            file.Sha256 = file.Sha256.Trim().ToLowerInvariant();
            if (file.Size < 0)
                throw new InvalidDataException(Resources.StringTable.Resource398() + file.Path);
            if (!ResourceValidator.IsSha256(file.Sha256))
                throw new InvalidDataException(Resources.StringTable.Resource399() + file.Path);
            if (!paths.Add(file.Path))
                throw new InvalidDataException(Resources.StringTable.Resource400() + file.Path);
        }

        // Runs last because its cross-checks look up top-level paths in their normalized form.
        ValidatePackages(manifest);
    }

    private static void ValidatePackages(UpdateManifest manifest)
    {
        if (manifest.Packages.Count == 0)
        {
            // A manifest without packages is accepted only below schema 2.
            if (manifest.Schema >= 2)
                throw new InvalidDataException(Resources.StringTable.Resource401());
            return;
        }

        HashSet<string> packageIds = new(StringComparer.OrdinalIgnoreCase);
        HashSet<string> packagePaths = new(StringComparer.OrdinalIgnoreCase);
        // Keyed by normalized path across all packages, so the same file in two packages is
        // rejected as a duplicate.
        Dictionary<string, ManifestFile> expectedFiles = new(StringComparer.OrdinalIgnoreCase);
        foreach (ClientPackage package in manifest.Packages)
        {
            if (string.IsNullOrWhiteSpace(package.Id))
                throw new InvalidDataException(Resources.StringTable.Resource402());
            if (!packageIds.Add(package.Id))
                throw new InvalidDataException(Resources.StringTable.Resource403() + package.Id);

            package.Path = ResourceValidator.NormalizeRelativePath(package.Path);
            if (!packagePaths.Add(package.Path))
                throw new InvalidDataException(Resources.StringTable.Resource404() + package.Path);

            package.CompressedSha256 = package.CompressedSha256.Trim().ToLowerInvariant();
            if (!ResourceValidator.IsSha256(package.CompressedSha256))
                throw new InvalidDataException(Resources.StringTable.Resource405() + package.Id);
            // A package archive must have bytes, while its uncompressed size may be zero.
            if (package.CompressedSize <= 0)
                throw new InvalidDataException(Resources.StringTable.Resource406() + package.Id);
            if (package.UncompressedSize < 0)
                throw new InvalidDataException(Resources.StringTable.Resource407() + package.Id);
            if (package.Files.Count == 0)
                throw new InvalidDataException(Resources.StringTable.Resource408() + package.Id);

            foreach (ManifestFile packageFile in package.Files)
            {
                packageFile.Path = ResourceValidator.NormalizeRelativePath(packageFile.Path);
                packageFile.Sha256 = packageFile.Sha256.Trim().ToLowerInvariant();
                if (!ResourceValidator.IsSha256(packageFile.Sha256))
                    throw new InvalidDataException(Resources.StringTable.Resource409() + packageFile.Path);
                if (!expectedFiles.TryAdd(packageFile.Path, packageFile))
                    throw new InvalidDataException(Resources.StringTable.Resource410() + packageFile.Path);
            }
        }

        // Each top-level file must come from some package with equal size and hash.
        foreach (ManifestFile file in manifest.Files)
        {
            if (!expectedFiles.TryGetValue(file.Path, out ManifestFile? packageFile))
                throw new InvalidDataException(Resources.StringTable.Resource411() + file.Path);
            if (packageFile.Size != file.Size || !packageFile.Sha256.Equals(file.Sha256, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException(Resources.StringTable.Resource412() + file.Path + Resources.StringTable.Resource49());
        }

        // The reverse direction: every packaged file must also be listed at the top level, so
        // together the two sets are equal. Example: top-level a.dll and b.dll with packages
        // holding a.dll and c.dll fails at b.dll in the loop above before c.dll is checked here.
        HashSet<string> manifestPaths = manifest.Files.Select(file => file.Path).ToHashSet(StringComparer.OrdinalIgnoreCase);
        foreach (string path in expectedFiles.Keys)
            if (!manifestPaths.Contains(path))
                throw new InvalidDataException(Resources.StringTable.Resource413() + path);
    }
}
