using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Removes a physical object from a cell.
    /// </summary>
    public interface IRemovePhysicalObjectCommand : ICommand
    {
        /// <summary>
        /// Gets the physical object to remove.
        /// </summary>
        /// <value>
        /// The physical object to remove.
        /// </value>
        IPhysicalObject PhysicalObject { get; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="physicalObject">
        /// The physical object which should be removed.
        /// </param>
        void Execute(IPhysicalObject physicalObject);
    }
}
