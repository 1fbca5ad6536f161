/*
 * Checks whether a reference group's axes are far enough from their mastering positions, and sets
 * their reference positions to where the axes stand now, for one controller. Both methods do
 * nothing useful unless the reference-position app service says the option applies to the
 * controller. Both get the group's used master axes from that service and read each axis's current
 * joint position from the kinematic tracker by interpolator number. TouchUpReferencePosition does
 * not run the distance check itself, so a caller that needs it must call
 * IsCurrentPositionValidForTouchUp first.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;

namespace LanviTix.SafetyConfiguration.UI.ReferencePosition
{
    /// <summary>
    /// Exported through MEF under the interface, so consumers import IAxisTouchUpService rather
    /// than this class.
    /// </summary>
    [Export(typeof(IAxisTouchUpService))]
    public class AxisReferencePositionTouchUpService : IAxisTouchUpService
    {
        private readonly IKinematicTracker kinematicTracker;
        private readonly IReferencePositionAppServiceOptionProxy refPosAppService;

        [ImportingConstructor]
        public AxisReferencePositionTouchUpService(
            [Import] IReferencePositionAppServiceOptionProxy refPosAppService,
            [Import] IKinematicTracker kinematicTracker)
        {
            this.refPosAppService = refPosAppService;
            this.kinematicTracker = kinematicTracker;
        }

        /// <summary>
        /// Checks for every axis that belongs to this reference group whether its current position is in the allowed reference distance.
        /// </summary>
        /// <param name="referenceGroupNumber"></param>
        /// <returns></returns>
        public bool IsCurrentPositionValidForTouchUp(uint referenceGroupNumber, string controllerId)
        {
            // When the option does not apply, the touch-up is reported as not allowed.
            if (!refPosAppService.EvaluateOption(controllerId))
            {
                return false;
            }

            var usedAxes = refPosAppService.GetUsedMasterAxisDtosOfReferenceGroup(referenceGroupNumber, controllerId);

            // Stays false only if every axis is at least MinRefDistance away from its mastering
            // position: mastering 10, MinRefDistance 2 and current 12.5 gives 2.5 and passes,
            // while current 11 gives 1 and fails.
            var isCurrentPositionOutOfDistance = false;
            foreach (var axis in usedAxes)
            {
                var posDiff = Math.Abs(kinematicTracker.GetAxisJointDto(axis.InterpolatorNumber, controllerId).CurrentPosition - axis.MasteringPosition);
                // Written as a negated >=, so a NaN difference also counts as out of distance.
                if (!(posDiff >= axis.MinRefDistance))
                {
                    isCurrentPositionOutOfDistance = true;
                }
            }

            // A group with no used axes gives true.
            return !isCurrentPositionOutOfDistance;
        }

        /// <summary>
        /// Sets the reference position of every axis that belongs to this reference group to their current position.
        /// </summary>
        /// <param name="referenceGroupNumber"></param>
        public void TouchUpReferencePosition(uint referenceGroupNumber, string controllerId)
        {
            // Nothing is written when the option does not apply.
            if(!refPosAppService.EvaluateOption(controllerId))
            {
                return;
            }
            
            //
            // Set and save axis reference positions.
            //
            var usedAxes = refPosAppService.GetUsedMasterAxisDtosOfReferenceGroup(referenceGroupNumber, controllerId);

            foreach (var axis in usedAxes)
            {
                var jointDto = kinematicTracker.GetAxisJointDto(axis.InterpolatorNumber, controllerId);
                // Each axis is written separately by its axis id, using the position read just
                // before.
                refPosAppService.SetAxisReferencePosition(jointDto.CurrentPosition, axis.AxisId, controllerId);
            }
        }
    }
}
