/*
 * Anything that carries a reference to a single safety PLC.
 */
namespace LanviTix.SafetyPlc
{
    public interface ISafetyPlcNode
    {
        ISafetyPlc SafetyPlc { get; }
    }
}
