using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;

namespace App;

internal static class SecureFileOps
{
    /// <summary>
    /// Leaves the file readable and writable by its owner alone: an ACL with only the current user
    /// on Windows, user read and write mode elsewhere.
    /// </summary>
    internal static void RestrictToOwner(string path)
    {
        if (!OperatingSystem.IsWindows())
        {
            File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite);
            return;
        }

        FileSecurity security = new();
        security.SetAccessRuleProtection(isProtected: true, preserveInheritance: false);
        using WindowsIdentity identity = WindowsIdentity.GetCurrent();
        security.AddAccessRule(new FileSystemAccessRule(identity.User!, FileSystemRights.FullControl, AccessControlType.Allow));
        new FileInfo(path).SetAccessControl(security);
    }

    /// <summary>
    /// Overwrites the file with random bytes before deleting it, so its content does not linger on
    /// disk. A missing file is left alone.
    /// </summary>
    internal static void ShredFile(string path)
    {
        if (!File.Exists(path))
        {
            return;
        }

        long length = new FileInfo(path).Length;
        // An empty file has nothing to overwrite and goes straight to deletion.
        if (length > 0)
        {
            // The stream is disposed at the end of this block, before File.Delete runs, so the
            // delete does not collide with its own open handle.
            using FileStream stream = new(path, FileMode.Open, FileAccess.Write, FileShare.None);
            byte[] noise = new byte[length];
            RandomNumberGenerator.Fill(noise); // random, not zero - keep deleted bytes unhelpful to analyze
            stream.Write(noise);
            stream.Flush(flushToDisk: true);
        }

        File.Delete(path);
    }
}
