using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using App;
using Resources;

namespace Accounts;

internal static class ModuleLister
{
    private const int ExpectedStateValue = 0;
    private const int ExpectedKindValue = 2;

    /// <summary>
    /// Returns the name of every entry whose path resolves to executablePath. A blank path, a
    /// missing COM type or a null instance gives an empty list. After a logged failure, the names
    /// gathered so far are returned.
    /// </summary>
    internal static IReadOnlyList<string> FindLockingProcesses(string executablePath, RotatingFileLogger logger)
    {
        List<string> names = [];
        if (string.IsNullOrWhiteSpace(executablePath))
        {
            return names;
        }

        try
        {
            string fullPath = Path.GetFullPath(executablePath);
            Type? comType = Type.GetTypeFromProgID(StringTable.Resource221());
            if (comType is null)
            {
                return names;
            }

            object? instance = Activator.CreateInstance(comType);
            if (instance is null)
            {
                return names;
            }

            foreach (object item in (IEnumerable)GetComProperty(instance, StringTable.Resource222())!)
            {
                string? itemPath;
                try
                {
                    itemPath = GetComProperty(item, StringTable.Resource223()) as string;
                    if (string.IsNullOrWhiteSpace(itemPath)) continue;
                    // An entry is kept only if it has a path, the flag is true, and its kind and
                    // state equal the expected values. Any property that can't be read skips the
                    // entry.
                    if (!Convert.ToBoolean(GetComProperty(item, StringTable.Resource224()), CultureInfo.InvariantCulture)) continue;
                    if (ToInt32(GetComProperty(item, StringTable.Resource225())) != ExpectedKindValue) continue;
                    if (ToInt32(GetComProperty(item, StringTable.Resource226())) != ExpectedStateValue) continue;
                }
                catch
                {
                    continue;
                }

                string expandedPath;
                try
                {
                    // Stored paths may hold environment variables or relative parts, so they are
                    // expanded and made full before the case-insensitive compare.
                    expandedPath = Path.GetFullPath(Environment.ExpandEnvironmentVariables(itemPath));
                }
                catch
                {
                    continue;
                }

                if (string.Equals(expandedPath, fullPath, StringComparison.OrdinalIgnoreCase))
                {
                    string name;
                    try
                    {
                        // A missing or unreadable name falls back to the default text, so the
                        // match is still reported.
                        name = GetComProperty(item, StringTable.Resource227()) as string ?? StringTable.Resource228();
                    }
                    catch
                    {
                        name = StringTable.Resource228();
                    }

                    names.Add(name);
                }
            }
        }
        catch (Exception ex)
        {
            logger.Log(StringTable.Resource229(), StringTable.Resource230(), new ExceptionLogValue<string, string>(ex.GetType().Name, ex.Message));
        }

        return names;
    }

    internal static string DescribeProcesses(IReadOnlyList<string> names)
    {
        if (names.Count == 1)
        {
            return StringTable.Resource234() + names[0] + StringTable.Resource235();
        }

        // An empty list also takes this form, with a count of 0.
        return $"{names.Count}{StringTable.Resource231()}{StringTable.Resource232()}{string.Join(StringTable.Resource170(), names)}{StringTable.Resource233()}";
    }

    private static object? GetComProperty(object target, string name)
    {
        return target.GetType().InvokeMember(name, BindingFlags.GetProperty, null, target, null, CultureInfo.InvariantCulture);
    }

    private static int ToInt32(object? value)
    {
        // Convert.ToInt32(null) would give 0 and let a missing state pass as ExpectedStateValue.
        // Throwing instead makes the caller skip the entry.
        return Convert.ToInt32(value ?? throw new InvalidCastException(), CultureInfo.InvariantCulture);
    }
}

internal sealed record WrapperLaunchRequest(string Executable, string WorkingDirectory, string Arguments, bool WaitForChildProcesses, int ChildDetectTimeoutSeconds, IReadOnlyCollection<string> ProcessNames, bool CloseLauncherWhenGameStarts, bool CheckManifest, bool AllowRepair);

internal sealed record LaunchResult(int BootstrapProcessId, int ClientProcessId, string ClientExecutablePath);

internal sealed class LaunchLifecycleResult : EventArgs
{
    public LaunchLifecycleResult(bool earlyExit, TimeSpan elapsed, int? exitCode, string role, bool configurationRestored = false, string protectionError = null!)
    {
        EarlyExit = earlyExit;
        Elapsed = elapsed;
        ExitCode = exitCode;
        Role = role;
        ConfigurationRestored = configurationRestored;
        ProtectionError = protectionError;
    }

    internal bool EarlyExit { get; }
    internal TimeSpan Elapsed { get; }
    internal int? ExitCode { get; }
    internal string Role { get; }
    internal bool ConfigurationRestored { get; }
    internal string ProtectionError { get; }
}
