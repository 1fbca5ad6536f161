/*
 * Orientation control choices for a movement: VAR, JOINT, IGNORE or CONSTANT.
 */
namespace BelneVel.Common.Technology.Krl
{
    public enum Orientations
    {
        VAR, JOINT, IGNORE, CONSTANT
    }
}
