using Syritia.Fdt.Container;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if the FDT projct is loaded.
    /// </summary>
    public class FdtProjectLoadedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProjectLoadedTrigger"/> class.
        /// </summary>
        /// <param name="fdtContainer">Fdt container instance.</param>
        public FdtProjectLoadedTrigger(ISyritiaFdtContainer fdtContainer)
        {
            // Loading a project re-runs the checks. The lambda subscription is never removed, so
            // this trigger stays attached for the container's lifetime.
            fdtContainer.ProjectLoaded += (object sender, ProjectLoadedEventArgs args) =>
            {
                RaiseChanged();
            };
        }

        /// <inheritdoc/>
        public override string Name => "FdtProjectLoadedTrigger";
    }
}
