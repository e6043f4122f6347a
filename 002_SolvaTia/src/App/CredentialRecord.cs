namespace App;

/// <summary>
/// The stored refresh-token session that SessionStore keeps encrypted on disk.
/// </summary>
internal sealed class CredentialRecord
{
    public string RefreshToken { get; set; } = string.Empty;
}
