/*
 * Checks and normalizes paths, hashes and URLs taken from downloaded data. NormalizeRelativePath
 * yields a canonical forward-slash relative path, and both ResolveSafePath and CombineUrl run it
 * before joining that path to a local folder or a web base.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Accounts;

internal static partial class ResourceValidator
{
    /// <summary>
    /// Exactly 64 hex digits in either case, the length of a SHA-256 digest written as hex.
    /// </summary>
    [GeneratedRegex("^[a-fA-F0-9]{64}$", RegexOptions.CultureInvariant)]
    private static partial Regex Sha256Pattern();

    internal static string NormalizeRelativePath(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
            throw new InvalidDataException(Resources.StringTable.Resource422());

        // Backslashes become forward slashes first, so the rooted checks and the split below see
        // one separator style.
        string normalized = path.Trim().Replace('\\', '/');
        if (normalized.StartsWith('/') || Path.IsPathRooted(normalized) || normalized.Contains('\0'))
            throw new InvalidDataException(Resources.StringTable.Resource423() + path);

        string[] segments = normalized.Split('/', StringSplitOptions.RemoveEmptyEntries);
        // Empty segments are dropped, so "a//b/" becomes "a/b"; any segment equal to one of two
        // table strings or containing a colon rejects the whole path.
        if (segments.Length == 0 || segments.Any(segment => segment == Resources.StringTable.Resource49() || segment == Resources.StringTable.Resource150() || segment.Contains(':')))
            throw new InvalidDataException(Resources.StringTable.Resource424() + path);

        return string.Join('/', segments);
    }

    internal static string ResolveSafePath(string rootDirectory, string relativePath)
    {
        string normalized = NormalizeRelativePath(relativePath);
        // Trailing separators are trimmed so the prefix is exactly root plus one separator; this
        // rejects the root itself and siblings such as "root2", compared case-insensitively.
        string root = Path.GetFullPath(rootDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        string fullPath = Path.GetFullPath(Path.Combine(root, normalized.Replace('/', Path.DirectorySeparatorChar)));
        string rootPrefix = root + Path.DirectorySeparatorChar;
        if (!fullPath.StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase))
            throw new InvalidDataException(Resources.StringTable.Resource425() + relativePath);

        return fullPath;
    }

    internal static bool IsSha256(string value)
    {
        return Sha256Pattern().IsMatch(value?.Trim() ?? string.Empty);
    }

    internal static bool TryParseWebUri(string value, out Uri? uri)
    {
        uri = null;
        // Only absolute URIs qualify; Uri reports its scheme lowercased, and that is compared
        // exactly with two table strings.
        bool valid = !string.IsNullOrWhiteSpace(value) && Uri.TryCreate(value, UriKind.Absolute, out uri);
        if (valid)
        {
            string scheme = uri!.Scheme;
            valid = scheme == Resources.StringTable.Resource426() || scheme == Resources.StringTable.Resource427();
        }

        return valid;
    }

    internal static Uri CombineUrl(string baseUrl, string relativePath)
    {
        if (!TryParseWebUri(baseUrl, out Uri? baseUri) || baseUri is null)
            throw new InvalidDataException(Resources.StringTable.Resource428());

        string normalized = NormalizeRelativePath(relativePath);
        // Relative resolution replaces whatever follows the base's last slash, so a base not
        // ending in one is extended first.
        Uri directory = new(baseUri.AbsoluteUri.EndsWith('/') ? baseUri.AbsoluteUri : baseUri.AbsoluteUri + Resources.StringTable.Resource429());
        // Each segment is escaped on its own, so the joining slashes stay separators while spaces
        // or '#' inside a segment are percent-encoded.
        IEnumerable<string> escaped = normalized.Split('/', StringSplitOptions.None).Select(Uri.EscapeDataString);
        return new Uri(directory, string.Join('/', escaped));
    }
}
