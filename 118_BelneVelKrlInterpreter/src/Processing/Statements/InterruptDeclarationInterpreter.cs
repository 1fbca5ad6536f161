/*
 * Registers a declared interrupt with the interpreter's interrupt manager, under its evaluated
 * priority and with its evaluated call parameters. Either evaluation may need more than one pass.
 * Until both are finished, the step returns PartiallyProcessed. If an interrupt already holds that
 * priority, the interpreter first waits for queued motion to complete, unless the advance run stop
 * is deactivated for this step.
 */
using System;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(InterruptDeclaration), typeof(IKrlInterruptDeclaration))]
    internal class InterruptDeclarationInterpreter : StatementInterpreter
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var interrupt = step.Statement as IKrlInterruptDeclaration;
            if (interrupt == null)
            {
                throw new ArgumentException("Statement must be an interrupt declaration.");
            }

            step.SetStepBehavior(StepBehavior.StepThrough);
            int priority;
            if (!interrupt.Priority.TryEvaluate("Priority", step, context, out priority))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            object[] parameters;
            if (!interrupt.Call.TryEvaluateParameters("CallParameters", step, context, out parameters))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // Waiting only happens when an existing declaration at the same priority is about to
            // be replaced; a new priority is registered without touching the motion queue.
            if (context.InterruptManager.Interrupts.ContainsKey(priority) && !step.DeactivateAdvanceRunStop)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            context.InterruptManager.RegisterInterrupt(interrupt, context.FunctionStack, priority, parameters);

            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
