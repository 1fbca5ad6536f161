/*
 * Writes a spline segment as an SPL command by passing the keyword to the shared SplineSegment
 * formatter.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class Spl : SplineSegment
    {
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return ToKrl("SPL", version, indentationCounter);
        }
    }
}
