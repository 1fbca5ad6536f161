using Syritia.ObjectStore;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.MadaConfiguration.WorkVisual.Triggers
{
    using AtomsServicesInterfaces;

    /// <summary>
    /// Trigger which is triggered when the supply voltage of a device controller is changed.
    /// </summary>
    public class SupplyVoltageChangedTrigger : DeviceControllerPropertyRootChangedTriggerBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atomsServices.</param>
        public SupplyVoltageChangedTrigger(IObjectStore objectStore, IAtomsServices atomsServices) : base(objectStore, atomsServices)
        {
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name
        {
            get { return "SupplyVoltageChanged"; }
        }

        /// <summary>
        /// Gets the device controller property root path.
        /// </summary>
        public override string Path
        {
            get
            {
                // This is relative to the device controller's PropertiesRoot, like the
                // "BrakeTestSettings/..." paths written by the save command, but it is a top-level
                // name with no slash.
                return "SupplyVoltage";
            }
        }
    }
}
