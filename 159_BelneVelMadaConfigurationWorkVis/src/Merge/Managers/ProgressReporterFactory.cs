/*
 * Creates a progress reporter that shows a dialog with the compare-start text and default dialog
 * settings; each call returns a new instance.
 */
using BelneVel.Diff.Contracts;
using BelneVel.Diff.Properties;
using BelneVel.Diff.ViewModels;
using BelneVel.Diff.Views.ProgressBar;
using ProgressDialogSettings = BelneVel.WorkVisualCommonUI.Progress.ProgressDialogSettings;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class ProgressReporterFactory : IProgressReporterFactory
    {
        public IProgressReporter CreateProgressReporter()
        {
            return new DialogProgressReporter(Resources.CompareStart, new ProgressDialogSettings());
        }
    }
}
