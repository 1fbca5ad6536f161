/*
 * A single parameterless Synchronize command, separate from BelneVel's IBusSynchronization.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IBusSynchronization
    {
        void Synchronize();
    }
}
