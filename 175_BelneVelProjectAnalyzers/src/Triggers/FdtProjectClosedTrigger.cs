using Syritia.Fdt.Container;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if the FDT project is closed.
    /// </summary>
    public class FdtProjectClosedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProjectClosedTrigger"/> class.
        /// </summary>
        /// <param name="fdtContainer">Fdt container instance.</param>
        public FdtProjectClosedTrigger(ISyritiaFdtContainer fdtContainer)
        {
            // Closing the project re-runs the checks. The lambda subscription is never removed, so
            // this trigger stays attached for the container's lifetime.
            fdtContainer.ProjectClosed += (object sender, ProjectClosedEventArgs args) =>
            {
                RaiseChanged();
            };
        }

        /// <inheritdoc/>
        public override string Name => "FdtProjectClosedTrigger";
    }
}
