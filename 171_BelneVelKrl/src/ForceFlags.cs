/*
 * Three force flag states: none, F or FF.
 */
namespace BelneVel.Krl
{
    public enum ForceFlags
    {
        None = 0,
        F = 1,
        FF = 2,
    }
}
