using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to add a reference of a geometric frame to a kinematic machine
    /// </summary>
    public interface IAddFrameReferenceToMachineCommand : ICommand
    {
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="machine">The kinematic machine</param>
        /// <param name="name">Name of the reference</param>
        /// <param name="frame">Frame offster of the kinematic machine</param>
        /// <param name="index">Index of the reference</param>
        /// <returns>Created frame reference</returns>
        IFrameReference Execute(IKinematicMachine machine, string name, Frame frame, int index);
    }
}
