using System.Text.Json;

namespace App;

/// <summary>
/// Appends one JSON line per entry to launcher.log in its directory. Past 1 MiB the file is rolled
/// over to launcher.1.log, and so on, keeping three old files.
/// </summary>
internal sealed class RotatingFileLogger(string directory)
{
    private const long MaxFileBytes = 1024 * 1024;
    private const int KeptFiles = 3;
    private readonly object _gate = new();
    private readonly string _path = Path.Combine(directory, "launcher.log");

    internal void Log(string category, string message, object? data) => Write("Information", category, message, data, null);

    internal void LogTrace(string category, string message, object? data) => Write("Trace", category, message, data, null);

    internal void LogException(string category, string message, Exception? exception, object? data) => Write("Error", category, message, data, exception);

    private void Write(string level, string category, string message, object? data, Exception? exception)
    {
        // Logging never replaces the caller's own work or error, so a failed write is dropped.
        try
        {
            string line = JsonSerializer.Serialize(new { time = DateTimeOffset.Now, level, category, message, data, exception = exception?.ToString() });
            lock (_gate)
            {
                Directory.CreateDirectory(directory);
                if (File.Exists(_path) && new FileInfo(_path).Length > MaxFileBytes)
                {
                    RollOver();
                }

                File.AppendAllText(_path, line + Environment.NewLine);
            }
        }
        catch
        {
        }
    }

    private void RollOver()
    {
        for (int index = KeptFiles - 1; index >= 1; index--)
        {
            string older = Path.Combine(directory, $"launcher.{index}.log");
            if (File.Exists(older))
            {
                File.Move(older, Path.Combine(directory, $"launcher.{index + 1}.log"), true);
            }
        }

        File.Move(_path, Path.Combine(directory, "launcher.1.log"), true);
    }
}
