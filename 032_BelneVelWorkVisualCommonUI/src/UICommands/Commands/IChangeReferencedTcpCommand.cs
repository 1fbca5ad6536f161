using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
    /// <summary>
    /// Command to change the <see cref="IGeometricTcp"/> of a <see cref="IMotionProgram"/>.
    /// </summary>
    public interface IChangeReferencedTcpCommand : ICommand
    {
        /// <summary>
        /// Change the referenced <see cref="IGeometricTcp"/> of the <paramref name="referenceToChange"/> to
        /// the given <paramref name="newTarget"/>.
        /// </summary>
        /// <param name="referenceToChange">The reference to be changed.</param>
        /// <param name="newTarget">The new tool reference.</param>
        void Execute(ITcpReference referenceToChange, IPhysicalObject newTarget);
    }
}
