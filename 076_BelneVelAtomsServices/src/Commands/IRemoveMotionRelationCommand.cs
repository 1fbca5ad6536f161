using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Remove a 'slave' from 'master's' flange or remove decoupling the two objects mathematically.
    /// </summary>
    public interface IRemoveMotionRelationCommand : ICommand
    {
        /// <summary>
        /// Removes the <see cref="IPhysicalObject"/> from the attached <see cref="IKinematicMachine"/>.
        /// </summary>
        /// <param name="master">
        /// The <see cref="IKinematicMachine"/> the found tcp is attached to.
        /// </param>
        /// <param name="slave">
        /// The <see cref="IPhysicalObject"/> which will be removed. This physical object has to have a <see cref="IGeometricPart"/>, which is auto-generated
        /// by a <see cref="ITcpReference"/>.
        /// </param>
        void DetachFromFlange(IKinematicMachine master, IPhysicalObject slave);

        /// <summary>
        /// Removes the kinematic relation with the master controlling the motion for the <see cref="slave"/> machine.
        /// </summary>
        /// <param name="master">
        /// The master<see cref="IKinematicMachine"/> of the <see cref="slave"/>.
        /// </param>
        /// <param name="slave">
        /// The slave<see cref="IKinematicMachine"/> which will be moved.
        /// </param>
        void RemoveMathematicallyCoupling(IKinematicMachine master, IKinematicMachine slave);
    }
}
