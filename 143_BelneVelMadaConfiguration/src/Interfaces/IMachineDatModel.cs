/*
 * Models the Machine.dat parameters as one mutable object. Through IMachineDatParts it brings in
 * the per-axis and per-machine parameter lookups by node, machine or index. On top of those it
 * adds controller-wide settings: masks, brake delays, Cartesian limits and increments, workspaces,
 * jerk and velocity limits, and warm-up values. Alongside the properties it declares
 * InitDefaultMachineDat and Cleanup.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    using Atoms.Kinematic;
    using AtomsServices.KinematicMachineServices;
    using KrcTypes;

    /// <summary>
    /// Defines the Machine.dat file parameters
    /// </summary>
    public interface IMachineDatModel : IMachineDatParts, IDatModel
    {
        bool A4Fix { get; set; }

        A4Parallel A4Parallel { get; set; }

        bool A5Link { get; set; }

        int ActValDif { get; set; }

        /// <summary>
        /// ActiveAxesMask, ActiveCartesianMask and ActiveKarMask are plain ints, and nothing in the
        /// interface keeps them consistent with NumAx or ExternalAxisCount.
        /// </summary>
        int ActiveAxesMask { get; set; }

        int ActiveCartesianMask { get; set; }

        int ActiveKarMask { get; set; }

        /// <summary>
        /// An int here, while IMachineDatAxisParameters.AsyncT1Fast is a bool, so values are not
        /// interchangeable between the two without conversion.
        /// </summary>
        int AsyncT1Fast { get; set; }

        /// <summary>
        /// An int array of unspecified length; do not assume its length matches NumAx.
        /// </summary>
        int[] AxisSeq { get; set; }

        /// <summary>
        /// AxisWorkspaces and CylindricWorkspaces have no fixed length at this level, so check
        /// Length before indexing.
        /// </summary>
        AxisWorkspace[] AxisWorkspaces { get; set; }

        int BrakeMode { get; set; }

        AccCar CartesianAccelerationLimit { get; set; }

        int CartesianDefaultFilter { get; set; }

        Frame CartesianIncrement { get; set; }

        Frame CartesianMonitoringFrame { get; set; }

        double CartesianPositioningWindowRotation { get; set; }

        double CartesianPositioningWindowTranslation { get; set; }

        int CommandModeBrakeDelay { get; set; }

        string ControllerVersion { get; set; }

        double CooldownTime { get; set; }

        CylindricWorkspace[] CylindricWorkspaces { get; set; }

        int DefaultOverride { get; set; }

        DHart Dh4 { get; set; }

        DHart Dh5 { get; set; }

        double DisWrp1 { get; set; }

        double DisWrp2 { get; set; }

        double DseMaximumBrakingResponseTime { get; set; }

        int EmergencyStopTime { get; set; }

        bool EnableCartesianMonitoring { get; set; }

        bool EnableIllegalSpeedMonitoring { get; set; }

        bool EnableWarmUpFunctionality { get; set; }

        Frame ErSysRoot { get; set; }

        ExKin ExKinTypes { get; set; }

        /// <summary>
        /// IMachineDatExtKinParameters.ExternalAxesBrakeDelay is a separate property per machine,
        /// and nothing here ties the two together.
        /// </summary>
        int ExternalAxesBrakeDelay { get; set; }

        /// <summary>
        /// ExternalAxisCount, TrafoAxisCount and NumAx are independent ints; the interface does not
        /// derive any one of them from another.
        /// </summary>
        int ExternalAxisCount { get; set; }

        bool GearTorqueMonitoring { get; set; }

        Frame HandMountTransformation { get; set; }

        int IllegalSpeed { get; set; }

        int InStillMa { get; set; }

        IndividualMames IndividualMames { get; set; }

        Frame InternalTransformationRobrootToRobot { get; set; }

        double JerkCp { get; set; }

        double JerkOri { get; set; }

        KinematicClass KinematicClass { get; set; }

        double LengthBaseAxisA { get; set; }

        double LengthBaseAxisB { get; set; }

        MainAxisModelType MainAxisType { get; set; }

        double MaxT1Velocity { get; set; }

        CP MaxTcpAcceleration { get; set; }

        int MaximumBrakeTime { get; set; }

        JerkStruc MaximumJerk { get; set; }

        int MaximumNominalAcceleration { get; set; }

        int MaximumNominalVelocity { get; set; }

        CP MaximumVelocity { get; set; }

        int MinimumConstantTravelPhase { get; set; }

        int NumAx { get; set; }

        int OrientationCheck { get; set; }

        CP OverrideChangeAcceleration { get; set; }

        /// <summary>
        /// A rectangular two-dimensional array whose row and column counts are not fixed here, so
        /// read them with GetLength(0) and GetLength(1) before indexing.
        /// </summary>
        double[,] PolygonalLineForCartesianBreakDistance { get; set; }

        int ProgramModeBrakeDelay { get; set; }

        int PtpDefaultFilter { get; set; }

        int RedAccDyn { get; set; }

        int RedCalSd { get; set; }

        int RedCalSf { get; set; }

        double RedJusUeb { get; set; }

        double ReducedAccelerationCartesian { get; set; }

        double ReducedVelocityCartesian { get; set; }

        Frame RobRoot { get; set; }

        double SafeRdcOverrideSafetyFactor { get; set; }

        /// <summary>
        /// SingularityRobotResponse and SingularityStatusChange are separate int arrays of
        /// unspecified length.
        /// </summary>
        int[] SingularityRobotResponse { get; set; }

        int[] SingularityStatusChange { get; set; }

        double SpeedLimitTeachMode { get; set; }

        bool Spindle { get; set; }

        int StTolTime { get; set; }

        SupplyVoltage SupplyVoltage { get; set; }

        int T1ReductionFactor { get; set; }

        double TcSym { get; set; }

        int TechMax { get; set; }

        int TlComVal { get; set; }

        MaxTool ToolLimits { get; set; }

        int TrafoAxisCount { get; set; }

        string Trafoname { get; set; }

        Frame TransformationHandToFlange { get; set; }

        int VelEncCo { get; set; }

        int WarmupCurrentLimit { get; set; }

        int WarmupMinFac { get; set; }

        double WarmupSlewRate { get; set; }

        double WarmupTime { get; set; }

        WristAxisModelType WristAxisType { get; set; }

        DeltaWorkspace DeltaWorkspace { get; set; }

        /// <summary>
        /// Takes no arguments and returns nothing, and the interface sets no order relative to
        /// Cleanup.
        /// </summary>
        void InitDefaultMachineDat();

        void Cleanup();
    }
}
