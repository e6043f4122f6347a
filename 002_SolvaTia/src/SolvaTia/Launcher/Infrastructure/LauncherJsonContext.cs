using Accounts;
using SolvaTia.Launcher.Models;
using SolvaTia.Launcher.Services;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace SolvaTia.Launcher.Infrastructure;

[JsonSourceGenerationOptions(
    GenerationMode = JsonSourceGenerationMode.Metadata,
    WriteIndented = true,
    PropertyNameCaseInsensitive = true,
    AllowTrailingCommas = true,
    UseStringEnumConverter = true
)]
[JsonSerializable(typeof(LauncherConfiguration))]
[JsonSerializable(typeof(UserSettings))]
[JsonSerializable(typeof(UpdateManifest))]
[JsonSerializable(typeof(ClientPackage))]
[JsonSerializable(typeof(List<ClientPackage>))]
[JsonSerializable(typeof(NewsFeed))]
[JsonSerializable(typeof(SelfUpdateManifest))]
[JsonSerializable(typeof(SeamlessRollout))]
[JsonSerializable(typeof(TrustAnchorPatch))]
[JsonSerializable(typeof(IntegrityCacheDocument))]
[JsonSerializable(typeof(IntegrityCacheEntry))]
[JsonSerializable(typeof(List<IntegrityCacheEntry>))]
[JsonSerializable(typeof(ProtectedFileSnapshot))]
[JsonSerializable(typeof(Dictionary<string, ProtectedFileSnapshot>))]
[JsonSerializable(typeof(ApprovedBaseline))]
[JsonSerializable(typeof(BackupMetadata))]
[JsonSerializable(typeof(MutationMetadata))]
[JsonSerializable(typeof(CompanionFileChange))]
[JsonSerializable(typeof(List<CompanionFileChange>))]
internal partial class LauncherJsonContext : JsonSerializerContext
{
    /// <summary>The generated context already writes indented JSON.</summary>
    internal static LauncherJsonContext Indented => Default;
}
