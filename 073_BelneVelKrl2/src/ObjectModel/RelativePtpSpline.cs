/*
 * Relative point-to-point spline that only supplies the SPTP_REL keyword to RelativeSpline.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class RelativePtpSpline : RelativeSpline, IKrlSplPtpRelStatement
    {
        protected override string GetSplineType()
        {
            return "SPTP_REL";
        }
    }
}
