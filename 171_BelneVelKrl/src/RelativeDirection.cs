/*
 * Relative reference of None, Base or Tool; None is 0 and therefore the default.
 */
namespace BelneVel.Krl
{
    public enum RelativeDirection
    {
        None,
        Base,
        Tool,
    }
}
