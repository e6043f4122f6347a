/*
 * Tests path and hash validation. Rooted, drive, stream, null-character and blank relative paths
 * are refused. Normalizing joins segments with single slashes, and resolving must stay inside the
 * root folder. Only 64 hex digits, after trimming, count as a SHA-256.
 */
using Accounts;

namespace SolvaTia.Tests.Launcher;

public sealed class ResourceValidatorTests
{
    [Theory]
    [InlineData("/etc/passwd")]
    [InlineData("a/\0b")]
    [InlineData("C:/Windows/a.dll")]
    [InlineData("data/stream:secret")]
    [InlineData(" ")]
    public void UnsafeRelativePathsAreRefused(string path)
    {
        Assert.Throws<InvalidDataException>(() => ResourceValidator.NormalizeRelativePath(path));
    }

    [Fact]
    public void NormalizingJoinsTheSegmentsWithSlashes()
    {
        // Outer spaces, doubled separators of either kind and a trailing slash are all dropped.
        Assert.Equal("a/b/c.txt", ResourceValidator.NormalizeRelativePath(" a\\\\b//c.txt/ "));
    }

    [Fact]
    public void ResolvingStaysInsideTheRoot()
    {
        string root = Path.Combine(Path.GetTempPath(), "root");

        // A trailing separator on the root is tolerated.
        Assert.Equal(Path.Combine(root, "a", "b.txt"), ResourceValidator.ResolveSafePath(root + Path.DirectorySeparatorChar, "a/b.txt"));
        Assert.Throws<InvalidDataException>(() => ResourceValidator.ResolveSafePath(root, "../outside.txt"));
        // "../root2" shares the root's text prefix, so containment is checked on whole path
        // segments and not as a string prefix.
        Assert.Throws<InvalidDataException>(() => ResourceValidator.ResolveSafePath(root, "../root2/x.txt"));
    }

    /// <summary>
    /// Outer spaces and mixed case are allowed, while 63 digits, a non-hex character or null give
    /// false.
    /// </summary>
    [Theory]
    [InlineData("  0123456789abcdef0123456789ABCDEF0123456789abcdef0123456789abcdef ", true)]
    [InlineData("0123456789abcdef0123456789abcdef0123456789abcdef0123456789abcde", false)]
    [InlineData("g123456789abcdef0123456789abcdef0123456789abcdef0123456789abcdef", false)]
    [InlineData(null, false)]
    public void OnlySixtyFourHexDigitsAreASha256(string? value, bool expected)
    {
        Assert.Equal(expected, ResourceValidator.IsSha256(value!));
    }
}
