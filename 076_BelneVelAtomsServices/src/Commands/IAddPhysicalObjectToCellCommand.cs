using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Adds a physical object to a cell.
    /// </summary>
    public interface IAddPhysicalObjectToCellCommand : ICommand
    {
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets the created physical object.
        /// </summary>
        /// <value>
        /// The created physical object.
        /// </value>
        IPhysicalObject PhysicalObject { get; }

        /// <summary>
        /// Executes the physical object.
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        void Execute(IPhysicalObject physicalObject);

        /// <summary>
        /// Executes the physical object.
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        /// <param name="parentFrameReference">The parent frame reference.</param>
        /// <param name="origin">The origin.</param>
        void Execute(IPhysicalObject physicalObject, IFrameReference parentFrameReference, Frame origin);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="displayName">The Name of the physical object.</param>
        /// <returns>Created physical object</returns>
        IPhysicalObject Execute(string displayName);
    }
}
