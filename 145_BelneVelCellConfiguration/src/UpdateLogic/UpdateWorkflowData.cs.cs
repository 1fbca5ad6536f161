using System.Collections.Generic;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    /// <summary>
    /// Contains the data which is needed by the workflow to perform the actual update 
    /// </summary>
    public class UpdateWorkflowData
    {
        /// <summary>
        /// Starts with an empty list so callers can add entries without a null check.
        /// </summary>
        public UpdateWorkflowData()
        {
            this.ControllersToUpdate = new List<ControllerUpdateInformation>();
        }

        public List<ControllerUpdateInformation> ControllersToUpdate { get; set; }
    }
}
