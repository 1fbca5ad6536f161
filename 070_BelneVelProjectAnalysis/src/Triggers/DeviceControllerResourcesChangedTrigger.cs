using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Trigger to check for controller resources changes.
    /// </summary>
    /// <seealso cref="DeviceControllerDomainObjectListPropertyChangedTrigger{T}" />
    public class DeviceControllerResourcesChangedTrigger
        : DeviceControllerDomainObjectListPropertyChangedTrigger<IResourceListDescription>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllerResourcesChangedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store reference.</param>
        /// <param name="atomsServices">The atoms services object.</param>
        public DeviceControllerResourcesChangedTrigger(IObjectStore objectStore, IAtomsServices atomsServices)
            : base(objectStore, atomsServices)
        {
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name => "ResourcesChanged";

        /// <summary>
        /// Gets the controller list of the device.
        /// </summary>
        /// <param name="deviceController">The controller object.</param>
        /// <returns>The list of resource descriptions of the controller.</returns>
        protected override IDomainObjectList<IResourceListDescription> GetControllersDomainObjectList(
            IDeviceController deviceController)
        {
            // This Resources list is the instance the base subscribes to when the controller is
            // added. Any change to it raises at once, without delay.
            return deviceController.Resources;
        }
    }
}
