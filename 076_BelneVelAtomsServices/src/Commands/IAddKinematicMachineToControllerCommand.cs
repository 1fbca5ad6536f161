using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Add kinematic machine to controler command
    /// </summary>
    public interface IAddKinematicMachineToControllerCommand : ICommand
    {
        /// <summary>
        /// Add option command behavior for extern file updates
        /// </summary>
        IAddOptionCommandBehavior AddOptionCommandBehavior { get; }

        /// <summary>
        /// The active device to add
        /// </summary>
        IActiveDevice AddedDevice { get; }

        /// <summary>
        /// The controller the active device have to add
        /// </summary>
        IDeviceController Controller { get; }

        /// <summary>
        /// The machine to add
        /// </summary>
        IActiveDevice ActiveDevice { get; }

        /// <summary>
        /// Flag if external files was already added
        /// </summary>
        bool ExternalFilesModified { get; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="controller">
        /// The controller to execute the command from.
        /// </param>
        /// <param name="activeDevice">
        /// The machine to add to the controller.
        /// </param>
        /// <param name="commandBehavior">
        /// The command behavior.
        /// </param>
        void Execute(IDeviceController controller, IActiveDevice activeDevice, IAddOptionCommandBehavior commandBehavior);
    }
}
