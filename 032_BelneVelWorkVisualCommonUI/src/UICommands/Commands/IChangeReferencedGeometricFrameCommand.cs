using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
    /// <summary>
    /// Command to change the <see cref="IFrameReference.Target"/> of a given reference even if it is an online instance.
    /// </summary>
    public interface IChangeReferencedGeometricFrameCommand : ICommand
    {
        /// <summary>
        /// Changes the referenced <see cref="IGeometricFrame"/> of the <paramref name="referenceToChange"/> to
        /// the given <paramref name="newTarget"/>.
        /// </summary>
        /// <param name="referenceToChange">The reference that is changed.</param>
        /// <param name="newTarget">The <see cref="IGeometricFrame"/> that is set as the target of the <paramref name="referenceToChange"/>.</param>
        void Execute(IFrameReference referenceToChange, IPhysicalObject newTarget);
    }
}
