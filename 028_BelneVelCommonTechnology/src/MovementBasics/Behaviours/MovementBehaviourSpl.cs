/*
 * Behaviour of the SPL spline motion: it is cartesian and allowed only inside a CP spline block.
 * Its segment is an Spl to the generated point variable. It uses the shared cartesian velocity and
 * movement data assignments, built with the flag false.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    public class MovementBehaviourSpl : MovementBehaviourSplineDefault
    {
        public override bool IsCartesian => true;
        public override Movements Movement => Movements.SPL;
        /// <summary>
        /// False here means SPL cannot stand outside a spline block, unlike SLIN and SCIRC.
        /// </summary>
        public override bool IsAllowedOutsideSplineBlock => false;
        public override bool IsAllowedInSplineBlock => true;
        public override bool IsAllowedInPtpSplineBlock => false;

        protected internal override MovementData CreateMovementData()
        {
            return new MovementDataSpl(moveBase);
        }

        protected override SplineSegment CreateSegment()
        {
            return new Spl { Point = BehaviourKrl.Point(moveBase.NameGeneratorVariable["Point"]) };
        }

        protected override Assignment CreateVelocityAssignment() => CreateCartesianVelocityAssignment();

        protected override IEnumerable<Assignment> CreateMovementDataAssignments() => CreateCartesianMovementDataAssignments(false);
    }
}
