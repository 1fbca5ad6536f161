/*
 * The two choices, BASE or PATH, for the type of a circular movement.
 */
namespace BelneVel.Common.Technology.Krl
{
    public enum CircTypes
    {
        BASE,
        PATH
    }
}
