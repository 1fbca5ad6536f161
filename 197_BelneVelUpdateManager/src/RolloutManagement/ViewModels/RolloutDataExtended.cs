/*
 * Extends RolloutData with the live IRollout it was copied from and starts with an empty Targets
 * list.
 */
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    public class RolloutDataExtended : RolloutData
    {
        public RolloutDataExtended()
        {
            Targets = new System.Collections.Generic.List<RolloutTargetData>();
        }

        public IRollout OpenedRolloutInstance { get; set; }
    }
}
