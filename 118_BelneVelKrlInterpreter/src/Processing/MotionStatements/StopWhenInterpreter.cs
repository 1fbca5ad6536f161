using System;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    /// <summary>
    /// Interpreter for <see cref="IKrlStopWhen"/>.
    /// </summary>
    [StatementType(typeof(StopWhen), typeof(IKrlStopWhen))]
    class StopWhenInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Tries to evaluate the <see cref="IKrlStopWhen"/> in the <paramref name="step"/> and returns the resulting <see cref="IMotionCommand"/>.
        /// </summary>
        /// <param name="step">The <see cref="IInterpreterStep"/> representing the statement nodes.</param>
        /// <param name="context">The <see cref="IInterpreterContext"/> to interprete the statement in.</param>
        /// <param name="stopWhen">The <see cref="IKrlStopWhen"/> that represents the information of the current spline statement.</param>
        /// <param name="registration">The <see cref="IMotionRegistration"/> in which to register the command and data.</param>
        /// <param name="index">The index of the statement internally used to differentiate memory access keys.</param>
        /// <param name="command">The finished <see cref="IMotionCommand"/> if it was able to be evaluated.</param>
        /// <returns><c>true</c> if the statements can be evaluated, <c>false</c> otherwise (e.g. if messages were sent and are still pending responses).</returns>
        public static bool ProcessSplineSegmentForBlock(IMutableInterpreterStep step, IInterpreterContext context,
            IKrlStopWhen stopWhen, IMotionRegistration registration, int index, out IMotionCommand command)
        {
            command = null;
            // The condition must resolve to a boolean before anything is evaluated or registered.
            // Otherwise an evaluation error is thrown.
            if (!Equals(stopWhen.Condition.GetResultingType(BaseDataType.Bool), BaseDataType.Bool))
            {
                throw new EvaluationException(InterpreterError.NotBooleanExpression);
            }

            // The index keeps the pending state of several stop conditions in one block separate.
            if (!TryEvaluate("StopWhen" + index, step, context, stopWhen,
                out double path))
            {
                return false;
            }

            command = CreateMotionCommand(stopWhen, registration, path, context.Evaluator,
                context.MemoryAccess);
            return true;
        }

        /// <inheritdoc />
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var stopWhen = step.Statement as IKrlStopWhen;
            if (stopWhen == null)
            {
                throw new ArgumentException("Statement must be of type IKrlStopWhen.");
            }

            if (!Equals(stopWhen.Condition.GetResultingType(BaseDataType.Bool), BaseDataType.Bool))
            {
                throw new EvaluationException(InterpreterError.NotBooleanExpression);
            }

            // Single stop condition statement: once evaluation completes, it is registered and
            // executed as its own motion block.
            step.SetStepBehavior(StepBehavior.StepThrough);

            if (!TryEvaluate("StopWhen", step, context, stopWhen,
                out double path))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // If building or executing fails, the registration is discarded and the exception is
            // passed on.
            var registration = context.MotionQueue.BeginMotionRegistration(stopWhen, MotionBlockType.StopWhenCondition);
            try
            {
                var command = CreateMotionCommand(stopWhen, registration, path, context.Evaluator,
                    context.MemoryAccess);
                registration.EndRegistration();
                context.MotionExecution.Execute(MotionCommands.SingleMotionBlock(registration.Block.Id, command));
            }
            catch (Exception)
            {
                registration.Discard();
                throw;
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        private static bool TryEvaluate(string keyName, IMutableInterpreterStep step, IInterpreterContext context, IKrlStopWhen stopWhen, out double path)
        {
            // Without a path expression the path stays 0 and evaluation succeeds at once.
            path = 0;
            return stopWhen.PathExpression == null ||
                   stopWhen.PathExpression.TryEvaluate(keyName + "PathExpression", step, context, out path);
        }

        private static IMotionCommand CreateMotionCommand(IKrlStopWhen stopWhen, IMotionRegistration registration,
            double path, IEvaluator evaluator, IMemoryAccess memoryAccess)
        {
            var stopWhenRegistration = registration.RegisterStopWhen(stopWhen);
            var command = MotionCommands.StopWhen(stopWhenRegistration.StopWhen.Id, path, stopWhen.OnStart,
                stopWhen.Condition, evaluator, memoryAccess);
            stopWhenRegistration.AssignCommand(command);

            return command;
        }
    }
}
