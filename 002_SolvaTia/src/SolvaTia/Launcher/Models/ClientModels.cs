/*
 * Defines the data the launcher exchanges as JSON: request bodies for a launch ticket and for
 * seamless activation, the launcher configuration, and the update manifest. It also defines the
 * records that report file verification and update outcomes. JsonPropertyName attributes fix the
 * wire names, so renaming a C# property does not change the JSON it reads or writes.
 * LaunchGatewayEndpoint checks its own completeness and equality, and its Validate method throws
 * before any use if host, port or pin is missing. AccountException carries a server error code,
 * and RequiresSignIn is derived from that code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;

namespace SolvaTia.Launcher.Models;

/// <summary>
/// AccountLogin may be null, while ProofKeyHash starts as an empty string, so it is never null
/// after construction unless it is assigned null.
/// </summary>
sealed class LaunchTicketRequest
{
    [JsonPropertyName("account_login")]
    public string? AccountLogin { get; set; }

    [JsonPropertyName("proof_key_hash")]
    public string ProofKeyHash { get; set; } = string.Empty;
}

sealed class DirectSeamlessActivationRequest
{
    [JsonPropertyName("presentation_token")]
    public string PresentationToken { get; set; } = string.Empty;
}

sealed class AccountException : Exception
{
    /// <summary>
    /// A null retryAfterSeconds means no retry delay was supplied with the error.
    /// </summary>
    public AccountException(string code, string message, int? retryAfterSeconds = null)
        : base(message)
    {
        Code = code;
        RetryAfterSeconds = retryAfterSeconds;
    }

    internal string Code { get; }
    internal int? RetryAfterSeconds { get; }
    /// <summary>
    /// True only for these five exact, case-sensitive codes, so "session_revoked" gives true and
    /// "Session_Revoked" or any other code gives false.
    /// </summary>
    internal bool RequiresSignIn =>
        Code is "session_revoked" or "invalid_credentials" or "account_suspended" or "email_unverified" or "no_linked_account";
}

/// <summary>
/// When a key is absent from the JSON, each bool here stays false, each int stays 0, and each
/// nullable property stays null, so callers must treat 0 and null as "not configured".
/// </summary>
sealed class LauncherConfiguration
{
    [JsonPropertyName("productName")]
    public string? ProductName { get; set; }

    [JsonPropertyName("chronicleFallbackName")]
    public string? ChronicleFallbackName { get; set; }

    [JsonPropertyName("checkManifest")]
    public bool CheckManifest { get; set; }

    [JsonPropertyName("localLaunchWithoutManifest")]
    public bool LocalLaunchWithoutManifest { get; set; }

    [JsonPropertyName("generateManifest")]
    public bool GenerateManifest { get; set; }

    [JsonPropertyName("allowRepair")]
    public bool AllowRepair { get; set; }

    [JsonPropertyName("updateBaseUrl")]
    public string? UpdateBaseUrl { get; set; }

    [JsonPropertyName("manifestUrl")]
    public string? ManifestUrl { get; set; }

    [JsonPropertyName("newsFeedUrl")]
    public string? NewsFeedUrl { get; set; }

    [JsonPropertyName("serverStatusUrl")]
    public string? ServerStatusUrl { get; set; }

    [JsonPropertyName("websiteUrl")]
    public string? WebsiteUrl { get; set; }

    [JsonPropertyName("discordUrl")]
    public string? DiscordUrl { get; set; }

    [JsonPropertyName("clientTextLanguage")]
    public string? ClientTextLanguage { get; set; }

    [JsonPropertyName("clientCountryCode")]
    public string? ClientCountryCode { get; set; }

    [JsonPropertyName("clientGameCode")]
    public string? ClientGameCode { get; set; }

    [JsonPropertyName("clientProfileLanguage")]
    public int ClientProfileLanguage { get; set; }

    [JsonPropertyName("omittedLaunchParameters")]
    public string[]? OmittedLaunchParameters { get; set; }

    [JsonPropertyName("clientServiceRegion")]
    public string? ClientServiceRegion { get; set; }

    [JsonPropertyName("clientBuildId")]
    public string? ClientBuildId { get; set; }

    [JsonPropertyName("inGameShopUrl")]
    public string? InGameShopUrl { get; set; }

    [JsonPropertyName("inGameHomeUrl")]
    public string? InGameHomeUrl { get; set; }

    [JsonPropertyName("launcherUpdateManifestUrl")]
    public string? LauncherUpdateManifestUrl { get; set; }

    [JsonPropertyName("loginServerAddress")]
    public string? LoginServerAddress { get; set; }

    /// <summary>
    /// Null when the key is absent, so callers should call Validate on the endpoint before using
    /// it.
    /// </summary>
    [JsonPropertyName("launchGateway")]
    public LaunchGatewayEndpoint? LaunchGateway { get; set; }

    [JsonPropertyName("launchGatewayHandshakeTimeoutMs")]
    public int LaunchGatewayHandshakeTimeoutMs { get; set; }

    [JsonPropertyName("launchGatewayPreflightTimeoutMs")]
    public int LaunchGatewayPreflightTimeoutMs { get; set; }

    [JsonPropertyName("enableSeamlessLogin")]
    public bool EnableSeamlessLogin { get; set; }

    [JsonPropertyName("requireSeamlessLogin")]
    public bool RequireSeamlessLogin { get; set; }

    [JsonPropertyName("launchExecutable")]
    public string? LaunchExecutable { get; set; }

    [JsonPropertyName("launchWorkingDirectory")]
    public string? LaunchWorkingDirectory { get; set; }

    [JsonPropertyName("waitForChildProcesses")]
    public bool WaitForChildProcesses { get; set; }

    [JsonPropertyName("childDetectTimeoutSeconds")]
    public int ChildDetectTimeoutSeconds { get; set; }

    [JsonPropertyName("launchProcessNames")]
    public List<string>? LaunchProcessNames { get; set; }

    [JsonPropertyName("gameDirectoryDefault")]
    public string? GameDirectoryDefault { get; set; }

    [JsonPropertyName("maxConcurrentDownloads")]
    public int MaxConcurrentDownloads { get; set; }

    [JsonPropertyName("downloadRetryCount")]
    public int DownloadRetryCount { get; set; }

    [JsonPropertyName("downloadTimeoutSeconds")]
    public int DownloadTimeoutSeconds { get; set; }

    [JsonPropertyName("requiredManagedFileHashes")]
    public Dictionary<string, string>? RequiredManagedFileHashes { get; set; }

    [JsonPropertyName("seedIfMissingFiles")]
    public List<string>? SeedIfMissingFiles { get; set; }

    [JsonPropertyName("runtimeGeneratedFiles")]
    public List<string>? RuntimeGeneratedFiles { get; set; }

    [JsonPropertyName("preserveFiles")]
    public List<string>? PreserveFiles { get; set; }

    [JsonPropertyName("maintenanceMode")]
    public bool MaintenanceMode { get; set; }

    [JsonPropertyName("maintenanceMessage")]
    public string MaintenanceMessage { get; set; } = string.Empty;
}

/// <summary>Atomic Launch Gateway destination: host, port and certificate pin.</summary>
sealed class LaunchGatewayEndpoint
{
    [JsonPropertyName("host")]
    public string Host { get; set; } = string.Empty;

    [JsonPropertyName("port")]
    public int Port { get; set; }

    [JsonPropertyName("certificatePin")]
    public string CertificatePin { get; set; } = string.Empty;

    /// <summary>
    /// JsonIgnore keeps this computed flag out of serialized output, so it is never read back from
    /// JSON.
    /// </summary>
    [JsonIgnore]
    internal bool IsComplete
    {
        get
        {
            // Ports outside 1 to 65535 count as missing, so Port 0 (the default when the key is
            // absent) or Port 70000 makes the endpoint incomplete even when host and pin are set.
            return !string.IsNullOrWhiteSpace(Host) &&
                Port is > 0 and <= 65535 &&
                !string.IsNullOrWhiteSpace(CertificatePin);
        }
    }

    /// <summary>
    /// Returns silently when complete. Otherwise it lists every missing field in a fixed order, so
    /// a blank host with port 70000 and a set pin throws with "missing host, port".
    /// </summary>
    internal void Validate()
    {
        if (IsComplete)
        {
            return;
        }

        // Each check repeats one clause of IsComplete, so a change to the rules there must also be
        // made here to keep the message accurate.
        List<string> missingFields = [];
        if (string.IsNullOrWhiteSpace(Host))
        {
            missingFields.Add("host");
        }
        if (Port is <= 0 or > 65535)
        {
            missingFields.Add("port");
        }
        if (string.IsNullOrWhiteSpace(CertificatePin))
        {
            missingFields.Add("certificatePin");
        }

        throw new InvalidDataException(
            "The launch gateway endpoint is incomplete and cannot be used: missing " +
            string.Join(", ", missingFields) +
            ". Host, port and certificate pin are one object and must be configured together.");
    }

    /// <summary>
    /// Host and pin are compared ignoring case and the port must be equal, so "Gate.Example:443"
    /// with pin "AB" matches "gate.example:443" with pin "ab". A null other gives false, and
    /// completeness is not checked, so two identical incomplete endpoints still match.
    /// </summary>
    internal bool Matches(LaunchGatewayEndpoint? other)
    {
        return other is not null &&
               string.Equals(Host, other.Host, StringComparison.OrdinalIgnoreCase) &&
               Port == other.Port &&
               string.Equals(CertificatePin, other.CertificatePin, StringComparison.OrdinalIgnoreCase);
    }

    public override string ToString()
    {
        // Incomplete endpoints print a placeholder instead of partial values such as ":0".
        return IsComplete ? $"{Host}:{Port} pinned to {CertificatePin}" : "<no gateway configured>";
    }
}

/// <summary>
/// Packages and Files start as empty lists, so a manifest without those keys still has lists that
/// can be enumerated.
/// </summary>
sealed class UpdateManifest
{
    [JsonPropertyName("displayChronicleName")]
    public string? DisplayChronicleName { get; set; }

    [JsonPropertyName("generatedUtc")]
    public DateTimeOffset? GeneratedUtc { get; set; }

    [JsonPropertyName("schema")]
    public int? Schema { get; set; }

    [JsonPropertyName("version")]
    public string Version { get; set; } = string.Empty;

    [JsonPropertyName("packages")]
    public List<ClientPackage> Packages { get; set; } = [];

    [JsonPropertyName("files")]
    public List<ManifestFile> Files { get; set; } = [];
}

/// <summary>
/// Pairs a manifest entry with the reason it failed verification.
/// </summary>
sealed record FileIssue(ManifestFile File, string Reason);

/// <summary>
/// ProcessedFiles and the two byte totals can report progress, but validity depends on Issues
/// alone.
/// </summary>
sealed record VerificationResult(
    IReadOnlyList<FileIssue> Issues,
    int ProcessedFiles,
    long TotalManagedBytes,
    long ValidBytes)
{
    /// <summary>
    /// True exactly when no issue was recorded, whatever ValidBytes is compared with
    /// TotalManagedBytes.
    /// </summary>
    internal bool IsValid => Issues.Count == 0;
}

/// <summary>
/// Errors holds messages as strings, separately from the Succeeded flag and the UpdatedFiles count.
/// </summary>
sealed record UpdateResult(
    bool Succeeded,
    int UpdatedFiles,
    IReadOnlyList<string> Errors);
