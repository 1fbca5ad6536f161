using System.ComponentModel;
using System.Timers;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.Device;
using BelneVel.ProjectAnalysis.Ioc;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Trigger to check for external file items changes.
    /// </summary>
    /// <seealso cref="DeviceControllerDomainObjectListPropertyChangedTrigger{T}" />
    public class ExternalFilesChangedTrigger
        : DeviceControllerDomainObjectListPropertyChangedTrigger<IExternalFile>
    {
        /// <summary>
        /// The delay timer.
        /// </summary>
        private readonly Timer delayTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFilesChangedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store reference.</param>
        /// <param name="atomsServices">The atoms services object.</param>
        [InjectionConstructor]
        public ExternalFilesChangedTrigger(IObjectStore objectStore, IAtomsServices atomsServices)
            : base(objectStore, atomsServices)
        {
            // The timer is not started here. It only runs once a list change resets it, and its
            // Elapsed event is raised on a thread-pool thread.
            this.delayTimer = new Timer(300);
            this.delayTimer.Elapsed += this.OnDelayTimerElapsed;
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name => "ExternalFilesChanged";

        /// <summary>
        /// Gets the controller list of the device.
        /// </summary>
        /// <param name="deviceController">The controller object.</param>
        /// <returns>The list of objects as configured in <see cref="DeviceControllerDomainObjectListPropertyChangedTrigger{T}" />.</returns>
        protected override IDomainObjectList<IExternalFile> GetControllersDomainObjectList(
            IDeviceController deviceController)
        {
            return deviceController.ExternalFiles;
        }

        /// <summary>
        /// Called when the domain object list has been changed.
        /// </summary>
        /// <param name="sender">The sender of the change event.</param>
        /// <param name="listChangedEventArgs">The event arguments.</param>
        protected override void OnDomainObjectListChanged(object sender, ListChangedEventArgs listChangedEventArgs)
        {
            // Reset timer
            this.ResetDelayTimer();
        }

        /// <summary>
        /// Will raise the change event as soon as the delay has been elapsed.
        /// </summary>
        /// <param name="sender">The trigger.</param>
        /// <param name="elapsedEventArgs">The elapsed argument.</param>
        private void OnDelayTimerElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // AutoReset is true by default, so without Stop the trigger would go on raising every
            // 300 ms.
            this.delayTimer.Stop();
            // This runs on a thread-pool thread, so Changed subscribers are called away from the
            // dispatcher thread.
            this.RaiseChanged();
        }

        /// <summary>
        /// Resets the delay timer to its initial value.
        /// </summary>
        private void ResetDelayTimer()
        {
            // Stop then Start restarts the full countdown. Changes at 0, 100 and 250 ms raise
            // once, at about 550 ms.
            this.delayTimer.Stop();
            this.delayTimer.Interval = 300;
            this.delayTimer.Start();
        }
    }
}
