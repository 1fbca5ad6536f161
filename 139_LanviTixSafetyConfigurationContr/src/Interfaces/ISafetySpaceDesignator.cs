/*
 * Identifies one space by its controller id and uint space number.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetySpaceDesignator
    {
        string ControllerId { get; }

        uint SpaceNumber { get; }
    }
}
