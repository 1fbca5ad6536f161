/*
 * Gives out a constant-velocity definition through its interface and lets the holder attach a
 * motion command. AssignCommand writes into the wrapped object, so every holder of it sees the
 * command.
 */
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
    internal class MotionConstantVelocityRegistration : IMotionConstantVelocityRegistration
    {
        [NotNull]
        private readonly MotionConstantVelocity constantVelocity;

        public MotionConstantVelocityRegistration([NotNull] MotionConstantVelocity constantVelocity)
        {
            this.constantVelocity = constantVelocity;
        }

        public IMotionConstantVelocity ConstantVelocity => constantVelocity;

        public void AssignCommand(IMotionCommand motionCommand)
        {
            constantVelocity.MotionCommand = motionCommand;
        }
    }
}
