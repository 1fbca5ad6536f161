/*
 * GetMin and GetMax fall back to these bounds for any property whose type name doesn't start with
 * "Int".
 */
namespace BelneVel.Common.Technology.Krl
{
    public class Real
    {
        public const double MaxValue = 3.4E+38;
        public const double MinValue = -3.4E+38;
    }
}
