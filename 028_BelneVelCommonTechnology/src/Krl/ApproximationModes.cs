/*
 * The two approximation modes a movement can use: CPTP and CDIS.
 */
namespace BelneVel.Common.Technology.Krl
{
    public enum ApproximationModes
    {
        CPTP,
        CDIS
    }
}
