/*
 * Diagram node for one member of a coupling group, pairing a kinematic node with its drive, which
 * serves as the base domain object. It supplies the machine and drive captions and the simulation
 * flag that CouplingGroupNodeViewModel combines across its members.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Connections;
using Syritia.ObjectStore;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    public class CouplingNodeViewModel : NodeViewModel
    {
        public CouplingNodeViewModel(IKinematicNode node, IDrive drive, string text, IMadaServices madaServices, IMadaConnectionManager connectionManager) : base(connectionManager, drive)
        {
            Node = node;
            Drive = drive;
            Text = text;
            this.madaServices = madaServices;
        }

        public bool IsSimulated
        {
            get
            {
                // Parameters are fetched again on every read with the services' environment
                // context, so nothing is cached and nothing needs refreshing.
                var parameters = madaServices.ParametersFactory.GetParameters<IDriveParametersKrc>(Drive, madaServices.EnvironmentContext);
                // A missing simulation parameter counts as not simulated. Note that the flag is
                // true only when the mode exists and is On.
                return parameters.MotionDriverSimulation.Exists && parameters.MotionDriverSimulation.Value == DriveSimulationMode.On;
            }
        }

        public string MachineInfo => string.Format("{0}: {1}", Properties.Resources.machine, Drive.GetMachine());

        public string MotorInfo => string.Format("{0}: {1}", Properties.Resources.drive, Drive.DefaultName());

        public IKinematicNode Node { get; private set; }

        public IDrive Drive { get; private set; }

        private readonly IMadaServices madaServices;
    }
}
