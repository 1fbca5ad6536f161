namespace BelneVel.MadaConfiguration.WorkVisual.Triggers
{
    using ProjectAnalysis.Triggers;

    /// <summary>
    /// Represents a DriveConfigurationChangedTrigger.
    /// </summary>
    public class DriveConfigurationChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name
        {
            get { return "DriveConfigurationChanged"; }
        }

        /// <summary>
        /// Triggers the event.
        /// </summary>
        public void Trigger()
        {
            // This class subscribes to no event. It fires only when code holding this instance
            // calls Trigger.
            this.RaiseChanged();
        }
    }
}
