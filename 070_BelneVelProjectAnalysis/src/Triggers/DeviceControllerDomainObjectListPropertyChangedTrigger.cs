using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Base class for triggers observing property changes on <see cref="IDeviceController"/>s.
    /// </summary>
    /// <typeparam name="T">The item type of the property list.</typeparam>
    /// <seealso cref="BelneVel.ProjectAnalysis.Triggers.DeviceControllersChangedTriggerBase" />
    public abstract class DeviceControllerDomainObjectListPropertyChangedTrigger<T>
        : DeviceControllersChangedTriggerBase where T : class, INamedDomainObject
    {
        /// <summary>
        /// The list with properties of the device controller.
        /// </summary>
        private readonly IDictionary<IDeviceController, IDomainObjectList<T>> objectListsByController;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DeviceControllerDomainObjectListPropertyChangedTrigger{T}"/>
        /// class. Subclasses must not attach any event handlers on the object store. This
        /// is done by the base classes constructor.
        /// </summary>
        /// <param name="objectStore">The object store reference.</param>
        /// <param name="atomsServices">The atoms services object.</param>
        protected DeviceControllerDomainObjectListPropertyChangedTrigger(
            IObjectStore objectStore,
            IAtomsServices atomsServices)
            : base(objectStore, atomsServices)
        {
            // The list instance subscribed to is kept per controller, so deletion unsubscribes
            // from that same instance.
            objectListsByController = new Dictionary<IDeviceController, IDomainObjectList<T>>();
        }

        /// <summary>
        /// Called when a controller has been added.
        /// </summary>
        /// <param name="deviceController">The added controller.</param>
        protected override void OnControllerAdded(IDeviceController deviceController)
        {
            // The list is subscribed before the controller is recorded. A controller reported
            // twice makes Dictionary.Add throw after that second subscription.
            var lists = this.GetControllersDomainObjectList(deviceController);
            lists.ListChanged += this.OnDomainObjectListChanged;
            this.objectListsByController.Add(deviceController, lists);
        }

        /// <summary>
        /// Called if the controller has been deleted.
        /// </summary>
        /// <param name="deviceController">The deleted controller.</param>
        protected override void OnControllerDeleted(IDeviceController deviceController)
        {
            // The indexer throws KeyNotFoundException for a controller that was never added here.
            this.objectListsByController[deviceController].ListChanged -= this.OnDomainObjectListChanged;
            this.objectListsByController.Remove(deviceController);
        }

        /// <summary>
        /// Gets the controller list of the device.
        /// </summary>
        /// <param name="deviceController">The controller object.</param>
        /// <returns>The list of objects as configured in <typeparamref name="T"/>.</returns>
        protected abstract IDomainObjectList<T> GetControllersDomainObjectList(IDeviceController deviceController);

        /// <summary>
        /// Called when the domain object list has been changed.
        /// </summary>
        /// <param name="sender">The sender of the change event.</param>
        /// <param name="listChangedEventArgs">The event arguments.</param>
        protected virtual void OnDomainObjectListChanged(object sender, ListChangedEventArgs listChangedEventArgs)
        {
            // Any list change, including an edit to an item, raises at once with no delay;
            // subclasses override this to add a delay.
            this.RaiseChanged();
        }
    }
}
