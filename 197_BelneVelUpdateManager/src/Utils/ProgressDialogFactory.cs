/*
 * Creates a modal progress dialog exposed as IProgressBar; both arguments are required, and null
 * throws ArgumentNullException.
 */
using System;
using BelneVel.WorkVisualCommonUI.Progress;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Utils
{
    [UsedImplicitly]
    public class ProgressDialogFactory : IProgressDialogFactory
    {
        public IProgressBar Create(string headerText, ProgressDialogSettings settings)
        {
            if (headerText == null)
            {
                throw new ArgumentNullException(nameof(headerText));
            }

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // Each call returns a new reporter.
            return new ModalProgressReporterProxy(headerText, settings);
        }
    }
}
