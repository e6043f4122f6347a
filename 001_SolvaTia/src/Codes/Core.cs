using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using SolvaTia.Updater;
using Localization;

namespace Codes;

internal static class SignatureVerifier
{
    internal const string ExpectedSignerName = "Example Publisher";
    private static readonly Guid PolicyActionGenericVerifyV2 = new("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
    private const uint RevocationCheckNone = 0;
    private const uint UiChoiceNone = 2;
    private const uint TrustAction = 1;
    private const uint CloseAction = 2;
    private const uint FileChoice = 1;
    private const uint RevocationNoCheck = 0x1000;

    [StructLayout(LayoutKind.Sequential)]
    private struct WinTrustFileInfo { public uint Size; public IntPtr FilePath; public IntPtr FileHandle; public IntPtr KnownSubject; }
    [StructLayout(LayoutKind.Sequential)]
    private struct WinTrustData
    {
        public uint Size; public IntPtr PolicyCallbackData; public IntPtr SipClientData;
        public uint UiChoice; public uint RevocationChecks; public uint UnionChoice; public IntPtr FileInfo;
        public uint StateAction; public IntPtr StateData; public IntPtr UrlReference; public uint ProviderFlags;
        public uint UiContext; public IntPtr SignatureSettings;
    }

    [DllImport("wintrust.dll", ExactSpelling = true)]
    private static extern int WinVerifyTrust(IntPtr window, [MarshalAs(UnmanagedType.LPStruct)] Guid policyAction, IntPtr data);

    internal static bool IsCurrentProcessSigned()
    {
        try { string? path = Environment.ProcessPath; return !string.IsNullOrEmpty(path) && IsTrustedSignature(path); }
        catch { return false; }
    }

    internal static void VerifyDirectorySignatures(string directory)
    {
        if (!IsCurrentProcessSigned()) return;
        foreach (string path in Directory.GetFiles(directory, "*", SearchOption.AllDirectories))
        {
            string extension = Path.GetExtension(path);
            bool executable = extension.Equals(".exe", StringComparison.OrdinalIgnoreCase)
                || extension.Equals(".dll", StringComparison.OrdinalIgnoreCase);
            // Files are checked when they have an .exe/.dll extension or a PE header. Either one
            // is enough to require a trusted signature.
            bool pe = IsPortableExecutable(path);
            if (!executable && !pe) continue;
            string name = Path.GetFileName(path);
            // An .exe or .dll without a valid PE header is rejected, not skipped.
            if (executable && !pe) throw new InvalidDataException(StringTable.Text7() + name + StringTable.Text8());
            if (!IsTrustedSignature(path)) throw new InvalidDataException(StringTable.Text7() + name + StringTable.Text9());
            // The certificate's simple name must match exactly, case-sensitively. A null name from
            // GetSignerName always fails this.
            if (!string.Equals(GetSignerName(path), ExpectedSignerName, StringComparison.Ordinal)) throw new InvalidDataException(StringTable.Text7() + name + StringTable.Text11());
        }
    }

    internal static void VerifyRequiredFiles(string directory)
    {
        if (!IsCurrentProcessSigned()) return;
        foreach (string name in new[] { "UpdateService.exe", "Universe.exe" })
        {
            string path = Path.Combine(directory, name);
            // Both listed executables must exist in the directory root and pass the same PE, trust
            // and signer checks as VerifyDirectorySignatures.
            if (!File.Exists(path)) throw new InvalidDataException("Required executable is missing after update: " + name + ".");
            if (!IsPortableExecutable(path)) throw new InvalidDataException(StringTable.Text16() + name + StringTable.Text17());
            if (!IsTrustedSignature(path)) throw new InvalidDataException(StringTable.Text16() + name + StringTable.Text9());
            if (!string.Equals(GetSignerName(path), ExpectedSignerName, StringComparison.Ordinal)) throw new InvalidDataException(StringTable.Text16() + name + StringTable.Text11());
        }
    }

    internal static bool IsPortableExecutable(string path)
    {
        try
        {
            using var stream = File.OpenRead(path);
            // 64 bytes is the DOS header size, which must be present before the e_lfanew field at
            // 0x3C can be read.
            if (stream.Length < 64) return false;
            Span<byte> dos = stackalloc byte[2];
            if (stream.Read(dos) != 2 || dos[0] != 'M' || dos[1] != 'Z') return false;
            stream.Position = 0x3C;
            Span<byte> offsetBytes = stackalloc byte[4];
            if (stream.Read(offsetBytes) != 4) return false;
            int offset = BitConverter.ToInt32(offsetBytes);
            // The PE header offset must leave room for the 4-byte "PE\0\0" signature. For example,
            // a 100-byte file allows offsets up to 96.
            if (offset <= 0 || offset > stream.Length - 4) return false;
            stream.Position = offset;
            Span<byte> signature = stackalloc byte[4];
            return stream.Read(signature) == 4 && signature[0] == 'P' && signature[1] == 'E' && signature[2] == 0 && signature[3] == 0;
        }
        catch { return false; }
    }

    /// <summary>
    /// Returns null when the file has no embedded signature or the subject's simple name is blank.
    /// </summary>
    internal static string? GetSignerName(string path)
    {
        try
        {
            using var signer = new X509Certificate2(X509Certificate.CreateFromSignedFile(path));
            string subject = signer.GetNameInfo(X509NameType.SimpleName, false);
            return string.IsNullOrWhiteSpace(subject) ? null : subject;
        }
        catch { return null; }
    }

    internal static bool IsTrustedSignature(string filePath)
    {
        IntPtr fileInfo, data;
        // This string's unmanaged copy is freed in the finally block, by reading FilePath back out
        // of the marshalled struct.
        var file = new WinTrustFileInfo { Size = (uint)Marshal.SizeOf<WinTrustFileInfo>(), FilePath = Marshal.StringToCoTaskMemUni(filePath), FileHandle = IntPtr.Zero, KnownSubject = IntPtr.Zero };
        fileInfo = Marshal.AllocCoTaskMem(Marshal.SizeOf<WinTrustFileInfo>());
        Marshal.StructureToPtr(file, fileInfo, false);
        var windowsTrust = new WinTrustData
        {
            Size = (uint)Marshal.SizeOf<WinTrustData>(), PolicyCallbackData = IntPtr.Zero, SipClientData = IntPtr.Zero,
            UiChoice = UiChoiceNone, RevocationChecks = RevocationCheckNone, UnionChoice = FileChoice, FileInfo = fileInfo,
            StateAction = TrustAction, StateData = IntPtr.Zero, UrlReference = IntPtr.Zero, ProviderFlags = RevocationNoCheck,
            UiContext = 0, SignatureSettings = IntPtr.Zero
        };
        data = Marshal.AllocCoTaskMem(Marshal.SizeOf<WinTrustData>());
        Marshal.StructureToPtr(windowsTrust, data, false);
        try
        {
            int result = WinVerifyTrust(IntPtr.Zero, PolicyActionGenericVerifyV2, data);
            // WinVerifyTrust writes StateData into the unmanaged struct. Reading it back carries
            // that handle into the close call.
            windowsTrust = Marshal.PtrToStructure<WinTrustData>(data);
            windowsTrust.StateAction = CloseAction;
            Marshal.StructureToPtr(windowsTrust, data, false);
            // The second call with the close action releases the state the first call allocated.
            // Its result is ignored.
            WinVerifyTrust(IntPtr.Zero, PolicyActionGenericVerifyV2, data);
            // Zero means the signature chain verified. Any other code counts as untrusted.
            return result == 0;
        }
        catch (DllNotFoundException) { return false; }
        catch (EntryPointNotFoundException) { return false; }
        finally
        {
            var fileStruct = Marshal.PtrToStructure<WinTrustFileInfo>(fileInfo);
            if (fileStruct.FilePath != IntPtr.Zero) Marshal.FreeCoTaskMem(fileStruct.FilePath);
            Marshal.FreeCoTaskMem(fileInfo); Marshal.FreeCoTaskMem(data);
        }
    }
}

internal sealed record UpdateArguments(string PackagePath, string TargetDirectory, string RestartPath, int WaitProcessId, bool? CheckManifest, bool? AllowRepair, string? TransactionDirectory = null)
{
    internal static UpdateArguments ParseArguments(string[] args)
    {
        var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // Arguments are read as "--key value" pairs. An unpaired last argument is ignored, and a
        // repeated key keeps its last value.
        for (int i = 0; i < args.Length - 1; i += 2)
        {
            if (!args[i].StartsWith("--", StringComparison.Ordinal)) throw new InvalidDataException("Invalid argument.");
            options[args[i][2..]] = args[i + 1];
        }
        // When a request file is given, every other command-line option is ignored.
        if (options.TryGetValue(StringTable.Text21(), out string? requestPath) && !string.IsNullOrWhiteSpace(requestPath)) return Load(Path.GetFullPath(requestPath));
        string package = Get(options, "package");
        string target = Path.GetFullPath(Get(options, "target"));
        string restart = Path.GetFullPath(Get(options, "restart"));
        // A non-numeric wait value throws, and OnStartup reports it like any other parse failure.
        int wait = int.Parse(Get(options, "wait"));
        return Validate(new UpdateArguments(package, target, restart, wait, ParseBoolean(options, "manifest"), ParseBoolean(options, "repair"), null));
    }

    private static UpdateArguments Load(string path)
    {
        if (!File.Exists(path)) throw new InvalidDataException("The protected update request is missing.");
        TransactionRequest request = UpdateTransaction.ReadRequest(path);
        // The request file's own directory becomes TransactionDirectory. Command-line requests
        // have none.
        return Validate(new UpdateArguments(request.PackagePath, Path.GetFullPath(request.TargetDirectory), Path.GetFullPath(request.RestartPath), request.WaitProcessId, request.CheckManifest, request.AllowRepair, Path.GetDirectoryName(path)));
    }

    private static UpdateArguments Validate(UpdateArguments request)
    {
        // The package must exist, the target must be an existing directory, and the restart path
        // must lie inside the target, ignoring case; the separator keeps a sibling such as
        // "game2" from passing for "game".
        if (!File.Exists(request.PackagePath) || !Directory.Exists(request.TargetDirectory) || !request.RestartPath.StartsWith(request.TargetDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)) throw new InvalidDataException("The update request paths are invalid.");
        return request;
    }

    private static string Get(Dictionary<string, string> options, string key)
        => options.TryGetValue(key, out string? value) && !string.IsNullOrWhiteSpace(value) ? value : throw new InvalidDataException("Missing required option: --" + key + ".");

    /// <summary>
    /// A missing or unparsable value yields null, not false.
    /// </summary>
    private static bool? ParseBoolean(Dictionary<string, string> options, string key)
        => options.TryGetValue(key, out string? value) && bool.TryParse(value, out bool parsed) ? parsed : null;
}

internal sealed record UpdateResult(bool Succeeded, bool RolledBack, string Details)
{
    /// <summary>
    /// Set separately through init. App shows only Details, without the generic failure message,
    /// when this is true.
    /// </summary>
    internal bool RollbackFailed { get; init; }

    internal static UpdateResult Success() => new(true, false, string.Empty);
}
