/*
 * Supplies the SPTP_REL keyword for a relative point-to-point spline segment.
 */
namespace BelneVel.Krl
{
    using Serialization;

    public class SplPtpRel : RelativeSpline
    {
        protected override string GetSplineType()
        {
            return "SPTP_REL";
        }
    }
}
