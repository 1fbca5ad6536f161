using System;
using System.Linq;
using BelneVel.KrlInterpreter.Interrupts;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Resume is valid only in a local interrupt program and unwinds the stacks to the function the
    /// interrupt aborted.
    /// </summary>
    [StatementType(typeof(Resume))]
    internal class ResumeInterpreter : StatementInterpreter
    {
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            base.InitializeStep(step);
            // The advance run stop keeps statements after Resume from being planned ahead.
            step.SetAdvanceRunStop(true);
        }

        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if (!(step.Statement is Resume))
            {
                throw new ArgumentException("Statement must be of type Resume.");
            }

            // check current program and priority
            if (context.FunctionStack.Type != FunctionType.Interrupt || context.FunctionStack.Interrupt == null || !context.FunctionStack.Priority.HasValue)
            {
                // The error uses -1 because there is no interrupt priority to report.
                throw new InterruptException(InterpreterError.ResumeNotInInterrupt, -1);
            }
            IInterrupt interrupt = context.FunctionStack.Interrupt;

            if (interrupt.IsGlobal)
            {
                throw new InterruptException(InterpreterError.ResumeNotAllowedForGlobalInterrupts, context.FunctionStack.Priority.Value);
            }

            // check for the correct program structure of programs
            CheckProgramStructureAllowsResume(context.CallStack, interrupt, context.FunctionStack.Priority.Value);

            // wait for motion to finish if motion mode is 'MotionMode.IndividualMotions'
            if (context.MotionQueue.MotionMode == Motion.MotionMode.InterruptMotion)
            {
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);
            }

            // remove possible interrupt programs by rolling back the stacks to the point where the interrupt occurred
            context.CallStack.ResumeToFunction(interrupt.FunctionStack);
            // Motion planned inside the interrupt is discarded along with the unwound stacks.
            context.MotionQueue.Reset();
            context.MotionExecution.Reset();

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Requires that the aborted function is still on the call stack and that a non-interrupt
        /// program lies between it and the current one.
        /// </summary>
        private static void CheckProgramStructureAllowsResume(IMutableCallStack callStack, IInterrupt interrupt, int priority)
        {
            // check that the interrupt program is the same as the program that was aborted by the interrupt
            if (!callStack.Contains(interrupt.FunctionStack))
            {
                throw new InterruptException(InterpreterError.InvalidProgramStructureForResume, priority);
            }

            // check that there is a non-interrupt program in between
            bool aNonInterruptProgramFound = false;
            // Starts below the current interrupt program, which is the top of the call stack.
            for (int i = callStack.Count - 2; i >= 0; i--)
            {
                if (callStack[i] == interrupt.FunctionStack)
                {
                    // the program that was aborted by the interrupt is found
                    break;
                }

                if (callStack[i].Type != FunctionType.Interrupt)
                {
                    aNonInterruptProgramFound = true;
                }
            }
            if (!aNonInterruptProgramFound)
            {
                throw new InterruptException(InterpreterError.InvalidProgramStructureForResume, priority);
            }
        }
    }
}
