using System.ComponentModel;
using Syritia.ObjectStore;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// A trigger to check for device controller changes.
    /// </summary>
    public class DeviceControllersChangedTrigger : DeviceControllersChangedTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllersChangedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services object.</param>
        public DeviceControllersChangedTrigger(IObjectStore objectStore, IAtomsServices atomsServices)
            : base(objectStore, atomsServices)
        {
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name => "ControllersChanged";

        /// <summary>
        /// Called when the device controllers are changing.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        protected override void OnDeviceControllersChanged(object sender, ListChangedEventArgs e)
        {
            // We only raise change events if one of
            // ItemAdded, ItemDeleted, ItemMoved or Reset is fired.
            // Changes to the deviceController.Active should NOT raise the change event!
            if (e.ListChangedType == ListChangedType.ItemAdded
                || e.ListChangedType == ListChangedType.ItemDeleted
                || e.ListChangedType == ListChangedType.ItemMoved
                || e.ListChangedType == ListChangedType.Reset)
            {
                // The raise happens at once with no delay. Because this override does not call the
                // base, the controller cache and OnControllerAdded or OnControllerDeleted are not
                // updated on list changes.
                this.RaiseChanged();
            }
        }
    }
}
