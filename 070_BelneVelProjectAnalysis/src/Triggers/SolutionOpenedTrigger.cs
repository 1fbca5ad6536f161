using System;
using Syritia.ObjectStore;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Trigger that will raise trigger change on solution opened.
    /// </summary>
    public class SolutionOpenedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionOpenedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store to observe.</param>
        public SolutionOpenedTrigger(IObjectStore objectStore)
        {
            // With a null store this trigger never fires.
            if (objectStore != null)
            {
                objectStore.Solution.SolutionOpened += this.OnSolutionOpened;
            }
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name => "SolutionOpened";

        /// <summary>
        /// Handles the solution  opened events.
        /// </summary>
        /// <param name="sender">The object store.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSolutionOpened(object sender, EventArgs e)
        {
            // The raise happens inside the store's opened event, with no delay.
            this.RaiseChanged();
        }
    }
}
