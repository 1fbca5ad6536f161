/*
 * Supplies WorkVisual environment details from a device controller: the controller type and a
 * four-part KRC version derived from its firmware string, plus a freely settable kinematic type.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.ViewModel
{
    public class WorkVisualEnvironmentContext : IEnvironmentContext
    {
        private readonly IDeviceController controller;

        public WorkVisualEnvironmentContext(
            [NotNull] IDeviceController controller)
        {
            if (controller == null) throw new System.ArgumentNullException(nameof(controller));
            this.controller = controller;
        }

        public EnvironmentInfo EnvironmentInfo => EnvironmentInfo.WorkVisual;

        public string KrcType => controller.ControllerType;

        public string KinematicType { get; set; }

        public System.Version KrcVersion
        {
            get
            {
                var firmwareVersion = new System.Version(controller.FirmwareVersion);

                return new System.Version(
                    firmwareVersion.Major,
                    firmwareVersion.Minor,
                    firmwareVersion.Revision == -1
                        ? 0
                        : firmwareVersion.Revision,
                    firmwareVersion.Build == -1
                        ? 0
                        : firmwareVersion.Build);
            }
        }
    }
}
