namespace BelneVel.MadaConfiguration.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.Krl.CodeGeneration;
    using BelneVel.Krl.CodeGeneration.KrlDataTypes;
    using BelneVel.MadaConfiguration.FileGenerators;
    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.MadaConfiguration.KrcTypes;

    /// <summary>
    ///   The kinematic machine services.
    /// </summary>
    public class KinematicMachineServices : BaseMachineServices
    {
        #region Fields

        private readonly IKinematicRelationsResolver kinematicRelationsResolver;
        private readonly IMadaServices madaServices;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicMachineServices"/> class. 
        /// </summary>
        /// <param name="encapsuledMachine">
        /// The encapsuled machine.
        /// </param>
        /// <param name="madaServices">
        /// The MadaProvider.
        /// </param>
        ///  <param name="parametersFactory">
        /// The factory providing the ability to get specific parameters for this instance.
        /// </param>
        /// <param name="environmentContext">
        /// The environment Context.
        /// </param>
        /// <param name="kinematicRelationsResolver">
        ///   The KinematicRelationsResolver
        /// </param>
        public KinematicMachineServices(
            IKinematicMachine encapsuledMachine,
            IMadaServices madaServices,
            IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext,
            IKinematicRelationsResolver kinematicRelationsResolver)
            : base(encapsuledMachine, parametersFactory, environmentContext)
        {
            this.madaServices = madaServices;
            this.kinematicRelationsResolver = kinematicRelationsResolver;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this kinematic is a base kinematic
        /// </summary>
        public override bool IsBaseKinematic
        {
            get
            {
                return this.kinematicRelationsResolver.IsBaseKinematic();
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Check if this machine contains KRC-Interpolated axes (non FLIR, not auto configured)
        /// </summary>
        /// <returns>
        /// True if this machine contains KRC axes, otherwise false.
        /// </returns>
        public override bool ContainsKrcInterpolatorAxes()
        {
            return ContainsKrcInterpolatorAxes(this.EncapsulatedMachine);
        }

        /// <summary>
        /// gets a ordered collection of KinematicNodes.
        /// Ordered by drive -> parent - child.
        /// </summary>
        /// <returns>
        /// Collection of KinematicNode.
        /// </returns>
        public override IEnumerable<IKinematicNode> GetAxisSequence()
        {
            return this.KinematicMachine.KinematicNodes;
        }

        /// <summary>
        /// Gets all axes with drive.
        /// </summary>
        /// <returns>A list containing all axes which have a drive.</returns>
        public override IEnumerable<IKinematicNode> GetAxisWithDrives()
        {
            // Nodes come in KinematicNodes order. Nodes without a master drive are skipped.
            foreach (var node in this.EncapsulatedMachine.KinematicNodes)
            {
                if (node.MasterDrive != null)
                {
                    yield return node;
                }
            }
        }

        /// <summary>
        /// Gets the drives of the specified machine sorted by the associated axis.
        /// </summary>
        /// <returns>
        /// The sorted list of drives.
        /// </returns>
        public override IEnumerable<IDrive> GetDriveSequence()
        {
            foreach (var node in this.EncapsulatedMachine.KinematicNodes)
            {
                // The drives of each node stay together, in node order.
                foreach (var drive in node.GetDrives())
                {
                    yield return drive;
                }
            }
        }

        public override Frame GetErSysFrame(IKinematicMachine machine)
        {
            var firstKinematic = this.GetKinematicRelationsResolver().GetFirstKinematicBetweenWorldAnd();

            // With no kinematic between world and this one, the ERSYS frame is the zero frame.
            // Otherwise it is that kinematic's full root frame. The machine argument is not used.
            return firstKinematic != null ? this.GetRootFrame(firstKinematic) : new Frame(0, 0, 0, 0, 0, 0);
        }

        public override Frame GetErSysFrame()
        {
            return GetErSysFrame(EncapsulatedMachine);
        }

        public override ExKinType GetExKinType()
        {
            // The checks run in this order: conveyor, disabled trafo, RobRoot kinematic, KRC axes,
            // and then the system number. Reordering them changes the result for machines that
            // match more than one case.
            if (ContainsConveyorNode())
            {
                // CONVEYOR type supersedes any other mechanism.
                return ExKinType.CONVEYOR;
            }

            if (TrafoDisabled())
            {
                // KRC doesn't perform any TRAFO.
                return ExKinType.NONE;
            }

            var kinematicRelationsResolver = this.GetKinematicRelationsResolver();

            // The root kinematic has to be a RobRoot but but doesn't have to be the RobRoot of the complete machine.
            if (kinematicRelationsResolver.IsRobRootKinematic())
            {
                return ExKinType.ERSYS;
            }

            // Machines without KRC controlled axes are exempt from ExKin.
            if (!this.ContainsKrcInterpolatorAxes())
            {
                return ExKinType.NONE;
            }

            // The number can go above 6 when many external machines come before this one, and then
            // this throws.
            return ConvertExternalKinematicSysNumberToExKinType(GetExternalKinematicSysNumber());
        }

        public override ExKinType GetExKinType(IKinematicNode endNode)
        {
            var machine = EncapsulatedMachine;
            var machineEndNodes = machine.GetEndNodes();
            // A node that is not among the end nodes gives -1 here and is rejected below, before
            // any type check. Even a conveyor machine still needs a valid end node.
            var endNodeIndex = machineEndNodes.IndexOf(endNode);

            if (endNodeIndex < 0)
            {
                throw new ArgumentException("Specified node is not an end node of the kinematic.", nameof(endNode));
            }

            if (ContainsConveyorNode())
            {
                // CONVEYOR type supersedes any other mechanism.
                return ExKinType.CONVEYOR;
            }

            if (TrafoDisabled())
            {
                // KRC doesn't perform any TRAFO.
                return ExKinType.NONE;
            }

            var kinematicRelationsResolver = GetKinematicRelationsResolver();

            // The root kinematic has to be a RobRoot but but doesn't have to be the RobRoot of the complete machine.
            if (kinematicRelationsResolver.IsRobRootKinematic())
            {
                return ExKinType.ERSYS;
            }

            // Machines without KRC controlled axes are exempt from ExKin.
            if (!ContainsKrcInterpolatorAxes())
            {
                return ExKinType.NONE;
            }

            // Each end node of a multi-trafo machine gets its own system, counted on from the
            // machine's first number. Example: base number 2 and end node index 1 give 3 (ECSYS).
            // A sum above 6 throws in ConvertExternalKinematicSysNumberToExKinType.
            return ConvertExternalKinematicSysNumberToExKinType(GetExternalKinematicSysNumber() + endNodeIndex);
        }

        /// <summary>
        /// Gets the kinematic node group.
        /// </summary>
        /// <param name="groupType">
        /// The group Type.
        /// </param>
        /// <returns>
        /// The <see cref="IKinematicNodeGroup"/>.
        /// </returns>
        public override IKinematicNodeGroup GetKinematicNodeGroup(KinematicGroupType groupType)
        {
            // With no groups, null is returned before any parameters are fetched. It is also
            // returned when no group's type matches.
            if (this.EncapsulatedMachine.KinematicNodeGroups.Count <= 0)
            {
                return null;
            }

            foreach (var group in this.EncapsulatedMachine.KinematicNodeGroups)
            {
                var groupParameter = this.ParametersFactory.GetParameters<IKinematicNodeGroupParametersKrc>(group, this.EnvironmentContext);
                // Groups are checked in collection order, and the first one of the requested type
                // is returned.
                if (groupParameter.GroupType.Value == groupType)
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the kinematic relations resolver.
        /// </summary>
        /// <returns>
        /// The <see cref="IKinematicRelationsResolver"/>.
        /// </returns>
        public override IKinematicRelationsResolver GetKinematicRelationsResolver()
        {
            return this.kinematicRelationsResolver;
        }

        /// <summary>
        /// Determines the index of the specified machine sorted by its position in the kinematic chain.
        /// </summary>
        /// <param name="baseIndex">
        /// The base index with which the returned machine index has to be increased.
        /// </param>
        /// <param name="ignoreRobot">
        /// Specifies whether robot machines will be counted or not.
        /// </param>
        /// <returns>
        /// The index of the machine within the kinematic chain.
        /// </returns>
        public override int GetKrcMachineIndex(int baseIndex = 0, bool ignoreRobot = false)
        {
            // Exit in case the controller isn't set.
            if (this.EncapsulatedMachine.Controller == null)
            {
                // With no controller, 0 is returned even when baseIndex is not 0.
                return 0;
            }

            var kinematicMachines = this.madaServices.GetKinematicMachineSequence(this.EncapsulatedMachine.Controller);
            // The sequence comes from the machine's own controller, so this check only fails when
            // the service returned an inconsistent sequence.
            if (!kinematicMachines.Contains(this.EncapsulatedMachine))
            {
                throw new InvalidOperationException("KinematicMachine is no child of the specified DeviceController");
            }

            // Four slots beyond the machine count are reserved in advance. Multi-trafo machines
            // can add more than one entry each.
            var list = new List<IKinematicMachine>(kinematicMachines.Count + 4);
            foreach (var machine in kinematicMachines)
            {
                bool machineIsRobot = machine.IsRobot;
                if (machineIsRobot)
                {
                    if (!ignoreRobot)
                    {
                        list.Add(machine);
                    }
                }
                else if (!machine.KinematicNodes.All(n => !IsKrcNode(n)))
                {
                    // A multi-trafo machine fills one slot per end node, so a machine after it is
                    // shifted by that many. IndexOf returns the first slot of this machine.
                    int nodeCount = machine.IsMultiTrafoKinematic() ? machine.GetEndNodes().Count : 1;

                    for (var i = 0; i < nodeCount; i++)
                    {
                        list.Add(machine);
                    }
                }
            }

            // A robot left out because ignoreRobot is set is not in the list. IndexOf then gives
            // -1, and the result is baseIndex - 1.
            return list.IndexOf(EncapsulatedMachine) + baseIndex;
        }

        public override int GetMachineIndex(int baseIndex = 0, bool ignoreRobot = false)
        {
            // There is no null-controller check here, unlike GetKrcMachineIndex and
            // GetMachineNumber.
            var kinematicMachines = this.madaServices.GetKinematicMachineSequence(this.EncapsulatedMachine.Controller);
            if (!kinematicMachines.Contains(this.EncapsulatedMachine))
            {
                throw new InvalidOperationException("KinematicMachine is no child of the specified DeviceController");
            }

            var machineIndex = kinematicMachines.IndexOf(this.EncapsulatedMachine) + baseIndex;
            if (ignoreRobot)
            {
                // This subtracts the robot count of the whole controller, wherever the robots
                // stand in the sequence. It matches the index without robots only when all robots
                // come first.
                machineIndex -= this.madaServices.GetRobotCount(this.EncapsulatedMachine.Controller);
            }

            return machineIndex;
        }

        public override int GetMachineNumber()
        {
            // Exit in case the controller isn't set.
            if (this.EncapsulatedMachine.Controller == null)
            {
                return 0;
            }

            // All kinematic machines without the robot kinematic.
            var kinematicMachines = this.madaServices
                .GetKinematicMachineSequence(this.EncapsulatedMachine.Controller)
                .Where(x => !x.IsRobot)
                .ToList();

            // The robot kinematic machine itself is assigned the number 0.
            if (this.IsRobot())
            {
                return 0;
            }

            if (!kinematicMachines.Contains(this.EncapsulatedMachine))
            {
                throw new InvalidOperationException(
                    "KinematicMachine is no child of the specified DeviceController");
            }

            // Non-robot machines are numbered from 1 in sequence order, so the first external
            // machine is 1.
            return kinematicMachines.IndexOf(this.EncapsulatedMachine) + 1;
        }

        /// <summary>
        /// Gets the frame from the robot root to the kinematic root relative to the kinematic root.
        /// If the machine does not have a robot root, the dummy frame is returned.
        /// </summary>
        /// <param name="machine">The kinematic machine.</param>
        /// <returns>The first frame of the physical roots.</returns>
        public override Frame GetRobRootFrame(IKinematicMachine machine)
        {
            // The robot root is the root of the first kinematic between world and the given kinematic.
            var robRootKinematic = GetKinematicRelationsResolver().GetFirstKinematicBetweenWorldAnd();

            // Note that the roots are defined in relation to the world, but the frame declared
            // in the RobCor data record is expected to be a relative frame between roots.
            if (robRootKinematic != null)
            {
                var machineRootFrame = GetRootFrame(robRootKinematic);
                // Only the rotation about Z of the RobRoot kinematic's root is kept. Translation
                // and the A and B angles are dropped to 0.
                var relativeFrame = new Frame(0, 0, 0, 0, 0, machineRootFrame.C);
                return relativeFrame;
            }

            // With no kinematic between world and this one, the machine's own root frame, from
            // geometric state 0, is used as is.
            return GetRootFrame(machine);
        }

        public override Frame GetRobRootFrame()
        {
            return GetRobRootFrame(EncapsulatedMachine);
        }

        /// <summary>
        /// Gets the root frame stored within the geometric state.
        /// </summary>
        /// <returns>The root frame.</returns>
        public override Frame GetRootFrame()
        {
            return GetRootFrame(EncapsulatedMachine);
        }

        /// <summary>
        /// Gets the root frame stored within the geometric state.
        /// </summary>
        /// <param name="machine">The kinematic machine instance.</param>
        /// <returns>The root frame.</returns>
        /// <seealso cref="BaseMachineServices.GetRootFrame()"/>
        public override Frame GetRootFrame(IKinematicMachine machine)
        {
            // The first geometric state holds the root offset. A machine with no geometric states
            // throws here.
            return machine.GeometricStates[0].Offset;
        }

        public override bool HasDynamicModelConfigured()
        {
            var robCorParameter = this.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(this.KinematicMachine, this.EnvironmentContext);
            // With no RobCor content there is nothing to parse, so no dynamic model is assumed.
            if (!robCorParameter.RobCorContent.Exists)
            {
                return false;
            }

            var robCor = new KrlModuleModelWrapper();
            // The path is set before InitByString so the wrapper knows which module the content
            // belongs to.
            robCor.Path = new FilePathProvider().GetPath(ConfigFiles.RobCorDat);
            robCor.InitByString(robCorParameter.RobCorContent.Value);

            // If either adaptive acceleration or the optimised move is set to anything other than
            // NONE, the machine counts as having a dynamic model. Both variables must be in the
            // RobCor content.
            bool adaptiveAccEnabled = robCor.GetVariable<KrlEnumerationClass>("$ADAP_ACC").GetValue() != "NONE";
            return adaptiveAccEnabled || robCor.GetVariable<KrlEnumerationClass>("$OPT_MOVE").GetValue() != "NONE";
        }

        /// <summary>
        /// Determines if the kinematic encapsulated by this <see cref="KinematicMachineServices"/> instance is of landalia robot.
        /// </summary>
        /// <returns>
        /// True if it is a landalia robot, otherwise false.
        /// </returns>
        public override bool IsLandaliaRobot()
        {
            if (!this.IsRobot())
            {
                return false;
            }

            // Vendor matching ignores case and uses the invariant culture. Either of the two
            // vendor strings counts.
            if ("BelneVel GmbH".Equals(this.KinematicMachine.Vendor, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return "LANDALIA".Equals(this.KinematicMachine.Vendor, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines if there are parameters present in the kinematic machine of the instance indicating that the ramp stop feature was approved by LANDALIA or any other customer.
        /// </summary>
        /// <returns>
        /// True if the ramp stop feature is available, otherwise false.
        /// </returns>
        public override bool IsRampStopApproved()
        {
            var robCorParameter = this.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(this.KinematicMachine, this.EnvironmentContext);
            // A missing parameter set means not approved. Either the vendor flag or the customer
            // flag is enough.
            if (robCorParameter == null)
            {
                return false;
            }

            return robCorParameter.RampStopApproved.Value || robCorParameter.RampStopCustomerApproved.Value;
        }

        /// <summary>
        /// Determines whether <see cref="IKinematicMachineServices"/> represents a robot of a specific type.
        /// </summary>
        /// <param name="robotType">
        /// The type of the robot to check for.
        /// </param>
        /// <returns>
        /// <c>true</c> if <see cref="IKinematicMachineServices"/> represents a robot and the type is matching.
        /// </returns>
        public override bool IsRobotType(RobotType robotType)
        {
            if (!this.IsRobot())
            {
                return false;
            }

            // Nodes without a master drive are passive axes. The PA variants are told apart by
            // which of the six nodes lack a drive.
            int masterDrivesCount = 0;
            int nodeCount = 0;

            foreach (var node in this.EncapsulatedMachine.KinematicNodes)
            {
                if (node.MasterDrive != null)
                {
                    masterDrivesCount++;
                }

                nodeCount++;
            }

            switch (robotType)
            {
                case RobotType.SixAxes:
                    {
                        return nodeCount == 6 && masterDrivesCount == 6;
                    }

                case RobotType.FiveAxisPA:
                    {
                        // GetKinematicNode(3) must be the one undriven node for the five-axis
                        // variant. The count checks run first, so this is reached only with
                        // exactly six nodes.
                        return nodeCount == 6 && masterDrivesCount == 5 && GetKinematicNode(3).MasterDrive == null;
                    }

                case RobotType.FourAxisPA:
                    {
                        // The four-axis variant needs nodes 3 and 4 both undriven.
                        return nodeCount == 6 && masterDrivesCount == 4
                               && GetKinematicNode(3).MasterDrive == null
                               && GetKinematicNode(4).MasterDrive == null;
                    }

                case RobotType.Scara:
                    {
                        // Not yet supported - don't throw an exception as clients will use this method for checking.
                        return false;
                    }

                case RobotType.Delta:
                    {
                        // Not yet supported - don't throw an exception as clients will use this method for checking.
                        return false;
                    }

                case RobotType.None:
                    {
                        // Not yet supported - don't throw an exception as clients will use this method for checking.
                        return false;
                    }

                // Any RobotType value not listed above throws.
                default:
                    {
                        throw new ArgumentOutOfRangeException(nameof(robotType));
                    }
            }
        }

        /// <summary>
        /// Determine whether this kinematic is a RobRootKinematic
        /// </summary>
        public override bool IsRobRootKinematic()
        {
            return this.GetKinematicRelationsResolver().IsRobRootKinematic();
        }

        #endregion

        #region Methods

        private static ExKinType ConvertExternalKinematicSysNumberToExKinType(int index)
        {
            switch (index)
            {
                case 1:
                    return ExKinType.EASYS;
                case 2:
                    return ExKinType.EBSYS;
                case 3:
                    return ExKinType.ECSYS;
                case 4:
                    return ExKinType.EDSYS;
                case 5:
                    return ExKinType.EESYS;
                case 6:
                    return ExKinType.EFSYS;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private bool ContainsConveyorNode()
        {
            // A missing machine or properties root means no conveyor, so the type falls through to
            // the other checks.
            if (this.EncapsulatedMachine == null)
            {
                return false;
            }

            var propertiesRoot = this.EncapsulatedMachine.PropertiesRoot;
            if (propertiesRoot == null)
            {
                return false;
            }

            return propertiesRoot.ContainsNode(KnownPropertiesNodes.Conveyor);
        }

        /// <summary>
        /// Check if this machine contains KRC-Interpolated axes (non FLIR, not auto configured)
        /// </summary>
        /// <param name="machine">the machine</param>
        /// <returns>true, if there are KRC axes contained</returns>
        private bool ContainsKrcInterpolatorAxes(IKinematicMachine machine)
        {
            return machine.KinematicNodes.Any(n => this.madaServices.GetKinematicNodeService(n).IsKrcInterpolatorAxis());
        }

        private bool IsKrcNode(IKinematicNode node)
        {
            var parameters = this.madaServices.ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(node, this.madaServices.EnvironmentContext);
            // A node with no interpolator parameter counts as KRC-interpolated by default.
            return !parameters.Interpolator.Exists || parameters.Interpolator.Value == "KRC";
        }

        /// <summary>
        /// Tests if the kinematic transformation by the KRC is not @Disabled.
        /// </summary>
        /// <returns>
        /// True, if disabled (not enabled).
        /// </returns>
        /// <remarks>
        /// If there is not disabled flag set at all, then this method assumes that 
        /// the kinematic transformation is present.
        /// </remarks>
        private bool TrafoDisabled()
        {
            var robPropertyParameters = this.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(this.EncapsulatedMachine, this.EnvironmentContext);
            // Only an existing flag set to true disables the trafo. A missing flag means the trafo
            // is present.
            return robPropertyParameters.TrafoDisabled.Exists && robPropertyParameters.TrafoDisabled.Value;
        }

        private int GetExternalKinematicSysNumber()
        {
            var kinematicMachines = madaServices.GetKinematicMachineSequence(EncapsulatedMachine.Controller);

            // Numbering of external kinematic systems, 1 to 6 as mapped by
            // ConvertExternalKinematicSysNumberToExKinType. Only machines before this one in the
            // controller sequence count, and robots and RobRoot kinematics are skipped. A
            // multi-trafo machine takes one number per end node. Example: one ordinary KRC machine
            // and then a multi-trafo machine with two end nodes come before this one, so 1 + 1 + 2
            // gives 4 (EDSYS).
            int number = 1; // Index starts at 1 since 0 is reserved for EROOT_T
            foreach (var machine in kinematicMachines)
            {
                if (machine == EncapsulatedMachine)
                {
                    return number;
                }

                IKinematicMachineServices services = madaServices.GetKinematicMachineServices(machine);
                if (!services.IsRobot() && !services.IsRobRootKinematic())
                {
                    // A machine with no nodes at all still takes a number, as does one with at
                    // least one KRC interpolator axis. A machine whose nodes are all non-KRC
                    // interpolated takes none.
                    if (ContainsKrcInterpolatorAxes(machine) || !machine.KinematicNodes.Any())
                    {
                        number += machine.IsMultiTrafoKinematic() ? machine.GetEndNodes().Count : 1;
                    }
                }
            }

            // Reached only when this machine is missing from the sequence. The result is then one
            // past the last counted number.
            return number;
        }

        #endregion
    }
}
