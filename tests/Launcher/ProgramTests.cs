/*
 * Checks that the launcher exits with code 1 when the configured game executable is missing,
 * without creating anything in the game folder. The test writes a real configuration file and
 * removes it and the temporary game folder afterwards.
 */
using App;
using SolvaTia.Launcher;

namespace SolvaTia.Tests.Launcher;

public sealed class ProgramTests
{
    [Fact]
    public async Task AStartWhoseExecutableIsMissingEndsWithExitCodeOne()
    {
        string game = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(game, "bin"));
        // The configuration names "bin/game" inside an empty bin folder and leaves every file list
        // empty, so the only failure is the missing executable.
        File.WriteAllText(AppPaths.ConfigurationPath, $$"""
            { "gameDirectoryDefault": "{{game}}", "launchExecutable": "bin/game", "launchWorkingDirectory": "bin",
              "launchProcessNames": [], "preserveFiles": [], "runtimeGeneratedFiles": [], "seedIfMissingFiles": [], "requiredManagedFileHashes": {} }
            """);
        try
        {
            Assert.Equal(1, await Program.Main([]));
            // The bin folder stays empty, so nothing is written there before the start is refused.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(game, "bin")));
        }
        finally
        {
            File.Delete(AppPaths.ConfigurationPath);
            Directory.Delete(game, true);
        }
    }
}
