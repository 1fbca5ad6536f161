/*
 * Turns a CONST_VEL statement into a constant-velocity motion command, but only as part of a
 * spline block. ProcessSplineSegmentForBlock evaluates the optional path expression, registers the
 * constant-velocity entry and returns the command. Process throws for a standalone statement.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    [StatementType(typeof(BelneVel.Krl2.ObjectModel.ConstVel), typeof(IKrlConstVelStatement))]
    internal class ConstVelInterpreter : StatementInterpreter
    {
        public static bool ProcessSplineSegmentForBlock(IMutableInterpreterStep step, IInterpreterContext context,
            IKrlConstVelStatement constantVelocity, IMotionRegistration registration, int index,
            out IMotionCommand command)
        {
            // Without a path expression the path stays 0. With one, false means the value isn't
            // available yet and the command stays null. The key includes the index, so index 3
            // gives ConstantVelocity3PathExpression and each entry in a block is kept apart.
            double path = 0;
            command = null;
            if (
                constantVelocity.PathExpression != null &&
                !constantVelocity.PathExpression.TryEvaluate("ConstantVelocity" + index + "PathExpression", step,
                    context, out path))
                return false;

            command = CreateMotionCommand(constantVelocity, registration, path);
            return true;
        }

        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // A CONST_VEL reached as its own step always throws NotSupportedException.
            throw new System.NotSupportedException("Outside a spline block not supported.");
        }

        private static IMotionCommand CreateMotionCommand(IKrlConstVelStatement constantVelocity,
            IMotionRegistration registration, double path)
        {
            // The command is built with the id from this registration and assigned back to it
            // before it is returned.
            var motionRegistration = registration.RegisterConstantVelocity(constantVelocity);
            var constantVelocityCommand = MotionCommands.ConstantVelocity(motionRegistration.ConstantVelocity.Id,
                constantVelocity.Type, path,
                constantVelocity.OnStart);

            motionRegistration.AssignCommand(constantVelocityCommand);

            return constantVelocityCommand;
        }
    }
}
