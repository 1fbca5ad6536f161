/*
 * Holds the options for a progress dialog: cancel button, header text in the progress,
 * indeterminate bar, and user interaction, which is on by default.
 */
namespace BelneVel.WorkVisualCommonUI.Progress
{
    public class ProgressDialogSettings
    {
        public bool ShowCancelButton { get; set; }

        public bool IncludeHeaderTextInProgress { get; set; }

        public bool ShowProgressBarIndeterminate { get; set; }

        public bool UserInteractive { get; set; } = true;
    }
}
