/*
 * Builds a per-session client configuration file from an ini text embedded in the assembly, and
 * checks and removes such files on disk. WriteProfile loads the embedded text and passes it
 * through Compose, which rewrites matching key lines one at a time while counting sections and
 * edits. Compose throws if a count or required key is wrong, so nothing is written for a bad
 * template. The result goes to a randomly named file in ProfileDirectory. CleanupProfiles later
 * shreds these files except the one to keep, and IsProfileOutdated compares an existing file's
 * SHA-256 against a fixed digest.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using App;
using Resources;

namespace Accounts;

// Builds the per-session client profile from the embedded stock client.ini:
// the hosting id and client revision are written into their keys, the store
// slots carry the Shop or Home path, and the optional platform gate keys are
// overwritten only when a platform gate is configured.
internal sealed class ClientProfileStore
{
    private RotatingFileLogger _log;
    private const string ProfileResourceName = "SolvaTia.Launcher.Assets.ClientProfile.L2_stock_563.ini";
    private const int ExpectedSectionCount = 48;
    /// <summary>
    /// Hex SHA-256 of the expected file. The comparison ignores case, so the uppercase output of
    /// Convert.ToHexString matches either case here.
    /// </summary>
    private const string KnownGoodClientIni = "DA7EEA86D574F0C5E4DF2A19440EDA1F224C5BA998E94D78F3D26CE865E2455E";
    /// <summary>
    /// The six NcsdkKeys entries, each matched once in both sections Compose checks, give twelve
    /// edits.
    /// </summary>
    private const int ExpectedNcsdkEdits = 12;

    public ClientProfileStore(RotatingFileLogger log)
    {
        _log = log;
    }

    /// <summary>
    /// Both return empty, so Compose writes the non-gate mode value and skips the gate and ncsdk
    /// rewrites. A non-empty gate with an empty base would make Compose throw.
    /// </summary>
    internal static string PlatformModeGate => string.Empty;
    internal static string PlatformNcsdkBase => string.Empty;
    internal static string ProfileDirectory => Path.Combine(AppPaths.DataRoot, StringTable.Resource64());

    // True when an existing profile no longer matches the known-good digest, or
    // when it cannot be read.
    internal bool IsProfileOutdated(string path)
    {
        try
        {
            // A missing file counts as current. Only a digest mismatch or a read failure (caught
            // below) returns true.
            if (!File.Exists(path)) return false;
            using var stream = File.OpenRead(path);
            bool valid = string.Equals(Convert.ToHexString(SHA256.HashData(stream)), KnownGoodClientIni,
                StringComparison.OrdinalIgnoreCase);
            if (valid) _log.Log(StringTable.Resource66(), StringTable.Resource67(), null);
            return !valid;
        }
        catch (Exception ex) { _log.LogTrace(StringTable.Resource66(), StringTable.Resource68(), new { error = ex.Message }); return true; }
    }

    // Creates the profile directory when needed and writes the per-session
    // profile under a random-suffixed name, restricted to its owner. Returns the
    // profile path.
    internal string WriteProfile(string hostingId, StorePair stores, int clientRevision = 0)
    {
        if (string.IsNullOrWhiteSpace(hostingId)) throw new InvalidDataException(StringTable.Resource69());
        // Compose validates the template and throws on any missing key or wrong count before the
        // directory or file is touched.
        var (text, sectionCount, slotEdits) = Compose(ProfilePrototype(), hostingId, stores, clientRevision);
        // The section count is checked here, not in Compose, so TransformTemplate callers get the
        // count without this rule.
        if (sectionCount != ExpectedSectionCount)
            throw new InvalidDataException($"{StringTable.Resource70()}{sectionCount}{StringTable.Resource71()}{ExpectedSectionCount}{StringTable.Resource49()}");
        Directory.CreateDirectory(ProfileDirectory);
        // Eight random bytes become sixteen hex characters, so each session gets its own file
        // name.
        string path = Path.Combine(ProfileDirectory,
            StringTable.Resource72() + Convert.ToHexString(RandomNumberGenerator.GetBytes(8)) + StringTable.Resource73());
        // UTF-8 without a byte-order mark, so the file starts directly with the ini text.
        File.WriteAllText(path, text, new UTF8Encoding(false));
        SecureFileOps.RestrictToOwner(path);
        _log.Log(StringTable.Resource66(), StringTable.Resource74(),
            new { sections = sectionCount, hostingId, slots = slotEdits });
        if (PlatformModeGate.Length > 0)
            _log.Log(StringTable.Resource66(), StringTable.Resource75(), new { mode = PlatformModeGate, ncsdkBase = PlatformNcsdkBase });
        return path;
    }

    private static string ProfilePrototype()
    {
        var asm = Assembly.GetExecutingAssembly();
        using var stream = asm.GetManifestResourceStream(ProfileResourceName)
            ?? throw new InvalidDataException(StringTable.Resource77());
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }

    internal static string LoadTemplate() => ProfilePrototype();

    internal static (string Text, int SectionCount, int SlotEdits) TransformTemplate(
        string prototype, string hostingId, StorePair stores, int clientRevision)
        => Compose(prototype, hostingId, stores, clientRevision);

    private static (string Text, int SectionCount, int SlotEdits) Compose(
        string prototype, string hostingId, StorePair stores, int clientRevision)
    {
        // Replaces one string with another and then splits on '\n'. The final join uses the
        // replaced string as the separator, so every line is rejoined with it.
        string[] lines = prototype.Replace(StringTable.Resource78(), StringTable.Resource79()).Split('\n');
        int sections = 0;
        bool haveHost = false, haveMode = false;
        int gateEdits = 0, ncsdkEdits = 0;
        bool haveRevision = false;
        int slotEdits = 0;
        string section = string.Empty;
        string separator = StringTable.Resource85();

        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            // Any line starting with '[' counts as a header and sets the section for the lines
            // that follow. The trimmed header is compared, and the line itself is left unchanged.
            if (line.StartsWith('['))
            {
                sections++;
                section = line.Trim();
            }
            else if (section.Equals(StringTable.Resource80(), StringComparison.OrdinalIgnoreCase)
                && line.StartsWith(StringTable.Resource81(), StringComparison.OrdinalIgnoreCase))
            {
                // This key is rewritten only inside one named section. Elsewhere the same key
                // falls through to the later branches. Because of the invariant culture, a
                // revision of 0 writes "0" with no culture-specific digits.
                lines[i] = StringTable.Resource81() + clientRevision.ToString(CultureInfo.InvariantCulture);
                haveRevision = true;
            }
            else if (line.StartsWith(StringTable.Resource82(), StringComparison.OrdinalIgnoreCase))
            {
                // Rewritten in any section. Every matching line is overwritten, and the flag only
                // records that at least one existed.
                lines[i] = StringTable.Resource82() + hostingId;
                haveHost = true;
            }
            else if (line.StartsWith(StringTable.Resource83(), StringComparison.OrdinalIgnoreCase)
                || line.StartsWith(StringTable.Resource84(), StringComparison.OrdinalIgnoreCase))
            {
                // Keeps the key and '=' and drops the value. With no '=', IndexOf returns -1 and
                // the line becomes empty.
                lines[i] = line.Substring(0, line.IndexOf('=') + 1);
            }
            else if (ShopKeys.Any(key => line.StartsWith(key + StringTable.Resource85(), StringComparison.OrdinalIgnoreCase)))
            {
                // The else-if chain is ordered. A line is edited by the first branch whose prefix
                // matches, so a shop line also caught by an earlier prefix is not counted here.
                lines[i] = line.Substring(0, line.IndexOf('=')) + separator + stores.Shop;
                slotEdits++;
            }
            else if (HomePrefixes.Any(key => line.StartsWith(key + StringTable.Resource85(), StringComparison.OrdinalIgnoreCase)))
            {
                lines[i] = line.Substring(0, line.IndexOf('=')) + separator + stores.Home;
                slotEdits++;
            }
            else if (line.StartsWith(StringTable.Resource86(), StringComparison.OrdinalIgnoreCase))
            {
                // Present in the stock template or the final check throws. The chosen value
                // depends only on whether a gate is configured.
                lines[i] = StringTable.Resource86() + (PlatformModeGate.Length > 0 ? StringTable.Resource88() : StringTable.Resource87());
                haveMode = true;
            }
            else
            {
                // The gate keys are rewritten only when a gate is set. The continue skips the
                // ncsdk lookup for that line.
                if (PlatformModeGate.Length > 0 && (line.StartsWith(StringTable.Resource89(), StringComparison.OrdinalIgnoreCase)
                    || line.StartsWith(StringTable.Resource90(), StringComparison.OrdinalIgnoreCase)
                    || line.StartsWith(StringTable.Resource91(), StringComparison.OrdinalIgnoreCase)
                    || line.StartsWith(StringTable.Resource92(), StringComparison.OrdinalIgnoreCase)))
                {
                    lines[i] = line.Substring(0, line.IndexOf('=')) + separator + PlatformModeGate;
                    gateEdits++;
                    continue;
                }
                if (PlatformModeGate.Length > 0 && PlatformNcsdkBase.Length > 0
                    && (section.Equals(StringTable.Resource93(), StringComparison.OrdinalIgnoreCase)
                        || section.Equals(StringTable.Resource94(), StringComparison.OrdinalIgnoreCase)))
                {
                    // The first key whose prefix matches wins, and break stops a second key from
                    // editing the same line.
                    foreach (var (key, value) in NcsdkKeys)
                    {
                        if (line.StartsWith(key + separator, StringComparison.OrdinalIgnoreCase))
                        {
                            lines[i] = line.Substring(0, line.IndexOf('=')) + separator + PlatformNcsdkBase + StringTable.Resource95() + value;
                            ncsdkEdits++;
                            break;
                        }
                    }
                }
            }
        }
        if (!haveHost) throw new InvalidDataException(StringTable.Resource96());
        if (!haveMode) throw new InvalidDataException(StringTable.Resource97());
        // There are four gate prefixes, so fewer than four edits means one is missing. Extra
        // matches are allowed.
        if (PlatformModeGate.Length > 0 && gateEdits < 4)
            throw new InvalidDataException($"{StringTable.Resource98()}{gateEdits}{StringTable.Resource49()}");
        if (PlatformModeGate.Length > 0 && PlatformNcsdkBase.Length == 0)
            throw new InvalidDataException(StringTable.Resource99());
        if (PlatformModeGate.Length > 0 && PlatformNcsdkBase.Length > 0 && ncsdkEdits != ExpectedNcsdkEdits)
            throw new InvalidDataException($"{StringTable.Resource100()}{ExpectedNcsdkEdits}{StringTable.Resource101()}{StringTable.Resource102()}{NcsdkKeys.Length}{StringTable.Resource103()}{ncsdkEdits}{StringTable.Resource49()}");
        if (!haveRevision) throw new InvalidDataException(StringTable.Resource104());
        // Seven shop keys plus two home prefixes make nine. A template with one shop key listed
        // twice gives ten edits and throws, as does one with a key missing.
        int expectedSlotEdits = ShopKeys.Length + HomePrefixes.Length;
        if (slotEdits != expectedSlotEdits)
            throw new InvalidDataException($"{StringTable.Resource105()}{slotEdits}{StringTable.Resource106()}{expectedSlotEdits}{StringTable.Resource107()}");
        // Returns the rewritten text with the header count and slot count for logging and checks.
        return (string.Join(StringTable.Resource78(), lines), sections, slotEdits);
    }

    // Shreds every profile this launcher wrote but the given one, the live session's.
    internal void CleanupProfiles(string? keep = null)
    {
        try
        {
            // Matches are full paths from GetFiles, so keep must be the path WriteProfile
            // returned. A null keep shreds every match. An exception ends the loop, so files after
            // the failing one remain.
            if (!Directory.Exists(ProfileDirectory)) return;
            foreach (string file in Directory.GetFiles(ProfileDirectory, StringTable.Resource108()))
                if (!string.Equals(file, keep, StringComparison.OrdinalIgnoreCase)) SecureFileOps.ShredFile(file);
        }
        catch (Exception ex) { _log.LogTrace(StringTable.Resource66(), StringTable.Resource109(), new { error = ex.Message }); }
    }

    /// <summary>
    /// Each entry matches only when followed directly by the separator, so a longer key that merely
    /// shares the prefix is not rewritten.
    /// </summary>
    private static readonly string[] ShopKeys =
    [
        StringTable.Resource110(), StringTable.Resource111(), StringTable.Resource112(),
        StringTable.Resource113(), StringTable.Resource114(), StringTable.Resource115(),
        StringTable.Resource116()
    ];
    /// <summary>
    /// Each prefix must match exactly one line, since the slot count check allows no more and no
    /// fewer.
    /// </summary>
    private static readonly string[] HomePrefixes = [StringTable.Resource117(), StringTable.Resource118()];

    /// <summary>
    /// Only used with a configured gate and base. Each value is appended after the base and a
    /// joining string, within two specific sections.
    /// </summary>
    private static readonly (string Key, string Value)[] NcsdkKeys =
    [
        (StringTable.Resource119(), StringTable.Resource120()),
        (StringTable.Resource121(), StringTable.Resource122()),
        (StringTable.Resource123(), StringTable.Resource124()),
        (StringTable.Resource125(), StringTable.Resource126()),
        (StringTable.Resource127(), StringTable.Resource128()),
        (StringTable.Resource129(), StringTable.Resource130()),
    ];
}
