/*
 * Identifies communication parameters by the id of their controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ICommunicationParametersDesignator
    {
        string ControllerId { get; }
    }
}
