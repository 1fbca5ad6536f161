/*
 * Describes a relative circular spline segment written as SCIRC_REL. It fills the RelativeSpline
 * template with its help point and its optional angle.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class SplCircRel : RelativeSpline
    {
        /// <summary>
        /// Helppoint in the circle.
        /// </summary>
        public ExpressionGeometric HelpPoint { get; set; }

        /// <summary>
        /// An expression indicating the angle to move
        /// </summary>
        public ExpressionArithmetic Angel { get; set; }

        protected override string GetSplineType()
        {
            return "SCIRC_REL";
        }

        protected override string GetAngle(Version version, IndentationCounter indentationCounter)
        {
            // A null Angel yields null, which makes RelativeSpline.ToKrl skip the CA clause.
            if (Angel == null) 
                return null;

            var angel = this.Angel.ToKrl(version, indentationCounter);
            return angel;
        }

        protected override string GetPoints(Version version, IndentationCounter indentationCounter)
        {
            // Yields "help, target", so the help point always precedes the target point.
            return $"{HelpPoint.ToKrl(version, indentationCounter)}, {Point.ToKrl(version, indentationCounter)}";
        }
    }
}
