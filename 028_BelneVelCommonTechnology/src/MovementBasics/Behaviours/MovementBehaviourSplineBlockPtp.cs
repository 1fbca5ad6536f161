/*
 * Builds a joint-space spline block. CreateBlock wraps the entries and assignments that the base
 * class collects into a SplinePtp. CreateMotionAssignments supplies the block's own settings in a
 * fixed order.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    /// <summary>
    /// The PTP spline block: PTP_SPLINE ... ENDSPLINE, axis velocity and PDAT settings.
    /// </summary>
    public class MovementBehaviourSplineBlockPtp : MovementBehaviourSplineBlock
    {
        public override bool IsCartesian => false;
        public override Movements Movement => Movements.SplineBlockPtp;

        protected override string BlockName => "PTP_SPLINE";

        protected internal override MovementData CreateMovementData()
        {
            return new MovementDataPtpSplineBlock(moveBase);
        }

        protected override InstructionMove CreateBlock(List<SplineEntry> entries, List<Assignment> assignments)
        {
            // The blending parameter is C_Spl only when the move enables blending; otherwise it is
            // None.
            return new SplinePtp
            {
                Entries = entries,
                Assignments = assignments,
                BlendingParameter = moveBase.IsBlendingEnabled ? BlendingParameters.C_Spl : BlendingParameters.None
            };
        }

        /// <summary>
        /// Yields the velocity first, then everything CreateFrameAssignments produces, then
        /// acceleration and jerk. Velocity comes from the move's Velocity value, while acceleration
        /// and jerk read SACC_JOINT and SGEAR_JERK from the PDAT variable named by the movement
        /// data.
        /// </summary>
        protected override IEnumerable<Assignment> CreateMotionAssignments()
        {
            string pdat = moveBase.MovementData.VariableName;
            yield return BehaviourKrl.Set("$VEL_AXIS[1]", "SVEL_JOINT", moveBase.Velocity);
            foreach (var assignment in CreateFrameAssignments())
            {
                yield return assignment;
            }

            yield return BehaviourKrl.Set("$ACC_AXIS[1]", "SACC_JOINT", pdat);
            yield return BehaviourKrl.Set("$GEAR_JERK[1]", "SGEAR_JERK", pdat);
        }
    }
}
