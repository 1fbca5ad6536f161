/*
 * Motion back end that moves nothing. Each call is logged at debug level, and Execute at once
 * raises TargetReached for every command it treats as a target. The positions it reports are fixed
 * default E6Pos and E6Axis objects shared by all instances, so callers see the same position
 * throughout. The builder falls back to this class when no motion execution is given.
 */
using System;
using System.Threading.Tasks;
using Landalia.Logging;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.MotionExecution.Types;

namespace BelneVel.KrlInterpreter
{
    public class TraceMotionExecution : IMotionExecution
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Continue()
        {
            Logger.Debug("Motion -> Continue");
        }

        public void Stop()
        {
            Logger.Debug("Motion -> Stop");
        }

        public void Reset()
        {
            Logger.Debug("Motion -> Reset");
        }

        /// <summary>
        /// Completes at once, so an awaiting caller continues without delay.
        /// </summary>
        public Task BrakePath(BrakeMode brakeMode)
        {
            Logger.Debug($"Motion -> BrakePath {brakeMode}");
            return Task.CompletedTask;
        }

        public void ContinuePath()
        {
            Logger.Debug("Motion -> ContinuePath");
        }

        public IE6Pos GetCurrentCartesianPosition()
        {
            return CartesianPosition;
        }

        public IE6Axis GetCurrentJointPositions()
        {
            return AxisPosition;
        }

        /// <summary>
        /// Single motions and blocks differ only in logging: a block logs each command between its
        /// begin and end lines. TargetReached is raised synchronously in command order, so handlers
        /// run before Execute returns.
        /// </summary>
        public void Execute(IMotionCommandBlock motionBlock)
        {
            var motionBlockType = MotionCommands.GetBlockType(motionBlock);

            if (motionBlockType == BlockType.SingleMotion)
            {
                Logger.Debug($"Single Motion -> {motionBlock}");

                foreach (var command in motionBlock.Commands)
                {
                    // Commands matched by IsTriggerStopWhenOrConstantVelocity get no
                    // TargetReached.
                    if (MotionCommands.IsTriggerStopWhenOrConstantVelocity(command))
                    {
                        continue;
                    }

                    OnTargetReached(command.Id);
                }

                return;
            }

            Logger.Debug($"Begin Motion Block -> {motionBlock}");

            foreach (var command in motionBlock.Commands)
            {
                Logger.Debug($"   -> {command}");

                if (MotionCommands.IsTriggerStopWhenOrConstantVelocity(command))
                {
                    continue;
                }

                OnTargetReached(command.Id);
            }

            Logger.Debug($"End Motion Block");
        }

        public event EventHandler<ErrorsOccurredEventArgs> ErrorsOccurred;
        public event EventHandler<EventsOccurredEventArgs> EventsOccurred;
        public event EventHandler<MessagesOccurredEventArgs> MessagesOccurred;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;
        public event EventHandler<TargetReachedEventArgs> TargetReached;

        protected virtual void OnTargetReached(int targetId)
        {
            // The first argument is always 0, and both positions are the shared static defaults.
            TargetReached?.Invoke(this, new TargetReachedEventArgs(0, targetId, CartesianPosition, AxisPosition));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // Only sets the flag, so any later call returns early.
            disposed = true;
        }
        
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(TraceMotionExecution));
        
        private static readonly IE6Pos CartesianPosition = new E6Pos();
        private static readonly IE6Axis AxisPosition = new E6Axis();
        private bool disposed;
    }
}
