/*
 * Tests that the action bar for each launcher state, busy flag and client-check permission shows
 * the right secondary action, update button and context or cancel action. They also test that the
 * fourth argument, when true, clears the whole bar. Each row compresses the bar to
 * "secondary|updateVisible|context". For example, UpdateRequired while idle gives "Check
 * Files|True|Apply Update", and the same state while busy hides everything.
 */
using SolvaTia.Launcher.Models;
using SolvaTia.Launcher.ViewModels;

namespace SolvaTia.Tests.Launcher;

public sealed class ActionBarPresentationTests
{
    [Theory]
    [InlineData(nameof(LauncherState.UpdateRequired), false, true, "Check Files|True|Apply Update")]
    [InlineData(nameof(LauncherState.UpdateRequired), true, true, "|False|")]
    [InlineData(nameof(LauncherState.Downloading), false, true, "|False|Cancel Download")]
    [InlineData(nameof(LauncherState.FetchingManifest), true, false, "|False|Cancel Check")]
    [InlineData(nameof(LauncherState.CheckingFiles), true, false, "|False|Cancel Check")]
    [InlineData(nameof(LauncherState.Repairing), true, false, "|False|Cancel Repair")]
    [InlineData(nameof(LauncherState.Launching), false, true, "|False|")]
    [InlineData(nameof(LauncherState.GameRunning), false, true, "|False|")]
    [InlineData(nameof(LauncherState.Updating), false, true, "Check Files|False|")]
    [InlineData(nameof(LauncherState.Updating), false, false, "|False|")]
    public void EachStateHasItsActions(string state, bool isBusy, bool canCheckClient, string expected)
    {
        ActionBarPresentation bar = ActionBarPresentation.For(Enum.Parse<LauncherState>(state), isBusy, canCheckClient, false);

        Assert.Equal(expected, $"{bar.SecondaryLabel}|{bar.UpdateVisible}|{bar.ContextLabel}");
        // The visibility flags are not set independently: the secondary action shows exactly when
        // its label is non-empty, and the cancel button shows exactly when the context label is a
        // "Cancel ..." label.
        Assert.Equal(bar.SecondaryLabel.Length > 0, bar.SecondaryVisible);
        Assert.Equal(bar.ContextLabel.StartsWith("Cancel"), bar.CancelVisible);
    }

    [Fact]
    public void LocalModeOffersNothingEvenWhileDownloading()
    {
        // Downloading with busy and client-check both true would otherwise offer Cancel Download,
        // so the all-empty result shows that the fourth flag overrides the state.
        Assert.Equal(new ActionBarPresentation(false, string.Empty, false, false, string.Empty),
            ActionBarPresentation.For(LauncherState.Downloading, true, true, true));
    }
}
