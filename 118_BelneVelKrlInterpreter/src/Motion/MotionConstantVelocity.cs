/*
 * Ties a constant-velocity statement to the motion block it belongs to and carries the motion
 * command assigned to it later.
 */
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
    internal class MotionConstantVelocity : IMotionConstantVelocity
    {
        public MotionConstantVelocity([NotNull] MotionBlock block,
                                      int id, [NotNull] IKrlConstVelStatement constantVelocity)
        {
            Block = block;
            Id = id;
            ConstantVelocity = constantVelocity;
        }

        [NotNull]
        IMotionBlock IMotionConstantVelocity.Block => Block;

        public int Id { get; }

        [NotNull]
        public IKrlConstVelStatement ConstantVelocity { get; }

        /// <summary>
        /// Stays null until set, for example through
        /// MotionConstantVelocityRegistration.AssignCommand.
        /// </summary>
        [CanBeNull]
        public IMotionCommand MotionCommand { get; set; }

        [NotNull]
        public MotionBlock Block { get; }

        public override string ToString()
        {
            return string.Format("Id: {0}, ConstantVelocity: {1}", Id, ConstantVelocity?.ToKrl());
        }
    }
}
