using System.Diagnostics;
using SolvaTia.Launcher.Services;

namespace Accounts;

/// <summary>
/// What CaptureBaseline approved before a launch, which PrepareLaunch later checks the settings
/// file and its companion files against.
/// </summary>
internal sealed record LaunchBaseline(
    string AttemptId,
    string GameDirectory,
    string IniPath,
    string ClientFingerprint,
    string ApprovedSha256,
    string ApprovedBackupPath,
    ProtectedFileSnapshot PreLaunchIni,
    IReadOnlyDictionary<string, ProtectedFileSnapshot> CompanionFiles,
    IReadOnlyCollection<string> ProcessNames);

internal sealed record PrepareLaunchResult(bool Drifted, bool Restored, string? MutationPath, ProtectedFileSnapshot Current);

/// <summary>
/// Its message is the text ProcessLauncher's restore retry looks for, so a restore refused for a
/// running game is tried again until the game has gone.
/// </summary>
internal sealed class TargetProcessRunningException() : InvalidOperationException(Resources.StringTable.Resource674());

internal interface IFileVerifier
{
    /// <summary>True while a process with one of the names runs from under the game directory.</summary>
    bool Verify(string gameDirectory, IReadOnlyCollection<string> processNames);
}

internal sealed class ProcessGuard : IFileVerifier
{
    public bool Verify(string gameDirectory, IReadOnlyCollection<string> processNames)
    {
        foreach (string name in processNames)
        {
            foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(name)))
            {
                using (process)
                {
                    try
                    {
                        string? imagePath = ProcessImageResolver.GetExecutablePath(process.Id) ?? process.MainModule?.FileName;
                        if (!process.HasExited && ChildProcessInspector.IsUnderDirectory(imagePath, gameDirectory))
                        {
                            return true;
                        }
                    }
                    catch
                    {
                        // A process that exits or cannot be read while it is inspected is not a
                        // target.
                    }
                }
            }
        }

        return false;
    }
}
