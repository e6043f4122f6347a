/*
 * Starts a configured executable from a module folder, finds the game process it leads to, and
 * watches that process until it exits. LaunchAsync resolves paths under the folder and, when a
 * BaselineManager is supplied, records a recovery baseline through it. It hashes a fixed launcher
 * file before and after start, then either waits for a child process or treats the started process
 * as the game. Two unawaited tasks follow: one waits for game exit, asks the manager to restore
 * the baseline with retries and raises GameExited; the other re-hashes the launcher file on the
 * configured delays and logs changes. One flag admits a single launch at a time; it is cleared
 * when the exit tracker finishes or when the launch fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using App;

namespace Accounts;

internal sealed class ProcessLauncher
{
    private readonly RotatingFileLogger _logger;
    /// <summary>
    /// Launches whose game exits within this span (15 s by default) are reported as protected: the
    /// exit is logged at trace level and ProcessTreeProtected is true in the result.
    /// </summary>
    private readonly TimeSpan _checksumDebounce;
    private readonly IProcessStarter _processStarter;
    /// <summary>
    /// Offsets from launch at which the launcher file is re-hashed; they are sorted before use, so
    /// the order given does not matter.
    /// </summary>
    private readonly IReadOnlyList<TimeSpan> _detectionRetryDelays;
    /// <summary>
    /// Optional; when null, no baseline is captured and no restore is attempted.
    /// </summary>
    private readonly BaselineManager? _recovery;
    /// <summary>
    /// Holds 0 or 1 and is only written with Interlocked, so concurrent callers agree on a single
    /// owner.
    /// </summary>
    private int _isLaunchInProgress;

    /// <summary>
    /// Only the logger is required; each other argument falls back to a default when null.
    /// </summary>
    internal ProcessLauncher(RotatingFileLogger logger, TimeSpan? checksumDebounce = null,
        IProcessStarter? processStarter = null,
        IReadOnlyList<TimeSpan>? detectionRetryDelays = null,
        BaselineManager? recovery = null)
    {
        _logger = logger;
        _checksumDebounce = checksumDebounce ?? TimeSpan.FromSeconds(15);
        _processStarter = processStarter ?? new B.DefaultProcessStarter();
        _detectionRetryDelays = detectionRetryDelays ??
            [
                TimeSpan.FromSeconds(1),
                TimeSpan.FromSeconds(5),
                TimeSpan.FromSeconds(15)
            ];
        _recovery = recovery;
    }

    internal const string WrapperName = "ProductionWrapper";

    /// <summary>
    /// Raised from the exit tracker both when tracking completes normally and when it fails, so
    /// subscribers learn of the end either way.
    /// </summary>
    internal event EventHandler<LaunchLifecycleResult>? GameExited;

    /// <summary>
    /// Raised with a description of the processes found holding the executable; the launch still
    /// continues.
    /// </summary>
    internal event EventHandler<string>? ClientIsFirewallBlocked;

    internal bool IsLaunchInProgress => Volatile.Read(ref _isLaunchInProgress) != 0;

    /// <summary>
    /// Returns once the game process is identified, not when it exits; both Process objects then
    /// pass to the exit tracker. After success the flag stays set until the tracker clears it.
    /// </summary>
    internal async Task<LaunchResult> LaunchAsync(string moduleFolder, WrapperLaunchRequest launch, CancellationToken cancellationToken)
    {
        // Exchange returns the previous value, so a second caller sees 1 and throws before the
        // try; the catch below never runs for it and cannot clear the first caller's flag.
        if (Interlocked.Exchange(ref _isLaunchInProgress, 1) != 0)
        {
            throw new InvalidOperationException("Launcher detected an active game. Wait for protected files to be repaired before launching again.");
        }

        // These are declared outside the try so the catch can dispose whatever was started and
        // decide whether recovery is needed.
        Process? launcherProcess = null;
        Process? gameProcess = null;
        LaunchBaseline? journalRecord = null;
        try
        {
            cancellationToken.ThrowIfCancellationRequested();

            var instanceWorkingDirectory = Path.GetFullPath(moduleFolder);
            // Each configured path is resolved against the module folder through ResourceValidator
            // and then made absolute.
            var executablePath = Path.GetFullPath(ResourceValidator.ResolveSafePath(instanceWorkingDirectory, launch.Executable));
            var workingDirectory = Path.GetFullPath(ResourceValidator.ResolveSafePath(instanceWorkingDirectory, launch.WorkingDirectory));
            // This fixed file is the one hashed before start, after start and on the recheck
            // delays; a missing file is recorded as Exists false rather than failing.
            var launcherBaselinePath = Path.GetFullPath(ResourceValidator.ResolveSafePath(instanceWorkingDirectory, "LunaticrEngine_lib.exe"));
            var normalizedExecutable = launch.Executable.Replace('/', '\\');

            if (!File.Exists(executablePath))
                throw new FileNotFoundException($"Launch executable not found: {normalizedExecutable}{Resources.StringTable.Resource677()}", executablePath);

            // Processes locking the executable are only logged and reported through the event;
            // they do not stop the launch.
            var blockerProcessNames = ModuleLister.FindLockingProcesses(executablePath, _logger);
            if (blockerProcessNames.Count > 0)
            {
                _logger.LogTrace(Resources.StringTable.Resource229(), Resources.StringTable.Resource678(), new { ExecutablePath = executablePath, ProcessNames = blockerProcessNames });
                ClientIsFirewallBlocked?.Invoke(this, ModuleLister.DescribeProcesses(blockerProcessNames));
            }

            if (!Directory.Exists(workingDirectory))
                throw new DirectoryNotFoundException($"Working directory does not exist: {launch.WorkingDirectory.Replace('/', '\\')}{Resources.StringTable.Resource49()}");

            // The attempt ID joins a UTC timestamp to the second with a GUID, so two attempts
            // within the same second still differ.
            var launchAttemptId = $"{DateTimeOffset.UtcNow:yyyyMMddHHmmss}-{Guid.NewGuid():N}";
            if (_recovery is not null)
                journalRecord = await _recovery.CaptureBaseline(instanceWorkingDirectory, launchAttemptId, LauncherInfo.LauncherVersion, launch.ProcessNames, cancellationToken);

            var startInfo = new ProcessStartInfo
            {
                FileName = executablePath,
                Arguments = launch.Arguments,
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                CreateNoWindow = false
            };
            // The pre-start hash becomes the fixed reference that every later check of this launch
            // compares against.
            var launcherBefore = await CaptureFileBaselineAsync(launcherBaselinePath);
            var launcherBaselineNeverRepair = new BaselineHolder(launcherBefore);
            LogProtectionFileCheck("BeforeStart", launcherBaselinePath, launcherBaselineNeverRepair.Baseline, launcherBaselineNeverRepair, null, launch);
            _logger.Log(Resources.StringTable.Resource682(), "Starting configured child process.", new { Wrapper = Resources.StringTable.Resource684(), LaunchAttemptId = launchAttemptId, IsAdministrator = ElevationHelper.IsRunningAsAdministrator(), ModuleFolder = instanceWorkingDirectory, ExecutablePath = executablePath, EffectiveWorkingDirectory = workingDirectory, Arguments = launch.Arguments, startInfo.UseShellExecute, startInfo.CreateNoWindow, WaitForChildProcesses = launch.WaitForChildProcesses, ChildDetectTimeoutSeconds = launch.ChildDetectTimeoutSeconds, ProcessNames = launch.ProcessNames, CloseLauncherWhenGameStarts = launch.CloseLauncherWhenGameStarts, CheckManifest = launch.CheckManifest, AllowRepair = launch.AllowRepair, CheckPolicy = "EveryLaunch" });

            // Taken before the start call and passed to child detection and exit tracking as the
            // launch time.
            var childStartedAt = DateTimeOffset.UtcNow;
            launcherProcess = _processStarter.StartProcess(startInfo);
            var launcherAfter = await CaptureFileBaselineAsync(launcherBaselinePath);
            LogProtectionFileCheck("AfterStart", launcherBaselinePath, launcherAfter, launcherBaselineNeverRepair, launcherProcess.Id, launch);
            _logger.Log(Resources.StringTable.Resource682(), "Configured child process started.", new { Wrapper = Resources.StringTable.Resource684(), ProcessId = launcherProcess.Id, ProcessRole = Resources.StringTable.Resource342(), ExecutablePath = executablePath, EffectiveWorkingDirectory = workingDirectory, Arguments = launch.Arguments, IsAdministrator = ElevationHelper.IsRunningAsAdministrator(), Stage = Resources.StringTable.Resource688() });
            // The ID is copied because launcherProcess is set to null before returning.
            var launcherProcessId = launcherProcess.Id;

            // The timeout is kept between 1 and 600 seconds. For example, 0 becomes 1 s and 900
            // becomes 600 s. Without waiting for a child, the started process is the game.
            gameProcess = launch.WaitForChildProcesses
                ? await DetectGameAsync(launcherProcess, childStartedAt, launch, instanceWorkingDirectory, TimeSpan.FromSeconds(Math.Clamp(launch.ChildDetectTimeoutSeconds, 1, 600)))
                : launcherProcess;

            // DetectGameAsync returns null on timeout, when the started process exits or cannot be
            // queried, or when the folder is blank.
            if (gameProcess is null)
            {
                throw new InvalidOperationException("Could not detect configured child game process.");
            }

            // Empty string when neither the native lookup nor MainModule yields a path.
            var gameExecutablePath = ReadProcessExecutablePath(gameProcess) ?? string.Empty;
            _logger.Log(Resources.StringTable.Resource682(), "Configured child process detection completed.", new { Wrapper = Resources.StringTable.Resource684(), LauncherProcessId = launcherProcess.Id, GameProcessId = gameProcess.Id, GameExecutablePath = gameExecutablePath, ModuleFolder = instanceWorkingDirectory, Detection = Resources.StringTable.Resource691() });

            // Not awaited; the tracker owns both processes from here, disposes them and clears the
            // launch flag.
            _ = TrackGameExitAsync(launcherProcess, gameProcess, childStartedAt, journalRecord, launch);
            // Also not awaited, and independent of game exit; it only logs.
            _ = RecheckProtectedFileAsync(launcherBaselinePath, launcherBaselineNeverRepair, launcherProcessId, launch);

            var firstResult = new LaunchResult(launcherProcessId, gameProcess.Id, gameExecutablePath);
            // Clearing the locals means nothing in this method can dispose processes the tracker
            // now owns.
            launcherProcess = null;
            gameProcess = null;
            return firstResult;
        }
        catch (Exception exception)
        {
            // Recovery runs only if the started process never started or has exited; a failed
            // HasExited query counts as exited. For example, if StartProcess throws,
            // launcherProcess is null and PrepareLaunch runs.
            if (journalRecord is not null && _recovery is not null && (launcherProcess is null || IsProcessExitedSafely(launcherProcess)))
            {
                try
                {
                    // CancellationToken.None lets the recovery step run even when the launch
                    // failed because of cancellation.
                    await _recovery.PrepareLaunch(journalRecord, CancellationToken.None);
                }
                catch (Exception recoveryException)
                {
                    // A recovery failure is logged and swallowed so that the original exception is
                    // the one rethrown.
                    _logger.LogException(Resources.StringTable.Resource692(), "Failed to record possibly detached game process after launch failure.", recoveryException, new { AttemptId = journalRecord.AttemptId });
                }
            }

            // NativeErrorCode is filled only for Win32Exception, such as a failure inside the
            // start call; otherwise it is null.
            _logger.LogException(Resources.StringTable.Resource682(), "Child launch failed.", exception, new { Wrapper = Resources.StringTable.Resource684(), IsAdministrator = ElevationHelper.IsRunningAsAdministrator(), ModuleFolder = moduleFolder, FileName = launch.Executable, WorkingDirectory = launch.WorkingDirectory, Arguments = launch.Arguments, NativeErrorCode = exception is Win32Exception win32 ? win32.NativeErrorCode : (int?)null, LaunchPhase = "ProductionLaunch" });

            gameProcess?.Dispose();
            launcherProcess?.Dispose();
            // On failure the flag is cleared only here; the bare throw keeps the original stack
            // trace.
            Interlocked.Exchange(ref _isLaunchInProgress, 0);
            throw;
        }
    }

    /// <summary>
    /// Awaits only the game process and then decides whether the exit is within the debounce
    /// window. It restores the baseline if one was captured and reports through GameExited. The
    /// finally block disposes both processes and reopens launching on every path.
    /// </summary>
    private async Task TrackGameExitAsync(Process launcherProcess, Process gameProcess, DateTimeOffset launchedAt, LaunchBaseline? protectionSession, WrapperLaunchRequest launch)
    {
        var restored = false;
        string? restoreError = null;
        try
        {
            try
            {
                _ = launcherProcess.WaitForExitAsync();
                await gameProcess.WaitForExitAsync();
                var launchDuration = DateTimeOffset.UtcNow - launchedAt;
                var exitCode = ReadExitCode(gameProcess);
                // With the default 15 s, a game exiting after 9 s gives true and one exiting after
                // 40 s gives false.
                var processTreeProtected = launchDuration < _checksumDebounce;
                var protectionAction = Resources.StringTable.Resource698();

                var processLifetimeLogData = new
                {
                    Wrapper = Resources.StringTable.Resource684(),
                    LauncherProcessId = launcherProcess.Id,
                    LauncherHasExited = launcherProcess.HasExited,
                    GameProcessId = gameProcess.Id,
                    ProtectionAction = protectionAction,
                    GameProcessKey = gameProcess.Id.ToString(),
                    ExitCode = exitCode,
                    ExitCodeHex = exitCode.HasValue ? string.Concat(Resources.StringTable.Resource699(), ((uint)exitCode.Value).ToString(Resources.StringTable.Resource700())) : null,
                    LaunchDurationSeconds = launchDuration.TotalSeconds,
                    ProcessTreeProtected = processTreeProtected,
                    IsAdministrator = ElevationHelper.IsRunningAsAdministrator(),
                    Reason = processTreeProtected ? Resources.StringTable.Resource702() : Resources.StringTable.Resource701(),
                };
                if (processTreeProtected)
                {
                    _logger.LogTrace(Resources.StringTable.Resource682(), "Game exited within the shortening threshold. Skipping protected-file reset because exit may be caused by process reparenting, not because the manifest was shortened.", processLifetimeLogData);
                }
                else
                {
                    _logger.Log(Resources.StringTable.Resource682(), "Game process lifetime was tracked without collision protection UI.", processLifetimeLogData);
                }

                if (protectionSession is not null && _recovery is not null)
                {
                    try
                    {
                        // The restore timeout is at least 15 s: a ChildDetectTimeoutSeconds of 30
                        // gives 30 s, and 5 gives 15 s.
                        var restoreResult = await RestoreProtectionWithRetryAsync(protectionSession, TimeSpan.FromSeconds(Math.Max(15, launch.ChildDetectTimeoutSeconds)));
                        restored = restoreResult.Restored;
                    }
                    catch (Exception restoreException)
                    {
                        // Only the message is kept, and it travels to subscribers in the event
                        // result.
                        restoreError = restoreException.Message;
                        _logger.LogException(Resources.StringTable.Resource692(), Resources.StringTable.Resource705(), restoreException, new { AttemptId = protectionSession.AttemptId });
                    }
                }

                GameExited?.Invoke(this, new LaunchLifecycleResult(processTreeProtected, launchDuration, exitCode, protectionAction, restored, restoreError));
            }
            catch (Exception exception)
            {
                _logger.LogTrace(Resources.StringTable.Resource682(), "Failed to track game process lifetime.", new { Wrapper = Resources.StringTable.Resource684(), LauncherProcessId = ReadProcessId(launcherProcess), Message = exception.Message, Stage = Resources.StringTable.Resource707() });
                // Fallback result: not protected and no exit code, while restored and restoreError
                // keep whatever was set before the failure.
                GameExited?.Invoke(this, new LaunchLifecycleResult(false, DateTimeOffset.UtcNow - launchedAt, null, Resources.StringTable.Resource708(), restored, restoreError));
            }
        }
        finally
        {
            launcherProcess.Dispose();
            gameProcess.Dispose();
            // Because this sits in finally, the next launch is allowed even if a GameExited
            // subscriber throws.
            Interlocked.Exchange(ref _isLaunchInProgress, 0);
        }
    }

    /// <summary>
    /// Polls every 250 ms until the timeout, looking first for a qualifying child. After 3 s it
    /// accepts the started process itself if its image lies under the game folder. It returns null
    /// as soon as that process has exited or cannot be queried. With a 1 s timeout the 3 s window
    /// is never reached, so only a child can be returned.
    /// </summary>
    private async Task<Process?> DetectGameAsync(Process launcherProcess, DateTimeOffset launchedAt, WrapperLaunchRequest launch, string gameDirectory, TimeSpan detectionTimeout)
    {
        if (string.IsNullOrWhiteSpace(gameDirectory))
            return null;

        // Both deadlines count from the start of detection, not from process start.
        var directTrustDeadline = DateTimeOffset.UtcNow + TimeSpan.FromSeconds(3);
        var waitDeadline = DateTimeOffset.UtcNow + detectionTimeout;

        while (DateTimeOffset.UtcNow < waitDeadline)
        {
            var gameProcess = FindLaunchedChildProcess(launcherProcess.Id, launchedAt, gameDirectory);
            if (gameProcess is not null)
                return gameProcess;

            if (DateTimeOffset.UtcNow >= directTrustDeadline && IsExpectedLauncherProcess(launcherProcess, gameDirectory))
            {
                _logger.Log(Resources.StringTable.Resource682(), "Trusted the initial process after the process-tree grace period because its executable matches the expected launch path.", new { LauncherProcessId = launcherProcess.Id, Reason = Resources.StringTable.Resource710() });
                return launcherProcess;
            }

            try
            {
                if (launcherProcess.HasExited)
                    return null;
            }
            catch
            {
                return null;
            }

            await Task.Delay(TimeSpan.FromMilliseconds(250));
        }

        return null;
    }

    /// <summary>
    /// Returns false for a blank folder, an exited or unqueryable process, or an unknown image
    /// path. It returns true only when ChildProcessInspector places the image under the folder.
    /// </summary>
    private static bool IsExpectedLauncherProcess(Process process, string gameDirectory)
    {
        if (string.IsNullOrWhiteSpace(gameDirectory))
        {
            return false;
        }

        try
        {
            if (process.HasExited)
            {
                return false;
            }
        }
        catch
        {
            return false;
        }

        var executablePath = ProcessImageResolver.GetExecutablePath(process.Id);
        if (string.IsNullOrWhiteSpace(executablePath))
        {
            return false;
        }

        return ChildProcessInspector.IsUnderDirectory(executablePath, gameDirectory);
    }

    /// <summary>
    /// Scans every process on the machine and returns the first one IsLaunchedChild accepts; the
    /// caller owns it. The keep flag lets the finally dispose every other Process object, including
    /// those whose inspection threw.
    /// </summary>
    private static Process? FindLaunchedChildProcess(int launcherPid, DateTimeOffset launchedAt, string gameDirectory)
    {
        foreach (var process in Process.GetProcesses())
        {
            var keep = false;
            try
            {
                if (!ChildProcessInspector.IsLaunchedChild(ReadChildProcessCandidate(process), gameDirectory, launchedAt, launcherPid))
                {
                    continue;
                }

                keep = true;
                return process;
            }
            catch
            {
                // Any failure while inspecting one process skips that process instead of ending
                // the scan.
                continue;
            }
            finally
            {
                if (!keep)
                {
                    process.Dispose();
                }
            }
        }

        return null;
    }

    /// <summary>
    /// hasExited starts true, so a process whose HasExited throws is treated as exited. Only the
    /// three listed exception types are caught, and the type name is stored as the status reason.
    /// </summary>
    private static ChildProcessCandidate ReadChildProcessCandidate(Process process)
    {
        string? imagePath = null;
        DateTime? startTime = null;
        string? statusReason = null;
        var hasExited = true;

        try
        {
            hasExited = process.HasExited;
            if (!hasExited)
            {
                // The native resolver is preferred, and MainModule is used only when it returns
                // null.
                imagePath = ProcessImageResolver.GetExecutablePath(process.Id) ?? process.MainModule?.FileName;
                // Converted to UTC so it can be compared with launch times taken from
                // DateTimeOffset.UtcNow.
                startTime = process.StartTime.ToUniversalTime();
            }
        }
        catch (Exception exception) when (exception is Win32Exception or InvalidOperationException or NotSupportedException)
        {
            statusReason = exception.GetType().Name;
        }

        // ProcessName is read outside the try, so a failure there reaches the scanning loop's
        // catch and that process is skipped.
        return new ChildProcessCandidate(process.Id, process.ProcessName, imagePath, startTime, hasExited, statusReason);
    }

    /// <summary>
    /// Tries the native resolver, then MainModule; a blank native result or an exception falls
    /// through, and null means both failed.
    /// </summary>
    private static string? ReadProcessExecutablePath(Process process)
    {
        try
        {
            var nativePath = ProcessImageResolver.GetExecutablePath(process.Id);
            if (!string.IsNullOrWhiteSpace(nativePath))
            {
                return nativePath;
            }
        }
        catch
        {
        }

        try
        {
            return process.MainModule?.FileName;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Retries every second, but only for an InvalidOperationException whose message contains a
    /// specific resource text and only before the deadline. Any other exception, or that one after
    /// the deadline, propagates to the exit tracker.
    /// </summary>
    private async Task<PrepareLaunchResult> RestoreProtectionWithRetryAsync(LaunchBaseline protectionSession, TimeSpan timeout)
    {
        var deadline = DateTimeOffset.UtcNow + timeout;
        while (true)
        {
            try
            {
                return await _recovery!.PrepareLaunch(protectionSession, CancellationToken.None);
            }
            catch (InvalidOperationException exception) when (exception.Message.Contains(Resources.StringTable.Resource674(), StringComparison.OrdinalIgnoreCase) && DateTimeOffset.UtcNow < deadline)
            {
            }

            await Task.Delay(TimeSpan.FromSeconds(1));
        }
    }

    /// <summary>
    /// Delays are absolute offsets, so each wait is the gap from the previous one. With the
    /// defaults 1, 5 and 15 s the waits are 1, 4 and 10 s, plus hashing time. A duplicate delay
    /// gives a zero wait and an immediate second check.
    /// </summary>
    private async Task RecheckProtectedFileAsync(string absolutePath, BaselineHolder baselineState, int processId, WrapperLaunchRequest launch)
    {
        var elapsed = TimeSpan.Zero;
        foreach (var delay in _detectionRetryDelays.OrderBy(delay => delay))
        {
            var wait = delay - elapsed;
            if (wait > TimeSpan.Zero)
            {
                await Task.Delay(wait);
            }

            elapsed = delay;
            var current = await CaptureFileBaselineAsync(absolutePath);
            // The phase label is built from the delay in seconds plus a fixed suffix.
            LogProtectionFileCheck(string.Concat(delay.TotalSeconds.ToString(Resources.StringTable.Resource696()), Resources.StringTable.Resource697()), absolutePath, current, baselineState, processId, launch);
        }
    }

    private void LogProtectionFileCheck(string phase, string absolutePath, FileBaseline after, BaselineHolder baselineState, int? processId, WrapperLaunchRequest launch)
    {
        // A check counts as a reset only when a process ID is given and the file differs from the
        // baseline; the BeforeStart check passes null, so it never does.
        var baselineMatches = after.Matches(baselineState.Baseline);
        var reset = processId.HasValue && !baselineMatches;
        _logger.Log(Resources.StringTable.Resource250(), Resources.StringTable.Resource251(), new { Phase = phase, AbsolutePath = absolutePath, after.Exists, after.Length, after.LastWriteUtc, after.Sha256, after.Error, BaselineSha256 = baselineState.Baseline.Sha256, Reset = reset, ProcessId = processId, CheckManifest = launch.CheckManifest, AllowRepair = launch.AllowRepair });
        // Exchange flips baselineLogged to 1 on the first reset, so the detailed trace appears at
        // most once per holder across the after-start check and the rechecks.
        if (reset && Interlocked.Exchange(ref baselineState.baselineLogged, 1) == 0)
        {
            _logger.LogTrace(Resources.StringTable.Resource250(), Resources.StringTable.Resource252(), new { Phase = phase, AbsolutePath = absolutePath, BaselineSha256 = baselineState.Baseline.Sha256, CurrentSha256 = after.Sha256, BaselineLength = baselineState.Baseline.Length, CurrentLength = after.Length, ProcessId = processId, CheckManifest = launch.CheckManifest, AllowRepair = launch.AllowRepair });
        }
    }

    private sealed record class FileBaseline(bool Exists, long? Length, DateTime? LastWriteUtc, string? Sha256, string? Error)
    {
        /// <summary>
        /// LastWriteUtc and Error are ignored, so a file that is touched but unchanged still
        /// matches; hashes are compared case-insensitively.
        /// </summary>
        internal bool Matches(FileBaseline other) => Exists == other.Exists && Length == other.Length && string.Equals(Sha256, other.Sha256, StringComparison.OrdinalIgnoreCase);
    }

    private sealed class BaselineHolder(FileBaseline baseline)
    {
        /// <summary>
        /// A field rather than a property so Interlocked can take it by reference.
        /// </summary>
        internal int baselineLogged;

        internal FileBaseline Baseline => baseline;
    }

    /// <summary>
    /// A missing file yields Exists false with every other value null.
    /// </summary>
    private static async Task<FileBaseline> CaptureFileBaselineAsync(string absolutePath)
    {
        if (!File.Exists(absolutePath))
            return new FileBaseline(false, null, null, null, null);

        try
        {
            var fileInfo = new FileInfo(absolutePath);
            // Sharing read, write and delete lets the hash be taken while another process has the
            // file open.
            await using var stream = new FileStream(absolutePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete, 64 * 1024, FileOptions.Asynchronous | FileOptions.SequentialScan);
            var hashHex = Convert.ToHexString(await SHA256.HashDataAsync(stream));
            return new FileBaseline(true, fileInfo.Length, fileInfo.LastWriteTimeUtc, hashHex, null);
        }
        catch (Exception exception)
        {
            // Existence is checked again, so a file deleted between the first check and the open
            // is reported as absent, together with the error message.
            return new FileBaseline(File.Exists(absolutePath), null, null, null, exception.Message);
        }
    }

    /// <summary>
    /// Null when the exit code cannot be read.
    /// </summary>
    private static int? ReadExitCode(Process process)
    {
        try
        {
            return process.ExitCode;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Null when the ID cannot be read, which keeps the failure log in the exit tracker from
    /// throwing.
    /// </summary>
    private static int? ReadProcessId(Process process)
    {
        try
        {
            return process.Id;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// A failed query counts as exited, so the launch-failure recovery also runs when the process
    /// state is unknown.
    /// </summary>
    private static bool IsProcessExitedSafely(Process process)
    {
        try
        {
            return process.HasExited;
        }
        catch
        {
            return true;
        }
    }
}
