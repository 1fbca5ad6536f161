using Syritia.Fdt.Container;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if the FDT process image was changed.
    /// </summary>
    public class FdtProcessImageChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FdtProcessImageChangedTrigger"/> class.
        /// </summary>
        /// <param name="fdtContainer">Fdt container instance.</param>
        public FdtProcessImageChangedTrigger(ISyritiaFdtContainer fdtContainer)
        {
            // This handler reacts to the container's CatalogChanged event. The lambda subscription
            // is never removed, so the trigger stays attached for the container's lifetime.
            fdtContainer.CatalogChanged += (object sender, CatalogChangedEventArgs args) =>
            {
                RaiseChanged();
            };
        }

        /// <inheritdoc/>
        public override string Name => "FdtProcessImageChangedTrigger";
    }
}
