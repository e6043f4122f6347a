using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace Accounts;

internal interface IProcessStarter
{
    Process StartProcess(ProcessStartInfo startInfo);
}

/// <summary>
/// What ProcessLauncher could read of one running process. ImagePath and StartTime are null when
/// they could not be read, and StatusReason then names the failure.
/// </summary>
internal sealed record ChildProcessCandidate(int ProcessId, string ProcessName, string? ImagePath, DateTime? StartTime, bool HasExited, string? StatusReason);

internal static class ChildProcessInspector
{
    /// <summary>
    /// A launched child is a running process other than the launcher, whose image lies under the
    /// game directory and which started at or after the launch.
    /// </summary>
    internal static bool IsLaunchedChild(ChildProcessCandidate candidate, string gameDirectory, DateTimeOffset launchedAt, int launcherPid)
    {
        return !candidate.HasExited
            && candidate.ProcessId != launcherPid
            && candidate.StartTime is { } startTime
            && startTime >= launchedAt.UtcDateTime
            && IsUnderDirectory(candidate.ImagePath, gameDirectory);
    }

    /// <summary>
    /// Adding a trailing separator stops a sibling folder from matching. For example, the prefix
    /// "C:\Game\" does not match "C:\Game2\a.exe".
    /// </summary>
    internal static bool IsUnderDirectory(string? path, string directory)
    {
        if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(directory))
        {
            return false;
        }

        string prefix = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
    }
}

internal static class ProcessImageResolver
{
    private const uint QueryLimitedInformation = 0x1000;

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern IntPtr OpenProcess(uint access, bool inheritHandle, int processId);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool QueryFullProcessImageNameW(IntPtr process, uint flags, StringBuilder name, ref int size);

    [DllImport("kernel32.dll")]
    private static extern bool CloseHandle(IntPtr handle);

    /// <summary>
    /// The process's full image path, or null where it cannot be read: a process that has gone,
    /// one this user may not query, or a system without kernel32.
    /// </summary>
    internal static string? GetExecutablePath(int processId)
    {
        try
        {
            IntPtr handle = OpenProcess(QueryLimitedInformation, false, processId);
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            try
            {
                StringBuilder name = new(1024);
                int size = name.Capacity;
                return QueryFullProcessImageNameW(handle, 0, name, ref size) ? name.ToString(0, size) : null;
            }
            finally
            {
                CloseHandle(handle);
            }
        }
        catch
        {
            return null;
        }
    }
}
