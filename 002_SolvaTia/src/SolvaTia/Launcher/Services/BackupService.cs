/*
 * Plain data holders for System.Text.Json that carry file identity (path, length, SHA-256 text,
 * header type) and timestamps; they hold no logic, so the code that fills and reads them decides
 * what each value means. Each JSON key is pinned by its attribute, so renaming a C# property keeps
 * stored JSON readable, while editing an attribute string stops existing files from mapping.
 */
using System;
using System.Text.Json.Serialization;

namespace SolvaTia.Launcher.Services;

internal sealed class ApprovedBaseline
{
    [JsonPropertyName("ApprovedUtc")]
    public DateTimeOffset ApprovedUtc { get; set; }

    [JsonPropertyName("Sha256")]
    public string Sha256 { get; set; } = string.Empty;

    [JsonPropertyName("BackupPath")]
    public string BackupPath { get; set; } = string.Empty;
}

internal sealed class BackupMetadata
{
    [JsonPropertyName("SourcePath")]
    public string SourcePath { get; set; } = string.Empty;

    [JsonPropertyName("BackupPath")]
    public string BackupPath { get; set; } = string.Empty;

    [JsonPropertyName("Length")]
    public long Length { get; set; }

    [JsonPropertyName("Sha256")]
    public string Sha256 { get; set; } = string.Empty;

    [JsonPropertyName("CreationUtc")]
    public DateTimeOffset CreationUtc { get; set; }

    [JsonPropertyName("HeaderType")]
    public string HeaderType { get; set; } = string.Empty;

    [JsonPropertyName("SelectedGameDirectory")]
    public string SelectedGameDirectory { get; set; } = string.Empty;

    [JsonPropertyName("LauncherVersion")]
    public string LauncherVersion { get; set; } = string.Empty;

    [JsonPropertyName("LaunchAttemptId")]
    public string LaunchAttemptId { get; set; } = string.Empty;
}

internal sealed class MutationMetadata
{
    /// <summary>
    /// Keys in this class mix camelCase and PascalCase; keep each exactly as written so existing
    /// JSON still binds.
    /// </summary>
    [JsonPropertyName("attemptId")]
    public string AttemptId { get; set; } = string.Empty;

    [JsonPropertyName("stage")]
    public string Stage { get; set; } = string.Empty;

    [JsonPropertyName("sourcePath")]
    public string SourcePath { get; set; } = string.Empty;

    [JsonPropertyName("mutationPath")]
    public string MutationPath { get; set; } = string.Empty;

    [JsonPropertyName("capturedUtc")]
    public DateTimeOffset CapturedUtc { get; set; }

    [JsonPropertyName("Sha256")]
    public string Sha256 { get; set; } = string.Empty;

    [JsonPropertyName("Length")]
    public long Length { get; set; }

    /// <summary>
    /// DateTime rather than DateTimeOffset, so its JSON form depends on the Kind of the stored
    /// value.
    /// </summary>
    [JsonPropertyName("LastWriteUtc")]
    public DateTime LastWriteUtc { get; set; }

    [JsonPropertyName("HeaderType")]
    public string HeaderType { get; set; } = string.Empty;
}

/// <summary>
/// The state of one protected file at one moment. A missing file has Exists false, length 0 and an
/// empty hash.
/// </summary>
internal sealed record ProtectedFileSnapshot(string Path, bool Exists, long Length, string Sha256, DateTime LastWriteUtc, string HeaderType);

internal sealed class CompanionFileChange
{
    [JsonPropertyName("File")]
    public string File { get; set; } = string.Empty;

    /// <summary>
    /// A null Before or After means no snapshot was recorded, which differs from a snapshot with
    /// Exists false; the record has no key attributes, so nested keys follow the serializer
    /// options.
    /// </summary>
    [JsonPropertyName("Before")]
    public ProtectedFileSnapshot? Before { get; set; }

    [JsonPropertyName("After")]
    public ProtectedFileSnapshot? After { get; set; }
}
