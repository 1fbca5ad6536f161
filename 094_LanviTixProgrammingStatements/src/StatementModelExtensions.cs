/*
 * Extension methods that walk from a statement to the KRL module and function holding its routine,
 * then check expression text against that function. The lookup goes from the statement's
 * environment to its program manager, the managed program, the KRL module, its source file, and
 * finally the function named after the statement's routine. A null at any step after the argument
 * check ends the chain with a null result. Both validators return null for a valid expression and
 * a message string otherwise. They return a fixed message instead of validating when no containing
 * function is found.
 */
using System;
using LanviTix.Programming.Statements.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    public static class StatementModelExtensions
    {
        [CanBeNull]
        public static IKrlModule GetContainingModule([NotNull] this IStatement statement)
        {
            if (statement == null)
            {
                throw new ArgumentNullException(nameof(statement));
            }

            // Statements that don't implement the LanviTix statement interface fall back to the
            // shared LanviTix environment instead of their own.
            var simStatement = statement as ProgrammingCore.ILanviTixStatement;
            ProgrammingCore.IStatementEnvironment environment = simStatement != null ? simStatement.Environment : ProgrammingCore.StatementEnvironment.LanviTix;
            if (environment == null)
            {
                return null;
            }

            // The null-conditional chain makes a missing provider or managed program yield null
            // instead of throwing.
            var managedProgram = environment.ProgramManagerProvider?.GetManagedProgram(statement.Routine.Program);
            return managedProgram?.GetKrlModule();
        }

        [CanBeNull]
        public static IKrlFunction GetContainingFunction([NotNull] this IStatement statement)
        {
            if (statement == null)
            {
                throw new ArgumentNullException(nameof(statement));
            }

            // The function is found by the routine's name in the module's source file. A missing
            // module or source file yields null.
            var defFct = statement.GetContainingModule()?.SourceFile?.GetFunction(statement.Routine.Name);
            return defFct;
        }

        public static string ValidateBooleanExpression([NotNull] this IStatement statement, string expressionCode)
        {
            if (statement == null)
            {
                throw new ArgumentNullException(nameof(statement));
            }

            // An empty expression is rejected before any lookup, so the function is never searched
            // for in that case.
            if (string.IsNullOrEmpty(expressionCode))
            {
                return "Not null or empty";
            }

            // GetContainingFunction can return null, in which case a message is returned instead of
            // calling the validator.
            var function = statement.GetContainingFunction();
            if (function == null)
            {
                return "No containing function";
            }

            var testResult = function.ValidateBooleanExpression(expressionCode);
            if (!testResult.IsValid)
            {
                return testResult.ValidationMessage;
            }

            return null;
        }

        /// <summary>
        /// Unlike the boolean variant, this method doesn't reject empty text itself. Empty or null
        /// text goes straight to the function's validator.
        /// </summary>
        public static string ValidateExpression([NotNull] this IStatement statement, string expressionCode)
        {
            if (statement == null)
            {
                throw new ArgumentNullException(nameof(statement));
            }

            var function = statement.GetContainingFunction();
            if (function == null)
            {
                return "No containing function";
            }

            var testResult = function.ValidateExpression(expressionCode);
            if (!testResult.IsValid)
            {
                return testResult.ValidationMessage;
            }

            return null;
        }
    }
}
