/*
 * Enumerations shared by the launcher: the states its workflow moves through, what happens on game
 * start, the outcomes of checking and patching a trust anchor, and whether a server is reachable.
 */
namespace SolvaTia.Launcher.Models;

internal enum LauncherState
{
    Updating,
    UpdateRequired,
    Downloading,
    FetchingManifest,
    CheckingFiles,
    Repairing,
    Launching,
    GameRunning
}

internal enum GameStartBehavior
{
    Minimize
}

internal enum TrustAnchorStatus
{
    TargetMissing,
    AlreadyPatched,
    ReadyToPatch,
    UnrecognizedBinary,
    RolledBack,
    Patched,
    FailedAndUnrecovered
}

/// <summary>
/// Public, because the public RealmStatus record carries it.
/// </summary>
public enum ServerAvailability
{
    Unknown,
    Online,
    Offline
}
