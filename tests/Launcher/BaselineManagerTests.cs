/*
 * Tests that the baseline manager leaves a protected file alone when it still matches its approved
 * snapshot. It must refuse to prepare a launch while a listed process runs from the game folder,
 * and a missing file must snapshot to empty defaults. Each test gets its own temporary game and
 * state folders, which Dispose deletes recursively.
 */
using System.Diagnostics;
using Accounts;
using App;
using SolvaTia.Launcher.Services;

namespace SolvaTia.Tests.Launcher;

public sealed class BaselineManagerTests : IDisposable
{
    private readonly string _game = Directory.CreateTempSubdirectory().FullName;
    private readonly string _state = Directory.CreateTempSubdirectory().FullName;

    public void Dispose()
    {
        Directory.Delete(_game, true);
        Directory.Delete(_state, true);
    }

    /// <summary>
    /// Writes an ini file and snapshots it, then builds a baseline whose expected hash is that
    /// snapshot's hash, so the file starts out matching. The backup path points into the state
    /// folder, and the given process names become the guarded targets.
    /// </summary>
    private async Task<(BaselineManager Manager, LaunchBaseline Baseline, string IniPath)> ApprovedIniAsync(IReadOnlyCollection<string> processNames)
    {
        string iniPath = Path.Combine(_game, "option.ini");
        File.WriteAllText(iniPath, "[Video]\nWidth=1920\n");
        ProtectedFileSnapshot snapshot = await BaselineManager.SnapshotFileAsync(iniPath, CancellationToken.None);
        LaunchBaseline baseline = new("attempt", _game, iniPath, "fingerprint", snapshot.Sha256, Path.Combine(_state, "backup.ini"),
            snapshot, new Dictionary<string, ProtectedFileSnapshot>(), processNames);
        return (new BaselineManager(new RotatingFileLogger(AppPaths.LogDirectory), _state), baseline, iniPath);
    }

    [Fact]
    public async Task AFileThatMatchesItsBaselineIsLeftUntouched()
    {
        (BaselineManager manager, LaunchBaseline baseline, string iniPath) = await ApprovedIniAsync([]);
        // The write time is read before preparing so the test can prove afterwards that the file
        // was not rewritten.
        DateTime written = File.GetLastWriteTimeUtc(iniPath);

        PrepareLaunchResult result = await manager.PrepareLaunch(baseline, CancellationToken.None);

        Assert.False(result.Drifted);
        Assert.False(result.Restored);
        Assert.Null(result.MutationPath);
        Assert.Equal(written, File.GetLastWriteTimeUtc(iniPath));
        // An empty state folder shows that no backup or other state was written for an unchanged
        // file.
        Assert.Empty(Directory.GetFileSystemEntries(_state));
    }

    [Fact]
    public async Task PreparingIsRefusedWhileATargetProcessRunsFromTheGameFolder()
    {
        string target = Path.Combine(_game, "guardtarget");
        // A copy of /bin/sleep placed inside the game folder gives a real process whose executable
        // lives there. It needs a Unix host, because the execute bit is set through
        // SetUnixFileMode.
        File.Copy("/bin/sleep", target);
        File.SetUnixFileMode(target, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        (BaselineManager manager, LaunchBaseline baseline, _) = await ApprovedIniAsync(["guardtarget.exe"]);
        using Process process = Process.Start(target, "30");
        // The listed name carries ".exe" but the running file has none, so the refusal depends on
        // the manager matching across that suffix. The finally block kills the 30-second sleep
        // even when the assertion fails.
        try
        {
            await Assert.ThrowsAsync<TargetProcessRunningException>(() => manager.PrepareLaunch(baseline, CancellationToken.None));
        }
        finally
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    [Fact]
    public async Task AMissingFileHasAnEmptySnapshot()
    {
        // A missing file is not an error: the snapshot reports absence with zero length, an empty
        // hash and DateTime.MinValue.
        ProtectedFileSnapshot snapshot = await BaselineManager.SnapshotFileAsync(Path.Combine(_game, "missing.ini"), CancellationToken.None);

        Assert.False(snapshot.Exists);
        Assert.Equal(0, snapshot.Length);
        Assert.Equal(string.Empty, snapshot.Sha256);
        Assert.Equal(DateTime.MinValue, snapshot.LastWriteUtc);
    }
}
