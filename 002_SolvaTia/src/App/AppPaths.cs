namespace App;

/// <summary>
/// Where the launcher keeps its files: per-user state under the local application data folder,
/// shipped files beside the executable.
/// </summary>
internal static class AppPaths
{
    internal static string DataRoot => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SolvaTia");

    internal static string LogDirectory => Path.Combine(DataRoot, "logs");

    internal static string CacheDirectory => Path.Combine(DataRoot, "cache");

    internal static string NewsCachePath => Path.Combine(CacheDirectory, "news.json");

    internal static string SessionPath => Path.Combine(DataRoot, "session.dat");

    internal static string SettingsPath => Path.Combine(DataRoot, "settings.json");

    internal static string IntegrityCachePath => Path.Combine(CacheDirectory, "integrity.json");

    internal static string ConfigurationPath => Path.Combine(AppContext.BaseDirectory, "launcher.json");

    internal static string FallbackNewsPath => Path.Combine(AppContext.BaseDirectory, "fallback-news.json");
}
