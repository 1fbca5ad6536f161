/*
 * Describes a single SPTP joint motion that may stand alone or sit inside a PTP spline block, but
 * never inside a Cartesian spline block. It fills the base class's hooks with an SplPtp segment, a
 * joint velocity assignment and PDAT-driven acceleration, approximation and jerk settings.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    public class MovementBehaviourSptp : MovementBehaviourSplineDefault
    {
        public override bool IsCartesian => false;
        public override Movements Movement => Movements.SPTP;
        public override bool IsAllowedOutsideSplineBlock => true;
        public override bool IsAllowedInSplineBlock => false;
        public override bool IsAllowedInPtpSplineBlock => true;

        protected internal override MovementData CreateMovementData()
        {
            return new MovementDataSptp(moveBase);
        }

        protected override SplineSegment CreateSegment()
        {
            // The target point variable comes from the move's name generator under the key
            // "Point".
            return new SplPtp { Point = BehaviourKrl.Point(moveBase.NameGeneratorVariable["Point"]) };
        }

        protected override Assignment CreateVelocityAssignment()
        {
            return BehaviourKrl.Set("$VEL_AXIS[1]", "SVEL_JOINT", moveBase.Velocity);
        }

        /// <summary>
        /// Unlike the PTP spline block, a single SPTP also sets $APO from the PDAT's SAPO_PTP,
        /// between acceleration and jerk.
        /// </summary>
        protected override IEnumerable<Assignment> CreateMovementDataAssignments()
        {
            string pdat = moveBase.MovementData.VariableName;
            yield return BehaviourKrl.Set("$ACC_AXIS[1]", "SACC_JOINT", pdat);
            yield return BehaviourKrl.Set("$APO", "SAPO_PTP", pdat);
            yield return BehaviourKrl.Set("$GEAR_JERK[1]", "SGEAR_JERK", pdat);
        }
    }
}
