using System.ComponentModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Base class for triggers observing a controller property.
    /// </summary>
    /// <seealso cref="DeviceControllersChangedTriggerBase" />
    public abstract class DeviceControllerPropertyChangedTrigger : DeviceControllersChangedTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllerPropertyChangedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services object.</param>
        protected DeviceControllerPropertyChangedTrigger(
            IObjectStore objectStore,
            IAtomsServices atomsServices)
            : base(objectStore, atomsServices)
        {
        }

        /// <summary>
        /// Gets the name of the watched property.
        /// </summary>
        public abstract string PropertyName { get; }

        /// <summary>
        /// Called when the device controllers are changing.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        protected override void OnDeviceControllersChanged(object sender, ListChangedEventArgs e)
        {
            // PropertyDescriptor is read only for ItemChanged events and must be non-null for
            // those. This override replaces the base handler, so the controller cache is not
            // maintained here.
            if (e.ListChangedType == ListChangedType.ItemChanged && e.PropertyDescriptor.Name == this.PropertyName)
            {
                // Each matching property change raises at once, with no delay.
                this.RaiseChanged();
            }
        }
    }
}
