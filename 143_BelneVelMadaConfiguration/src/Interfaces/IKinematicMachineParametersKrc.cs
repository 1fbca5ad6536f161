using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Parameters;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// KRC parameter set for a whole kinematic machine. It repeats IParameters for the same reason
    /// as the drive interface. The complexity suppression only reflects the long property list.
    /// Several values are documented with ranges or units in their summaries, and the integer
    /// properties do not enforce those ranges: AccActMa and VelActMa lie between 1 and the Max of
    /// AccMa or VelMa, IllegalSpeed is a factor of the IPO cycle, and InPosCar is given in mm.
    /// Callers that write these values must keep the ranges themselves, because the types accept
    /// any int or double.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
        Justification = "Interface mit vielen property Definitionen ist ok")]
    public interface IKinematicMachineParametersKrc : IKinematicMachineParameters, IParameters
    {
        #region A4Config

        /// <summary>
        /// A4 parallel configuration of the machine, as a typed structure.
        /// </summary>
        IProperty<A4Parallel> A4Parallel { get; }

        #endregion

        #region ACC

        /// <summary>
        /// Gets actual configurable max acceleration multiplier. Value between 1 and AccMa.Max.
        /// </summary>
        IProperty<int> AccActMa { get; }

        /// <summary>
        /// Gets Configurable Cartesian acceleration limits. 
        /// </summary>
        /// <remarks>
        /// Default configuration has no effect since values are above the maximum screen setting ranges.
        /// </remarks>
        IProperty<AccCar> AccCarLimit { get; }

        /// <summary>
        /// Gets or sets the 'Active acceleration limits' flag. If set to true KRC will stop robot if load exceeds configured limits AccCarLimit.
        /// </summary>
        IProperty<bool> AccCarStop { get; }

        /// <summary>
        /// Gets AccCarTool.
        /// </summary>
        IProperty<Atoms.Kinematic.Frame> AccCarTool { get; }

        /// <summary>
        /// Gets maximum acceleration dependent on current load configuration. Contains properties: Adis, Trq100, Trq30, Trq60 and Trq90.
        /// </summary>
        IProperty<CP> AccMa { get; }

        /// <summary>
        /// Gets values to calculate acceleration and jerk for all axes depending on requested override value.
        /// </summary>
        IProperty<CP> AccOv { get; }

        #endregion ACC

        /// <summary>
        /// ActiveKarMask Displays what further control modules will be active for the configured robot/axis group. Possible car modules are polishing modules, allowing polishing tools to be triggered from KRC. If no configuration is active, the value is 0.
        /// </summary>
        IProperty<int> ActiveKarMask { get; }

        #region AxesWorkspaces configuration parameters

        /// <summary>
        /// Axis workspace definitions, one node per workspace. Adding or removing a workspace
        /// changes the node list, not a single value.
        /// </summary>
        IPropertiesNodeList<IAxesWorkspace> AxesWorkspaces { get; }

        /// <summary>
        /// Ordered list of integer axis entries. The order carries meaning, so appending and
        /// reordering entries are different edits.
        /// </summary>
        IPropertiesList<IProperty<int>> AxisSequence { get; }

        #endregion AxesWorkspaces configuration parameters

        /// <summary>
        /// Gets BrakeTest maximal safety factor. Maximum deviations between two measured brake angles depending on brake size.
        /// </summary>
        IProperty<string> BrakeTestMaxSafetyFactor { get; }

        #region Brake-management

        /// <summary>
        /// Brake management value kept as a raw integer; its meaning is not encoded in the type.
        /// </summary>
        IProperty<int> BrkDelCom { get; }
        /// <summary>
        /// Brake management value kept as a raw integer.
        /// </summary>
        IProperty<int> BrkDelEx { get; }
        /// <summary>
        /// Brake management value kept as a raw integer.
        /// </summary>
        IProperty<int> BrkDelPro { get; }
        /// <summary>
        /// Brake mode kept as a raw integer, not an enum, so no value is rejected by the type.
        /// </summary>
        IProperty<int> BrkMode { get; }

        #endregion Brake-management

        /// <summary>
        /// Script or executable for Clocking of Feld and Stator voltage for synchronous or clocked motors.
        /// </summary>
        IProperty<string> ClockingVoltage { get; }

        #region Closed loop controller

        /// <summary>
        /// Gets setting for closed loop controller type for given configuration.
        /// </summary>
        IProperty<ControlParameterEnumKrc> ControlParameter { get; }

        #endregion Closed loop controller

        /// <summary>
        /// Setting for thermal monitoring. Time to cool down the motor to 50% of rated temperature.
        /// </summary>
        IProperty<double> CooldownTime { get; }

        #region Default velocity setting

        /// <summary>
        /// Setting for default velocity in percent for cp.
        /// </summary>
        IProperty<int> DefFltCp { get; }

        /// <summary>
        /// Setting for default velocity in percent for ptp.
        /// </summary>
        IProperty<int> DefFltPtp { get; }

        /// <summary>
        /// Setting for default jog override value in percent.
        /// </summary>
        IProperty<int> DefOvJog { get; }

        #endregion Default velocity setting

        /// <summary>
        /// Gets additional configurable workspaces for KRC5 Delta robots.
        /// </summary>
        IProperty<DeltaWorkspace> DeltaWorkspace { get; }

        /// <summary>
        /// Gets Denavit Hartenberg parameters for generic robots to calculate kinematics of all models.
        /// </summary>
        IProperty<string> DenavitHartenbergParameters { get; }

        /// <summary>
        /// Gets Denavit Hartenberg parameters for external axes. Currently necessary for Soke robot only.
        /// </summary>
        IProperty<DHart> Dh4 { get; }

        /// <summary>
        /// Gets Denavit Hartenberg parameters for external axes. Currently necessary for Soke robot only.
        /// </summary>
        IProperty<DHart> Dh5 { get; }

        /// <summary>
        /// Gets the distances between markers on the measurement marker bar.
        /// </summary>
        IProperty<double> DisWrp1 { get; }

        /// <summary>
        /// Gets the distances between markers on the measurement marker bar.
        /// </summary>
        IProperty<double> DisWrp2 { get; }

        /// <summary>
        /// Gets dynamic model platform data. XML-file with platform data for dynamic model. Available only with enabled software Collision Detection.
        /// </summary>
        IProperty<string> DynamicModelPlatformData { get; }

        #region DYN configuration parameters

        /// <summary>
        /// DYN data as an ordered list of doubles; entries are identified by position only, so
        /// reordering changes meaning.
        /// </summary>
        IPropertiesList<IProperty<double>> DynDat { get; }

        #endregion DYN configuration parameters

        /// <summary>
        /// Gets EmestopTime. Trigger delay for emergency stop error notification in minutes.
        /// </summary>
        IProperty<int> EmstopTime { get; }

        /// <summary>
        /// Gets a value indicating whether GeartorqMon.
        /// </summary>
        IProperty<bool> GeartorqMon { get; }

        /// <summary>
        /// Gets discrete observation of wrong controller behavior and stop robot for safety. Factor from IPO cycle time between 10 and 20 milliseconds.
        /// </summary>
        IProperty<int> IllegalSpeed { get; }

        /// <summary>
        /// Gets MultiTrafo.
        /// </summary>
        IProperty<bool> MultiTrafo { get; }

        /// <summary>
        /// Gets IndividualMames.
        /// </summary>
        IProperty<IndividualMames> IndividualMames { get; }

        /// <summary>
        /// Gets allowed translative deviation in mm for reaching the preprogrammed target point in CP motion.
        /// </summary>
        IProperty<double> InPosCar { get; }

        /// <summary>
        /// Gets allowed rotative deviation in mm for reaching the preprogrammed target point in CP motion.
        /// </summary>
        IProperty<double> InPosOri { get; }

        /// <summary>
        /// Gets tolerance range for stillstand monitoring
        /// </summary>
        IProperty<int> InStillMa { get; }

        /// <summary>
        /// Returns true if robot is experimental. This parameter will prevent show robot in LANDALIA| Sim.
        /// </summary>
        IProperty<bool> IsExperimental { get; }

        /// <summary>
        /// Gets the maximum jerk translatory limit in m/s^3.
        /// </summary>
        IProperty<double> JerkCp { get; }

        /// <summary>
        /// Gets  maximum jerk rotatory limit in rad/s^3.
        /// </summary>
        IProperty<double> JerkOri { get; }

        #region Kinematic type

        /// <summary>
        /// Kinematic class of the machine, typed as an enum.
        /// </summary>
        IProperty<KinematicClass> KinematicClass { get; }

        #endregion Kinematic type

        /// <summary>
        /// Gets the LDP data.
        /// </summary>
        IProperty<string> LdpData { get; }

        /// <summary>
        /// Gets the Length of the measurement marker bar A in mm.
        /// </summary>
        IProperty<double> LengthA { get; }

        /// <summary>
        /// Gets the Length of the measurement marker bar B in mm.
        /// </summary>
        IProperty<double> LengthB { get; }

        /// <summary>
        /// Gets machine mounting variants.
        /// </summary>
        IProperty<MachineMontageVariantsInfo> MachineMontageVariants { get; }

        /// <summary>
        /// Gets the machine mounting. For conventional fasten variants.
        /// </summary>
        IProperty<string> MachineOrientation { get; }

        /// <summary>
        /// Gets configuration which power modules are to be connected at startup within the system. Y0 for floor Y1 for ceiling, Y2, for table, Y3, ground carriage or overhead trolley, Y9 with no power module.
        /// </summary>
        IProperty<string> MdlCtlDataDrvIni { get; }

        /// <summary>
        /// Gets the file name of model and control data
        /// </summary>
        IProperty<string> ModelControlledFileName { get; }

        /// <summary>
        /// Gets a value indicating whether MonitorIllegalSpeed.
        /// </summary>
        IProperty<bool> MonitorIllegalSpeed { get; }

        /// <summary>
        /// Gets file drive.ini with all the configuration parameters for motion axes.
        /// </summary>
        IProperty<string> MotionDrvCommonContent { get; }

        /// <summary>
        /// Gets file drv_0.ini with all the configuration parameters for axes 1 + external ones, KSS does not have an internal knowledge about it and doesn't know, which configuration belongs to which axis.Only important fact about them, axis with index 0 must have drv_0.ini, with index 1- drv_1.ini etc.
        /// </summary>
        IProperty<string> MotionDrvContent { get; }

        /// <summary>
        /// Gets Orientation overload correction for IPOFDelay =2.
        /// </summary>
        IProperty<int> OriCheck { get; }

        /// <summary>
        /// Gets a value indicating whether RampStopApproved.
        /// </summary>
        IProperty<bool> RampStopApproved { get; }

        /// <summary>
        /// Gets a value indicating whether RampStopCustomerApproved.
        /// </summary>
        IProperty<bool> RampStopCustomerApproved { get; }

        /// <summary>
        /// Gets reduction factor for axis acceleration, active only with non-21ms IPO cycle configuration.
        /// </summary>
        IProperty<double> RedAccCpc { get; }

        /// <summary>
        /// Gets  reduction of axis acceleration for special dynamic operation.
        /// </summary>
        IProperty<int> RedAccDyn { get; }

        /// <summary>
        /// Gets pseudo distance for singularity compensation movements with 1 ms IPO-cycle time.
        /// </summary>
        IProperty<double> RedJusUeb { get; }

        /// <summary>
        /// Gets  percentage velocity and acceleration reduction of the over all transitional velocity. Few axes are monitored over the allowed rotational velocity.
        /// </summary>
        IProperty<int> RedT1 { get; }

        /// <summary>
        /// Gets factor for velocity and acceleration reduction per all axes for CPC special operation.
        /// </summary>
        IProperty<double> RedVelCpc { get; }

        /// <summary>
        /// Ballast resistor pack to use. NOTE: 'A17' = required pack size is less than 'A17', 'A18' = required pack size is equal 'A17' but less 'A18'.
        /// </summary>
        IProperty<int> RequiredBallastResistorPack { get; }

        /// <summary>
        /// Gets intermediate circuit voltage is to be used (either General [=1] or Single Phase [=2])
        /// </summary>
        IProperty<int> RequiredIntermediateCircuitVoltage { get; }

        /// <summary>
        /// Gets robot calibration data.
        /// </summary>
        IProperty<string> RobCorContent { get; }

        /// <summary>
        /// Gets setting for singularity management method.
        /// </summary>
        IProperty<int> SingulPos1 { get; }

        /// <summary>
        /// Gets setting for singularity management method.
        /// </summary>
        IProperty<int> SingulPos2 { get; }

        /// <summary>
        /// Gets setting for singularity management method.
        /// </summary>
        IProperty<int> SingulPos3 { get; }

        /// <summary>
        /// Gets reduction of axis iolation and maximum axis velocity for safe operation.
        /// </summary>
        IProperty<double> SpeedLimitTeachMode { get; }

        /// <summary>
        /// Gets maximum rated values for the current TJACK0…TJACK3 for KR C1.
        /// </summary>
        IProperty<MaxTool> SrMaxTool { get; }

        /// <summary>
        /// Minimum NST specification for the braking path determination {100 % NST| 150 % NST 200 % NST}
        /// </summary>
        IProperty<double> SrTimeN { get; }

        /// <summary>
        /// Gets maximum permissible duration of motion in a particular position.
        /// </summary>
        IProperty<int> StTolTime { get; }

        /// <summary>
        /// Gets the supply file name
        /// </summary>
        IProperty<string> SupplyFileName { get; }

        /// <summary>
        /// Gets filename of supply servo (supply customer)
        /// </summary>
        IProperty<string> SupplyServoFileName { get; }

        /// <summary>
        /// Gets the supply type
        /// </summary>
        IProperty<string> SupplyType { get; }

        /// <summary>
        /// Gets the required voltages. Nominal value of the grid voltage for all axes.
        /// </summary>
        IProperty<SupplyVoltage> SupplyVoltage { get; }

        /// <summary>
        /// Gets synchronous compensation coefficien (level of constraints from synchronisation).
        /// </summary>
        IProperty<double> TcSym { get; }

        /// <summary>
        /// Gets  time constant to monitor TecMax error message in ms.
        /// </summary>
        IProperty<int> TechMax { get; }

        /// <summary>
        /// Gets tool data rotation matrix.
        /// </summary>
        IProperty<Atoms.Kinematic.Frame> Tflwp { get; }

        /// <summary>
        /// Gets original industrial robot data. Force sensor coordinate system in relation to flange orientation.
        /// </summary>
        IProperty<Atoms.Kinematic.Frame> Tiroro { get; }

        /// <summary>
        /// Gets favored time for optimal velocity override control of the available position control cycle.
        /// </summary>
        IProperty<int> TlComVal { get; }

        /// <summary>
        /// Gets time constant for velocity monitoring super ordinate compared to drive controller.
        /// </summary>
        IProperty<int> TmConVel { get; }

        /// <summary>
        /// Gets a value indicating whether TrafoDisabled.
        /// </summary>
        IProperty<bool> TrafoDisabled { get; }

        /// <summary>
        /// Gets TrafoName.
        /// </summary>
        IProperty<string> TrafoName { get; }

        /// <summary>
        /// Gets describes the transformation from the adaptor flange coordinate system to the tip of the tool.
        /// </summary>
        IProperty<Atoms.Kinematic.Frame> Tx3p3 { get; }

        #region DynamicModel configuration parameters

        /// <summary>
        /// Whether the dynamic model is used. It relates to DynamicModelPlatformData, which its
        /// summary describes as available only with collision detection.
        /// </summary>
        IProperty<bool> UseDynamicModel { get; }

        #endregion DynamicModel configuration parameters

        /// <summary>
        /// Gets actual velocity multiplier for configuration. Value between 1 and VelMa.Max
        /// </summary>
        IProperty<int> VelActMa { get; }

        /// <summary>
        /// Gets transitional velocity coefficient (used on PTP or CP motion) in percent.
        /// </summary>
        IProperty<double> VelCpT1 { get; }

        /// <summary>
        /// Gets precomputing for rotating trafos.
        /// </summary>
        IProperty<int> VelEncCo { get; }

        /// <summary>
        /// Gets  maximum velocity values for each robot axis.
        /// </summary>
        IProperty<CP> VelMa { get; }

        /// <summary>
        /// Gets limitation of the current (in Ampere) during warm up procedure.
        /// </summary>
        IProperty<int> WarmupCurrLimit { get; }

        /// <summary>
        /// Gets reduction for overall jertk during warm up procedure.
        /// </summary>
        IProperty<int> WarmupMinFac { get; }

        /// <summary>
        /// Gets a value indicating whether WarmupRedVel.
        /// </summary>
        IProperty<bool> WarmupRedVel { get; }

        /// <summary>
        /// Gets limitation for motion axes velocity during warm up procedure.
        /// </summary>
        IProperty<double> WarmupSlewRate { get; }

        /// <summary>
        /// Gets motion duration without NST reduction during warm up procedure.
        /// </summary>
        IProperty<double> WarmupTime { get; }

        #region config Mames

        /// <summary>
        /// Mames1 to Mames12 are twelve separate double values with no list form, so each index
        /// must be read and written by its own property. Compare the per-node Mames in
        /// IKinematicNodeParametersKrc.
        /// </summary>
        IProperty<double> Mames1 { get; }
        IProperty<double> Mames2 { get; }
        IProperty<double> Mames3 { get; }
        IProperty<double> Mames4 { get; }
        IProperty<double> Mames5 { get; }
        IProperty<double> Mames6 { get; }
        IProperty<double> Mames7 { get; }
        IProperty<double> Mames8 { get; }
        IProperty<double> Mames9 { get; }
        IProperty<double> Mames10 { get; }
        IProperty<double> Mames11 { get; }
        IProperty<double> Mames12 { get; }

        #endregion config Mames
    }
}
