using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigggers is raised if a technology package was updated.
    /// </summary>
    public class OptionUpdatedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// The instance is kept so Dispose can detach the same handler that the constructor
        /// attached.
        /// </summary>
        private readonly IProjectMonitoring projectMonitoring;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionUpdatedTrigger"/> class.
        /// </summary>
        /// <param name="projectMonitoring">Atoms project monitoring instance.</param>
        public OptionUpdatedTrigger(IProjectMonitoring projectMonitoring)
        {
            this.projectMonitoring = projectMonitoring;
            // A named method is used instead of a lambda so the handler can be removed again in
            // Dispose.
            projectMonitoring.OptionsUpdated += this.ProjectMonitoringOptionUpdated;
        }

        /// <inheritdoc/>
        public override string Name => "OptionUpdatedTrigger";

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (this.projectMonitoring != null)
            {
                // The handler is detached before base disposal, so no update event reaches a
                // disposed trigger.
                this.projectMonitoring.OptionsUpdated -= this.ProjectMonitoringOptionUpdated;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method is raised if an option was updated.
        /// </summary>
        /// <param name="sender">Sender instance.</param>
        /// <param name="e">Event arguments.</param>
        private void ProjectMonitoringOptionUpdated(object sender, OptionsUpdatedEventArgs e)
        {
            this.RaiseChanged();
        }
    }
}
