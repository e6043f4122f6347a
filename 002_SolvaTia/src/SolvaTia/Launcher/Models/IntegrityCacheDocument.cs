using System.Text.Json.Serialization;

namespace SolvaTia.Launcher.Models;

/// <summary>
/// The files that have been verified, so a later check can trust an unchanged file without
/// hashing it again.
/// </summary>
sealed class IntegrityCacheDocument
{
    [JsonPropertyName("entries")]
    public List<IntegrityCacheEntry> Entries { get; set; } = [];
}

sealed class IntegrityCacheEntry
{
    [JsonPropertyName("path")]
    public string Path { get; set; } = string.Empty;

    [JsonPropertyName("size")]
    public long Size { get; set; }

    [JsonPropertyName("lastWriteUtc")]
    public DateTime LastWriteUtc { get; set; }

    [JsonPropertyName("sha256")]
    public string Sha256 { get; set; } = string.Empty;
}
