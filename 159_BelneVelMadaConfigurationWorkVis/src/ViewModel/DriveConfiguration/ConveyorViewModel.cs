/*
 * View model for a kinematic machine node in the drive configuration. It takes its display text
 * and image from the domain object and uses the object's stored properties to decide whether the
 * position tracker and fast measuring ports are shown.
 */
using System.Windows.Media;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Connections;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
    public class ConveyorViewModel : NodeViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConveyorViewModel"/> class.
        /// </summary>
        /// <param name="conveyor">The conveyor.</param>
        /// <param name="connectionManager">The connection manager.</param>
        public ConveyorViewModel(IKinematicMachine conveyor,
                                IMadaConnectionManager connectionManager) :
            base(connectionManager, conveyor)
        {
            Text = conveyor.DefaultName();
        }

        public ImageSource ImageSource
        {
            get
            {
                return DomainObject.GetImageSource();
            }
        }

        public bool ShowPositionTrackerPort
        {
            get
            {
                return NeedsPositionTracker();
            }
        }

        public bool ShowFastMeasuringPort
        {
            get
            {
                return NeedsFastMeasuring();
            }
        }

        private bool NeedsPositionTracker()
        {
            // A missing property counts as required, so the port is shown unless the property
            // exists and is false.
            return !DomainObject.PropertiesRoot.ContainsProperty("Mada/PositionTrackerRequired") ||
                    DomainObject.PropertiesRoot.GetValue<bool>("Mada/PositionTrackerRequired");
        }

        private bool NeedsFastMeasuring()
        {
            // An explicit fast measuring flag wins; without it the port follows the position
            // tracker rule. For example, with only Mada/PositionTrackerRequired set to false both
            // ports are hidden, and with neither property set both are shown.
            if(DomainObject.PropertiesRoot.ContainsProperty("Mada/FastMeasuringRequired"))
            {
                return DomainObject.PropertiesRoot.GetValue<bool>("Mada/FastMeasuringRequired");
            }
            return NeedsPositionTracker();
        }
    }
}
