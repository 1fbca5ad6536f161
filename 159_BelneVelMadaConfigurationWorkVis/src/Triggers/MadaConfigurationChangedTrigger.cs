namespace BelneVel.MadaConfiguration.WorkVisual.Triggers
{
    using ProjectAnalysis.Triggers;

    /// <summary>
    /// Trigger which is triggered when the Mada configuration is changed.
    /// </summary>
    public class MadaConfigurationChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Triggers the event.
        /// </summary>
        public void Trigger()
        {
            // Fires only when Trigger is called explicitly. No subscription in this class raises
            // it.
            this.RaiseChanged();
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name
        {
            get { return "MadaConfigurationChanged"; }
        }
    }
}
