/*
 * Describes the motion commands handed to motion execution, and the blocks that group them. Every
 * command exposes only an Id, and its interface type tells which motion kind it is. Motion
 * commands pair a motion-data set with a target description. The data set depends on the
 * interpolation: PTP variants carry JointsMotionData, while LIN, SPL and CIRC variants carry
 * CartesianMotionData. The target description depends on the target's coordinates: Cartesian
 * variants carry an ICartesianTargetDescription, joint variants an IJointsTargetDescription.
 * Trigger, stop-when and constant-velocity commands carry path or delay values in place of a
 * target.
 */
namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    using System.Collections.Generic;
    using BelneVel.Krl2.Contracts;
    using BelneVel.KrlInterpreter.Processing;

    /// <summary>
    /// Tells how the commands in an IMotionCommandBlock are grouped: one motion, a single
    /// non-motion command, or a spline sequence.
    /// </summary>
    public enum BlockType
    {
        SingleMotion,
        Spline,
        PtpSpline,
        PtpSplineBlock,
        SingleCommand,
        SplineBlock
    }

    /// <summary>
    /// Has one member for each command interface below, so code that switches over commands can use
    /// it as a tag.
    /// </summary>
    public enum CommandType
    {
        DistanceTrigger,
        PathTrigger,
        CartesianPtp,
        JointsPtp,
        CartesianLin,
        JointsLin,
        Circ,
        CartesianSPtp,
        JointsSPtp,
        CartesianSLin,
        JointsSLin,
        CartesianSpl,
        JointsSpl,
        SCirc,
        StopWhen,
        ConstantVelocity
    }

    public interface ICartesianLinMotionCommand : IMotionCommand
    {
        IMotionData CartesianMotionData { get; }
        ICartesianTargetDescription CartesianTargetDescription { get; }
    }

    /// <summary>
    /// A Cartesian target reached by point-to-point motion, so it uses joint motion data, not
    /// Cartesian motion data.
    /// </summary>
    public interface ICartesianPtpMotionCommand : IMotionCommand
    {
        IMotionData JointsMotionData { get; }
        ICartesianTargetDescription CartesianTargetDescription { get; }
    }

    public interface ICartesianSLinMotionCommand : IMotionCommand
    {
        IMotionData CartesianMotionData { get; }
        ICartesianTargetDescription CartesianTargetDescription { get; }
    }

    public interface ICartesianSPtpMotionCommand : IMotionCommand
    {
        IMotionData JointsMotionData { get; }
        ICartesianTargetDescription CartesianTargetDescription { get; }
    }

    public interface ICartesianSplMotionCommand : IMotionCommand
    {
        IMotionData CartesianMotionData { get; }
        ICartesianTargetDescription CartesianTargetDescription { get; }
    }

    /// <summary>
    /// Carries a second Cartesian description besides the target. Angle is nullable, so a circle
    /// command may leave it out.
    /// </summary>
    public interface ICircMotionCommand : IMotionCommand
    {
        IMotionData CartesianMotionData { get; }
        ICartesianTargetDescription CartesianTargetDescription { get; }
        ICartesianTargetDescription HelpTargetDescription { get; }
        double? Angle { get; }
    }

    /// <summary>
    /// Path and OnStart fix where along the motion the constant-velocity section applies.
    /// </summary>
    public interface IConstantVelocityMotionCommand : IMotionCommand
    {
        VelocityType ConstantVelocityType { get; }
        double Path { get; }
        bool OnStart { get; }
    }

    public interface IDistanceTriggerMotionCommand : IMotionCommand
    {
        bool OnStart { get; }
        double Delay { get; }
    }

    /// <summary>
    /// A joint-space target reached by linear motion, so it uses Cartesian motion data.
    /// </summary>
    public interface IJointsLinMotionCommand : IMotionCommand
    {
        IMotionData CartesianMotionData { get; }
        IJointsTargetDescription JointsTargetDescription { get; }
    }

    public interface IJointsPtpMotionCommand : IMotionCommand
    {
        IMotionData JointsMotionData { get; }
        IJointsTargetDescription JointsTargetDescription { get; }
    }

    public interface IJointsSLinMotionCommand : IMotionCommand
    {
        IMotionData CartesianMotionData { get; }
        IJointsTargetDescription JointsTargetDescription { get; }
    }

    public interface IJointsSPtpMotionCommand : IMotionCommand
    {
        IMotionData JointsMotionData { get; }
        IJointsTargetDescription JointsTargetDescription { get; }
    }

    public interface IJointsSplMotionCommand : IMotionCommand
    {
        IMotionData CartesianMotionData { get; }
        IJointsTargetDescription JointsTargetDescription { get; }
    }

    /// <summary>
    /// Holds only an identifier. Consumers have to type-test against the derived interfaces to
    /// learn the command's parameters.
    /// </summary>
    public interface IMotionCommand
    {
        int Id { get; }
    }

    /// <summary>
    /// Commands is read-only, so a block's contents are fixed once it has been built.
    /// </summary>
    public interface IMotionCommandBlock
    {
        int Id { get; }
        IReadOnlyList<IMotionCommand> Commands { get; }
    }

    /// <summary>
    /// Unlike the distance trigger, it also has a Path offset, so it can fire at a point along the
    /// path and not only at the start or end.
    /// </summary>
    public interface IPathTriggerMotionCommand : IMotionCommand
    {
        double Path { get; }
        bool OnStart { get; }
        double Delay { get; }
    }

    /// <summary>
    /// The block holds a single MotionData for all of its commands, but each command still carries
    /// its own.
    /// </summary>
    public interface IPtpSplineMotionCommandBlock : IMotionCommandBlock
    {
        IMotionData MotionData { get; }
    }

    public interface ISCircMotionCommand : IMotionCommand
    {
        IMotionData CartesianMotionData { get; }
        ICartesianTargetDescription CartesianTargetDescription { get; }
        ICartesianTargetDescription HelpTargetDescription { get; }
        double? Angle { get; }
    }

    public interface ISplineMotionCommandBlock : IMotionCommandBlock
    {
        IMotionData MotionData { get; }
    }

    /// <summary>
    /// IsConditionFulfilled checks the condition once, while CreateMonitor returns a disposable
    /// monitor that keeps watching it and can raise callbacks.
    /// </summary>
    public interface IStopWhenMotionCommand : IMotionCommand
    {
        double Path { get; }
        bool OnStart { get; }

        bool IsConditionFulfilled();
        IConditionMonitor CreateMonitor();
    }
}
