using System;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interpreter for the OnErrorProceed statement, which instructs the interpreter to move on to the next statement if an error is encountered.
    /// The statement is always located in a so-called 'active include statement' in the program stack.
    /// </summary>
    [StatementType(typeof(OnErrorProceed))]
    internal class OnErrorProceedInterpreter : StatementInterpreter
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if (!(step.Statement is OnErrorProceed))
            {
                throw new ArgumentException("Statement must be of type OnErrorProceed.");
            }

                        var stepToProceed = GetStepToProceed(step, context);
                        // The flag is set only if the target statement is a supported statement
                        // type.
                        if (stepToProceed != null && IsOnErrorProceedValid(stepToProceed.Statement))
                        {
                            stepToProceed.SetProceedOnError(true);
                        }

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Returns the nearest earlier step on the function stack that is not a Continue, or null
        /// if there is none.
        /// </summary>
        private static IMutableInterpreterStep GetStepToProceed(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // The OnErrorProceed statement itself is the most recently added item to the function stack, so we start at the next step (i.e. the second most recent step)
            for (var i = context.FunctionStack.IndexOf(step) - 1; i >= 0; i--)
            {
                var previousStep = (IMutableInterpreterStep)context.FunctionStack[i];
                if (previousStep.Statement is IKrlContinue)
                {
                    // The Continue statement indicates that instructions refer to programs to be executed in the active include statements that are two levels below.
                    continue;
                }

                // The first item that is not a Continue statement is where the flag must be set.
                return previousStep;
            }
            return null;
        }

        private static bool IsOnErrorProceedValid(IKrlNode node)
        {
            var interpolatorStatement = node as IKrlStatement;
            return interpolatorStatement != null && OnErrorProceed.IsSupportedStatement(interpolatorStatement);
        }
    }
}
