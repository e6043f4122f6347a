using System.Text;
using System.Text.RegularExpressions;

namespace Accounts;

/// <summary>
/// Glob patterns over normalized relative paths, ignoring case: '*' matches within one segment,
/// '**' across segments, '?' one character.
/// </summary>
internal sealed class PatternMatcher
{
    private readonly Regex[] _patterns;

    internal PatternMatcher(IEnumerable<string> patterns)
    {
        _patterns = patterns
            .Where(pattern => !string.IsNullOrWhiteSpace(pattern))
            .Select(pattern => new Regex(ToRegex(pattern.Trim().Replace('\\', '/').TrimStart('/')), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
            .ToArray();
    }

    internal bool IsMatch(string relativePath)
    {
        string path = ResourceValidator.NormalizeRelativePath(relativePath);
        return _patterns.Any(pattern => pattern.IsMatch(path));
    }

    private static string ToRegex(string glob)
    {
        StringBuilder regex = new("^");
        for (int i = 0; i < glob.Length; i++)
        {
            if (glob[i] == '*' && i + 1 < glob.Length && glob[i + 1] == '*')
            {
                // "**/" may also match no folder at all, so "a/**/b" matches "a/b".
                bool folder = i + 2 < glob.Length && glob[i + 2] == '/';
                regex.Append(folder ? "(?:.*/)?" : ".*");
                i += folder ? 2 : 1;
            }
            else if (glob[i] == '*')
            {
                regex.Append("[^/]*");
            }
            else if (glob[i] == '?')
            {
                regex.Append("[^/]");
            }
            else
            {
                regex.Append(Regex.Escape(glob[i].ToString()));
            }
        }

        return regex.Append('$').ToString();
    }
}
