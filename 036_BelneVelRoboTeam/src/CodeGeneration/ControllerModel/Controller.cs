using System.Collections.Generic;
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
            Machines = new List<Machine>();
            Bases = new List<TeamFrame>();
            Tools = new List<TeamFrame>();
            Workspaces = new List<string>();
        }

        public IList<Machine> Machines { get; private set; }

        public IList<TeamFrame> Bases { get; private set; }

        public IList<TeamFrame> Tools { get; private set; }

        /// <summary>The KRL names of the team's work spaces (its semaphores), in order.</summary>
        public IList<string> Workspaces { get; private set; }

        public IDeviceController DeviceController { get; set; }

        public DeviceDescription DeviceDescription { get; private set; }

        public System.Version FirmwareVersion { get; set; }

        public NetworkConfiguration NetworkConfiguration { get; private set; }

        public SafetyConfiguration SafetyConfiguration { get; private set; }

        public TeamConfiguration TeamConfiguration { get; private set; }
    }
}
