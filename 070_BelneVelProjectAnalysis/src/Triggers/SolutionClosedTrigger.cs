using System;
using Syritia.ObjectStore;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Trigger that will raise trigger change on solution closed.
    /// </summary>
    public class SolutionClosedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionClosedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store to observe.</param>
        public SolutionClosedTrigger(IObjectStore objectStore)
        {
            // With a null store this trigger never fires.
            if (objectStore != null)
            {
                objectStore.Solution.SolutionClosed += this.OnSolutionClosed;
            }
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name => "SolutionClosed";

        /// <summary>
        /// Handles the solution closed events.
        /// </summary>
        /// <param name="sender">The object store.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // The raise happens inside the store's closed event, with no delay.
            this.RaiseChanged();
        }
    }
}
