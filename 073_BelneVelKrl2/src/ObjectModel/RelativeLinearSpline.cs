/*
 * Relative linear spline whose only specialization is the SLIN_REL keyword passed to
 * RelativeSpline.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    internal class RelativeLinearSpline : RelativeSpline, IKrlSplLinRelStatement
    {
        protected override string GetSplineType()
        {
            return "SLIN_REL";
        }
    }
}
