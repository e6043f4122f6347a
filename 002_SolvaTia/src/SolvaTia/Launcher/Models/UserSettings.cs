/*
 * Holds the user's launcher preferences and bookkeeping values, read from and written to JSON
 * under the camel-case keys given by the attributes. A key missing from the JSON leaves the
 * initializer's value in place, so a first run starts with automatic update checks, file
 * verification, launcher self-update and remembered sign-in on. The nullable members separate
 * "never set" from a stored value.
 */
using System.Text.Json.Serialization;

namespace SolvaTia.Launcher.Models;

internal sealed class UserSettings
{
    [JsonPropertyName("gameDirectory")]
    public string GameDirectory { get; set; } = string.Empty;

    [JsonPropertyName("gameStartBehavior")]
    public GameStartBehavior GameStartBehavior { get; set; } = GameStartBehavior.Minimize;

    [JsonPropertyName("automaticUpdateCheck")]
    public bool AutomaticUpdateCheck { get; set; } = true;

    [JsonPropertyName("verifyFilesAutomatically")]
    public bool VerifyFilesAutomatically { get; set; } = true;

    /// <summary>
    /// Null means no value was stored, which is different from a stored 0; the same holds for
    /// DownloadRetryCount.
    /// </summary>
    [JsonPropertyName("maxConcurrentDownloads")]
    public int? MaxConcurrentDownloads { get; set; }

    [JsonPropertyName("downloadRetryCount")]
    public int? DownloadRetryCount { get; set; }

    [JsonPropertyName("automaticLauncherUpdate")]
    public bool AutomaticLauncherUpdate { get; set; } = true;

    [JsonPropertyName("rememberSignIn")]
    public bool RememberSignIn { get; set; } = true;

    [JsonPropertyName("lastSeamlessDecision")]
    public string LastSeamlessDecision { get; set; } = string.Empty;

    [JsonPropertyName("launchArguments")]
    public string LaunchArguments { get; set; } = string.Empty;

    [JsonPropertyName("reducedMotion")]
    public bool ReducedMotion { get; set; }

    [JsonPropertyName("startMinimized")]
    public bool StartMinimized { get; set; }

    /// <summary>
    /// The default is display text, not a version number, so code that parses this as a version
    /// must handle "Not checked".
    /// </summary>
    [JsonPropertyName("clientVersion")]
    public string ClientVersion { get; set; } = "Not checked";

    [JsonPropertyName("clientChronicle")]
    public string ClientChronicle { get; set; } = string.Empty;

    /// <summary>
    /// Null until a time is first stored; this holds for each nullable timestamp below.
    /// </summary>
    [JsonPropertyName("lastManifestCheckUtc")]
    public DateTimeOffset? LastManifestCheckUtc { get; set; }

    [JsonPropertyName("lastSuccessfulUpdateUtc")]
    public DateTimeOffset? LastSuccessfulUpdateUtc { get; set; }

    [JsonPropertyName("clientVersionVerifiedUtc")]
    public DateTimeOffset? ClientVersionVerifiedUtc { get; set; }

    [JsonPropertyName("lastLaunchAttemptUtc")]
    public DateTimeOffset? LastLaunchAttemptUtc { get; set; }

    /// <summary>
    /// "Never" is the starting text, before any launch mode has been recorded.
    /// </summary>
    [JsonPropertyName("lastLaunchMode")]
    public string LastLaunchMode { get; set; } = "Never";

    [JsonPropertyName("lastLaunchError")]
    public string LastLaunchError { get; set; } = string.Empty;
}
