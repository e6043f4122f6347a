using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace App;

// Persists the refresh-token session to disk, DPAPI-encrypted to the current
// Windows user, so the launcher can sign in silently after a restart.
[JsonSourceGenerationOptions(WriteIndented = false)]
[JsonSerializable(typeof(CredentialRecord), TypeInfoPropertyName = "StoredSession")]
internal partial class SessionJsonContext : JsonSerializerContext;

internal sealed class SessionStore(RotatingFileLogger log)
{
    /// <summary>
    /// Changing this string makes every existing session file fail to decrypt, so Load deletes it
    /// and the player has to sign in again.
    /// </summary>
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("SolvaTia.Session.v1");

    private static string Path => AppPaths.SessionPath;

    internal bool Exists => File.Exists(Path);

    internal CredentialRecord? Load()
    {
        try
        {
            if (!File.Exists(Path))
            {
                return null;
            }

            var protectedBytes = File.ReadAllBytes(Path);
            var plain = ProtectedData.Unprotect(protectedBytes, Entropy, DataProtectionScope.CurrentUser);
            try
            {
                return JsonSerializer.Deserialize(plain, SessionJsonContext.Default.StoredSession);
            }
            finally
            {
                // The decrypted JSON holds the refresh token, so it is wiped even when
                // deserialization throws.
                CryptographicOperations.ZeroMemory(plain);
            }
        }
        catch (CryptographicException)
        {
            // The encrypted blob can no longer be decrypted for this user/
            // machine - delete it so we stop re-attempting to unprotect a
            // dead file every launch.
            log.Log("session", "stored session unreadable - deleting", null);
            // Delete catches its own failures, so a file that cannot be removed still yields null
            // here.
            Delete();
            return null;
        }
        catch (Exception ex)
        {
            // Anything else - leave the file in place for a later retry.
            log.LogTrace("session", "load-failed", new MessageLogValue<string>(ex.Message));
            // This returns null without deleting, so the next launch tries the same file again.
            return null;
        }
    }

    internal void Save(CredentialRecord session)
    {
        try
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path)!);
            var plain = JsonSerializer.SerializeToUtf8Bytes(session, SessionJsonContext.Default.StoredSession);
            try
            {
                var protectedBytes = ProtectedData.Protect(plain, Entropy, DataProtectionScope.CurrentUser);
                File.WriteAllBytes(Path, protectedBytes);
            }
            finally
            {
                // This wipes the plaintext even if Protect or the write throws; the encrypted
                // bytes are not wiped.
                CryptographicOperations.ZeroMemory(plain);
            }
            // Permissions are tightened only after a successful write, because a failure jumps
            // straight to the catch.
            SecureFileOps.RestrictToOwner(Path);
            log.Log("session", "saved", null);
        }
        catch (Exception ex)
        {
            // A failed save is only logged; callers get no signal and the previous file, if any,
            // stays.
            log.LogTrace("session", "save-failed", new MessageLogValue<string>(ex.Message));
        }
    }

    // Sign out / reset account: overwrite-then-delete so the refresh token
    // doesn't linger as an undeleted block.
    internal void Delete()
    {
        try
        {
            if (!File.Exists(Path))
            {
                return;
            }

            // Best-effort overwrite before deleting.
            SecureFileOps.ShredFile(Path);
            log.Log("session", "cleared", null);
        }
        catch (Exception ex)
        {
            log.LogTrace("session", "clear-failed", new MessageLogValue<string>(ex.Message));
        }
    }
}
