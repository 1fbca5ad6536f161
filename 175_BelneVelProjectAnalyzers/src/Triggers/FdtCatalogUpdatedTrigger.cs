using Syritia.Fdt.Container;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if the FDT catalog was updated.
    /// </summary>
    public class FdtCatalogUpdatedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FdtCatalogUpdatedTrigger"/> class.
        /// </summary>
        /// <param name="fdtContainer">Fdt container instance.</param>
        public FdtCatalogUpdatedTrigger(ISyritiaFdtContainer fdtContainer)
        {
            // Every catalog update re-runs the checks. The lambda subscription is never removed,
            // so this trigger stays attached for the container's lifetime.
            fdtContainer.CatalogUpdated += (object sender, CatalogUpdatedEventArgs args) =>
            {
                RaiseChanged();
            };
        }

        /// <inheritdoc/>
        public override string Name => "FdtCatalogUpdatedTrigger";
    }
}
