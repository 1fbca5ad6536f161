/*
 * Sets an interpreter variable from a comment such as "@SETVAR A.B = 5". The right side is
 * evaluated as KRL and written with the interpreter requester. The processor is disabled on
 * construction, so it only acts after being enabled, for example through an @SET comment.
 */
using System.Text.RegularExpressions;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    /// <summary>
    /// Defines a processor for the special comment SETVAR user within PCEXEC to set variables within the interpreter.
    /// </summary>
    public class SetVarCommentProcessor : ConfigurableCommentProcessor
    {
        /// <summary>
        /// The match is not anchored, so the command may appear anywhere in the comment. Variable
        /// allows dotted names, and Expression starts at its first non-space character.
        /// </summary>
        internal static readonly Regex VariablesRegex = new Regex(@"@(SETVAR|SET_VAR)\s+(?<Variable>\w+(\.\w+)*)\s*=\s*(?<Expression>[^ ].*)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <inheritdoc/>
        public override string Name { get; } = "SETVAR";

        /// <inheritdoc/>
        public SetVarCommentProcessor()
        {
            IsEnabled = false;
        }

        /// <inheritdoc/>
        public override bool Process(string comment, ICommentProcessorContext context)
        {
            var variablesMatch = VariablesRegex.Match(comment);
            if (!variablesMatch.Success)
            {
                return false;
            }

            var variableName = variablesMatch.Groups["Variable"];
            var expression = variablesMatch.Groups["Expression"];

            // The variable is looked up in the current function's memory scope before the
            // expression is evaluated.
            var memoryValue = context.FunctionStack.MemoryScope.Get(variableName.Value);

            // If evaluation fails, the variable is left unchanged and false is returned so other
            // processors may still handle the comment.
            if (context.TryEvaluate(expression.Value, out var value))
            {
                memoryValue.SetValue(value, context.InterpreterRequester);
                return true;
            }

            return false;
        }
    }
}
