/*
 * Reads the active option profile name, and writes it back through a supplied configuration
 * service.
 */
namespace BelneVel.AFApplicationCore.Contracts
{
    using Syritia.Components;
    public interface IApplicationConfigurationAccessor
    {
        string GetActiveOptionProfileName();
        void SetActiveOptionProfileName(string optionProfileName, ISyritiaConfigurationService configurationService);
    }
}
