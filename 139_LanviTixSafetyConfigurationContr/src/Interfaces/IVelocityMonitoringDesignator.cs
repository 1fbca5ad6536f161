/*
 * Identifies velocity monitoring by the id of its controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IVelocityMonitoringDesignator
    {
        string ControllerId { get; }
    }
}
