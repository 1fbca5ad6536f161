/*
 * Identifies tool monitoring by the id of its controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetyToolMonitoringDesignator
    {
        string ControllerId { get; }
    }
}
