using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Codes;

/// <summary>
/// Pairs a target path with its backup location and recorded SHA-256 hash.
/// </summary>
internal sealed record JournalEntry(string TargetPath, string BackupPath, string Sha256, bool Existed, bool IsDirectory);
