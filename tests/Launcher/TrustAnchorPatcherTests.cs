using System.Security.Cryptography;
using System.Text;
using App;
using SolvaTia.Launcher.Models;

namespace SolvaTia.Tests.Launcher;

public sealed class TrustAnchorPatcherTests : IDisposable
{
    private readonly string _game = Directory.CreateTempSubdirectory().FullName;
    private readonly TrustAnchorPatcher _patcher = new(new HttpClient(new CountingHandler()), new RotatingFileLogger(AppPaths.LogDirectory));

    public void Dispose() => Directory.Delete(_game, true);

    private static string Sha256(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));

    private static TrustAnchorPatch Patch() => new()
    {
        TargetPath = "bin/game.exe",
        SupportedOriginalSha256 = [Sha256("original")],
        PatchedSha256 = Sha256("patched").ToLowerInvariant(),
        PatchedFileUrl = "patches/game.exe",
        AnchorId = "anchor"
    };

    [Theory]
    [InlineData(null, nameof(TrustAnchorStatus.TargetMissing))]
    [InlineData("patched", nameof(TrustAnchorStatus.AlreadyPatched))]
    [InlineData("original", nameof(TrustAnchorStatus.ReadyToPatch))]
    [InlineData("other", nameof(TrustAnchorStatus.UnrecognizedBinary))]
    public async Task TheTargetIsClassifiedByItsHash(string? content, string expected)
    {
        if (content is not null)
        {
            Directory.CreateDirectory(Path.Combine(_game, "bin"));
            File.WriteAllText(Path.Combine(_game, "bin", "game.exe"), content);
        }

        TrustAnchorResult result = await _patcher.CheckTargetAsync(_game, Patch(), CancellationToken.None);

        Assert.Equal(expected, result.Status.ToString());
    }

    [Fact]
    public async Task APatchWhoseDownloadFailsLeavesTheTargetAsItWas()
    {
        string target = Path.Combine(_game, "bin", "game.exe");
        Directory.CreateDirectory(Path.GetDirectoryName(target)!);
        File.WriteAllText(target, "original");

        TrustAnchorResult result = await _patcher.ApplyPatchAsync(_game, Patch(), "https://patches.invalid/", CancellationToken.None);

        Assert.Equal(TrustAnchorStatus.RolledBack, result.Status);
        Assert.False(result.Succeeded);
        Assert.Equal("original", File.ReadAllText(target));
        Assert.Equal(["game.exe"], Directory.GetFiles(Path.GetDirectoryName(target)!).Select(Path.GetFileName));
    }
}
