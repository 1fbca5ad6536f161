/*
 * Translates a Cell model into a tree of generator actions obtained from the injected action
 * manager, and fills each action's properties from the model. CreateActionTree roots the tree at a
 * create-project action and appends children in a fixed order: one subtree per controller, then
 * robo teams, then geometric relations, and finally the tool/base numbering and code generation
 * actions. Each controller subtree holds the supply-voltage, firmware, catalog, machine, axis and
 * component actions built by the private helpers. The enum and voltage converters map model values
 * onto the values the actions expect and throw for members they do not handle, so callers check
 * NotSpecified first.
 */
namespace Landalia.Projector.Logic
{
    using System;
    using System.Linq;
    using JetBrains.Annotations;
    using Landalia.Projector.ActionsCore;
    using Landalia.Projector.ActionsCore.CellAction;
    using Landalia.Projector.ActionsCore.DeviceControllerActions;
    using Landalia.Projector.Model;

    using DeviceControllerActions = Landalia.Projector.ActionsCore.DeviceControllerActions;
    using DeviceControllerEnergySupplyType = Landalia.Projector.ActionsCore.DeviceControllerActions.EnergySupplyType;
    using EnergySupplyType = Landalia.Projector.Model.EnergySupplyType;
    using MotionRelationType = Landalia.Projector.ActionsCore.MotionRelationType;
    using AxisType = Landalia.Projector.ActionsCore.AxisType;

    public class ActionFactory : IActionFactory
    {
        /// <summary>
        /// Source of every action instance placed in the tree; each node's item comes from one
        /// GetAction call on it.
        /// </summary>
        private readonly IGeneratorActionManager actionManager;

        public ActionFactory([NotNull] IGeneratorActionManager generatorActionManager)
        {
            // Rejects null at construction so later GetAction calls never dereference a missing
            // manager.
            if (generatorActionManager == null)
            {
                throw new ArgumentNullException(nameof(generatorActionManager));
            }

            this.actionManager = generatorActionManager;
        }

        public ITree<IGeneratorAction> CreateActionTree(Cell cellModel)
        {
            // The create-project action is the root item, so a parent-first walk of the tree runs
            // it before every other action.
            var root = new Tree<IGeneratorAction>(this.actionManager.GetAction<ICreateProjectAction>());

            // Children are appended in model order, so controller subtrees come before robo teams,
            // relations and the two closing actions in the root's child list.
            foreach (var controller in cellModel.Controllers)
            {
                this.CreateControllerActions(root, controller);
            }

            foreach (var roboTeam in cellModel.RoboTeams)
            {
                this.CreateRoboTeamAction(root, roboTeam);
            }

            foreach (var geometricRelation in cellModel.GeometricRelations)
            {
                this.CreateRelationAction(root, geometricRelation);
            }

            // Added after all controller, team and relation nodes, these two become the last
            // children of the root.
            root.AddNode(this.actionManager.GetAction<ISetToolsAndBasesNumbersAction>());
            root.AddNode(this.actionManager.GetAction<ICodeGenerationAction>());

            return root;
        }

        /// <summary>
        /// Blank or whitespace-only types collapse to null, e.g. "  " yields null while "X1" is
        /// returned unchanged.
        /// </summary>
        internal string GetControllerType(Controller controller)
        {
            return !string.IsNullOrWhiteSpace(controller.ControllerType)
                       ? controller.ControllerType
                       : null;
        }

        /// <summary>
        /// Maps each supported supply voltage member to its volts as an integer, e.g. _400V gives
        /// 400; NotSpecified and any other member reach the default branch and throw, so callers
        /// test for NotSpecified before calling.
        /// </summary>
        internal int GetVoltage(SupplyVoltage supplyVoltage)
        {
            switch (supplyVoltage)
            {
                case SupplyVoltage._200V:
                    return 200;
                case SupplyVoltage._230V:
                    return 230;
                case SupplyVoltage._380V:
                    return 380;
                case SupplyVoltage._400V:
                    return 400;
                case SupplyVoltage._440V:
                    return 440;
                case SupplyVoltage._480V:
                    return 480;
                default:
                    throw new ArgumentOutOfRangeException(nameof(supplyVoltage), supplyVoltage, null);
            }
        }

        /// <summary>
        /// Same mapping for nominal voltages, which also cover 500 to 800 volts; e.g. _675V gives
        /// 675, and NotSpecified throws.
        /// </summary>
        internal int GetVoltage(NominalVoltage nominalVoltage)
        {
            switch (nominalVoltage)
            {
                case NominalVoltage._200V:
                    return 200;
                case NominalVoltage._230V:
                    return 230;
                case NominalVoltage._380V:
                    return 380;
                case NominalVoltage._400V:
                    return 400;
                case NominalVoltage._440V:
                    return 440;
                case NominalVoltage._480V:
                    return 480;
                case NominalVoltage._500V:
                    return 500;
                case NominalVoltage._540V:
                    return 540;
                case NominalVoltage._650V:
                    return 650;
                case NominalVoltage._675V:
                    return 675;
                case NominalVoltage._700V:
                    return 700;
                case NominalVoltage._750V:
                    return 750;
                case NominalVoltage._775V:
                    return 775;
                case NominalVoltage._800V:
                    return 800;
                default:
                    throw new ArgumentOutOfRangeException(nameof(nominalVoltage), nominalVoltage, null);
            }
        }

        /// <summary>
        /// Converts the model's energy supply type to the action-layer enum; only ModelDefault and
        /// EnergyRecovery are mapped and anything else throws.
        /// </summary>
        internal DeviceControllerEnergySupplyType GetEnergySupplyType(EnergySupplyType supplyType)
        {
            switch (supplyType)
            {
                case EnergySupplyType.ModelDefault:
                    return DeviceControllerEnergySupplyType.ModelDefault;

                case EnergySupplyType.EnergyRecovery:
                    return DeviceControllerEnergySupplyType.EnergyRecovery;

                default:
                    throw new ArgumentOutOfRangeException(nameof(supplyType), supplyType, null);
            }
        }

        /// <summary>
        /// Adds up to two nodes under the machine node: a soft-bound action when at least one bound
        /// is set, and an axis-type action when the type is not General.
        /// </summary>
        private void AddAxisActions(ITree<IGeneratorAction> machineNode, Axis axis)
        {
            // Either bound alone is enough and the other is passed on as null, e.g. a lower bound
            // of -170 with no upper bound yields an action carrying only the lower bound.
            if (axis.SoftwareBoundLower != null || axis.SoftwareBoundUpper != null)
            {
                var setSoftBoundAction = this.actionManager.GetAction<ISetSoftBoundAction>();

                setSoftBoundAction.AxisNumber = axis.AxisNumber;
                setSoftBoundAction.SoftwareBoundLower = axis.SoftwareBoundLower;
                setSoftBoundAction.SoftwareBoundUpper = axis.SoftwareBoundUpper;
                machineNode.AddNode(setSoftBoundAction);
            }

            // Skipping General here keeps it out of ConvertEnum, whose switch has no General case
            // and would throw.
            if (axis.AxisType != Model.AxisType.General)
            {
                var action = this.actionManager.GetAction<ISetAxisTypeAction>();
                action.AxisNumber = axis.AxisNumber;
                action.AxisType = this.ConvertEnum(axis.AxisType);
                machineNode.AddNode(action);
            }
        }

        /// <summary>
        /// Returns a nullable type to fit the action's property, though each handled case yields a
        /// value.
        /// </summary>
        private AxisType? ConvertEnum(Model.AxisType candidate)
        {
            switch (candidate)
            {
                case Model.AxisType.Linear:
                    return AxisType.Linear;
                case Model.AxisType.Rotational:
                    return AxisType.Rotational;
                case Model.AxisType.Endless:
                    return AxisType.Endless;
                default:
                    throw new ArgumentOutOfRangeException(nameof(candidate), candidate, null);
            }
        }

        /// <summary>
        /// Maps Linear and Gantry relations; any other member throws.
        /// </summary>
        private MotionRelationType ConvertEnum(Model.MotionRelationType motionRelationType)
        {
            switch (motionRelationType)
            {
                case Model.MotionRelationType.Linear:
                    return MotionRelationType.Linear;
                case Model.MotionRelationType.Gantry:
                    return MotionRelationType.Gantry;
                default:
                    throw new ArgumentOutOfRangeException(nameof(motionRelationType), motionRelationType, null);
            }
        }

        /// <summary>
        /// Builds one controller subtree. The add-device-controller node is created first, and the
        /// other actions become its children in this order: supply voltage (only when specified),
        /// firmware type, firmware version, default catalogs, one node per machine with its axis
        /// nodes beneath it, components proposal, and the fixed controller component.
        /// </summary>
        private void CreateControllerActions(Tree<IGeneratorAction> root, Controller controller)
        {
            var action = this.actionManager.GetAction<IAddDeviceControllerAction>();
            action.Id = controller.Id;
            action.DisplayName = controller.Name;
            action.ControllerType = this.GetControllerType(controller);
            action.FirmwareType = controller.FirmwareType;
            // The generation is passed as its enum member name.
            action.ControllerGeneration = controller.ControllerGeneration.ToString();
            // -1 marks an unspecified supply voltage and avoids calling GetVoltage, which throws
            // on NotSpecified.
            action.SupplyVoltage = controller.SupplyVoltage == SupplyVoltage.NotSpecified
                                       ? -1
                                       : this.GetVoltage(controller.SupplyVoltage);
            // Only the first machine names the robot; a controller without machines yields null.
            action.RobotName = controller.Machines.FirstOrDefault()?.Name;
            var controllerNode = root.AddNode(action);

            // Called with the controller node returned by AddNode, so the voltage and firmware
            // actions attach below the controller and not at the root.
            this.SetSupplyVoltage(controllerNode, controller.SupplyVoltage, controller.NominalVoltage, controller.EnergySupplyType, controller.MinSupplyVoltage, controller.MaxSupplyVoltage);
            this.SetFirmwareType(controllerNode, controller.FirmwareType);
            this.SetFirmwareVersion(controllerNode, controller.FirmwareVersion);

            controllerNode.AddNode(this.actionManager.GetAction<IAddDefaultCatalogsAction>());

            foreach (var machine in controller.Machines)
            {
                var addMachineAction = this.actionManager.GetAction<IAddKinematicMachineAction>();
                addMachineAction.MachineName = machine.Name;
                addMachineAction.Id = machine.Id;
                // Origin and FlangeFrame are copied component by component only when present;
                // otherwise they keep whatever default the action carries.
                if (machine.ParentOffset != null)
                {
                    addMachineAction.Origin = new DeviceControllerActions.Frame
                    {
                        X = machine.ParentOffset.X,
                        Y = machine.ParentOffset.Y,
                        Z = machine.ParentOffset.Z,
                        A = machine.ParentOffset.A,
                        B = machine.ParentOffset.B,
                        C = machine.ParentOffset.C
                    };
                }

                if (machine.FlangeFrame != null)
                {
                    addMachineAction.FlangeFrame = new DeviceControllerActions.Frame
                    {
                        X = machine.FlangeFrame.X,
                        Y = machine.FlangeFrame.Y,
                        Z = machine.FlangeFrame.Z,
                        A = machine.FlangeFrame.A,
                        B = machine.FlangeFrame.B,
                        C = machine.FlangeFrame.C
                    };
                }

                // Axis actions attach beneath this machine's own node, so they follow it when the
                // tree is walked.
                var machineNode = controllerNode.AddNode(addMachineAction);
                foreach (var axis in machine.Axes)
                {
                    this.AddAxisActions(machineNode, axis);
                }
            }

            // Proposal and fixed component are added after all machines, which makes them the
            // controller node's last children.
            var proposal = this.actionManager.GetAction<IComponentsProposalAction>();
            controllerNode.AddNode(proposal);

            var addControllerComponentAction = this.actionManager.GetAction<IAddControllerComponentAction>();
            addControllerComponentAction.ComponentType = "Safety Interface Board SIB Standard (SION-SIB-STD)";
            controllerNode.AddNode(addControllerComponentAction);
        }

        /// <summary>
        /// Relations hang directly under the root and reference parent and child by id.
        /// </summary>
        private void CreateRelationAction(Tree<IGeneratorAction> parent, MotionRelation geometricRelation)
        {
            var action = this.actionManager.GetAction<ICreateMotionRelationAction>();
            action.ParentId = geometricRelation.ParentId;
            action.ChildId = geometricRelation.ChildId;
            action.Type = this.ConvertEnum(geometricRelation.Type);
            parent.AddNode(action);
        }

        /// <summary>
        /// Passes the member id collection straight through; the team action is a direct child of
        /// the root.
        /// </summary>
        private void CreateRoboTeamAction(Tree<IGeneratorAction> root, RoboTeam roboTeam)
        {
            var action = this.actionManager.GetAction<ICreateRoboTeamAction>();
            action.DisplayName = roboTeam.Name;
            action.MemberIds = roboTeam.MemberIds;
            root.AddNode(action);
        }

        /// <summary>
        /// Always adds a firmware version node, even when the version is null or empty.
        /// </summary>
        private void SetFirmwareVersion(ITree<IGeneratorAction> node, string firmwareVersion)
        {
            var action = this.actionManager.GetAction<ISetFirmwareVersionAction>();
            action.FirmwareVersion = firmwareVersion;
            node.AddNode(action);
        }

        /// <summary>
        /// Like SetFirmwareVersion, adds its node unconditionally.
        /// </summary>
        private void SetFirmwareType(ITree<IGeneratorAction> node, string firmwareType)
        {
            var action = this.actionManager.GetAction<ISetFirmwareTypeAction>();
            action.FirmwareType = firmwareType;
            node.AddNode(action);
        }

        /// <summary>
        /// Adds nothing when the supply voltage is NotSpecified. Otherwise the supply voltage is
        /// always set, while nominal, minimum and maximum are set only when specified and keep the
        /// action's defaults otherwise; e.g. supply _400V with nominal _400V and unspecified
        /// minimum and maximum sets 400 and 400 and leaves the other two untouched.
        /// </summary>
        private void SetSupplyVoltage(ITree<IGeneratorAction> node, SupplyVoltage supplyVoltage, NominalVoltage nominalVoltage, EnergySupplyType supplyType, NominalVoltage minNominalVoltage, NominalVoltage maxNominalVoltage)
        {
            if (supplyVoltage == SupplyVoltage.NotSpecified)
            {
                return;
            }

            var action = this.actionManager.GetAction<ISetSupplyVoltageAction>();
            action.SupplyVoltage = this.GetVoltage(supplyVoltage);
            if (nominalVoltage != NominalVoltage.NotSpecified)
            {
                action.NominalVoltage = this.GetVoltage(nominalVoltage);
            }

            if (minNominalVoltage != NominalVoltage.NotSpecified)
            {
                action.MinNominalVoltage = this.GetVoltage(minNominalVoltage);
            }

            if (maxNominalVoltage != NominalVoltage.NotSpecified)
            {
                action.MaxNominalVoltage = this.GetVoltage(maxNominalVoltage);
            }

            // Converted unconditionally, so an energy supply type other than ModelDefault or
            // EnergyRecovery throws here.
            action.EnergySupplyType = this.GetEnergySupplyType(supplyType);

            node.AddNode(action);
        }
    }
}
