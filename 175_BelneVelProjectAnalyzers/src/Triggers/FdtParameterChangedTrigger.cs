using Syritia.Fdt.Container;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if an FDT parameter was changed.
    /// </summary>
    public class FdtParameterChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FdtParameterChangedTrigger"/> class.
        /// </summary>
        /// <param name="fdtContainer">Fdt container instance.</param>
        public FdtParameterChangedTrigger(ISyritiaFdtContainer fdtContainer)
        {
            // Every parameter change re-runs the checks. The lambda subscription is never removed,
            // so this trigger stays attached for the container's lifetime.
            fdtContainer.ParameterChanged += (object sender, ParameterChangedEventArgs args) =>
            {
                RaiseChanged();
            };
        }

        /// <inheritdoc/>
        public override string Name => "FdtParameterChangedTrigger";
    }
}
