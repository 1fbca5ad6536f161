namespace BelneVel.ProjectAnalysis.Triggers
{
    using AtomsServicesInterfaces;
    using Syritia.ObjectStore;

    /// <summary>
    /// Trigger for watching changes of the firmware version property.
    /// </summary>
    /// <seealso cref="DeviceControllerPropertyChangedTrigger" />
    public class FirmwareVersionChangedTrigger : DeviceControllerPropertyChangedTrigger
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareVersionChangedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services object.</param>
        public FirmwareVersionChangedTrigger(
            IObjectStore objectStore,
            IAtomsServices atomsServices)
            : base(objectStore, atomsServices)
        {
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name => "FirmwareVersionChanged";

        /// <summary>
        /// Gets the name of the watched property.
        /// </summary>
        public override string PropertyName => "FirmwareVersion";
    }
}
