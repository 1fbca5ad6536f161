/*
 * Internal three-way kind: Robot (0), RobRoot (1) or Base (2).
 */
namespace BelneVel.MadaConfiguration.Model
{
    internal enum KinematicType
    {
        Robot,
        RobRoot,
        Base
    }
}
