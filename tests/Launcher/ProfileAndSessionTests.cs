/*
 * Tests profile and session storage. A profile with other content counts as outdated, cleanup
 * keeps the live session's profile, deleting the session removes its file, and the diagnostics
 * reporter refuses to open a non-web address.
 */
using Accounts;
using App;

namespace SolvaTia.Tests.Launcher;

public sealed class ProfileAndSessionTests
{
    private readonly RotatingFileLogger _logger = new(AppPaths.LogDirectory);

    [Fact]
    public void OnlyAnExistingProfileWithOtherContentIsOutdated()
    {
        ClientProfileStore store = new(_logger);
        string path = Path.GetTempFileName();
        try
        {
            File.WriteAllText(path, "[Other]\nkey=value\n");
            // A file whose content differs is outdated, but once deleted it is not, because only
            // an existing file can be outdated.
            Assert.True(store.IsProfileOutdated(path));
            File.Delete(path);
            Assert.False(store.IsProfileOutdated(path));
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void CleaningUpKeepsTheLiveSessionsProfile()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "hostingId=secret");
        try
        {
            // The path passed to CleanupProfiles is the live profile, and its content must come
            // through unchanged.
            new ClientProfileStore(_logger).CleanupProfiles(path);

            Assert.Equal("hostingId=secret", File.ReadAllText(path));
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void DeletingTheSessionRemovesItsFile()
    {
        Directory.CreateDirectory(AppPaths.DataRoot);
        File.WriteAllText(AppPaths.SessionPath, "encrypted session");
        SessionStore store = new(_logger);
        // Exists reflects the file at AppPaths.SessionPath, whatever it contains.
        Assert.True(store.Exists);

        store.Delete();

        Assert.False(File.Exists(AppPaths.SessionPath));
    }

    [Fact]
    public void OpeningAnAddressThatIsNotAWebAddressIsRefused()
    {
        // A file: URL is refused with InvalidDataException.
        Assert.Throws<InvalidDataException>(() => new DiagnosticsReporter(_logger).OpenUrl("file:///etc/passwd"));
    }
}
