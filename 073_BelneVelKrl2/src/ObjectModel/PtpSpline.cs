/*
 * Point-to-point spline segment that serializes through the shared SplineSegment.ToKrl helper with
 * the SPTP keyword and inherits everything else.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    internal class PtpSpline : SplineSegment, IKrlPtpSpline
    {
        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            return this.ToKrl("SPTP", version, indentationManager);
        }
    }
}
