/*
 * Turns launcher state and the busy, check-ability and local-client flags into one action-bar
 * layout. `For` first handles local-client mode, then picks a layout by state, with the flags
 * deciding which idle layouts apply.
 */
namespace SolvaTia.Launcher.ViewModels;

/// <summary>
/// Secondary launcher action. <see cref="UpdateVisible"/> marks the state in which an
/// update can be applied. <see cref="CancelVisible"/> offers cancellation while a
/// download, check or repair is running.
/// </summary>
internal sealed record ActionBarPresentation(
    bool SecondaryVisible,
    string SecondaryLabel,
    bool UpdateVisible,
    bool CancelVisible,
    string ContextLabel)
{
    /// <summary>
    /// Each call builds a new record from its arguments alone, with no shared state.
    /// </summary>
    internal static ActionBarPresentation For(
        Models.LauncherState state,
        bool isBusy,
        bool canCheckClient,
        bool isLocalClientMode)
    {
        // Local-client mode wins over every state and hides all actions with empty labels.
        if (isLocalClientMode)
        {
            return new ActionBarPresentation(
                false,
                string.Empty,
                false,
                false,
                string.Empty);
        }

        // Arms are tried in order. Downloading, checking and repairing offer cancel even when
        // busy. UpdateRequired while busy falls through both guarded arms to the hidden layout.
        return state switch
        {
            Models.LauncherState.UpdateRequired when !isBusy && canCheckClient =>
                new ActionBarPresentation(true, "Check Files", true, false, "Apply Update"),
            Models.LauncherState.Downloading =>
                new ActionBarPresentation(false, string.Empty, false, true, "Cancel Download"),
            Models.LauncherState.FetchingManifest or Models.LauncherState.CheckingFiles =>
                new ActionBarPresentation(false, string.Empty, false, true, "Cancel Check"),
            Models.LauncherState.Repairing =>
                new ActionBarPresentation(false, string.Empty, false, true, "Cancel Repair"),
            Models.LauncherState.Launching or Models.LauncherState.GameRunning =>
                new ActionBarPresentation(false, string.Empty, false, false, string.Empty),
            _ when !isBusy && canCheckClient =>
                new ActionBarPresentation(true, "Check Files", false, false, string.Empty),
            _ =>
                new ActionBarPresentation(false, string.Empty, false, false, string.Empty),
        };
    }
}
