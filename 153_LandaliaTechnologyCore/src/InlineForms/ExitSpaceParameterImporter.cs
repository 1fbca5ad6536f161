using System;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using System.Linq;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <inheritdoc />
    /// <summary>
    /// The ExitSpace specific parameter importer.
    /// </summary>
    public class ExitSpaceParameterImporter : DefaultKrlParameterImporter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExitSpaceParameterImporter" /> class.
        /// </summary>
        /// <param name="inlineForm">The inline form.</param>
        public ExitSpaceParameterImporter([NotNull] IParameterContainer inlineForm) : base(inlineForm)
        {
        }

        /// <summary>
        /// Determines whether the current statement an ExitSpace statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>
        ///   <c>true</c> if the current statement is an ExitSpace one; otherwise <c>false</c>.
        /// </returns>
        public static bool IsExitSpaceStatement(IKrlStatement statement)
        {
            return IsExitSpaceStatement(statement, out var _);
        }

        /// <summary>
        /// Determines whether the current statement an ExitSpace statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <param name="exitSpaceCall">When successful out the statement call.</param>
        /// <returns>
        ///   <c>true</c> if the current statement is an ExitSpace one; otherwise <c>false</c>.
        /// </returns>
        public static bool IsExitSpaceStatement(IKrlStatement statement, out IKrlCall exitSpaceCall)
        {
            // The name is matched case-insensitively and exactly one argument is required.
            if (statement is IKrlCall call && 
                string.Equals(call.FunctionName, "EXITSPACE", StringComparison.OrdinalIgnoreCase) &&
                call.Arguments.Count == 1)
            {
                exitSpaceCall = call;
                return true;
            }

            exitSpaceCall = null;
            return false;
        }

        /// <inheritdoc />
        protected override void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
        {
            // Forced after the base import so a fold always reopens the inline form view.
            base.ImportParameterFromParamsFold(parameterDictionary);
            ImportParameter("UseInlineForm", () => true);
        }

        /// <inheritdoc />
        protected override void ImportParametersFromCode(IKrlStatement[] statements)
        {
            base.ImportParametersFromCode(statements);
            // Only the first statement is examined; an empty array gives null and nothing is
            // imported.
            if (IsExitSpaceStatement(statements.FirstOrDefault(), out var exitSpaceCall))
                ImportExitSpace(exitSpaceCall);
        }

        /// <summary>
        /// Imports the exit space.
        /// </summary>
        /// <param name="call">The call.</param>
        private void ImportExitSpace(IKrlCall call)
        {
            // A statement written as plain code marks the form as not using the inline form.
            ImportParameter("UseInlineForm", () => false);
            var spaceArgument = call.Arguments.FirstOrDefault();
            // Only a constant integer argument sets the work space; other expressions leave it as
            // it was.
            if (spaceArgument != null && spaceArgument.TryGetConstantInteger(out var workSpace))
            {
                ImportParameter("WorkSpace", () => workSpace);
            }
        }

        /// <summary>
        /// Imports the parameter when it is present.
        /// </summary>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="parameterIdentifier">The parameter identifier.</param>
        /// <param name="valueSelector">The value selector.</param>
        private void ImportParameter<TValue>(string parameterIdentifier, Func<TValue> valueSelector)
        {
            var parameter = InlineForm.GetParameter(parameterIdentifier);
            if (parameter == null)
                return;

            // A value goes through the KRL attribute as text when one exists, otherwise it is
            // assigned directly.
            if (parameter.TryGetAttribute<IKrlParameter>(out var krlParameter))
                krlParameter.ImportValue(valueSelector().ToString());
            else
                parameter.Value = valueSelector();
        }
    }
}
