/*
 * Behaviour of the SLIN spline motion: it is cartesian, and allowed outside and inside CP spline
 * blocks but not in PTP spline blocks. Its segment is an SplLin to the generated point variable.
 * Its velocity and movement data assignments are the shared cartesian ones, built with the flag
 * false.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    public class MovementBehaviourSlin : MovementBehaviourSplineDefault
    {
        public override bool IsCartesian => true;
        public override Movements Movement => Movements.SLIN;
        public override bool IsAllowedOutsideSplineBlock => true;
        public override bool IsAllowedInSplineBlock => true;
        public override bool IsAllowedInPtpSplineBlock => false;

        protected internal override MovementData CreateMovementData()
        {
            // Movement data is built from moveBase, whereas SCIRC builds it from Spline.
            return new MovementDataSlin(moveBase);
        }

        protected override SplineSegment CreateSegment()
        {
            return new SplLin { Point = BehaviourKrl.Point(moveBase.NameGeneratorVariable["Point"]) };
        }

        protected override Assignment CreateVelocityAssignment() => CreateCartesianVelocityAssignment();

        protected override IEnumerable<Assignment> CreateMovementDataAssignments() => CreateCartesianMovementDataAssignments(false);
    }
}
