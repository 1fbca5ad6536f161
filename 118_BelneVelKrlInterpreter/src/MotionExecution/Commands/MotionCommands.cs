using System;
using System.Linq;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Provides helper methods for motion commands.
    /// </summary>
    public static class MotionCommands
    {
        #region [Factory Methods]

        /// <summary>
        /// Creates a single motion motion block.
        /// </summary>
        /// <param name="id">The identifier of the block.</param>
        /// <param name="command">The motion command that belongs to the block.</param>
        /// <returns>
        /// A <see cref="ISingleMotionMotionCommandBlock"/> describing a single motion motion block.
        /// </returns>
        public static ISingleMotionMotionCommandBlock SingleMotionBlock(int id, IMotionCommand command)
        {
            // The command is wrapped in a one-element block. A null command is rejected by the
            // block constructor with an ArgumentNullException.
            return new SingleMotionMotionCommandBlock(id, command);
        }

        /// <summary>
        /// Creates a spline block.
        /// </summary>
        /// <param name="id">The identifier of the block.</param>
        /// <param name="motionData">The motion data that applies to all commands of the spline block.</param>
        /// <param name="commands">A sequence of motion commands to be added to the spline block.</param>
        /// <returns>
        /// A <see cref="ISplineMotionCommandBlock"/> describing the spline block.
        /// </returns>
        public static ISplineMotionCommandBlock SplineBlock(int id, IMotionData motionData, IEnumerable<IMotionCommand> commands)
        {
            // ToList takes a snapshot of the sequence when the block is created, so later changes
            // to the source do not reach the block. A null sequence throws an
            // ArgumentNullException here, and an empty sequence gives a block with zero commands.
            return new SplineMotionCommandBlock(id, motionData, commands.ToList());
        }

        /// <summary>
        /// Creates a PTP spline block.
        /// </summary>
        /// <param name="id">The identifier of the block.</param>
        /// <param name="motionData">The motion data that applies to all commands of the PTP spline block.</param>
        /// <param name="commands">A sequence of motion commands to be added to the spline block.</param>
        /// <returns>
        /// A <see cref="IPtpSplineMotionCommandBlock"/> describing the PTP spline block.
        /// </returns>
        public static IPtpSplineMotionCommandBlock PtpSplineBlock(int id, IMotionData motionData, IEnumerable<IMotionCommand> commands)
        {
            // Snapshot semantics match SplineBlock: the sequence is copied into a list now, a null
            // sequence throws, and an empty one gives an empty block.
            return new PtpSplineMotionCommandBlock(id, motionData, commands.ToList());
        }

        /// <summary>
        /// Creates a distance trigger command.
        /// </summary>
        /// <param name="triggerId">The identifier of the distance trigger.</param>
        /// <param name="onStart">
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </param>
        /// <param name="delay">The preprocessing time delay (in seconds).</param>
        /// <returns>
        /// A <see cref="IDistanceTriggerMotionCommand"/> describing a distance trigger command.
        /// </returns>
        public static IDistanceTriggerMotionCommand DistanceTrigger(int triggerId, bool onStart, double delay)
        {
            // No range check is made on delay, so negative or zero values are stored unchanged.
            return new DistanceTriggerMotionCommand(triggerId, onStart, delay);
        }

        /// <summary>
        /// Creates a path trigger command.
        /// </summary>
        /// <param name="triggerId">The identifier of the path trigger.</param>
        /// <param name="path">The preprocessing path (in [m]).</param>
        /// <param name="onStart">
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </param>
        /// <param name="delay">The preprocessing time delay (in seconds).</param>
        /// <returns>
        /// A <see cref="IPathTriggerMotionCommand"/> describing a path trigger command.
        /// </returns>
        public static IPathTriggerMotionCommand PathTrigger(int triggerId, double path, bool onStart, double delay)
        {
            // Path and delay are stored as given, with no validation of sign or range.
            return new PathTriggerMotionCommand(triggerId, path, onStart, delay);
        }

        /// <summary>
        /// Creates a stop when command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="path">The preprocessing path (in [m]).</param>
        /// <param name="onStart">
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </param>
        /// <param name="condition">A KRL boolean expression representing the stop condition.</param>
        /// <param name="evaluator">An <see cref="IEvaluator"/> implementation used to evaluate <paramref name="condition"/>.</param>
        /// <param name="memoryAccess">An <see cref="IMemoryAccess"/> implementation representing the KRL memory.</param>
        /// <returns>
        /// A <see cref="IStopWhenMotionCommand"/> describing a stop when command.
        /// </returns>
        public static IStopWhenMotionCommand StopWhen(int id, double path, bool onStart, IKrlExpression condition, IEvaluator evaluator, IMemoryAccess memoryAccess)
        {
            // The condition is not evaluated here. The expression, evaluator and memory access are
            // kept so that each later check reads the memory state current at that time.
            return new StopWhenMotionCommand(id, path, onStart, condition, evaluator, memoryAccess);
        }

        /// <summary>
        /// Creates a constant velocity command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="constantVelocityType">The type of velocity.</param>
        /// <param name="path">The preprocessing path (in [m]).</param>
        /// <param name="onStart">
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </param>
        /// <returns>
        /// A <see cref="IConstantVelocityMotionCommand"/> describing a constant velocity command.
        /// </returns>
        public static IConstantVelocityMotionCommand ConstantVelocity(int id, VelocityType constantVelocityType, double path, bool onStart)
        {
            // Path carries the velocity value. Its unit, m/s or s, depends on
            // constantVelocityType.
            return new ConstantVelocityMotionCommand(id, constantVelocityType, path, onStart);
        }

        /// <summary>
        /// Creates a circular motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        /// <param name="helpTargetDescription">A help cartesian end point to be used to calculate a circular path.</param>
        /// <param name="angle">The desired rotation angle to be performed during the circular motion.</param>
        /// <returns>
        /// A <see cref="ICircMotionCommand"/> describing a circular motion command.
        /// </returns>
        public static ICircMotionCommand Circ(int id, IMotionData cartesianMotionData, ICartesianTargetDescription cartesianTargetDescription, ICartesianTargetDescription helpTargetDescription, double? angle)
        {
            // A null angle is passed through unchanged. The circle is then defined by the help
            // point and the end point alone.
            return new CircMotionCommand(id, cartesianMotionData, cartesianTargetDescription, helpTargetDescription, angle);
        }

        /// <summary>
        /// Creates a cartesian motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        /// <returns>
        /// A <see cref="ICartesianLinMotionCommand"/> describing a cartesian motion command.
        /// </returns>
        public static ICartesianLinMotionCommand Lin(int id, IMotionData cartesianMotionData, ICartesianTargetDescription cartesianTargetDescription)
        {
            return new CartesianLinMotionCommand(id, cartesianMotionData, cartesianTargetDescription);
        }

        /// <summary>
        /// Creates a joints motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="jointsTargetDescription">The joints end point to be reached.</param>
        /// <returns>
        /// A <see cref="IJointsLinMotionCommand"/> describing a joints motion command.
        /// </returns>
        public static IJointsLinMotionCommand Lin(int id, IMotionData cartesianMotionData, IJointsTargetDescription jointsTargetDescription)
        {
            return new JointsLinMotionCommand(id, cartesianMotionData, jointsTargetDescription);
        }

        /// <summary>
        /// Creates a cartesian PTP motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="jointsMotionData">The joints motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        /// <returns>
        /// A <see cref="ICartesianPtpMotionCommand"/> describing a cartesian motion command.
        /// </returns>
        public static ICartesianPtpMotionCommand Ptp(int id, IMotionData jointsMotionData, ICartesianTargetDescription cartesianTargetDescription)
        {
            return new CartesianPtpMotionCommand(id, jointsMotionData, cartesianTargetDescription);
        }

        /// <summary>
        /// Creates a joints PTP motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="jointsMotionData">The joints motion data that applies to the motion command.</param>
        /// <param name="jointsTargetDescription">The joints end point to be reached.</param>
        /// <returns>
        /// A <see cref="IJointsPtpMotionCommand"/> describing a joints PTP motion command.
        /// </returns>
        public static IJointsPtpMotionCommand Ptp(int id, IMotionData jointsMotionData, IJointsTargetDescription jointsTargetDescription)
        {
            return new JointsPtpMotionCommand(id, jointsMotionData, jointsTargetDescription);
        }

        /// <summary>
        /// Creates a cartesian SLIN motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        /// <returns>
        /// A <see cref="ICartesianSLinMotionCommand"/> describing a cartesian SLIN motion command.
        /// </returns>
        public static ICartesianSLinMotionCommand SLin(int id, IMotionData cartesianMotionData, ICartesianTargetDescription cartesianTargetDescription)
        {
            return new CartesianSLinMotionCommand(id, cartesianMotionData, cartesianTargetDescription);
        }

        /// <summary>
        /// Creates a joints SLIN motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="jointsTargetDescription">The joints end point to be reached.</param>
        /// <returns>
        /// A <see cref="IJointsSLinMotionCommand"/> describing a joints SLIN motion command.
        /// </returns>
        public static IJointsSLinMotionCommand SLin(int id, IMotionData cartesianMotionData, IJointsTargetDescription jointsTargetDescription)
        {
            return new JointsSLinMotionCommand(id, cartesianMotionData, jointsTargetDescription);
        }

        /// <summary>
        /// Creates a cartesian SPL motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        /// <returns>
        /// A <see cref="ICartesianSplMotionCommand"/> describing a cartesian SPL motion command.
        /// </returns>
        public static ICartesianSplMotionCommand Spl(int id, IMotionData cartesianMotionData, ICartesianTargetDescription cartesianTargetDescription)
        {
            return new CartesianSplMotionCommand(id, cartesianMotionData, cartesianTargetDescription);
        }

        /// <summary>
        /// Creates a joints SPL motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="jointsTargetDescription">The joints end point to be reached.</param>
        /// <returns>
        /// A <see cref="IJointsSplMotionCommand"/> describing a joints SPL motion command.
        /// </returns>
        public static IJointsSplMotionCommand Spl(int id, IMotionData cartesianMotionData, IJointsTargetDescription jointsTargetDescription)
        {
            return new JointsSplMotionCommand(id, cartesianMotionData, jointsTargetDescription);
        }

        /// <summary>
        /// Creates a cartesian SPTP motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="jointsMotionData">The joints motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        /// <returns>
        /// A <see cref="ICartesianSPtpMotionCommand"/> describing a cartesian SPTP motion command.
        /// </returns>
        public static ICartesianSPtpMotionCommand SPtp(int id, IMotionData jointsMotionData, ICartesianTargetDescription cartesianTargetDescription)
        {
            return new CartesianSPtpMotionCommand(id, jointsMotionData, cartesianTargetDescription);
        }

        /// <summary>
        /// Creates a joints SPTP motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="jointsMotionData">The joints motion data that applies to the motion command.</param>
        /// <param name="jointsTargetDescription">The joints end point to be reached.</param>
        /// <returns>
        /// A <see cref="IJointsSPtpMotionCommand"/> describing a joints SPTP motion command.
        /// </returns>
        public static IJointsSPtpMotionCommand SPtp(int id, IMotionData jointsMotionData, IJointsTargetDescription jointsTargetDescription)
        {
            return new JointsSPtpMotionCommand(id, jointsMotionData, jointsTargetDescription);
        }

        /// <summary>
        /// Creates a cartesian SCIRC motion command.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="cartesianMotionData">The cartesian motion data that applies to the motion command.</param>
        /// <param name="cartesianTargetDescription">The cartesian end point to be reached.</param>
        /// <param name="helpTargetDescription">A help cartesian end point to be used to calculate a circular path.</param>
        /// <param name="angle">The desired rotation angle to be performed during the circular motion.</param>
        /// <returns>
        /// A <see cref="ISCircMotionCommand"/> describing a cartesian SCIRC motion command.
        /// </returns>
        public static ISCircMotionCommand SCirc(int id, IMotionData cartesianMotionData, ICartesianTargetDescription cartesianTargetDescription, ICartesianTargetDescription helpTargetDescription, double? angle)
        {
            // The argument order matches Circ, so the two factories stay interchangeable for
            // callers.
            return new SCircMotionCommand(id, cartesianMotionData, cartesianTargetDescription, helpTargetDescription, angle);
        }

        #endregion

        /// <summary>
        /// Gets the command type of the specified motion command.
        /// </summary>
        /// <param name="motionCommand">The motion command to be checked.</param>
        /// <returns>The command type of the motion command.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="motionCommand"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Unknown command type.</exception>
        public static CommandType GetCommandType(this IMotionCommand motionCommand)
        {
            // The same null check opens every classifier, so a null is reported as an argument
            // error instead of falling through to GetType in the final throw.
            if (motionCommand == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("motionCommand");
            }

            // The order of these checks matters. The first interface that matches wins, so a type
            // implementing two of these interfaces is classified by the earlier one. Triggers,
            // stop conditions and constant velocity are tested before the motion kinds.
            if (motionCommand is IDistanceTriggerMotionCommand)
            {
                return CommandType.DistanceTrigger;
            }
            if (motionCommand is IPathTriggerMotionCommand)
            {
                return CommandType.PathTrigger;
            }
            if (motionCommand is IStopWhenMotionCommand)
            {
                return CommandType.StopWhen;
            }
            if (motionCommand is IConstantVelocityMotionCommand)
            {
                return CommandType.ConstantVelocity;
            }
            // Cartesian and joints variants of the same motion map to different command types.
            // Each new interface needs its own branch here and in the other classifiers.
            if (motionCommand is ICartesianPtpMotionCommand)
            {
                return CommandType.CartesianPtp;
            }
            if (motionCommand is IJointsPtpMotionCommand)
            {
                return CommandType.JointsPtp;
            }
            if (motionCommand is ICartesianLinMotionCommand)
            {
                return CommandType.CartesianLin;
            }
            if (motionCommand is IJointsLinMotionCommand)
            {
                return CommandType.JointsLin;
            }
            if (motionCommand is ICircMotionCommand)
            {
                return CommandType.Circ;
            }
            if (motionCommand is ICartesianSPtpMotionCommand)
            {
                return CommandType.CartesianSPtp;
            }
            if (motionCommand is IJointsSPtpMotionCommand)
            {
                return CommandType.JointsSPtp;
            }
            if (motionCommand is ICartesianSLinMotionCommand)
            {
                return CommandType.CartesianSLin;
            }
            if (motionCommand is IJointsSLinMotionCommand)
            {
                return CommandType.JointsSLin;
            }
            if (motionCommand is ICartesianSplMotionCommand)
            {
                return CommandType.CartesianSpl;
            }
            if (motionCommand is IJointsSplMotionCommand)
            {
                return CommandType.JointsSpl;
            }
            if (motionCommand is ISCircMotionCommand)
            {
                return CommandType.SCirc;
            }

            // Any IMotionCommand implementation not listed above ends here. New command kinds must
            // be added to every classifier in this class to avoid this exception.
            throw new ArgumentException($"Unknown motion command {motionCommand.GetType()}.", nameof(motionCommand));
        }

        /// <summary>
        /// Gets the motion data of the specified motion command.
        /// </summary>
        /// <param name="motionCommand">The motion command to be checked.</param>
        /// <returns>The motion data applicable to the motion command, or <c>null</c> if the motion command has no
        /// dedicated motion data (motion triggers).</returns>
        /// <exception cref="ArgumentNullException"><paramref name="motionCommand"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Unknown command type.</exception>
        public static IMotionData GetMotionData(this IMotionCommand motionCommand)
        {
            if (motionCommand == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("motionCommand");
            }

            // These four kinds carry no motion data of their own. Null is a valid result, not an
            // error.
            if (motionCommand is IDistanceTriggerMotionCommand || motionCommand is IPathTriggerMotionCommand ||
                motionCommand is IStopWhenMotionCommand || motionCommand is IConstantVelocityMotionCommand)
            {
                return null;
            }

            // PTP and SPTP commands carry joints motion data. LIN, CIRC, SLIN, SPL and SCIRC carry
            // cartesian motion data, whatever kind of target they have.
            if (motionCommand is ICartesianPtpMotionCommand cartesianPtpMotionCommand)
            {
                return cartesianPtpMotionCommand.JointsMotionData;
            }
            if (motionCommand is IJointsPtpMotionCommand jointsPtpMotionCommand)
            {
                return jointsPtpMotionCommand.JointsMotionData;
            }
            if (motionCommand is ICartesianLinMotionCommand cartesianLinMotionCommand)
            {
                return cartesianLinMotionCommand.CartesianMotionData;
            }
            if (motionCommand is IJointsLinMotionCommand jointsLinMotionCommand)
            {
                return jointsLinMotionCommand.CartesianMotionData;
            }
            if (motionCommand is ICircMotionCommand circMotionCommand)
            {
                return circMotionCommand.CartesianMotionData;
            }

            if (motionCommand is ICartesianSPtpMotionCommand cartesianSPtpMotionCommand)
            {
                return cartesianSPtpMotionCommand.JointsMotionData;
            }
            if (motionCommand is IJointsSPtpMotionCommand jointsSPtpMotionCommand)
            {
                return jointsSPtpMotionCommand.JointsMotionData;
            }
            if (motionCommand is ICartesianSLinMotionCommand cartesianSLinMotionCommand)
            {
                return cartesianSLinMotionCommand.CartesianMotionData;
            }
            if (motionCommand is IJointsSLinMotionCommand jointsSLinMotionCommand)
            {
                return jointsSLinMotionCommand.CartesianMotionData;
            }

            if (motionCommand is ICartesianSplMotionCommand cartesianSplMotionCommand)
            {
                return cartesianSplMotionCommand.CartesianMotionData;
            }
            if (motionCommand is IJointsSplMotionCommand jointsSplMotionCommand)
            {
                return jointsSplMotionCommand.CartesianMotionData;
            }
            if (motionCommand is ISCircMotionCommand sCircMotionCommand)
            {
                return sCircMotionCommand.CartesianMotionData;
            }

            // This is reached only for command types unknown to this method, as in GetCommandType.
            throw new ArgumentException($"Unknown motion command {motionCommand.GetType()}.", nameof(motionCommand));
        }

        /// <summary>
        /// Gets the motion data of the specified motion command block.
        /// </summary>
        /// <param name="motionBlock">The motion command block to be checked.</param>
        /// <returns>The motion data applicable to the motion command block, or <c>null</c> if the block is a single
        /// motion motion block and the corresponding motion commands have a dedicated motion data.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="motionBlock"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Unknown command type.</exception>
        public static IMotionData GetMotionData(this IMotionCommandBlock motionBlock)
        {
            if (motionBlock == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("motionBlock");
            }

            // A single motion block has no block-level data. Its settings come from the one
            // contained command through the command overload of GetMotionData.
            if (motionBlock is ISingleMotionMotionCommandBlock)
            {
                return null;
            }

            // Spline and PTP spline blocks share one motion data for all of their commands.
            if (motionBlock is ISplineMotionCommandBlock splineMotionBlock)
            {
                return splineMotionBlock.MotionData;
            }
            if (motionBlock is IPtpSplineMotionCommandBlock ptpSplineMotionBlock)
            {
                return ptpSplineMotionBlock.MotionData;
            }

            // Unknown block implementations are rejected instead of returning null, so null here
            // always means a single motion block.
            throw new ArgumentException($"Unknown motion command block {motionBlock.GetType()}.", nameof(motionBlock));
        }

        /// <summary>
        /// Gets the target description of the specified motion command.
        /// </summary>
        /// <param name="motionCommand">The motion command to be checked.</param>
        /// <returns>The target description of the motion command, or <c>null</c> if the motion command has no dedicated
        /// motion data (motion triggers).</returns>
        /// <exception cref="ArgumentNullException"><paramref name="motionCommand"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Unknown command type.</exception>
        public static IMotionTargetDescription GetTargetDescription(this IMotionCommand motionCommand)
        {
            if (motionCommand == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("motionCommand");
            }

            // Trigger-like commands have no target, so callers must handle a null result.
            if (motionCommand is IDistanceTriggerMotionCommand || motionCommand is IPathTriggerMotionCommand ||
                motionCommand is IStopWhenMotionCommand || motionCommand is IConstantVelocityMotionCommand)
            {
                return null;
            }

            // The result is either a cartesian or a joints target description, depending on the
            // command variant.
            if (motionCommand is ICartesianPtpMotionCommand cartesianPtpMotionCommand)
            {
                return cartesianPtpMotionCommand.CartesianTargetDescription;
            }
            if (motionCommand is IJointsPtpMotionCommand jointsPtpMotionCommand)
            {
                return jointsPtpMotionCommand.JointsTargetDescription;
            }
            if (motionCommand is ICartesianLinMotionCommand cartesianLinMotionCommand)
            {
                return cartesianLinMotionCommand.CartesianTargetDescription;
            }
            if (motionCommand is IJointsLinMotionCommand jointsLinMotionCommand)
            {
                return jointsLinMotionCommand.JointsTargetDescription;
            }
            if (motionCommand is ICircMotionCommand circMotionCommand)
            {
                return circMotionCommand.CartesianTargetDescription;
            }

            if (motionCommand is ICartesianSPtpMotionCommand cartesianSPtpMotionCommand)
            {
                return cartesianSPtpMotionCommand.CartesianTargetDescription;
            }
            if (motionCommand is IJointsSPtpMotionCommand jointsSPtpMotionCommand)
            {
                return jointsSPtpMotionCommand.JointsTargetDescription;
            }
            if (motionCommand is ICartesianSLinMotionCommand cartesianSLinMotionCommand)
            {
                return cartesianSLinMotionCommand.CartesianTargetDescription;
            }
            if (motionCommand is IJointsSLinMotionCommand jointsSLinMotionCommand)
            {
                return jointsSLinMotionCommand.JointsTargetDescription;
            }

            if (motionCommand is ICartesianSplMotionCommand cartesianSplMotionCommand)
            {
                return cartesianSplMotionCommand.CartesianTargetDescription;
            }
            if (motionCommand is IJointsSplMotionCommand jointsSplMotionCommand)
            {
                return jointsSplMotionCommand.JointsTargetDescription;
            }
            if (motionCommand is ISCircMotionCommand sCircMotionCommand)
            {
                return sCircMotionCommand.CartesianTargetDescription;
            }

            // This is reached only for command types unknown to this method.
            throw new ArgumentException($"Unknown motion command {motionCommand.GetType()}.", nameof(motionCommand));
        }

        /// <summary>
        /// Gets the cartesian target description of the specified motion command.
        /// </summary>
        /// <param name="motionCommand">The motion command to be checked.</param>
        /// <returns>The cartesian target description of the motion command, or <c>null</c> if the motion command has
        /// either no target description (motion triggers) or has a joints target description instead of a cartesian
        /// target description (e.g. PTP instead of LIN).</returns>
        /// <exception cref="ArgumentNullException"><paramref name="motionCommand"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Unknown command type.</exception>
        public static ICartesianTargetDescription GetCartesianTargetDescription(this IMotionCommand motionCommand)
        {
            if (motionCommand == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("motionCommand");
            }

            // Null is returned both for trigger-like commands and for joints-target commands. A
            // null result therefore does not tell the two cases apart; use GetCommandType for
            // that.
            if (motionCommand is IDistanceTriggerMotionCommand || motionCommand is IPathTriggerMotionCommand ||
                motionCommand is IStopWhenMotionCommand || motionCommand is IConstantVelocityMotionCommand)
            {
                return null;
            }

            if (motionCommand is ICartesianPtpMotionCommand cartesianPtpMotionCommand)
            {
                return cartesianPtpMotionCommand.CartesianTargetDescription;
            }
            // A joints target is not converted to cartesian here. The method just reports that
            // there is no cartesian target.
            if (motionCommand is IJointsPtpMotionCommand)
            {
                return null;
            }
            if (motionCommand is ICartesianLinMotionCommand cartesianLinMotionCommand)
            {
                return cartesianLinMotionCommand.CartesianTargetDescription;
            }
            if (motionCommand is IJointsLinMotionCommand)
            {
                return null;
            }
            if (motionCommand is ICircMotionCommand circMotionCommand)
            {
                return circMotionCommand.CartesianTargetDescription;
            }

            if (motionCommand is ICartesianSPtpMotionCommand cartesianSPtpMotionCommand)
            {
                return cartesianSPtpMotionCommand.CartesianTargetDescription;
            }
            if (motionCommand is IJointsSPtpMotionCommand)
            {
                return null;
            }
            if (motionCommand is ICartesianSLinMotionCommand cartesianSLinMotionCommand)
            {
                return cartesianSLinMotionCommand.CartesianTargetDescription;
            }
            if (motionCommand is IJointsSLinMotionCommand)
            {
                return null;
            }

            if (motionCommand is ICartesianSplMotionCommand cartesianSplMotionCommand)
            {
                return cartesianSplMotionCommand.CartesianTargetDescription;
            }
            if (motionCommand is IJointsSplMotionCommand)
            {
                return null;
            }
            if (motionCommand is ISCircMotionCommand sCircMotionCommand)
            {
                return sCircMotionCommand.CartesianTargetDescription;
            }

            // Unlike the null results above, an unknown type throws instead of returning null.
            throw new ArgumentException($"Unknown motion command {motionCommand.GetType()}.", nameof(motionCommand));
        }

        /// <summary>
        /// Determines whether the specified motion command is a trigger, <c>StopWhen</c> or constant velocity command.
        /// </summary>
        /// <param name="motionCommand">The motion command to be checked.</param>
        /// <returns><c>true</c> if <paramref name="motionCommand"/> is a trigger, <c>StopWhen</c> or constant velocity
        /// command; <c>false</c> if it is not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="motionCommand"/> is <c>null</c>.</exception>
        public static bool IsTriggerStopWhenOrConstantVelocity(this IMotionCommand motionCommand)
        {
            if (motionCommand == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("motionCommand");
            }

            // All three checks repeat the null check. Null is rejected before any of them runs.
            return motionCommand.IsTrigger() || motionCommand.IsStopWhen() || motionCommand.IsConstantVelocity();
        }

        /// <summary>
        /// Determines whether the specified motion command is a trigger.
        /// </summary>
        /// <param name="motionCommand">The motion command to be checked.</param>
        /// <returns><c>true</c> if <paramref name="motionCommand"/> is a trigger; <c>false</c> if it is not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="motionCommand"/> is <c>null</c>.</exception>
        public static bool IsTrigger(this IMotionCommand motionCommand)
        {
            if (motionCommand == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("motionCommand");
            }

            // Only the distance and path triggers count as triggers. StopWhen and constant
            // velocity are excluded, though they share trigger-like settings.
            if (motionCommand is IDistanceTriggerMotionCommand || motionCommand is IPathTriggerMotionCommand)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified motion command is a <c>StopWhen</c> command.
        /// </summary>
        /// <param name="motionCommand">The motion command to be checked.</param>
        /// <returns><c>true</c> if <paramref name="motionCommand"/> is a <c>StopWhen</c> command; <c>false</c> if it
        /// is not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="motionCommand"/> is <c>null</c>.</exception>
        public static bool IsStopWhen(this IMotionCommand motionCommand)
        {
            if (motionCommand == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("motionCommand");
            }

            return motionCommand is IStopWhenMotionCommand;
        }

        /// <summary>
        /// Determines whether the specified motion command is a constant velocity command.
        /// </summary>
        /// <param name="motionCommand">The motion command to be checked.</param>
        /// <returns><c>true</c> if <paramref name="motionCommand"/> is a constant velocity command; <c>false</c> if it
        /// is not.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="motionCommand"/> is <c>null</c>.</exception>
        public static bool IsConstantVelocity(this IMotionCommand motionCommand)
        {
            if (motionCommand == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("motionCommand");
            }

            return motionCommand is IConstantVelocityMotionCommand;
        }

        public static BlockType GetBlockType(this IMotionCommandBlock block)
        {
            // There is no null check in this method. A null block fails every type test and then
            // throws a NullReferenceException in GetType below, not an ArgumentNullException.
            if (block is ISingleMotionMotionCommandBlock)
            {
                return BlockType.SingleMotion;
            }
            if (block is ISplineMotionCommandBlock)
            {
                return BlockType.Spline;
            }
            if (block is IPtpSplineMotionCommandBlock)
            {
                return BlockType.PtpSpline;
            }

            // Any block type unknown to this method ends here.
            throw new ArgumentException($"Unknown motion block {block.GetType()}.", nameof(block));
        }
    }
}
