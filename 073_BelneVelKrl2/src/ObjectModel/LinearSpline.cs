/*
 * Linear spline segment that serializes through the shared SplineSegment.ToKrl helper with the
 * SLIN keyword and inherits everything else.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    internal class LinearSpline : SplineSegment, IKrlLinearSplineStatement
    {
        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            return ToKrl("SLIN", version, indentationManager);
        }
    }
}
