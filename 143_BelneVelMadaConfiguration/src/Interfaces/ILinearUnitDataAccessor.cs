/*
 * Reads, for a given kinematic machine, its linear-unit configuration proposals and its current
 * external-kinematic-machine parameters.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    using Atoms.KinematicMachine;

    public interface ILinearUnitDataAccessor
    {
        ILinearUnitConfigurationProposal GetConfigurationProposals(IKinematicMachine kinematicMachine);

        IExternalKinematicMachineParameters GetConfiguration(IKinematicMachine kinematicMachine);
    }
}
