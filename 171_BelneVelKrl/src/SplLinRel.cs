/*
 * Declares two relative spline segments, SLIN_REL and SPL_REL, which differ from each other only
 * in their keyword.
 */
namespace BelneVel.Krl
{
    public class SplLinRel : RelativeSpline
    {
        protected override string GetSplineType()
        {
            return "SLIN_REL";
        }
    }

    public class SplRel : RelativeSpline
    {
        protected override string GetSplineType()
        {
            return "SPL_REL";
        }
    }
}
