/*
 * Two JSON-mapped data classes for an update transaction: a request with package, target
 * directory, restart path, creation time, a process id to wait on and two optional flags, and a
 * status record with phase, state, detail and update time. JsonPropertyName pins each key, so
 * serializer naming policies don't change them.
 */
using System;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace SolvaTia.Updater
{
    internal sealed class TransactionRequest
    {
        [JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;

        [JsonPropertyName("packagePath")]
        public string PackagePath { get; set; } = string.Empty;

        [JsonPropertyName("targetDirectory")]
        public string TargetDirectory { get; set; } = string.Empty;

        [JsonPropertyName("restartPath")]
        public string RestartPath { get; set; } = string.Empty;

        [JsonPropertyName("createdUtc")]
        public DateTimeOffset CreatedUtc { get; set; }

        [JsonPropertyName("waitProcessId")]
        public int WaitProcessId { get; set; }

        /// <summary>
        /// Nullable, so a missing key (null) stays distinct from an explicit false.
        /// </summary>
        [JsonPropertyName("checkManifest")]
        public bool? CheckManifest { get; set; }

        [JsonPropertyName("allowRepair")]
        public bool? AllowRepair { get; set; }

    }

    internal sealed class TransactionStatus
    {
        [JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// Phase and State keep these initial values on a new instance or when the JSON omits the
        /// key.
        /// </summary>
        [JsonPropertyName("phase")]
        public string Phase { get; set; } = "Prepare";

        [JsonPropertyName("state")]
        public string State { get; set; } = "Active";

        [JsonPropertyName("detail")]
        public string Detail { get; set; } = string.Empty;

        [JsonPropertyName("updatedUtc")]
        public DateTimeOffset UpdatedUtc { get; set; }
    }
}
