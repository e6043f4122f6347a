/*
 * Describes, as JSON, a replacement for one target file: the SHA-256 values its original contents
 * may have, the expected size and SHA-256 of the patched file, where that file is downloaded from,
 * and an anchor identifier.
 */
using System.Text.Json.Serialization;

namespace SolvaTia.Launcher.Models;

internal sealed class TrustAnchorPatch
{
    [JsonPropertyName("targetPath")]
    public string TargetPath { get; set; } = string.Empty;

    [JsonPropertyName("supportedOriginalSha256")]
    public List<string> SupportedOriginalSha256 { get; set; } = new();

    [JsonPropertyName("patchedSize")]
    public long PatchedSize { get; set; }

    [JsonPropertyName("patchedSha256")]
    public string PatchedSha256 { get; set; } = string.Empty;

    [JsonPropertyName("patchedFileUrl")]
    public string PatchedFileUrl { get; set; } = string.Empty;

    [JsonPropertyName("anchorId")]
    public string AnchorId { get; set; } = string.Empty;
}
