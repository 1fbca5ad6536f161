/*
 * Identifies space monitoring by the id of its controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetySpaceMonitoringDesignator
    {
        string ControllerId { get; }
    }
}
