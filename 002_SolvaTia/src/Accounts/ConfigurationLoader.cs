using System.Text;
using System.Text.Json;
using App;
using SolvaTia.Launcher.Infrastructure;
using SolvaTia.Launcher.Models;

namespace Accounts;

/// <summary>
/// Reads the launcher configuration that ships beside the executable.
/// </summary>
internal sealed class ConfigurationLoader(RotatingFileLogger logger)
{
    /// <summary>
    /// Files saved with a UTF-8 byte order mark still deserialize once it is dropped.
    /// </summary>
    internal static ReadOnlySpan<byte> StripUtf8Bom(ReadOnlySpan<byte> bytes)
        => bytes.StartsWith(Encoding.UTF8.Preamble) ? bytes[Encoding.UTF8.Preamble.Length..] : bytes;

    internal async Task<LauncherConfiguration> LoadAsync(CancellationToken cancellationToken)
    {
        string path = AppPaths.ConfigurationPath;
        byte[] bytes = await File.ReadAllBytesAsync(path, cancellationToken);
        LauncherConfiguration configuration = JsonSerializer.Deserialize(StripUtf8Bom(bytes), LauncherJsonContext.Default.LauncherConfiguration)
            ?? throw new InvalidDataException("The launcher configuration is empty: " + path);
        logger.Log("configuration", "loaded", new { path });
        return configuration;
    }
}

/// <summary>
/// Reads the player's settings. A missing file gives the defaults, as on a first start.
/// </summary>
internal sealed class SettingsStore(RotatingFileLogger logger, string? path)
{
    private readonly string _path = path ?? AppPaths.SettingsPath;

    internal async Task<UserSettings> LoadAsync(CancellationToken cancellationToken)
    {
        if (!File.Exists(_path))
        {
            return new UserSettings();
        }

        byte[] bytes = await File.ReadAllBytesAsync(_path, cancellationToken);
        UserSettings settings = JsonSerializer.Deserialize(ConfigurationLoader.StripUtf8Bom(bytes), LauncherJsonContext.Default.UserSettings)
            ?? new UserSettings();
        logger.Log("settings", "loaded", new { path = _path });
        return settings;
    }
}
