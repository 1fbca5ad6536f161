namespace BelneVel.AtomsServices.Commands.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;
    using Interfaces;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;

    /// <summary>
    /// This command adds a machine to the specified cell and connects the machine to the specified controller as
    /// its active device.
    /// </summary>
    internal class AddKinematicMachinesToControllerCommand : CommandBase, IAddKinematicMachinesToControllerCommand
    {
        private AtomsServices.Interfaces.ICommandProvider commandProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddKinematicMachinesToControllerCommand"/> class.
        /// </summary>
        /// <param name="objectStore">
        /// The object store.
        /// </param>
        /// <param name="cell">
        /// The cell.
        /// </param>
        public AddKinematicMachinesToControllerCommand(IObjectStore objectStore, ICell cell)
            : base(objectStore)
        {
            // A cell given here is kept; DoExecute only falls back to the first cell of the
            // working project when none was set.
            Cell = cell;
            // Geometric connections are on by default; only the three-argument single-machine
            // overload can turn them off.
            CreateGeometricConnections = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddKinematicMachinesToControllerCommand"/> class.
        /// </summary>
        /// <param name="objectStore">
        /// The object store.
        /// </param>
        public AddKinematicMachinesToControllerCommand(IObjectStore objectStore)
            : base(objectStore)
        {
            CreateGeometricConnections = true;
        }

        #region Implementation of IAddKinematicMachinesToControllerCommand

        /// <summary>
        /// Gets the added machines.
        /// </summary>
        /// <value>
        /// The added machines.
        /// </value>
        public IList<IKinematicMachine> AddedMachines { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the geometric connections to other
        /// controllers in the network or team should be created.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the geometric connections should be created otherwise, <c>false</c>.
        /// </value>
        public bool CreateGeometricConnections { get; set; }

        /// <summary>
        /// Gets the cell.
        /// </summary>
        /// <value>
        /// The cell.
        /// </value>
        public ICell Cell { get; private set; }

        /// <summary>
        /// Gets the command name.
        /// </summary>
        /// <value>
        /// The command name.
        /// </value>
        public override string CommandName
        {
            get
            {
                return "BelneVel.AddKinematicMachinesToControllerCommand";
            }
        }

        /// <summary>
        /// Gets the machines.
        /// </summary>
        /// <value>
        /// The machines.
        /// </value>
        public IList<IKinematicMachine> Machines { get; private set; }

        /// <summary>
        /// Gets the parent controller.
        /// </summary>
        /// <value>
        /// The parent controller.
        /// </value>
        public IDeviceController ParentController { get; private set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <param name="parentController">The parent controller.</param>
        /// <param name="machine">The machine.</param>
        /// <param name="createGeometricConnections">if set to <c>true</c> then the geometric connections should be created.</param>
        public void Execute(IDeviceController parentController, IKinematicMachine machine, bool createGeometricConnections)
        {
            ParentController = parentController;
            // Replaces any list from an earlier call, so AddedMachines only reflects the machines
            // of this execution.
            Machines = new List<IKinematicMachine> { machine };
            CreateGeometricConnections = createGeometricConnections;
            Execute();
        }

        /// <summary>
        /// Executes the specified parent controller.
        /// </summary>
        /// <param name="parentController">The parent controller.</param>
        /// <param name="machine">The machine.</param>
        public void Execute(IDeviceController parentController, IKinematicMachine machine)
        {
            Execute(parentController, machine, true);
        }

        /// <summary>
        /// Executes the specified parent controller.
        /// </summary>
        /// <param name="parentController">The parent controller.</param>
        /// <param name="machine">The machine.</param>
        /// <param name="machines">The machines.</param>
        public void Execute(IDeviceController parentController, IKinematicMachine machine, params IKinematicMachine[] machines)
        {
            ParentController = parentController;
            // The first machine goes in front of the params array, so a call with one machine and
            // no extras still yields a list of one.
            Machines = new List<IKinematicMachine>(machines);
            // Inserting at index 0 keeps the machines in argument order, and AddedMachines follows
            // the same order.
            Machines.Insert(0, machine);
            Execute();
        }

        /// <summary>
        /// Executes the specified parent controller.
        /// </summary>
        /// <param name="parentController">The parent controller.</param>
        /// <param name="machines">The machines.</param>
        public void Execute(IDeviceController parentController, IEnumerable<IKinematicMachine> machines)
        {
            ParentController = parentController;
            // The sequence is copied once here, so later changes to the caller's collection do not
            // affect this run.
            Machines = new List<IKinematicMachine>(machines);
            Execute();
        }

        #endregion

        /// <summary>
        /// Gets the command provider.
        /// </summary>
        /// <value>
        /// The command provider.
        /// </value>
        private AtomsServices.Interfaces.ICommandProvider CommandProvider
        {
           get
            {
                // Resolved on first use and cached, so the service is looked up at most once per
                // command instance.
                return commandProvider ?? (commandProvider = ObjectStore.GetService<AtomsServices.Interfaces.ICommandProvider>());
            }
        }

        /// <summary>
        /// Executes the command <see cref="DoExecute"/> of derived classes to define the actual behaviour
        /// of this command.
        /// </summary>
        protected override void DoExecute()
        {
            if (Cell == null)
            {
                // If the working project has no cell, Cell stays null and the Contains check below
                // throws.
                Cell = ObjectStore.Solution.WorkingProject.GetFirstChild<ICell>();
            }
            if (ParentController == null)
            {
                throw new ArgumentException("parentController must not be null");
            }
            if (Machines == null)
            {
                throw new ArgumentException("machines must not be null");
            }

            // An empty list is rejected before any machine is added, so nothing is changed on that
            // input.
            if (Machines.Count <= 0)
            {
                throw new ArgumentException("machines must contain at least 1 machine");
            }

            // Capacity matches the input; one entry is added per machine placed as a kinematic
            // machine, including machines already in the cell.
            AddedMachines = new List<IKinematicMachine>(Machines.Count);

            foreach (var machine in Machines)
            {
                // Defaults to the given machine so that a machine already in the cell is used as
                // it is.
                IKinematicMachine kinematicMachine = machine;

                // add to cell
                if (!Cell.PhysicalObjects.Contains(machine))
                {
                    // Only machines not yet in the cell are placed; the added object replaces the
                    // given machine from here on.
                    var command = CommandProvider.GetCommand<IAddPhysicalObjectToCellCommand>();
                    var firstState = machine.GeometricStates.FirstOrDefault();
                    // The machine is placed at the offset of its first geometric state, or at
                    // Frame.Zero when it has no states.
                    command.Execute(machine, null, firstState?.Offset ?? Frame.Zero);
                    
                    // If the added object is not a kinematic machine this becomes null, and the
                    // machine is skipped.
                    kinematicMachine = command.PhysicalObject as IKinematicMachine;
                    if (kinematicMachine == null)
                    {
                        continue;
                    }
                }
                

                // A machine is detached from its previous controller first, so it belongs to only
                // one controller's active devices.
                if (kinematicMachine != null)
                {
                    // remove from old controller
                    kinematicMachine.Controller?.ActiveDevices.Remove(machine);
                }

                // add to controller
                var addedMachine = ParentController.ActiveDevices.Add(kinematicMachine);
                // The cast assumes ActiveDevices.Add returns the kinematic machine it was given or
                // its stored counterpart.
                AddedMachines.Add((IKinematicMachine)addedMachine);

                // connect compatible objects geometrically
                if (CreateGeometricConnections)
                {
                    // Candidates are taken from the parent controller after the add, excluding the
                    // newly added machine itself.
                    var otherCandidates = ParentController.ActiveDevices.OfType<IPhysicalObject>().Where(o => !o.Equals(addedMachine));
                    var connectCompatibleObjectsCommand = new ConnectGeometricCompatibleObjectsCommand(ObjectStore, addedMachine, otherCandidates);
                    connectCompatibleObjectsCommand.Execute();
                }
            }
        }
    }
}
