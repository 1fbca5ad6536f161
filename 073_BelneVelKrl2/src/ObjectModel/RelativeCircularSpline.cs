/*
 * Relative circular spline that gives RelativeSpline the SCIRC_REL keyword, an optional angle, and
 * a help point followed by the end point.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    internal class RelativeCircularSpline : RelativeSpline, IKrlSplCircRelStatement, IKrlHelpPointMovement
    {
        public IKrlAddition Angel { get; set; }

        public IKrlGeometricExpression HelpPoint { get; set; }

        /// <summary>
        /// Yields the help point before the end point and skips whichever is null, so a caller may
        /// get zero, one or two points.
        /// </summary>
        public override IEnumerable<IKrlGeometricExpression> GetPoints()
        {
            if (HelpPoint != null)
            {
                yield return HelpPoint;
            }

            if (Point != null)
            {
                yield return Point;
            }
        }

        protected override string GetAngle(Version version, IndentationManager indentationManager)
        {
            // Returns null rather than text when no angle is set.
            if (Angel == null)
            {
                return null;
            }

            return Angel.ToKrl(version, indentationManager);
        }

        protected override string GetPoints(Version version, IndentationManager indentationManager)
        {
            // Unlike the enumerating GetPoints, this overload reads both points directly, so
            // HelpPoint and Point must both be set, in the order help point then end point.
            return string.Format("{0}, {1}", HelpPoint.ToKrl(version, indentationManager), Point.ToKrl(version, indentationManager));
        }

        protected override string GetSplineType()
        {
            return "SCIRC_REL";
        }
    }
}
