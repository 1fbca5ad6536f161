/*
 * Defines the data model and driver contract for motion execution. Positions are built in layers:
 * IAxis and IE6Axis for joint values, and IFrame, IPos, IE3Pos and IE6Pos for Cartesian values,
 * with every component nullable. Targets, motion data, approximation and circle modes describe a
 * single motion. IMotionExecution receives command blocks, controls the path and raises events.
 * Each IMotionFeature interface is a separate capability that an execution object can implement on
 * its own.
 */
namespace BelneVel.KrlInterpreter.MotionExecution
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BelneVel.KrlInterpreter.MotionExecution.Commands;
    using BelneVel.KrlInterpreter.MotionExecution.FunctionGenerator;
    using BelneVel.KrlInterpreter.Processing.SystemCalls; using Types;

    /// <summary>
    /// Every component is nullable, so a joint position may specify only some of the axes.
    /// </summary>
    public interface IAxis
    {
        double? A1 { get; }
        double? A2 { get; }
        double? A3 { get; }
        double? A4 { get; }
        double? A5 { get; }
        double? A6 { get; }
    }

    /// <summary>
    /// Together with IE3Axis and IAxis this gives twelve nullable values: A1 to A6, E1 to E3 and E4
    /// to E6.
    /// </summary>
    public interface IE6Axis : IE3Axis
    {
        double? E4 { get; }
        double? E5 { get; }
        double? E6 { get; }
    }

    public interface IJointsTargetDescription : IMotionTargetDescription
    {
        IE6Axis Target { get; }
    }

    /// <summary>
    /// Each flag switches on one separate restriction, so any mix of them can be active at the same
    /// time.
    /// </summary>
    public interface ISplineVelocityRestrictions
    {
        bool OrientationVelocityActivated { get; }
        bool CartesianAccelerationActivated { get; }
        bool OrientationAccelerationActivated { get; }
        bool CartesianJerkActivated { get; }
        bool OrientationJerkActivated { get; }
        bool RobotAxesAccelerationActivated { get; }
        bool RobotAxesJerkActivated { get; }
        bool ExternalAxesAccelerationActivated { get; }
        bool ExternalAxesJerkActivated { get; }
    }

    /// <summary>
    /// Base and tool appear both as frames and as numbers, so a consumer can resolve the frame
    /// directly or by its index.
    /// </summary>
    public interface ICartesianTargetDescription : IMotionTargetDescription
    {
        IE6Pos Target { get; }
        IFrame BaseFrame { get; }
        int BaseNumber { get; }
        IFrame ToolFrame { get; }
        int ToolNumber { get; }
    }

    /// <summary>
    /// Orientation and each external axis E1 to E6 get their own nullable setting, so axes left
    /// null can be handled apart from those that are set.
    /// </summary>
    public interface ICircAuxiliaryPointMode
    {
        CircAuxiliaryPointOrientation? Ori { get; }
        CircAuxiliaryPointOrientation? E1 { get; }
        CircAuxiliaryPointOrientation? E2 { get; }
        CircAuxiliaryPointOrientation? E3 { get; }
        CircAuxiliaryPointOrientation? E4 { get; }
        CircAuxiliaryPointOrientation? E5 { get; }
        CircAuxiliaryPointOrientation? E6 { get; }
    }

    public interface ICircMode
    {
        ICircAuxiliaryPointMode AuxiliaryPoint { get; }
        ICircTargetPointMode TargetPoint { get; }
    }

    public interface ICircTargetPointMode
    {
        CircTargetPointOrientation? Ori { get; }
        CircTargetPointOrientation? E1 { get; }
        CircTargetPointOrientation? E2 { get; }
        CircTargetPointOrientation? E3 { get; }
        CircTargetPointOrientation? E4 { get; }
        CircTargetPointOrientation? E5 { get; }
        CircTargetPointOrientation? E6 { get; }
    }

    /// <summary>
    /// CVel and CPtp are integers, while CDis and COri are doubles. All four are nullable, so only
    /// the criteria that were set carry values.
    /// </summary>
    public interface ICont
    {
        int? CVel { get; }
        int? CPtp { get; }
        double? CDis { get; }
        double? COri { get; }
    }

    public interface IE3Axis : IAxis
    {
        double? E1 { get; }
        double? E2 { get; }
        double? E3 { get; }
    }

    public interface IE3Pos : IPos
    {
        double? E1 { get; }
        double? E2 { get; }
        double? E3 { get; }
    }

    /// <summary>
    /// An IE6Pos is also an IPos and an IFrame, so it can be passed wherever a frame is expected.
    /// </summary>
    public interface IE6Pos : IE3Pos
    {
        double? E4 { get; }
        double? E5 { get; }
        double? E6 { get; }
    }

    /// <summary>
    /// Unlike IExternalBaseFrameSupplement below, this has an Offset and ApplicationData but no
    /// motion driver.
    /// </summary>
    public interface IExternalBaseDescription
    {
        IFrame Root { get; }
        string DeviceName { get; }
        IFrame Offset { get; }
        int ShiftFrame { get; }
        bool IsAbsolute { get; }
        IReadOnlyDictionary<string, object> ApplicationData { get; }
    }

    /// <summary>
    /// MotionDriver is an IMotionDriverCallResolver, the same type that ISystemCallManager
    /// registers and looks up by device name.
    /// </summary>
    public interface IExternalBaseFrameSupplement : ICloneable
    {
        IFrame Root { get; }
        string DeviceName { get; }
        int ShiftFrame { get; }
        bool IsAbsolute { get; }
        IMotionDriverCallResolver MotionDriver { get; }
    }

    public interface IExternalKinematicFrameSupplement : ICloneable
    {
        IFrame KinematicOffset { get; }
        string KinematicName { get; }
        string Type { get; }
        IFrame TransformationA1Root { get; }
        IFrame TransformationA2A1 { get; }
        IFrame TransformationA3A2 { get; }
        IFrame TransformationFlangeA3 { get; }
        IFrame TransformationMeasurementPinFlange { get; }
    }

    public interface ILinkedKinematicFrameSupplement : ICloneable
    {
        IFrame KinematicOffset { get; }
        string IpAddress { get; }
        string Type { get; }
        int CooperationIndex { get; }
    }

    /// <summary>
    /// Supplement is the only settable member and is typed as object. The three frame-supplement
    /// interfaces above are all ICloneable, matching the frame's own ICloneable.
    /// </summary>
    public interface IFrame : ICloneable
    {
        double? A { get; }
        double? B { get; }
        double? C { get; }
        double? X { get; }
        double? Y { get; }
        double? Z { get; }
        object Supplement { get; set; }
    }

    public interface IInertia
    {
        double? X { get; }
        double? Y { get; }
        double? Z { get; }
    }

    public interface ILoadData
    {
        double? M { get; }
        IFrame Cm { get; }
        IInertia J { get; }
    }

    /// <summary>
    /// Every member is read-only except CartesianJerk. The per-axis arrays and the external-axis
    /// count tie their sizes to the numbers of axes.
    /// </summary>
    public interface IMotionData
    {
        int AdvanceValue { get; }
        ILoadData Load { get; }
        ILoadData LoadA1 { get; }
        ILoadData LoadA2 { get; }
        ILoadData LoadA3 { get; }
        int NumberOfAxes { get; }
        int NumberOfExternalAxes { get; }
        ICont Apo { get; }
        int Filter { get; }
        double CartesianAcceleration { get; }
        double CartesianVelocity { get; }
        double CartesianJerk { get; set; }
        InterpolationMode IpoMode { get; }
        double Ori1Acceleration { get; }
        double Ori1Velocity { get; }
        double Ori2Acceleration { get; }
        double Ori2Velocity { get; }
        double OriJerk { get; }
        OrientationType OrientationType { get; }
        CircType CircType { get; }
        CircMode CircMode { get; }
        double[] AxisAccelerations { get; }
        double[] AxisVelocities { get; }
        double[] AxisJerk { get; }
        double[] AxisGearJerk { get; }
        int ExternalAxesToIgnore { get; }
        IMotionSync MotionSynchronization { get; }
    }

    /// <summary>
    /// Work is submitted through Execute with a whole block, and results come back through the
    /// events. BrakePath returns a Task, so the caller can await the brake finishing.
    /// </summary>
    public interface IMotionExecution : IDisposable
    {
        event EventHandler<ErrorsOccurredEventArgs> ErrorsOccurred;
        event EventHandler<EventsOccurredEventArgs> EventsOccurred;
        event EventHandler<MessagesOccurredEventArgs> MessagesOccurred;
        event EventHandler<PositionChangedEventArgs> PositionChanged;
        event EventHandler<TargetReachedEventArgs> TargetReached;

        void Continue();
        void Stop();
        void Reset();
        Task BrakePath(BrakeMode brakeMode);
        void ContinuePath();
        IE6Pos GetCurrentCartesianPosition();
        IE6Axis GetCurrentJointPositions();
        void Execute(IMotionCommandBlock motionBlock);
    }

    /// <summary>
    /// Each Wait call has a matching Stop call, so a blocked wait can be released from another
    /// thread. ForceNextTarget is an event the implementation raises.
    /// </summary>
    public interface IMotionFeatureAdvanceRunHandling
    {
        event EventHandler ForceNextTarget;
        void WaitForMotionAdvance();
        void StopWaitForMotionAdvance();
        void WaitForCompletedMotion();
        void StopWaitForCompletedMotion();
    }

    public interface IMotionFeatureDistanceDataProvider
    {
        event EventHandler DistanceChanged;
        DistanceValues GetDistanceValues();
    }

    public interface IMotionFeatureDynamicLin
    {
        int GetDynamicLinMode();
        void SetDynamicLinMode(int value);
    }

    public interface IMotionFeatureExternalBase
    {
        IReadOnlyDictionary<string, object> GetExternalBaseApplicationData(IFrame baseFrame, ExternalBaseMode mode);
    }

    public interface IMotionFeatureFunctionGenerator
    {
        void InitializeFunctionGenerators(IEnumerable<IFunctionGeneratorParameterSet> parameterSets);
        void UpdateFunctionGenerators(FunctionGeneratorUpdateReason updateReason, IFunctionGeneratorParameterSet parameterSet);
    }

    public interface IMotionFeatureFunctionGeneratorDataProvider
    {
        event EventHandler TechValuesChanged;
        double[] GetTechValues();
    }

    /// <summary>
    /// Modes are handled as strings. GetSupportedMotionModes lists the names that SetMotionMode can
    /// be given.
    /// </summary>
    public interface IMotionFeatureMotionMode
    {
        IReadOnlyList<string> GetSupportedMotionModes();
        string GetCurrentMotionMode();
        void SetMotionMode(string motionMode);
    }

    public interface IMotionFeaturePalletizingMode
    {
        PalletizingMode GetDefaultPalletizingMode();
        void SetPalletizingMode(PalletizingMode value);
    }

    public interface IMotionFeaturePositionCalculation
    {
        /// <summary>
        /// The two methods are inverses: one converts a Cartesian position into joints, the other
        /// joints into a Cartesian position, both using the same tool, base and interpolation mode.
        /// </summary>
        IE6Axis GetJointsPosition(IE6Pos position, IFrame toolFrame, IFrame baseFrame,
            InterpolationMode interpolationMode);

        IE6Pos GetCartesianPosition(IE6Axis position, IFrame toolFrame, IFrame baseFrame,
            InterpolationMode interpolationMode);
    }

    public interface IMotionFeatureProgramEnd
    {
        void ProgramEnd();
    }

    public interface IMotionFeatureSpeedOverride
    {
        /// <summary>
        /// The bool mode and the velocity are passed together, so one call sets both.
        /// </summary>
        void SetApplicationVelocity(bool mode, double velocity);
        void SetSpeedOverride(double newSpeed);
    }

    public interface IMotionFeatureSplineMotionProfile
    {
        SplineMotionProfile GetCurrentSplineMotionProfile();
        void SetSplineMotionProfile(SplineMotionProfile splineMotionProfile);
    }

    public interface IMotionFeatureSplineVelocityRestrictions
    {
        ISplineVelocityRestrictions GetVelocityRestrictions();
        void SetVelocityRestrictions(ISplineVelocityRestrictions value);
    }

    /// <summary>
    /// StopRobot returns a bool result. IsRobotStoppedChanged signals when IsRobotStopped changes,
    /// and ReleaseRobotStop undoes a stop.
    /// </summary>
    public interface IMotionFeatureStopRobot
    {
        event EventHandler IsRobotStoppedChanged;

        bool IsRobotStopped { get; }

        bool StopRobot(RobotStopType type);

        void ReleaseRobotStop();
    }

    /// <summary>
    /// Robots lists the cooperating robots, each with its own CooperationIndex, next to a
    /// CooperationBitMask.
    /// </summary>
    public interface IMotionSync : ICloneable
    {
        string SyncId { get; }
        int CooperationBitMask { get; }
        IReadOnlyList<ICooperationRobot> Robots { get; }
    }

    public interface ICooperationRobot
    {
        int CooperationIndex { get; }
        string RobotName { get; }
        string IpAddress { get; }
        IDictionary<string, object> Metadata { get; }
    }

    /// <summary>
    /// All three members are settable, so a description can be adjusted after it is created.
    /// </summary>
    public interface IMotionTargetDescription
    {
        ApproximationCriteria Approximation1 { get; set; }
        ApproximationCriteria Approximation2 { get; set; }
        TargetType TargetType { get; set; }
    }

    public interface IPos : IFrame
    {
        int? S { get; }
        int? T { get; }
    }

    /// <summary>
    /// Is itself an IMotionExecution and also exposes OriginalMotion, another IMotionExecution.
    /// </summary>
    public interface ISubmitMotionExecution : IMotionExecution
    {
        IMotionExecution OriginalMotion { get; }
    }
}
