/*
 * Creates an IProgressBar from a header text and ProgressDialogSettings; neither the arguments nor
 * the result is null.
 */
using JetBrains.Annotations;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.UpdateManager.Utils
{
    public interface IProgressDialogFactory
    {
        [NotNull]
        IProgressBar Create([NotNull]string headerText, [NotNull]ProgressDialogSettings settings);
    }
}
