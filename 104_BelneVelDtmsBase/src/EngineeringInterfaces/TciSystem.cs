/*
 * Bus system of a TCI device; Unknown is the zero default.
 */
namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    public enum TciSystem
    {
        Unknown = 0,
        Profibus = 1,
        Profinet = 2,
    }
}
