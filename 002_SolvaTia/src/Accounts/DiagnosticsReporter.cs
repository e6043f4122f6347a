/*
 * Collects launcher diagnostics. A static audit writer appends JSON lines to file-audit.log in the
 * log directory. Instance methods build a plain-text report from configuration, user settings and
 * launcher state, and open a folder or web link through the shell. In the report, fully qualified
 * paths shrink to root plus last segment via SanitizePath, and URLs shrink to their host via
 * ExtractHost. A null configuration yields placeholder text on the affected lines instead of an
 * exception.
 */
using System.Text;
using System.Text.Json;
using App;
using SolvaTia.Launcher.Models;
using Resources;

namespace Accounts;

internal sealed class DiagnosticsReporter
{
    private RotatingFileLogger _logger;

    public DiagnosticsReporter(RotatingFileLogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Static, so one lock is shared by every caller in the process and concurrent Report calls
    /// append whole lines without interleaving; it does not coordinate with other processes.
    /// </summary>
    private static readonly object AuditGate = new();

    /// <summary>
    /// Appends one JSON line per file operation to the audit log; any failure is swallowed so
    /// auditing never interrupts the operation it records.
    /// </summary>
    internal static void Report(string operation, string target, string reason, string phase, string? source)
    {
        try
        {
            // Serialized before taking the lock so the lock covers only the file write; JSON names
            // come from the anonymous type members, and a null source is written as JSON null.
            string line = JsonSerializer.Serialize(new { time = DateTimeOffset.Now, operation, target, source, reason, phase });
            lock (AuditGate)
            {
                // Called on every write so the append still works if the folder was removed after
                // startup; it does nothing when the folder exists.
                Directory.CreateDirectory(AppPaths.LogDirectory);
                File.AppendAllText(Path.Combine(AppPaths.LogDirectory, "file-audit.log"), line + Environment.NewLine);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Emits one line per item, each a string-table label plus a value. Every timestamp uses the
    /// single format string Resource154. A null configuration turns each configuration-derived line
    /// into the Resource168 placeholder; settings is dereferenced directly and must not be null.
    /// </summary>
    internal string BuildReport(
        LauncherConfiguration? configuration,
        UserSettings settings,
        string? statusMessage,
        DateTimeOffset? lastServerStatusCheck,
        LauncherState state)
    {
        var details = new StringBuilder();
        details.AppendLine(StringTable.Resource152());
        details.AppendLine(StringTable.Resource153() + DateTimeOffset.Now.ToString(StringTable.Resource154()));
        details.AppendLine(StringTable.Resource155() + LauncherInfo.LauncherVersion);
        details.AppendLine(StringTable.Resource156() + state);
        details.AppendLine(StringTable.Resource157() + settings.ClientVersion);
        details.AppendLine(StringTable.Resource158() + statusMessage);
        // A missing check time falls back to Resource160, a different placeholder from the
        // null-configuration one.
        details.AppendLine(StringTable.Resource159() + (lastServerStatusCheck?.ToString(StringTable.Resource154()) ?? StringTable.Resource160()));
        details.AppendLine(StringTable.Resource161() + SanitizePath(settings.GameDirectory));
        // The resolve helpers turn resolution errors into placeholder text, which then passes
        // through SanitizePath like any other path.
        details.AppendLine(StringTable.Resource162() + SanitizePath(ResolveGameExecutablePath(configuration, settings)));
        details.AppendLine(StringTable.Resource163() + SanitizePath(ResolveGameWorkingDirectory(configuration, settings)));
        details.AppendLine(StringTable.Resource164());
        details.AppendLine(StringTable.Resource165());
        // Queries the current process token each time a report is built.
        details.AppendLine(StringTable.Resource166() + ElevationHelper.IsRunningAsAdministrator());
        details.AppendLine(StringTable.Resource167() + (configuration?.WaitForChildProcesses.ToString() ?? StringTable.Resource168()));
        details.AppendLine(StringTable.Resource169() + (configuration is null ? StringTable.Resource168() : string.Join(StringTable.Resource170(), configuration.LaunchProcessNames)));
        details.AppendLine(StringTable.Resource171() + (configuration is null ? StringTable.Resource168() : configuration.ChildDetectTimeoutSeconds + StringTable.Resource172()));
        details.AppendLine(StringTable.Resource173() + settings.GameStartBehavior);
        details.AppendLine(StringTable.Resource174() + settings.LastLaunchMode);
        details.AppendLine(StringTable.Resource175() + (settings.LastLaunchAttemptUtc?.ToString(StringTable.Resource154()) ?? StringTable.Resource176()));
        // An error that is empty or only whitespace is reported as the Resource178 text instead.
        details.AppendLine(StringTable.Resource177() + (string.IsNullOrWhiteSpace(settings.LastLaunchError) ? StringTable.Resource178() : settings.LastLaunchError));
        details.AppendLine(StringTable.Resource179() + (configuration?.CheckManifest.ToString() ?? StringTable.Resource168()));
        // Resolves the executable context only to read IsLocalMode, and only when configuration is
        // present.
        details.AppendLine(StringTable.Resource180() + (configuration is null ? StringTable.Resource168() : GameExecutableContext.Resolve(configuration, settings.GameDirectory).IsLocalMode.ToString()));
        details.AppendLine(StringTable.Resource181() + (configuration?.AllowRepair.ToString() ?? StringTable.Resource168()));
        details.AppendLine(StringTable.Resource182() + ExtractHost(configuration?.UpdateBaseUrl));
        details.AppendLine(StringTable.Resource183() + ExtractHost(configuration?.ManifestUrl));
        details.AppendLine(StringTable.Resource184() + ExtractHost(configuration?.ServerStatusUrl));
        details.AppendLine(StringTable.Resource185() + ExtractHost(configuration?.WebsiteUrl));
        details.AppendLine(StringTable.Resource186() + ExtractHost(configuration?.DiscordUrl));
        details.AppendLine(StringTable.Resource187() + (settings.LastManifestCheckUtc?.ToString(StringTable.Resource154()) ?? StringTable.Resource176()));
        details.AppendLine(StringTable.Resource188() + (settings.LastSuccessfulUpdateUtc?.ToString(StringTable.Resource154()) ?? StringTable.Resource176()));
        details.AppendLine(StringTable.Resource189() + SanitizePath(AppPaths.LogDirectory));
        return details.ToString();
    }

    /// <summary>
    /// Any exception from ResolveSafePath becomes Resource190, so one bad configured path cannot
    /// abort the whole report.
    /// </summary>
    private static string? ResolveGameExecutablePath(LauncherConfiguration? configuration, UserSettings settings)
    {
        if (configuration is null || string.IsNullOrWhiteSpace(settings.GameDirectory))
        {
            return StringTable.Resource168();
        }

        try
        {
            return ResourceValidator.ResolveSafePath(settings.GameDirectory, configuration.LaunchExecutable);
        }
        catch
        {
            return StringTable.Resource190();
        }
    }

    /// <summary>
    /// Uses Resource191 on failure, distinct from the executable case, so the two failures can be
    /// told apart in a report.
    /// </summary>
    private static string? ResolveGameWorkingDirectory(LauncherConfiguration? configuration, UserSettings settings)
    {
        if (configuration is null || string.IsNullOrWhiteSpace(settings.GameDirectory))
        {
            return StringTable.Resource168();
        }

        try
        {
            return ResourceValidator.ResolveSafePath(settings.GameDirectory, configuration.LaunchWorkingDirectory);
        }
        catch
        {
            return StringTable.Resource191();
        }
    }

    /// <summary>
    /// Example: user name "player" and path C:\Users\Player\Games\Client\ first becomes C:\Users\ +
    /// Resource192 + \Games\Client\ (case-insensitive replace). Because the path is fully
    /// qualified, it then collapses to "C:\" + Resource193 + "\" + "Client".
    /// </summary>
    private static string SanitizePath(string? path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            return StringTable.Resource168();
        }

        var userName = Environment.UserName;
        var sanitized = string.IsNullOrWhiteSpace(userName)
            ? path
            : path.Replace(userName, StringTable.Resource192(), StringComparison.OrdinalIgnoreCase);
        // Relative paths keep every segment; only the user name is replaced.
        if (!Path.IsPathFullyQualified(sanitized))
        {
            return sanitized;
        }

        var root = Path.GetPathRoot(sanitized);
        // Trailing separators are trimmed first so a path ending in a slash still yields its last
        // folder name instead of an empty string.
        return string.Concat(
            root,
            StringTable.Resource193(),
            Path.DirectorySeparatorChar,
            Path.GetFileName(sanitized.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)));
    }

    private static string ExtractHost(string? value)
    {
        if (!ResourceValidator.TryParseWebUri(value, out var uri) || uri is null)
        {
            return StringTable.Resource168();
        }

        return uri.Host;
    }

    /// <summary>
    /// Creates the directory first so the shell target exists; the path is placed between two
    /// copies of Resource195 and passed to the program named by Resource194.
    /// </summary>
    internal void OpenDirectory(string logDirectory)
    {
        Directory.CreateDirectory(logDirectory);
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(StringTable.Resource194(), StringTable.Resource195() + logDirectory + StringTable.Resource195())
        {
            UseShellExecute = true
        });
    }

    /// <summary>
    /// Only values accepted by TryParseWebUri reach the shell, and the normalized AbsoluteUri is
    /// opened rather than the raw input. The log records just the host, and only after
    /// Process.Start returns without throwing.
    /// </summary>
    internal void OpenUrl(string? url)
    {
        if (!ResourceValidator.TryParseWebUri(url, out var uri) || uri is null)
        {
            throw new InvalidDataException(StringTable.Resource196());
        }

        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri.AbsoluteUri)
        {
            UseShellExecute = true
        });
        _logger.Log(StringTable.Resource197(), StringTable.Resource198(), new { UriHost = uri.Host });
    }
}
