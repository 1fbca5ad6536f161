/*
 * Exposes only a key string for the safety communication interface.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyInterfaceData
    {
        string SafetyInterfaceKey { get; }
    }
}
