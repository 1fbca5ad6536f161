using Syritia.Fdt.Container;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if the FDT topology has changed.
    /// </summary>
    public class FdtTopologyChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FdtTopologyChangedTrigger"/> class.
        /// </summary>
        /// <param name="fdtContainer">Fdt container instance.</param>
        public FdtTopologyChangedTrigger(ISyritiaFdtContainer fdtContainer)
        {
            // Every topology change re-runs the checks. The lambda subscription is never removed,
            // so this trigger stays attached for the container's lifetime.
            fdtContainer.TopologyChanged += (object sender, TopologyChangedEventArgs args) =>
            {
                RaiseChanged();
            };
        }

        /// <inheritdoc/>
        public override string Name => "FdtTopologyChangedTrigger";
    }
}
