using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for creating an <see cref="IActiveDevice"/> using the Execute methods and the other properties.
    /// If flange transformations are used set them using the properties.
    /// </summary>  
    public interface ICreateActiveDeviceCommand : ICommand
    {
        /// <summary>
        /// Gets or sets the newly created device.
        /// </summary>
        /// <value>
        /// The device.
        /// </value>
        IActiveDevice ActiveDevice { get; set; }

        /// <summary>
        /// Gets or sets the first base offset.
        /// </summary>
        /// <value>
        /// The first base offset.
        /// </value>
        Frame FirstBaseOffset { get; set; }

        /// <summary>
        /// Gets or sets the first TCP offset.
        /// </summary>
        /// <value>
        /// The first TCP offset.
        /// </value>
        Frame FirstTcpOffset { get; set; }

        /// <summary>
        /// Gets or sets the visual representation.
        /// </summary>
        /// <value>
        /// The visual representation.
        /// </value>
        string VisualRepresentation { get; set; }
        
    }
}
