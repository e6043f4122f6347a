using System.IO;
using System.Text.Json;
using SolvaTia.Updater;

namespace Codes;

/// <summary>
/// The folder that holds one install's staging, backup and status, so a failed install can be
/// told from its status file.
/// </summary>
internal sealed class UpdateTransaction
{
    private const string StatusFileName = "status.json";
    private readonly string _directory;

    internal UpdateTransaction(string directory)
    {
        _directory = directory;
        Directory.CreateDirectory(directory);
    }

    internal string StagingDirectory => Path.Combine(_directory, UpdateInstaller.StagingFolderName);

    internal string BackupDirectory => Path.Combine(_directory, UpdateInstaller.BackupFolderName);

    internal void Record(LevelCode phase, ModeCode state, string detail)
    {
        var status = new TransactionStatus { Id = Path.GetFileName(_directory), Phase = phase.ToString(), State = state.ToString(), Detail = detail, UpdatedUtc = DateTimeOffset.UtcNow };
        File.WriteAllText(Path.Combine(_directory, StatusFileName), JsonSerializer.Serialize(status));
    }

    internal static TransactionRequest ReadRequest(string path)
        => JsonSerializer.Deserialize<TransactionRequest>(File.ReadAllText(path)) ?? throw new InvalidDataException("The protected update request is empty.");
}
