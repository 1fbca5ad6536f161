using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Add a <see cref="IGeometricFrame"/> for additional motion relation.
    /// </summary>
    public interface IAddLkBaseCommand : ICommand
    {
        /// <summary>
        /// Gets or creates the <see cref="IGeometricFrame"/> in motion master to which the motion slave is connected.
        /// </summary>
        /// <param name="motionMaster">
        /// The machine which is a motionMaster.
        /// </param>
        /// <returns>
        /// LK base frame
        /// </returns>
        IGeometricFrame GetOrCreateLinkedBase(IKinematicMachine motionMaster);
    }
}
