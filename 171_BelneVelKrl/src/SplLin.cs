/*
 * Writes a linear spline segment as an SLIN command through the shared SplineSegment formatter.
 */
namespace BelneVel.Krl
{
    using System;
    using Serialization;

    public class SplLin : SplineSegment
    {
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return ToKrl("SLIN", version, indentationCounter);
        }
    }
}
