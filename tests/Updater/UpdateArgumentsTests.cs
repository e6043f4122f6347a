using Codes;

namespace SolvaTia.Tests.Updater;

public sealed class UpdateArgumentsTests : IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory().FullName;
    private readonly string _package;
    private readonly string _target;

    public UpdateArgumentsTests()
    {
        _package = Path.Combine(_root, "update.zip");
        File.WriteAllBytes(_package, []);
        _target = Directory.CreateDirectory(Path.Combine(_root, "game")).FullName;
    }

    public void Dispose() => Directory.Delete(_root, true);

    private string[] Args(string package, string restart, string wait) =>
        ["--package", package, "--target", _target, "--restart", restart, "--wait", wait];

    [Fact]
    public void ACompleteRequestGivesFullPathsAndTheOptionalFlags()
    {
        string[] args = [.. Args(_package, Path.Combine(_target, "sub", "..", "game.exe"), "42"), "--manifest", "true", "--repair", "no"];

        UpdateArguments request = UpdateArguments.ParseArguments(args);

        Assert.Equal(Path.Combine(_target, "game.exe"), request.RestartPath);
        Assert.Equal(_target, request.TargetDirectory);
        Assert.Equal(42, request.WaitProcessId);
        Assert.True(request.CheckManifest);
        Assert.Null(request.AllowRepair);
        Assert.Null(request.TransactionDirectory);
    }

    [Fact]
    public void IncompleteOrUnsafeRequestsAreRefused()
    {
        string restart = Path.Combine(_target, "game.exe");
        Assert.Throws<InvalidDataException>(() => UpdateArguments.ParseArguments(["--package", _package, "--target", _target, "--restart", restart]));
        Assert.Throws<InvalidDataException>(() => UpdateArguments.ParseArguments(["package", _package, .. Args(_package, restart, "1")]));
        Assert.Throws<FormatException>(() => UpdateArguments.ParseArguments(Args(_package, restart, "soon")));
        Assert.Throws<InvalidDataException>(() => UpdateArguments.ParseArguments(Args(Path.Combine(_root, "missing.zip"), restart, "1")));
        Assert.Throws<InvalidDataException>(() => UpdateArguments.ParseArguments(Args(_package, Path.Combine(_root, "other.exe"), "1")));
        Assert.Throws<InvalidDataException>(() => UpdateArguments.ParseArguments(Args(_package, Path.Combine(_target + "2", "game.exe"), "1")));
    }
}
