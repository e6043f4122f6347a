/*
 * WPF window that shows update progress, an available-update prompt or a failure report, and hands
 * the user's decision back as a StatusCode through Choice and the ChoiceMade event. The public
 * methods re-dispatch themselves onto the UI thread, so background work can call them. Closing is
 * cancelled until _closeAllowed is set by a Show method, AllowClose or a button. Every button goes
 * through the private Close(StatusCode) overload. OnClosed reports Four when the window closes
 * with Choice still Zero.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Media.Animation;
using Codes;
using Localization;

namespace SolvaTia.Updater
{
    public partial class UpdaterWindow : Window
    {
        private string _failureDetails = string.Empty;
        /// <summary>
        /// Restart target and its working directory, saved by the Show methods and read by
        /// LaunchButton_Click.
        /// </summary>
        private string? _restartPath;
        private string? _workingDirectory;
        /// <summary>
        /// Stays false while only progress is shown, so Window_Closing cancels any close attempt.
        /// </summary>
        private bool _closeAllowed;
        private StatusCode _choice;

        /// <summary>
        /// OnClosed treats StatusCode.Zero as "no choice made yet".
        /// </summary>
        internal StatusCode Choice
        {
            get => _choice;
            private set => _choice = value;
        }

        internal event Action<StatusCode>? ChoiceMade;

        public UpdaterWindow()
        {
            InitializeComponent();
            Closing += Window_Closing;
        }

        public void ReportProgress(string stage, double percent)
        {
            // Off the UI thread, this blocks on Dispatcher.Invoke and runs the same call there.
            if (!Dispatcher.CheckAccess()) { Dispatcher.Invoke(() => ReportProgress(stage, percent)); return; }
            stageText.Text = stage;
            // Example: a track 302 wide at 50% gives (302-2)*50/100 = 150; 140% clamps to 100 and
            // gives 300; a track not yet laid out (ActualWidth 0) gives 0.
            var barWidth = Math.Max(0, progressTrack.ActualWidth - 2) * Math.Clamp(percent, 0, 100) / 100;
            // HoldEnd keeps the final width after the 160 ms ease-out, and each call starts a new
            // animation on the same property from its current value.
            progressFill.BeginAnimation(
                FrameworkElement.WidthProperty,
                new DoubleAnimation
                {
                    To = barWidth,
                    Duration = TimeSpan.FromMilliseconds(160),
                    EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut },
                    FillBehavior = FillBehavior.HoldEnd
                });
        }

        internal void ShowAvailableUpdate(string gamePath, string workingDirectory, string? releaseNotes, bool allowSkip)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => ShowAvailableUpdate(gamePath, workingDirectory, releaseNotes, allowSkip));
                return;
            }
            _restartPath = gamePath;
            _workingDirectory = workingDirectory;
            _closeAllowed = true;
            // Blank notes leave the notes block as it already was.
            if (!string.IsNullOrWhiteSpace(releaseNotes))
            {
                releaseNotesText.Text = releaseNotes;
                releaseNotesText.Visibility = Visibility.Visible;
            }

            progressPanel.Visibility = Visibility.Collapsed;
            failurePanel.Visibility = Visibility.Collapsed;
            updatePanel.Visibility = Visibility.Visible;
            actionPanel.Visibility = Visibility.Visible;
            copyButton.Visibility = Visibility.Collapsed;
            closeButton.Visibility = Visibility.Collapsed;

            // Later is offered only when skipping is allowed and the restart file exists;
            // otherwise the message text and launch label change.
            var canLaunch = !string.IsNullOrWhiteSpace(gamePath) && File.Exists(gamePath);
            laterButton.Visibility = allowSkip && canLaunch ? Visibility.Visible : Visibility.Collapsed;
            if (canLaunch)
            {
                launchButton.Content = StringTable.Text110();
            }
            else
            {
                messageText.Text = StringTable.Text111();
                launchButton.Content = StringTable.Text112();
            }
            Activate();
        }

        public void ShowRestoreFailure(string details, string restartPath, string workingDirectory)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => ShowRestoreFailure(details, restartPath, workingDirectory));
                return;
            }
            // Builds the common failure view first, then overrides its title, hides Close and
            // forces the Text112 launch label whether or not the restart file exists.
            ShowFailure(StringTable.Text113(), details, restartPath, workingDirectory);
            failureTitleText.Text = StringTable.Text114();
            closeButton.Visibility = Visibility.Collapsed;
            launchButton.Content = StringTable.Text112();
        }

        public void ShowFailure(string message, string details, string? restartPath, string? workingDirectory)
        {
            if (!Dispatcher.CheckAccess()) { Dispatcher.Invoke(() => ShowFailure(message, details, restartPath, workingDirectory)); return; }
            _failureDetails = details;
            _restartPath = restartPath;
            _workingDirectory = workingDirectory;
            _closeAllowed = true;
            // Default failure title, which ShowRestoreFailure overwrites after this call.
            failureTitleText.Text = StringTable.Text115();
            failureMessageText.Text = message;
            detailsText.Text = details;
            progressPanel.Visibility = Visibility.Collapsed;
            updatePanel.Visibility = Visibility.Collapsed;
            failurePanel.Visibility = Visibility.Visible;
            actionPanel.Visibility = Visibility.Visible;
            copyButton.Visibility = Visibility.Visible;
            closeButton.Visibility = Visibility.Visible;
            laterButton.Visibility = Visibility.Collapsed;
            // The label reflects whether the restart file exists now; LaunchButton_Click checks
            // again when clicked.
            var canLaunch = !string.IsNullOrWhiteSpace(restartPath) && File.Exists(restartPath);
            launchButton.Content = canLaunch ? StringTable.Text116() : StringTable.Text112();
            Activate();
        }

        /// <summary>
        /// Only sets the flag, with no dispatch and no panel change, so a later Close() is not
        /// cancelled.
        /// </summary>
        public void AllowClose()
        {
            _closeAllowed = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // A close with no button choice, such as the title-bar button, still reports Four.
            if (Choice == StatusCode.Zero)
            {
                Choice = StatusCode.Four;
                ChoiceMade?.Invoke(StatusCode.Four);
            }
        }

        private void DetailsButton_Click(object sender, RoutedEventArgs e)
        {
            var showing = detailsBorder.Visibility == Visibility.Visible;
            detailsBorder.Visibility = showing ? Visibility.Collapsed : Visibility.Visible;
            detailsToggleButton.Content = showing ? StringTable.Text118() : StringTable.Text117();
        }

        private void CopyDetails_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clipboard access can throw; the catch shows a failure label instead of passing
                // the exception on.
                Clipboard.SetText(_failureDetails);
                copyButton.Content = StringTable.Text119();
            }
            catch (Exception)
            {
                copyButton.Content = StringTable.Text120();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close(StatusCode.Three);
        }

        private void LaterButton_Click(object sender, RoutedEventArgs e)
        {
            Close(StatusCode.Two);
        }

        private void LaunchButton_Click(object sender, RoutedEventArgs e)
        {
            // A missing restart file reports Four, the same code as a close with no choice.
            if (string.IsNullOrWhiteSpace(_restartPath) || !File.Exists(_restartPath))
            {
                Close(StatusCode.Four);
                return;
            }

            // Launch errors are caught and ignored, and the window still closes with One.
            try
            {
                // The working directory falls back to the file's own folder, then to an empty
                // string.
                Process.Start(new ProcessStartInfo(_restartPath) { UseShellExecute = true, WorkingDirectory = _workingDirectory ?? Path.GetDirectoryName(_restartPath) ?? string.Empty });
            }
            catch (Exception)
            {
            }
            Close(StatusCode.One);
        }

        private void Close(StatusCode choice)
        {
            // Choice is set before ChoiceMade, so handlers see it, and it stops OnClosed from
            // reporting again. _closeAllowed is set before Close() so Window_Closing does not
            // cancel it.
            Choice = choice;
            _closeAllowed = true;
            ChoiceMade?.Invoke(choice);
            Close();
        }

        private void Window_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !_closeAllowed;
        }

    }
}
