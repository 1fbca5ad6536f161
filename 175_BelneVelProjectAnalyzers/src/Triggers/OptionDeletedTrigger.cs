using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if a technology package was deleted.
    /// </summary>
    public class OptionDeletedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// The instance is kept so Dispose can detach the same handler that the constructor
        /// attached.
        /// </summary>
        private readonly IProjectMonitoring projectMonitoring;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionDeletedTrigger"/> class.
        /// </summary>
        /// <param name="projectMonitoring">Atoms project monitoring instance.</param>
        public OptionDeletedTrigger(IProjectMonitoring projectMonitoring)
        {
            this.projectMonitoring = projectMonitoring;
            // A named method is used instead of a lambda so the handler can be removed again in
            // Dispose.
            projectMonitoring.OptionDeleted += this.ProjectMonitoringOptionDeleted;
        }

        /// <inheritdoc/>
        public override string Name => "OptionDeletedTrigger";

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (this.projectMonitoring != null)
            {
                // The handler is detached before base disposal, so no option event reaches a
                // disposed trigger.
                this.projectMonitoring.OptionDeleted -= this.ProjectMonitoringOptionDeleted;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method is raised if an option was deleted.
        /// </summary>
        /// <param name="sender">Sender instance.</param>
        /// <param name="e">Event arguments.</param>
        private void ProjectMonitoringOptionDeleted(object sender, OptionDeletedEventArgs e)
        {
            this.RaiseChanged();
        }
    }
}
