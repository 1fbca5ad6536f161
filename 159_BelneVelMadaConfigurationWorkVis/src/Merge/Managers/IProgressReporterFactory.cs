/*
 * Contract for a factory that creates progress reporters.
 */
using BelneVel.Diff.Contracts;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public interface IProgressReporterFactory
    {
        IProgressReporter CreateProgressReporter();
    }
}
