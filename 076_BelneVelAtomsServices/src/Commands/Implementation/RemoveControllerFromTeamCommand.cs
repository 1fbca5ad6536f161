namespace BelneVel.AtomsServices.Commands.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore;
    using Atoms;
    using Atoms.Device;
    using Atoms.Kinematic;
    using Atoms.KinematicMachine;
    using Atoms.PhysicalObject;
    using ExtensionMethods;

    /// <summary>
    /// The RemoveControllerFromTeamCommand removes references to objects from the specified controller
    /// </summary>
    public class RemoveControllerFromTeamCommand : CommandBase, IRemoveControllerFromTeamCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveControllerFromTeamCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public RemoveControllerFromTeamCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        #region Implementation of IRemoveControllerFromTeamCommand

        /// <summary>
        /// Gets or sets the device controller which should be removed from its team and network.
        /// </summary>
        /// <value>
        /// The device controller.
        /// </value>
        public IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Gets a value indicating whether the execution has been successful.
        /// </summary>
        /// <value>
        /// <c>true</c> if the execution has been successful; otherwise, <c>false</c>.
        /// </value>
        public bool Success { get; private set; }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        public void Execute(IDeviceController deviceController)
        {
            DeviceController = deviceController;

            Execute();
        }

        #endregion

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
                return "BelneVel.RemoveControllerFromTeamCommand";
            }
        }

        /// <summary>
        /// Executes the actual behaviour of this command.
        /// </summary>
        protected override void DoExecute()
        {
            // A controller outside any network is left untouched and reports failure.
            if (DeviceController.GetNetwork() == null)
            {
                Success = false;
                return;
            }

            // Both machine lists are taken before any controller is removed from the team or
            // network, since the remote list is built from their memberships.
            var localMachines = GetLocalMachines();
            var remoteMachines = GetRemoteMachines();
            // Remote slaves of local masters are cleaned first, then local slaves of remote
            // masters, so motion links in both directions are cleared.
            RemoveReferencesFromRemoteMachines(remoteMachines, localMachines);

            RemoveReferencesToRemoteMachines(localMachines);

            var removeSemaphoreReferencesCommand = new RemoveSemaphoreReferencesCommand(ObjectStore)
            {
                DeviceController = DeviceController
            };
            removeSemaphoreReferencesCommand.Execute();

            // Team and network membership are removed only after the references that depend on
            // them have been cleared.
            if (DeviceController.Team != null)
            {
                DeviceController.Team.Controllers.Remove(DeviceController);
            }

            if (DeviceController.Network != null)
            {
                DeviceController.Network.Controllers.Remove(DeviceController);
            }

            RemoveSafetyReferences(DeviceController);

            Success = true;
        }

        /// <summary>
        /// Finds the frame references of the specified geometric state that refer to one
        /// of the geometric frames of the specified node.
        /// </summary>
        /// <param name="slaveGeometricState">The slave geometric state.</param>
        /// <param name="masterEndNode">The master end node that contained the required frame(s)</param>
        /// <returns></returns>
        private static IEnumerable<IFrameReference> FindSlaveReference(IGeometricState slaveGeometricState, IKinematicNode masterEndNode)
        {
            // Collects matches into a list first, so the caller can remove frames and references
            // while iterating the result.
            var result = new List<IFrameReference>();
            var masterGeometricFrames = masterEndNode.GeometricFrames;
            foreach (var reference in slaveGeometricState.FrameReferences)
            {                
                if (masterGeometricFrames.Contains(reference.GeometricFrame))
                {
                    result.Add(reference);
                }
            }

            return result;
        }

        private static IGeometricTcp GetRefPin(IEnumerable<IGeometricTcp> toolsTcp)
        {
            foreach (var tcp in toolsTcp)
            {
                // Only the first tool TCP marked with a true "IsRefPin" property counts; null is
                // returned when none is marked.
                if (tcp.ContainsProperty("IsRefPin")
                    && tcp.GetPropertyValue<bool>("IsRefPin"))
                {
                    return tcp;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the tcp reference.
        /// </summary>
        /// <param name="slaveGeometricState">State of the slave geometric.</param>
        /// <param name="refPinMaster">The tcp.</param>
        /// <returns></returns>
        private static ITcpReference GetRefPinReference(IGeometricState slaveGeometricState, IGeometricTcp refPinMaster)
        {
            foreach (var tcpReference in slaveGeometricState.TcpReferences)
            {
                // Compares by reference, so only the exact TCP instance of the master matches.
                if (tcpReference.Tcp == refPinMaster)
                {
                    return tcpReference;
                }
            }

            return null;
        }

        /// <summary>
        ///     Removes the references of the frames of the specified slave which are referenced by LK_BASE from the specified master machine.
        /// </summary>
        private static void RemoveLkBase(IKinematicMachine motionMaster, IKinematicMachine motionSlave)
        {
            // Both machines use their default end node, and the slave's base state is always the
            // first geometric state.
            IKinematicNode masterEndNode = motionMaster.GetDefaultEndnode();
            var masterGeometricFrames = masterEndNode.GeometricFrames;
            var defaultEndNode = motionSlave.GetDefaultEndnode();
            var slaveBaseState = defaultEndNode.GeometricStates[0];
            var foundSlaveReferences = FindSlaveReference(slaveBaseState, masterEndNode);

            foreach (var reference in foundSlaveReferences)
            {
                // The frame is removed from the master and the reference from the slave, so
                // neither side keeps half of the link.
                masterGeometricFrames.Remove(reference.GeometricFrame);
                reference.Remove();
            }
        }

        /// <summary>
        /// Removes the tcp reference.
        /// </summary>
        /// <param name="masterRefPin">The refPin.</param>
        /// <param name="slaveGeometricState">State of the slave geometric.</param>
        private static void RemoveRefPinReference(IGeometricTcp masterRefPin, IGeometricState slaveGeometricState)
        {
            // A master without a ref pin has no TCP reference to remove.
            if (masterRefPin != null)
            {
                var tcpReference = GetRefPinReference(slaveGeometricState, masterRefPin);
                if (tcpReference != null)
                {
                    slaveGeometricState.TcpReferences.Remove(tcpReference);
                }
            }
        }

        /// <summary>
        /// Removes the references of the specified remote machines which are referencing to local machines.
        /// </summary>
        /// <param name="remoteMachines">The remote machines.</param>
        /// <param name="localMachines">The local machines.</param>
        /// <exception cref="System.ArgumentNullException">
        /// remoteMachines
        /// or
        /// localMachines
        /// </exception>
        private static void RemoveReferencesFromRemoteMachines(IEnumerable<IKinematicMachine> remoteMachines, List<IKinematicMachine> localMachines)
        {
            if (remoteMachines == null)
            {
                throw new ArgumentNullException("remoteMachines");
            }

            if (localMachines == null)
            {
                throw new ArgumentNullException("localMachines");
            }

            foreach (var remoteMachine in remoteMachines)
            {
                // Assumes every remote machine has a default end node with at least one geometric
                // state; otherwise indexing throws.
                var slaveBaseState = remoteMachine.GetDefaultEndnode().GeometricStates[0];

                foreach (var localMachine in localMachines)
                {
                    if (remoteMachine.MotionMasters.Contains(localMachine))
                    {
                        RemoveRefPinReference(GetRefPin(localMachine.GetDefaultEndnode().ToolsTcp), slaveBaseState);

                        RemoveLkBase(localMachine, remoteMachine);

                        // Removing the master link last keeps MotionMasters intact while the ref
                        // pin and LK_BASE cleanup still uses it.
                        remoteMachine.MotionMasters.Remove(localMachine);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the references to the specified machines if they are referencing to remote machines.
        /// </summary>
        /// <param name="localMachines">The local machines.</param>
        /// <exception cref="System.ArgumentNullException">localMachines</exception>
        private static void RemoveReferencesToRemoteMachines(IEnumerable<IKinematicMachine> localMachines)
        {
            if (localMachines == null)
            {
                throw new ArgumentNullException("localMachines");
            }

            foreach (var localMachine in localMachines)
            {
                var slaveBaseState = localMachine.GetDefaultEndnode().GeometricStates[0];
                var masters = new List<IKinematicMachine>();
                foreach (var remoteMachine in localMachine.MotionMasters)
                {
                    // Masters on the same controller stay linked; only links to machines of other
                    // controllers are cleared.
                    if (!Equals(remoteMachine.Controller, localMachine.Controller))
                    {
                        RemoveRefPinReference(
                                GetRefPin(remoteMachine.GetDefaultEndnode().ToolsTcp), slaveBaseState);

                        // remove reference to lkBase of master
                        RemoveLkBase(remoteMachine, localMachine);
                        // Masters are collected and removed after the loop because MotionMasters
                        // is being enumerated.
                        masters.Add(remoteMachine);
                    }
                }

                foreach (var master in masters)
                {
                    localMachine.MotionMasters.Remove(master);
                }
            }
        }

        /// <summary>
        /// Removes the safety references.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        private static void RemoveSafetyReferences(IDeviceController deviceController)
        {
            // Resets the safety setup to a standalone state: no slaves or devices, safety id 1 and
            // independent stops.
            deviceController.SafetySlaves.Clear();
            deviceController.SafetyDescription.SafetyDevices.Clear();
            deviceController.SafetyDescription.SafetyId = 1;
            deviceController.SafetyDescription.IndependentEmergencyStop = true;
            deviceController.SafetyDescription.IndependentOperatorSafety = true;
            if (deviceController.SafetyMaster != null)
            {
                // The controller also drops out of its safety master's slave list, so the link is
                // cleared from both sides.
                deviceController.SafetyMaster.SafetySlaves.Remove(deviceController);
            }
        }

        /// <summary>
        /// Gets the local machines.
        /// </summary>
        /// <returns></returns>
        private List<IKinematicMachine> GetLocalMachines()
        {
            var allMachines = new List<IKinematicMachine>();
            // Only kinematic machines count; other active devices carry no motion links.
            foreach (var activeDevice in DeviceController.ActiveDevices)
            {
                if (activeDevice is IKinematicMachine)
                {
                    allMachines.Add(activeDevice as IKinematicMachine);
                }
            }

            return allMachines;
        }

        /// <summary>
        /// Gets the remote machines.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<IKinematicMachine> GetRemoteMachines()
        {
            var allMachines = new List<IKinematicMachine>();
            var deviceControllers = new List<IDeviceController>();
            // A controller in both the network and the team is added twice, so its machines can
            // appear twice in the result.
            if (DeviceController.Network != null)
            {
                deviceControllers.AddRange(DeviceController.Network.Controllers);
            }

            if (DeviceController.Team != null)
            {
                deviceControllers.AddRange(DeviceController.Team.Controllers);
            }

            foreach (var controller in deviceControllers)
            {
                // The controller being removed is skipped, so its own machines never appear as
                // remote.
                if (!Equals(controller, DeviceController))
                {
                    allMachines.AddRange(controller.ActiveDevices.OfType<IKinematicMachine>().Select(activeDevice => activeDevice));
                }
            }

            return allMachines;
        }
    }
}
