using SolvaTia.Launcher.Models;

namespace Accounts;

/// <summary>
/// Local mode is the configured executable launched without a manifest: the configuration allows
/// it and the executable is present under the game directory.
/// </summary>
internal sealed record GameExecutableContext(bool IsLocalMode)
{
    internal static GameExecutableContext Resolve(LauncherConfiguration configuration, string gameDirectory)
    {
        if (!configuration.LocalLaunchWithoutManifest || string.IsNullOrWhiteSpace(gameDirectory) || string.IsNullOrWhiteSpace(configuration.LaunchExecutable))
        {
            return new GameExecutableContext(false);
        }

        try
        {
            return new GameExecutableContext(File.Exists(ResourceValidator.ResolveSafePath(gameDirectory, configuration.LaunchExecutable)));
        }
        catch (InvalidDataException)
        {
            // An executable path that leaves the game directory is never launched locally.
            return new GameExecutableContext(false);
        }
    }
}
