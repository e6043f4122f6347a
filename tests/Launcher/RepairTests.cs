/*
 * Tests update filtering and repair. Preserved and runtime-generated paths are never downloaded or
 * repaired. Seed files are fetched only while absent, and required hashes must be present and
 * approved. A repair needs both flags and skips preserved files, a failed download installs
 * nothing, and temporary files are moved or swapped into place.
 */
using Accounts;
using App;
using SolvaTia.Launcher.Models;

namespace SolvaTia.Tests.Launcher;

public sealed class RepairTests : IDisposable
{
    private readonly string _game = Directory.CreateTempSubdirectory().FullName;
    private readonly RotatingFileLogger _logger = new(AppPaths.LogDirectory);

    public void Dispose() => Directory.Delete(_game, true);

    private static ManifestFile Entry(string path, string sha256 = "") => new() { Path = path, Sha256 = sha256, Size = 1 };

    /// <summary>
    /// Patterns use forward or back slashes, and each required hash entry is a comma-separated list
    /// of approved values.
    /// </summary>
    private static UpdateFileFilter Filter() => UpdateFileFilter.FromConfiguration(new LauncherConfiguration
    {
        PreserveFiles = ["config/**", "user?.cfg"],
        RuntimeGeneratedFiles = ["*.log", "cache/**/*.tmp"],
        SeedIfMissingFiles = ["Settings\\Seed.ini"],
        RequiredManagedFileHashes = new() { ["Bin/Game.exe"] = "aaa, BBB" }
    });

    /// <summary>
    /// The rows show that "**" spans any depth, even zero folders, and that matching ignores case.
    /// "?" matches exactly one character, so user12.cfg is not preserved, and "*.log" matches only
    /// at the root, so logs/client.log is still managed.
    /// </summary>
    [Theory]
    [InlineData("config/a/b.ini", false)]
    [InlineData("CONFIG/x.ini", false)]
    [InlineData("user1.cfg", false)]
    [InlineData("user12.cfg", true)]
    [InlineData("client.log", false)]
    [InlineData("logs/client.log", true)]
    [InlineData("cache/a.tmp", false)]
    [InlineData("cache/a/b/c.tmp", false)]
    [InlineData("data/a.pak", true)]
    public void PreservedAndRuntimeGeneratedFilesAreNeverDownloadedOrRepaired(string path, bool expected)
    {
        UpdateFileFilter filter = Filter();

        Assert.Equal(expected, filter.ShouldDownloadManifestFile(_game, Entry(path)));
        // The download and repair decisions agree for every row.
        Assert.Equal(expected, filter.ShouldRepairFile(_game, new FileIssue(Entry(path), "missing")));
    }

    [Fact]
    public void ASeedFileIsDownloadedOnlyWhileItIsMissing()
    {
        UpdateFileFilter filter = Filter();
        // The seed entry matches ignoring case and separators and is downloaded while the file is
        // absent.
        Assert.True(filter.ShouldDownloadManifestFile(_game, Entry("settings/seed.ini")));

        Directory.CreateDirectory(Path.Combine(_game, "settings"));
        File.WriteAllText(Path.Combine(_game, "settings", "seed.ini"), "player");

        Assert.False(filter.ShouldDownloadManifestFile(_game, Entry("settings/seed.ini")));
        // Once the file exists it is neither downloaded nor repaired, even when reported as
        // changed.
        Assert.False(filter.ShouldRepairFile(_game, new FileIssue(Entry("settings/seed.ini"), "changed")));
    }

    [Fact]
    public void RequiredHashesMustBeListedAndMatchOneOfTheApprovedValues()
    {
        UpdateFileFilter filter = Filter();

        // Listed values are trimmed and compared ignoring case, and the path also matches ignoring
        // case.
        filter.ValidateRequiredHashes(new UpdateManifest { Files = [Entry("bin/game.exe", " bbb ")] });
        Assert.Throws<InvalidDataException>(() => filter.ValidateRequiredHashes(new UpdateManifest { Files = [Entry("bin/game.exe", "ccc")] }));
        // A required file missing from the manifest is refused just as a wrong hash is.
        Assert.Throws<InvalidDataException>(() => filter.ValidateRequiredHashes(new UpdateManifest { Files = [Entry("bin/other.exe", "aaa")] }));
    }

    [Fact]
    public async Task ARepairNeedsVerifyAndForceAndSkipsPreservedFiles()
    {
        CountingHandler handler = new();
        string cachePath = Path.Combine(_game, "integrity.json");
        UpdateService service = new(new HttpClient(handler), new IntegrityCacheStore(_logger, cachePath), _logger);
        FileIssue[] issues = [new(Entry("config/user.ini"), "changed"), new(Entry("config/keys.ini"), "missing")];

        // With the second flag false the update is refused with InvalidOperationException before
        // the integrity cache is written.
        await Assert.ThrowsAsync<InvalidOperationException>(() => service.UpdateAsync(_game, "https://updates.invalid/", issues, ["config/**"], true, false, 4, 1, 5, null, CancellationToken.None));
        Assert.False(File.Exists(cachePath));

        UpdateResult result = await service.UpdateAsync(_game, "https://updates.invalid/", issues, ["config/**"], true, true, 4, 1, 5, null, CancellationToken.None);

        Assert.True(result.Succeeded);
        Assert.Equal(0, result.UpdatedFiles);
        Assert.Equal(0, handler.Requests);
        Assert.True(File.Exists(cachePath));
    }

    [Fact]
    public async Task AFailedDownloadIsReportedAndInstallsNothing()
    {
        UpdateService service = new(new HttpClient(new CountingHandler()), new IntegrityCacheStore(_logger, Path.Combine(_game, "integrity.json")), _logger);

        // The download of data/a.pak does not succeed, so the run fails with one error that begins
        // with that path.
        UpdateResult result = await service.UpdateAsync(_game, "https://updates.invalid/", [new FileIssue(Entry("data/a.pak"), "missing")], [], true, true, 4, 2, 5, null, CancellationToken.None);

        Assert.False(result.Succeeded);
        Assert.Equal(0, result.UpdatedFiles);
        Assert.StartsWith("data/a.pak", Assert.Single(result.Errors));
        // No a.pak or temporary a.pak* file is left anywhere in the game folder.
        Assert.Empty(Directory.GetFiles(_game, "a.pak*", SearchOption.AllDirectories));
    }

    [Fact]
    public void ReplaceOrMoveFilePutsTheTemporaryFileInPlace()
    {
        string temp = Path.Combine(_game, "a.tmp");
        string final = Path.Combine(_game, "a.pak");
        File.WriteAllText(temp, "new");

        // With no existing target, the temporary file is moved into place.
        UpdateService.ReplaceOrMoveFile(temp, final);
        Assert.Equal("new", File.ReadAllText(final));

        File.WriteAllText(temp, "newer");
        // With an existing target, the temporary file replaces it and is gone afterwards.
        UpdateService.ReplaceOrMoveFile(temp, final);
        Assert.Equal("newer", File.ReadAllText(final));
        Assert.False(File.Exists(temp));

        // Once the temporary file is gone, a further call throws FileNotFoundException.
        Assert.Throws<FileNotFoundException>(() => UpdateService.ReplaceOrMoveFile(temp, final));
    }
}
