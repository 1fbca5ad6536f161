using Syritia.Fdt.Container;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if the FDT catalog was changed.
    /// </summary>
    public class FdtCatalogChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FdtCatalogChangedTrigger"/> class.
        /// </summary>
        /// <param name="fdtContainer">Fdt container instance.</param>
        public FdtCatalogChangedTrigger(ISyritiaFdtContainer fdtContainer)
        {
            // Every catalog change re-runs the checks. The lambda subscription is never removed,
            // so this trigger stays attached for the container's lifetime.
            fdtContainer.CatalogChanged += (object sender, CatalogChangedEventArgs args) =>
            {
                RaiseChanged();
            };
        }

        /// <inheritdoc/>
        public override string Name => "FdtCatalogChangedTrigger";
    }
}
