using System;
using System.Threading.Tasks;
using System.Windows;
using Codes;
using Localization;

namespace SolvaTia.Updater;

public partial class App : Application
{
    private UpdaterWindow? _window;
    private UpdateArguments? _lastRequest;

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        UpdateArguments request;
        try { request = UpdateArguments.ParseArguments(e.Args); }
        catch (Exception ex) { UpdateInstaller.LogError(ex); ShowManualResult(StringTable.Text0(), ex.ToString(), null, null); return; }
        _lastRequest = request;
        _window = new UpdaterWindow(); _window.Show(); Run(request);
    }

    private void Run(UpdateArguments request)
    {
        var window = _window!;
        var runner = new UpdateInstaller(request, (message, percent) => window.ReportProgress(message, percent));
        // Install runs on a thread-pool thread. Finish touches the window, so it is marshalled
        // back onto the UI thread with Dispatcher.Invoke.
        _ = Task.Run(() => { var result = runner.Install(); Dispatcher.Invoke(() => Finish(request, result)); });
    }

    private void Finish(UpdateArguments request, UpdateResult result)
    {
        var window = _window!;
        // A choice made after a successful install exits with code 0. Every failure path exits
        // with 1.
        if (result.Succeeded) { window.ReportProgress(StringTable.Text1(), 100); window.ChoiceMade += n => ExitCode(n, 0); window.ShowAvailableUpdate(request.RestartPath, request.TargetDirectory, string.Empty, true); return; }
        if (result.RollbackFailed) { ShowManualResult(result.Details, request.RestartPath, request.TargetDirectory); return; }
        ShowManualResult(StringTable.Text2(), result.Details, request.RestartPath, request.TargetDirectory);
    }

    private void ShowManualResult(string details, string? path, string? workingDirectory)
    {
        Environment.ExitCode = 1;
        _window ??= new UpdaterWindow(); if (!_window.IsVisible) _window.Show();
        string? readable = !string.IsNullOrWhiteSpace(path) && System.IO.File.Exists(path) ? path : null;
        _window.ChoiceMade += n => Shutdown(1);
        _window.ShowRestoreFailure(details, readable, workingDirectory);
    }

    private void ShowManualResult(string message, string details, string? restartPath, string? workingDirectory)
    {
        Environment.ExitCode = 1;
        // The window is null when argument parsing failed, because OnStartup returns before
        // creating it.
        if (_window is null) { _window = new UpdaterWindow(); _window.Show(); }
        string? path = !string.IsNullOrWhiteSpace(restartPath) && System.IO.File.Exists(restartPath) ? restartPath : null;
        // Only StatusCode.Three retries, re-running the last parsed request in a fresh window. Any
        // other choice exits with code 1.
        _window.ChoiceMade += response => { if (response == StatusCode.Three && _lastRequest is not null) { _window = new UpdaterWindow(); _window.Show(); Run(_lastRequest); } else Shutdown(1); };
        _window.ShowFailure(message, details, path, workingDirectory);
    }

    private void ExitCode(StatusCode result, int code) { Environment.ExitCode = code; Shutdown(code); }
}
