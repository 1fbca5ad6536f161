using BelneVel.Atoms.Device;
using System.Collections.Generic;

namespace Landalia.Projector.Actions
{
    /// <summary>
    /// Determines which components a controller is likely to need.
    /// </summary>
    public interface IComponentsProposalService
    {
        /// <summary>
        /// Determines which controller type should be used
        /// </summary>
        /// <param name="controller">The controller whose components need to be evaluated.</param>
        /// <param name="availableControllers">The device controllers to consider</param>
        /// <returns>The best matching device controller.</returns>
        IDeviceController GetDeviceController(IDeviceController controller, IEnumerable<IDeviceController> availableControllers);

        /// <summary>
        /// Determines which components are missing from the controller.
        /// </summary>
        /// <param name="controller">The controller whose components need to be evaluated.</param>
        /// <returns>The missing components or null if all components are installed.</returns>
        IList<IControllerComponent> GetMissingComponents(IDeviceController controller);

        /// <summary>
        /// Determines which components are obsolete.
        /// </summary>
        /// <param name="controller">The controller whose components need to be evaluated.</param>
        /// <returns>The obsolete components or null if no components are obsolete.</returns>
        IList<IControllerComponent> GetObsoleteComponents(IDeviceController controller);
    }
}
