/*
 * Three force states, None, F and FF, valued 0 to 2.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public enum ForceFlags
    {
        None = 0,
        F = 1,
        FF = 2
    }
}
