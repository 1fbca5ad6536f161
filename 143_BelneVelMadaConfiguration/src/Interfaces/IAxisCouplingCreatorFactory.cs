/*
 * Contract that returns an axis coupling creator for a kinematic machine.
 */
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IAxisCouplingCreatorFactory
    {
        #region Methods

        IAxisCouplingCreator GetCouplingCreator(IKinematicMachine machine);
        #endregion
    }
}
