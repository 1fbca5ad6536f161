/*
 * Writes a point-to-point spline segment as an SPTP command through the shared SplineSegment
 * formatter.
 */
namespace BelneVel.Krl
{
    using System;
    using BelneVel.Krl.Serialization;

    public class SplPtp : SplineSegment
    {
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return ToKrl("SPTP", version, indentationCounter);
        }
    }
}
