/*
 * Only AlreadyPatched and Patched statuses count as Succeeded.
 */
namespace SolvaTia.Launcher.Models;

internal sealed record TrustAnchorResult(TrustAnchorStatus Status, string TargetPath, string Detail = "")
{
    internal bool Succeeded => Status is TrustAnchorStatus.AlreadyPatched or TrustAnchorStatus.Patched;
}
