namespace BelneVel.AtomsServices.Commands
{
    using System.Linq;
    using Syritia.ObjectStore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;

    /// <summary>
    /// Command for removing all references to a team inside a cell.
    /// </summary>
    public class RemoveRoboTeamReferencesCommand : CommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveRoboTeamReferencesCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public RemoveRoboTeamReferencesCommand(IObjectStore objectStore) : base(objectStore)
        {
        }

        /// <summary>
        /// Gets or sets the cell to remove the team references from.
        /// </summary>
        /// <value>
        /// The cell.
        /// </value>
        public ICell Cell { get; set; }

        /// <summary>
        /// Gets or sets the machine to remove the references from.
        /// </summary>
        /// <value>
        /// The machine.
        /// </value>
        public IKinematicMachine Machine { get; set; }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>
        /// The name of the command.
        /// </value>
        public override string CommandName
        {
            get
            {
                return "BelneVel.RemoveRoboTeamReferencesCommand";
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            // Cell and Machine must both be set. This first step removes the machine's own motion
            // masters.
            foreach (var motionMaster in this.Machine.MotionMasters.ToList())
            {
                new RemoveMotionMasterCommand(this.ObjectStore, this.Machine) { MotionMaster = motionMaster }.Execute();
            }

            // Next, every machine in the cell that lists this machine as motion master is detached
            // from it. Only machines attached as active devices of a cell controller are found.
            foreach (IDeviceController controller in this.Cell.DeviceControllers)
            {
                foreach (IActiveDevice device in controller.ActiveDevices)
                {
                    IKinematicMachine machine = device as IKinematicMachine;
                    if (machine != null && machine.MotionMasters.Contains(this.Machine))
                    {
                        new RemoveMotionMasterCommand(this.ObjectStore, machine) { MotionMaster = this.Machine }.Execute();
                    }
                }
            }
        }
    }
}
