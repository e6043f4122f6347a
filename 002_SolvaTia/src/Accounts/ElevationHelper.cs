/*
 * Checks whether the current process holds the Windows Administrators role, and starts a new copy
 * of the running executable through the shell. The copy gets the given arguments and a verb from
 * the string table. A successful relaunch logs both process ids; a Win32Exception is logged and
 * rethrown. The current process keeps running either way.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Principal;
using App;
using Resources;

namespace Accounts;

internal static class ElevationHelper
{
    internal static bool IsRunningAsAdministrator()
    {
        using var identity = WindowsIdentity.GetCurrent();
        var principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
    }

    internal static void RelaunchElevated(IReadOnlyList<string> commandLineArgs, RotatingFileLogger logger)
    {
        var processPath = Environment.ProcessPath ?? throw new InvalidOperationException(StringTable.Resource199());
        var startInfo = new ProcessStartInfo
        {
            FileName = processPath,
            WorkingDirectory = AppContext.BaseDirectory,
            UseShellExecute = true,
            Verb = StringTable.Resource200()
        };

        // Each argument is added separately to ArgumentList rather than joined into one string.
        foreach (var arg in commandLineArgs)
        {
            startInfo.ArgumentList.Add(arg);
        }

        try
        {
            // A null return is turned into an InvalidOperationException, which the Win32Exception
            // handler below does not catch; the using disposes only this handle, not the started
            // process.
            using var process = Process.Start(startInfo) ?? throw new InvalidOperationException(StringTable.Resource201());
            logger.Log(StringTable.Resource202(), StringTable.Resource203(), new
            {
                CurrentProcessId = Environment.ProcessId,
                ElevatedProcessId = process.Id,
                FileName = processPath,
                WorkingDirectory = startInfo.WorkingDirectory,
                startInfo.UseShellExecute,
                startInfo.Verb
            });
        }
        catch (Win32Exception ex)
        {
            logger.LogException(StringTable.Resource202(), StringTable.Resource204(), ex, new { ex.NativeErrorCode, FileName = processPath });
            throw;
        }
    }
}
