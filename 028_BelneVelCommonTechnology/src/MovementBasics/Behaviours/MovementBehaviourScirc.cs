/*
 * Behaviour of the SCIRC spline motion: it is cartesian, needs a help point, and is allowed
 * outside and inside CP spline blocks but not in PTP spline blocks. It builds an SplCirc segment
 * to the generated help point and point variables. When the spline enables it, the circular angle
 * is added as a constant.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    public class MovementBehaviourScirc : MovementBehaviourSplineDefault
    {
        public override bool IsCartesian => true;
        public override Movements Movement => Movements.SCIRC;
        public override bool NeedsHelpPoint => true;
        public override bool IsAllowedOutsideSplineBlock => true;
        public override bool IsAllowedInSplineBlock => true;
        public override bool IsAllowedInPtpSplineBlock => false;

        protected internal override MovementData CreateMovementData()
        {
            return new MovementDataScirc(Spline);
        }

        protected override string GetPointsText()
        {
            // The help point name comes first, then the base points text, then " CA " and the
            // angle when enabled; e.g. help "P1" and angle 90 give "P1 ", the base text, then " CA
            // 90".
            return BehaviourKrl.PointName(moveBase, moveBase.HelpPosition) + " " + base.GetPointsText() +
                   (Spline.IsAngleEnabled ? " CA " + Spline.Angle : string.Empty);
        }

        protected override SplineSegment CreateSegment()
        {
            var scirc = new SplCirc
            {
                HelpPoint = BehaviourKrl.Point(moveBase.NameGeneratorVariable["HelpPoint"]),
                Point = BehaviourKrl.Point(moveBase.NameGeneratorVariable["Point"])
            };
            if (Spline.IsAngleEnabled)
            {
                var angle = new ExpressionArithmetic();
                angle.SetConstant(Spline.Angle);
                scirc.Angel = angle;
            }

            return scirc;
        }

        protected override Assignment CreateVelocityAssignment() => CreateCartesianVelocityAssignment();

        /// <summary>
        /// SCIRC passes true here, where SLIN and SPL pass false.
        /// </summary>
        protected override IEnumerable<Assignment> CreateMovementDataAssignments() => CreateCartesianMovementDataAssignments(true);
    }
}
