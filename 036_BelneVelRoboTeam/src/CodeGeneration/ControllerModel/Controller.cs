using BelneVel.Atoms.Device;

namespace BelneVel.RoboTeam.CodeGeneration.ControllerModel
{
    /// <summary>
    /// A controller as the RoboTeam code generation sees it: the pre-build steps fill it, the build steps
    /// write the files from it.
    /// </summary>
    public class Controller
    {
        public Controller()
        {
            DeviceDescription = new DeviceDescription();
            NetworkConfiguration = new NetworkConfiguration();
            SafetyConfiguration = new SafetyConfiguration();
            TeamConfiguration = new TeamConfiguration();
        }

        public IDeviceController DeviceController { get; set; }

        public DeviceDescription DeviceDescription { get; private set; }

        public System.Version FirmwareVersion { get; set; }

        public NetworkConfiguration NetworkConfiguration { get; private set; }

        public SafetyConfiguration SafetyConfiguration { get; private set; }

        public TeamConfiguration TeamConfiguration { get; private set; }
    }
}
