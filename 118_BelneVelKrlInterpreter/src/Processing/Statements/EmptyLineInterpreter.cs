/*
 * Handles blank KRL lines, which do nothing at run time except that a comment on them can carry a
 * command. InitializeStep marks every empty line to deactivate the advance run stop. Plain lines
 * are stepped through on init, while lines whose comment matches the settings pattern or starts
 * with "Assert" keep the default step behavior. Process only checks the statement type and reports
 * completion.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.CommentProcessing;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets <see cref="IKrlEmptyLine"/> statements
    /// </summary>
    [StatementType(
        typeof(EmptyLine),
        typeof(IKrlEmptyLine))]
    internal class EmptyLineInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Initializes a step in the function stack
        /// </summary>
        /// <param name="step">Step to initialize</param>
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            var emptyLine = step.Statement as IKrlEmptyLine;
            if (emptyLine == null)
            {
                throw new ArgumentException("Statement must be an empty line");
            }
            step.SetDeactivateAdvanceRunStop(true);
            // A line with a comment such as "Assert x = 1", or one matching the settings pattern,
            // is not given StepThroughOnInit, so it stays a separate step.
            if (!IsSpecialCommand(emptyLine))
            {
                step.SetStepBehavior(StepBehavior.StepThroughOnInit);
            }
        }

        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if (!(step.Statement is IKrlEmptyLine))
            {
                throw new ArgumentException("Statement must be an empty line.");
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        private static bool IsSpecialCommand(IKrlEmptyLine emptyLine)
        {

            // A line without a comment can never be a command.
            if (emptyLine.Comment == null)
            {
                return false;
            }

            // The Assert prefix test ignores case, so "assert" and "ASSERT" also match.
            return SettingsCommentProcessor.SettingsRegex.IsMatch(emptyLine.Comment)
                || emptyLine.Comment.StartsWith("Assert", StringComparison.InvariantCultureIgnoreCase);
        } 
    }
}
