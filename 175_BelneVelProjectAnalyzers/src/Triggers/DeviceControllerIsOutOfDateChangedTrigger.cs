using Syritia.ObjectStore;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if the <see cref="DeviceControllerPropertyChangedTrigger.PropertyName"/> property has changed of all device controllers.
    /// </summary>
    public class DeviceControllerIsOutOfDateChangedTrigger : DeviceControllerPropertyChangedTrigger
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllerIsOutOfDateChangedTrigger"/> class.
        /// </summary>
        /// <param name="objectStore">The object store containing all device controllers.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public DeviceControllerIsOutOfDateChangedTrigger(IObjectStore objectStore, IAtomsServices atomsServices)
            : base(objectStore, atomsServices)
        {
        }

        /// <inheritdoc/>
        public override string Name => "DeviceControllerIsOutOfDateChangedTrigger";

        /// <inheritdoc/>
        public override string PropertyName => "IsOutOfDate";
    }
}
