using Accounts;
using App;
using SolvaTia.Launcher.Models;

namespace SolvaTia.Launcher;

/// <summary>
/// The launcher's start: composes the services, loads the configuration and the player's
/// settings, launches the configured game and waits until it has exited.
/// </summary>
internal static class Program
{
    internal static async Task<int> Main(string[] args)
    {
        RotatingFileLogger logger = new(AppPaths.LogDirectory);
        try
        {
            LauncherServices services = LauncherServices.CreateServices(logger);
            Console.WriteLine("Services composed.");
            LauncherConfiguration configuration = await services.Configuration.LoadAsync(CancellationToken.None);
            Console.WriteLine("Configuration loaded from " + AppPaths.ConfigurationPath + ".");
            UserSettings settings = await services.Settings.LoadAsync(CancellationToken.None);
            Console.WriteLine("Settings loaded.");

            // A blank game directory in the settings, their default, falls back to the configured one.
            string gameDirectory = string.IsNullOrWhiteSpace(settings.GameDirectory) ? configuration.GameDirectoryDefault ?? string.Empty : settings.GameDirectory;
            // Minimize, the only start behavior, keeps the launcher open while the game runs.
            WrapperLaunchRequest request = new(
                configuration.LaunchExecutable ?? string.Empty,
                configuration.LaunchWorkingDirectory ?? string.Empty,
                settings.LaunchArguments,
                configuration.WaitForChildProcesses,
                configuration.ChildDetectTimeoutSeconds,
                configuration.LaunchProcessNames ?? [],
                false,
                configuration.CheckManifest,
                configuration.AllowRepair);

            TaskCompletionSource<LaunchLifecycleResult> exited = new(TaskCreationOptions.RunContinuationsAsynchronously);
            services.GameLauncher.GameExited += (_, result) => exited.TrySetResult(result);
            Console.WriteLine("Launching " + request.Executable + " in " + gameDirectory + ".");
            LaunchResult launch = await services.GameLauncher.LaunchAsync(gameDirectory, request, CancellationToken.None);
            Console.WriteLine($"Game running as process {launch.ClientProcessId}.");
            LaunchLifecycleResult outcome = await exited.Task;
            Console.WriteLine($"Game exited after {outcome.Elapsed.TotalSeconds:0} s with exit code {outcome.ExitCode?.ToString() ?? "unknown"}.");
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("Launch failed: " + ex.Message);
            return 1;
        }
    }
}
