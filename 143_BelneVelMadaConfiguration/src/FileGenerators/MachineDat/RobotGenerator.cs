/*
 * Copies a robot's controller machine parameters into a machine data model. CreateRobotEntries
 * fetches the robot's parameter set from IParametersFactory for the current IEnvironmentContext,
 * unwraps each property through IPropertyAccess and assigns it to the model, mostly one field at a
 * time. Alongside those copies, it takes the root frames from the machine services and the main
 * and wrist axis models from the node groups. It also derives the 4- and 5-axis flags from the
 * robot type, an active-axis bitmask from the axis drives, and the axis sequence and workspace
 * settings. GenerateElement(IMachineDatModel) works on the machine given to the five-argument
 * constructor, and the other overload works on the robot passed in.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.KinematicMachineServices;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using System;
using System.Linq;

namespace BelneVel.MadaConfiguration.FileGenerators.MachineDat
{
    public class RobotGenerator : IElementGenerator<IKinematicMachine>
    {
        private readonly IKinematicMachine machine;
        private readonly IMadaServices madaServices;
        private readonly IParametersFactory parametersFactory;
        private readonly IEnvironmentContext environmentContext;
        private readonly IPropertyAccess propertyAccess;

        /// <summary>
        /// This constructor leaves machine unset, so with it only the overload that receives the
        /// robot has a robot to work on.
        /// </summary>
        public RobotGenerator(IMadaServices madaServices, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, IPropertyAccess propertyAccess)
        {
            this.madaServices = madaServices;
            this.parametersFactory = parametersFactory;
            this.environmentContext = environmentContext;
            this.propertyAccess = propertyAccess;
        }

        /// <summary>
        /// Binds the robot that GenerateElement(IMachineDatModel) uses.
        /// </summary>
        public RobotGenerator(IMadaServices madaServices, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, IPropertyAccess propertyAccess, IKinematicMachine machine)
            : this(madaServices, parametersFactory, environmentContext, propertyAccess)
        {
            this.machine = machine;
        }

        /// <summary>
        /// Works on the robot passed in, regardless of any machine given to the constructor.
        /// </summary>
        public void GenerateElement(IKinematicMachine element, IMachineDatModel machineDatModel)
        {
            CreateRobotEntries(element, machineDatModel);
        }

        /// <summary>
        /// Uses the constructor's machine, so it needs the five-argument constructor.
        /// </summary>
        public void GenerateElement(IMachineDatModel machineDatModel)
        {
            CreateRobotEntries(this.machine, machineDatModel);
        }

        private void CreateRobotEntries(IKinematicMachine robot, IMachineDatModel machineDatModel)
        {
            // machineParameters holds property wrappers, not values, so every model field below is
            // read through propertyAccess.GetPropertyValue.
            var machineParameters = parametersFactory.GetParameters<IKinematicMachineParametersKrc>(robot, environmentContext);
            IKinematicMachineServices machineServices = this.madaServices.GetKinematicMachineServices(robot);

            // Model names often differ from parameter names, e.g. ReducedVelocityCartesian comes
            // from RedVelCpc and MaxT1Velocity from VelCpT1. When tracing a value, match it by the
            // right-hand side.
            machineDatModel.IndividualMames = propertyAccess.GetPropertyValue(machineParameters.IndividualMames);
            // The root frames come from the machine services, not from the parameter set.
            SetRootFrame(machineServices, machineDatModel);
            machineDatModel.RedAccDyn = propertyAccess.GetPropertyValue(machineParameters.RedAccDyn);
            machineDatModel.ReducedVelocityCartesian = propertyAccess.GetPropertyValue(machineParameters.RedVelCpc);
            machineDatModel.ReducedAccelerationCartesian = propertyAccess.GetPropertyValue(machineParameters.RedAccCpc);
            machineDatModel.MaxT1Velocity = propertyAccess.GetPropertyValue(machineParameters.VelCpT1);
            machineDatModel.SpeedLimitTeachMode = propertyAccess.GetPropertyValue(machineParameters.SpeedLimitTeachMode);
            machineDatModel.RedJusUeb = propertyAccess.GetPropertyValue(machineParameters.RedJusUeb);
            machineDatModel.CartesianMonitoringFrame = propertyAccess.GetPropertyValue(machineParameters.AccCarTool);
            machineDatModel.CartesianAccelerationLimit = propertyAccess.GetPropertyValue(machineParameters.AccCarLimit);
            machineDatModel.EnableCartesianMonitoring = propertyAccess.GetPropertyValue(machineParameters.AccCarStop);
            machineDatModel.EnableWarmUpFunctionality = propertyAccess.GetPropertyValue(machineParameters.WarmupRedVel);
            machineDatModel.WarmupTime = propertyAccess.GetPropertyValue(machineParameters.WarmupTime);
            machineDatModel.CooldownTime = propertyAccess.GetPropertyValue(machineParameters.CooldownTime);
            machineDatModel.WarmupCurrentLimit = propertyAccess.GetPropertyValue(machineParameters.WarmupCurrLimit);
            machineDatModel.WarmupMinFac = propertyAccess.GetPropertyValue(machineParameters.WarmupMinFac);
            machineDatModel.WarmupSlewRate = propertyAccess.GetPropertyValue(machineParameters.WarmupSlewRate);
            machineDatModel.StTolTime = propertyAccess.GetPropertyValue(machineParameters.StTolTime);
            machineDatModel.TcSym = propertyAccess.GetPropertyValue(machineParameters.TcSym);
            machineDatModel.MinimumConstantTravelPhase = propertyAccess.GetPropertyValue(machineParameters.TmConVel);
            machineDatModel.MaxTcpAcceleration = propertyAccess.GetPropertyValue(machineParameters.AccMa);
            machineDatModel.JerkCp = propertyAccess.GetPropertyValue(machineParameters.JerkCp);
            machineDatModel.JerkOri = propertyAccess.GetPropertyValue(machineParameters.JerkOri);
            machineDatModel.MaximumVelocity = propertyAccess.GetPropertyValue(machineParameters.VelMa);
            machineDatModel.OverrideChangeAcceleration = propertyAccess.GetPropertyValue(machineParameters.AccOv);
            machineDatModel.T1ReductionFactor = propertyAccess.GetPropertyValue(machineParameters.RedT1);
            machineDatModel.PtpDefaultFilter = propertyAccess.GetPropertyValue(machineParameters.DefFltPtp);
            machineDatModel.CartesianDefaultFilter = propertyAccess.GetPropertyValue(machineParameters.DefFltCp);
            machineDatModel.DefaultOverride = propertyAccess.GetPropertyValue(machineParameters.DefOvJog);
            machineDatModel.CommandModeBrakeDelay = propertyAccess.GetPropertyValue(machineParameters.BrkDelCom);
            machineDatModel.ProgramModeBrakeDelay = propertyAccess.GetPropertyValue(machineParameters.BrkDelPro);
            machineDatModel.GearTorqueMonitoring = propertyAccess.GetPropertyValue(machineParameters.GeartorqMon);
            machineDatModel.MaximumNominalAcceleration = propertyAccess.GetPropertyValue(machineParameters.AccActMa);
            machineDatModel.MaximumNominalVelocity = propertyAccess.GetPropertyValue(machineParameters.VelActMa);
            machineDatModel.IllegalSpeed = propertyAccess.GetPropertyValue(machineParameters.IllegalSpeed);
            machineDatModel.EnableIllegalSpeedMonitoring = propertyAccess.GetPropertyValue(machineParameters.MonitorIllegalSpeed);
            machineDatModel.CartesianPositioningWindowTranslation = propertyAccess.GetPropertyValue(machineParameters.InPosCar);
            machineDatModel.CartesianPositioningWindowRotation = propertyAccess.GetPropertyValue(machineParameters.InPosOri);
            machineDatModel.InStillMa = propertyAccess.GetPropertyValue(machineParameters.InStillMa);
            machineDatModel.VelEncCo = propertyAccess.GetPropertyValue(machineParameters.VelEncCo);
            machineDatModel.TlComVal = propertyAccess.GetPropertyValue(machineParameters.TlComVal);
            machineDatModel.EmergencyStopTime = propertyAccess.GetPropertyValue(machineParameters.EmstopTime);
            machineDatModel.Trafoname = propertyAccess.GetPropertyValue(machineParameters.TrafoName);
            machineDatModel.SupplyVoltage = propertyAccess.GetPropertyValue(machineParameters.SupplyVoltage);
            machineDatModel.KinematicClass = propertyAccess.GetPropertyValue(machineParameters.KinematicClass);

            // ProcessAxisGroups throws when the robot has no main axis group. Everything assigned
            // above is then already in the model, and nothing below is written.
            ProcessAxisGroups(robot, machineServices, machineDatModel);

            // The flags follow from the robot type: FourAxisPA sets A4Fix and A5Link true,
            // FiveAxisPA sets A4Fix true and A5Link false, and any other type sets both false.
            var is5Axis = machineServices.IsRobotType(MadaConfiguration.KrcTypes.RobotType.FiveAxisPA);
            var is4Axis = machineServices.IsRobotType(MadaConfiguration.KrcTypes.RobotType.FourAxisPA);

            machineDatModel.A4Fix = is5Axis || is4Axis;
            machineDatModel.A5Link = is4Axis;
            machineDatModel.DisWrp1 = propertyAccess.GetPropertyValue(machineParameters.DisWrp1);
            machineDatModel.DisWrp2 = propertyAccess.GetPropertyValue(machineParameters.DisWrp2);
            machineDatModel.OrientationCheck = propertyAccess.GetPropertyValue(machineParameters.OriCheck);
            machineDatModel.InternalTransformationRobrootToRobot = propertyAccess.GetPropertyValue(machineParameters.Tiroro);
            machineDatModel.HandMountTransformation = propertyAccess.GetPropertyValue(machineParameters.Tx3p3);
            machineDatModel.TransformationHandToFlange = propertyAccess.GetPropertyValue(machineParameters.Tflwp);
            machineDatModel.LengthBaseAxisA = propertyAccess.GetPropertyValue(machineParameters.LengthA);
            machineDatModel.LengthBaseAxisB = propertyAccess.GetPropertyValue(machineParameters.LengthB);
            // Fields such as Dh4, Dh5, DisWrp1 and A4Parallel keep their short controller names
            // and are copied unchanged from the parameters of the same name.
            machineDatModel.Dh4 = propertyAccess.GetPropertyValue(machineParameters.Dh4);
            machineDatModel.Dh5 = propertyAccess.GetPropertyValue(machineParameters.Dh5);
            machineDatModel.ToolLimits = propertyAccess.GetPropertyValue(machineParameters.SrMaxTool);
            machineDatModel.SafeRdcOverrideSafetyFactor = propertyAccess.GetPropertyValue(machineParameters.SrTimeN);
            machineDatModel.A4Parallel = propertyAccess.GetPropertyValue(machineParameters.A4Parallel);
            machineDatModel.ActiveKarMask = propertyAccess.GetPropertyValue(machineParameters.ActiveKarMask);

            // DeltaWorkspace is optional. It is copied only when the wrapper is present and
            // reports Exists; otherwise the model keeps its current value.
            if (machineParameters.DeltaWorkspace != null && machineParameters.DeltaWorkspace.Exists)
            {
                machineDatModel.DeltaWorkspace = propertyAccess.GetPropertyValue(machineParameters.DeltaWorkspace);
            }

            // These three steps run last and each draws on a different source: the axis drives,
            // the parameter list and the workspace list.
            SetActiveAxisMask(machineServices, robot, machineDatModel);
            SetAxisSequence(machineParameters, machineDatModel);
            SetAxesWorkspaces(machineParameters.AxesWorkspaces, machineDatModel);
        }

        private void SetAxisSequence(IKinematicMachineParametersKrc machineParameters, IMachineDatModel model)
        {
            var properties = machineParameters.AxisSequence;
            // AxisSeq holds each property's Value in list order, and an empty list gives an empty
            // array.
            model.AxisSeq = (from property in properties select property.Value).ToArray();
        }

        private void SetRootFrame(IKinematicMachineServices machineServices, IMachineDatModel machineDatModel)
        {
            machineDatModel.RobRoot = machineServices.GetRobRootFrame();
            machineDatModel.ErSysRoot = machineServices.GetErSysFrame();
        }

        private void ProcessAxisGroups(IKinematicMachine robot, IKinematicMachineServices machineServices, IMachineDatModel machineDatModel)
        {
            // Get Mainaxis-Model-Data.
            var mainAxisGroup = machineServices.GetKinematicNodeGroup(KinematicGroupType.MainAxis);

            // A main axis group is required. Without it, the exception names the robot by
            // DisplayName and carries no inner exception.
            if (mainAxisGroup == null)
            {
                throw ExceptionHelper.GetMadaConfigException($"No MainAxis-Model found on Robot: {robot.DisplayName}", (Exception)null);
            }

            var mainAxisParameters = parametersFactory.GetParameters<IKinematicNodeGroupParametersKrc>(mainAxisGroup, environmentContext);
            // The main axis model is read from the group's own parameter set, not from the
            // robot's.
            machineDatModel.MainAxisType = propertyAccess.GetPropertyValue(mainAxisParameters.MainAxisModel);

            // Get Subaxis-Model-Data.
            var wristAxisGroup = machineServices.GetKinematicNodeGroup(KinematicGroupType.WristAxis);

            // A robot without a wrist axis group is written as Wrist1, and the method returns
            // early.
            if (wristAxisGroup == null)
            {
                machineDatModel.WristAxisType = WristAxisModelType.Wrist1;
                return;
            }

            var wristAxisParameters = parametersFactory.GetParameters<IKinematicNodeGroupParametersKrc>(wristAxisGroup, environmentContext);
            machineDatModel.WristAxisType = propertyAccess.GetPropertyValue(wristAxisParameters.WristAxisModel);
        }

        private void SetActiveAxisMask(IKinematicMachineServices machineServices, IKinematicMachine robot, IMachineDatModel machineDatModel)
        {
            // Each active axis sets the bit at its axis index, e.g. active axes at indexes 0, 1
            // and 3 give 1 + 2 + 8 = 11. An axis that is not active leaves its bit clear.
            var activeAxisMask = 0;
            var axes = machineServices.GetAxisSequence();

            foreach (var axis in axes)
            {
                var axisParameters = parametersFactory.GetParameters<IKinematicNodeParametersKrc>(axis, environmentContext);
                var garlatixIndex = machineServices.GetAxisIndex(axis, 0);
                // An axis counts as active only if it has a master drive. JoggingPossible is
                // checked only in that case and only if the property exists, so it can switch a
                // driven axis off but never switch an undriven one on.
                var activeAxis = axis.MasterDrive != null;

                if (activeAxis && propertyAccess.PropertyExists(axisParameters.JoggingPossible))
                {
                    activeAxis = propertyAccess.GetPropertyValue(axisParameters.JoggingPossible);
                }

                if (activeAxis)
                {
                    // Math.Pow returns a double, so the power of two is cast back to int before it
                    // is added.
                    activeAxisMask += (int)Math.Pow(2, garlatixIndex);
                }
            }

            machineDatModel.ActiveAxesMask = activeAxisMask;
        }

        private void SetAxesWorkspaces(AtomsServices.Interfaces.IPropertiesNodeList<IAxesWorkspace> axesWorkspaces, IMachineDatModel machineDatModel)
        {
            // A null or empty list leaves the model's workspaces untouched.
            if (axesWorkspaces == null || axesWorkspaces.Count == 0)
            {
                return;
            }

            // Only the slots named by a workspace entry change, and the others keep their current
            // mode and name.
            var axeWorkSpaces = machineDatModel.AxisWorkspaces;

            foreach (var axisWorkspace in axesWorkspaces)
            {
                // WorkspaceNumber is 1-based: workspace 1 writes slot 0, and workspace 3 writes
                // slot 2.
                axeWorkSpaces[axisWorkspace.WorkspaceNumber.Value - 1].Mode = axisWorkspace.Mode.Value;
                axeWorkSpaces[axisWorkspace.WorkspaceNumber.Value - 1].Name = axisWorkspace.Name.Value;
            }

            // The edited collection is assigned back through the model's setter.
            machineDatModel.AxisWorkspaces = axeWorkSpaces;
        }
    }
}
