/*
 * Identifies axis monitoring by the id of its controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IAxisMonitoringDesignator
    {
        string ControllerId { get; }
    }
}
