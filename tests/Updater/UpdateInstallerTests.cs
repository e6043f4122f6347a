using System.IO.Compression;
using System.Text.Json;
using Codes;
using SolvaTia.Updater;

namespace SolvaTia.Tests.Updater;

public sealed class UpdateInstallerTests : IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(_root, true);

    [Theory]
    [InlineData("climbing")]
    [InlineData("corrupt")]
    public void AnInstallStoppedBeforeTheBackupLeavesTheTargetAsItWas(string package)
    {
        string target = Directory.CreateDirectory(Path.Combine(_root, "game")).FullName;
        File.WriteAllText(Path.Combine(target, "game.exe"), "old");
        string packagePath = Path.Combine(_root, "update.zip");
        if (package == "climbing")
        {
            using ZipArchive archive = ZipFile.Open(packagePath, ZipArchiveMode.Create);
            using (var writer = new StreamWriter(archive.CreateEntry("../x").Open())) writer.Write("escaped");
        }
        else
        {
            File.WriteAllText(packagePath, "not a zip");
        }
        string transaction = Path.Combine(_root, "transaction");
        var request = new UpdateArguments(packagePath, target, Path.Combine(target, "game.exe"), int.MaxValue, null, null, transaction);

        UpdateResult result = new UpdateInstaller(request, (_, _) => { }).Install();

        Assert.False(result.Succeeded);
        Assert.True(result.RolledBack);
        Assert.False(result.RollbackFailed);
        Assert.Equal(["game.exe"], Directory.GetFiles(target).Select(Path.GetFileName));
        Assert.Equal("old", File.ReadAllText(Path.Combine(target, "game.exe")));
        Assert.False(File.Exists(Path.Combine(transaction, "x")));
        Assert.Empty(Directory.GetDirectories(transaction));
        var status = JsonSerializer.Deserialize<TransactionStatus>(File.ReadAllText(Directory.GetFiles(transaction).Single()))!;
        Assert.Equal(nameof(LevelCode.Zero), status.Phase);
        Assert.Equal(nameof(ModeCode.Four), status.State);
    }
}
