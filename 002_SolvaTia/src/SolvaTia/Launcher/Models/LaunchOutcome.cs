using System.Text.Json.Serialization;

namespace SolvaTia.Launcher.Models;

/// <summary>
/// The gateway's answer to a launch; LaunchOutcomeMessages turns it into a message.
/// </summary>
sealed class LaunchOutcome
{
    [JsonPropertyName("state")]
    public string? State { get; set; }

    [JsonPropertyName("reason")]
    public string? Reason { get; set; }
}

/// <summary>Named only by the JSON context.</summary>
sealed class SelfUpdateManifest
{
}

/// <summary>Named only by the JSON context.</summary>
sealed class SeamlessRollout
{
}
