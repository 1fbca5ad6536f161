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
    /// The EnterSpace specific parameter importer.
    /// </summary>
    public class EnterSpaceParameterImporter : DefaultKrlParameterImporter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnterSpaceParameterImporter" /> class.
        /// </summary>
        /// <param name="inlineForm">The inline form.</param>
        public EnterSpaceParameterImporter([NotNull] IParameterContainer inlineForm) : base(inlineForm)
        {
        }

        /// <summary>
        /// Determines whether the current statement an EnterSpace statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>
        ///   <c>true</c> if the current statement is an EnterSpace one; otherwise <c>false</c>.
        /// </returns>
        public static bool IsEnterSpaceStatement(IKrlStatement statement)
        {
            return IsEnterSpaceStatement(statement, out var _);
        }

        /// <summary>
        /// Determines whether the current statement an EnterSpace statement.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <param name="enterSpaceCall">When successful out the statement call.</param>
        /// <returns>
        ///   <c>true</c> if the current statement is an EnterSpace one; otherwise <c>false</c>.
        /// </returns>
        public static bool IsEnterSpaceStatement(IKrlStatement statement, out IKrlCall enterSpaceCall)
        {
            // The name is matched case-insensitively and exactly two arguments are required; any
            // other count is not treated as ENTERSPACE.
            if (statement is IKrlCall call && 
                string.Equals(call.FunctionName, "ENTERSPACE", StringComparison.OrdinalIgnoreCase) &&
                call.Arguments.Count == 2)
            {
                enterSpaceCall = call;
                return true;
            }

            enterSpaceCall = null;
            return false;
        }

        /// <inheritdoc />
        protected override void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
        {
            // The inline form flag is forced true after the base import so a fold always restores
            // the inline form.
            base.ImportParameterFromParamsFold(parameterDictionary);
            ImportParameter("UseInlineForm", () => true);
        }

        /// <inheritdoc />
        protected override void ImportParametersFromCode(IKrlStatement[] statements)
        {
            base.ImportParametersFromCode(statements);
            // Only the first statement is examined; FirstOrDefault on an empty array gives null,
            // which fails the type test.
            if (IsEnterSpaceStatement(statements.FirstOrDefault(), out var enterSpaceCall))
                ImportEnterSpace(enterSpaceCall);
        }

        /// <summary>
        /// Imports the enter space.
        /// </summary>
        /// <param name="call">The call.</param>
        private void ImportEnterSpace(IKrlCall call)
        {
            ImportParameter("UseInlineForm", () => false);
            var spaceArgument = call.Arguments.FirstOrDefault();
            // The cast assumes every argument node implements the constant value interface;
            // non-constant values leave the work space unchanged.
            if (spaceArgument != null && spaceArgument.TryGetConstantInteger(out var workSpace))
            {
                ImportParameter("WorkSpace", () => workSpace);
            }
            if (call.Arguments.Count > 1 &&
                call.Arguments[1].TryGetConstantInteger(out var blending))
            {
                // Any positive integer maps to CONTINUE, while zero or a negative value maps to
                // NOCONT.
                ImportParameter("Blending", () => blending > 0 ? "CONTINUE" : "NOCONT");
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

            // Parameters with a KRL attribute receive the value as text through it; others take
            // the raw value.
            if (parameter.TryGetAttribute<IKrlParameter>(out var krlParameter))
                krlParameter.ImportValue(valueSelector().ToString());
            else
                parameter.Value = valueSelector();
        }
    }
}
