using System.Text.Json.Serialization;

namespace SolvaTia.Launcher.Models;

/// <summary>
/// One file of the update manifest. Path and Sha256 are settable, because the manifest check
/// writes back their normalized forms.
/// </summary>
sealed class ManifestFile
{
    [JsonPropertyName("path")]
    public string Path { get; set; } = string.Empty;

    [JsonPropertyName("sha256")]
    public string Sha256 { get; set; } = string.Empty;

    [JsonPropertyName("size")]
    public long Size { get; set; }
}

/// <summary>
/// A compressed package of the update manifest and the files it carries.
/// </summary>
sealed class ClientPackage
{
    [JsonPropertyName("id")]
    public string Id { get; set; } = string.Empty;

    [JsonPropertyName("path")]
    public string Path { get; set; } = string.Empty;

    [JsonPropertyName("compressedSha256")]
    public string CompressedSha256 { get; set; } = string.Empty;

    [JsonPropertyName("compressedSize")]
    public long CompressedSize { get; set; }

    [JsonPropertyName("uncompressedSize")]
    public long UncompressedSize { get; set; }

    [JsonPropertyName("files")]
    public List<ManifestFile> Files { get; set; } = [];
}
