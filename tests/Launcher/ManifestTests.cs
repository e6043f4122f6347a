/*
 * Tests manifest parsing from raw UTF-8 bytes. A valid manifest is normalized. Duplicates, bad
 * hashes, negative sizes, and schema-2 manifests whose packages and file list disagree are
 * refused. A non-web address is refused before any HTTP request.
 */
using System.Text;
using Accounts;
using App;
using SolvaTia.Launcher.Models;

namespace SolvaTia.Tests.Launcher;

public sealed class ManifestTests
{
    private static readonly string HashA = new('A', 64);
    private static readonly string HashB = new('b', 64);

    /// <summary>
    /// Parsing takes bytes, so the helper can prepend a UTF-8 byte order mark to show that the
    /// parser tolerates one.
    /// </summary>
    private static UpdateManifest Parse(string json, bool bom = false) =>
        UpdateManifestFetcher.ParseManifest([.. bom ? Encoding.UTF8.Preamble.ToArray() : [], .. Encoding.UTF8.GetBytes(json)]);

    [Fact]
    public void AValidManifestIsNormalized()
    {
        // Backslash paths become forward-slash paths, and hashes are trimmed and lowercased. The
        // upper-case HashA comes back as its lower-case form.
        UpdateManifest manifest = Parse($$"""
            { "version": "1.2", "schema": 2,
              "packages": [ { "id": "core", "path": "packages\\core.zip", "compressedSha256": "{{HashA}}", "compressedSize": 10, "uncompressedSize": 20,
                              "files": [ { "path": "Data\\A.pak", "sha256": "{{HashA}}", "size": 20 } ] } ],
              "files": [ { "path": "Data\\A.pak", "sha256": " {{HashA}} ", "size": 20 } ] }
            """, bom: true);

        ManifestFile file = Assert.Single(manifest.Files);
        Assert.Equal("Data/A.pak", file.Path);
        Assert.Equal(HashA.ToLowerInvariant(), file.Sha256);
        Assert.Equal("packages/core.zip", manifest.Packages[0].Path);
        Assert.Equal(HashA.ToLowerInvariant(), manifest.Packages[0].CompressedSha256);
    }

    /// <summary>
    /// The rows are, in order: a path repeated with different case and separators, a non-hex hash,
    /// a negative size, schema 2 with no packages, package files missing a listed file, and package
    /// files listing a file absent from the file list.
    /// </summary>
    [Theory]
    [InlineData(1, null, """[ { "path": "Data\\A.pak", "sha256": "HA", "size": 1 }, { "path": "data/a.pak", "sha256": "HB", "size": 1 } ]""")]
    [InlineData(1, null, """[ { "path": "a.pak", "sha256": "not-a-hash", "size": 1 } ]""")]
    [InlineData(1, null, """[ { "path": "a.pak", "sha256": "HA", "size": -1 } ]""")]
    [InlineData(2, null, """[ { "path": "a.pak", "sha256": "HA", "size": 1 } ]""")]
    [InlineData(2, """[ { "path": "a.pak", "sha256": "HA", "size": 1 } ]""", """[ { "path": "a.pak", "sha256": "HA", "size": 1 }, { "path": "b.pak", "sha256": "HB", "size": 1 } ]""")]
    [InlineData(2, """[ { "path": "a.pak", "sha256": "HA", "size": 1 }, { "path": "b.pak", "sha256": "HB", "size": 1 } ]""", """[ { "path": "a.pak", "sha256": "HA", "size": 1 } ]""")]
    public void AnInconsistentManifestIsRefused(int schema, string? packageFiles, string files)
    {
        string packages = packageFiles is null ? "[]"
            : $$"""[ { "id": "core", "path": "core.zip", "compressedSha256": "HA", "compressedSize": 1, "uncompressedSize": 2, "files": {{packageFiles}} } ]""";
        string json = $$"""{ "version": "1", "schema": {{schema}}, "packages": {{packages}}, "files": {{files}} }""";

        Assert.Throws<InvalidDataException>(() => Parse(json.Replace("HA", HashA).Replace("HB", HashB)));
    }

    [Fact]
    public async Task AnAddressThatIsNotAWebAddressIsRefusedBeforeAnyRequest()
    {
        CountingHandler handler = new();
        UpdateManifestFetcher fetcher = new(new HttpClient(handler), new RotatingFileLogger(AppPaths.LogDirectory));

        // A file: URL is refused with InvalidDataException, and the handler's zero request count
        // shows that the check runs before anything is sent.
        await Assert.ThrowsAsync<InvalidDataException>(() => fetcher.FetchManifestAsync("file:///etc/manifest.json", CancellationToken.None));
        Assert.Equal(0, handler.Requests);
    }
}
