/*
 * Marks constant velocity as start or end; zero means invalid.
 */
namespace BelneVel.Krl
{
    public enum ConstVelType
    {
        Invalid = 0,
        Start = 1,
        End = 2,
    }
}
