/*
 * Base for code-generation behaviours that check supplied command parameters against a fixed set
 * of parameter descriptions. A parameter counts as required when its description says so. Such a
 * parameter fails if it is absent from the input, or if it is present with a null value.
 * ValidateParameters reports these failures as error objects, while CreateAndValidateParameters
 * throws and otherwise returns the parameters keyed by name for code generation. Subclasses
 * implement GenerateCode and may set ProviderName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Common.Technology.Commands.Contracts;

namespace BelneVel.Common.Technology.Commands
{
    public abstract class CodeGenerator : ICodeGenerationBehaviour
    {
        /// <summary>
        /// The descriptions are copied into an array, so later changes to the caller's sequence do
        /// not affect validation.
        /// </summary>
        protected CodeGenerator([NotNull] IEnumerable<ICommandParameterDescription> parameters)
        {
            if (parameters == null) throw new ArgumentNullException(nameof(parameters));

            Parameters = parameters.ToArray();
        }

        public ICollection<ICommandParameterDescription> Parameters { get; }

        public abstract ICodeGeneratorResult GenerateCode(IEnumerable<ICommandParameter> parameters);

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated. Duplicate input
        /// names make ToDictionary throw at that point. Parameters that have no description are
        /// ignored. If "A" is required and missing, and "B" is required but null, the error for "A"
        /// is yielded first and the error for "B" second.
        /// </summary>
        public virtual IEnumerable<IParameterValidationError> ValidateParameters(IEnumerable<ICommandParameter> parameters)
        {
            var expected = Parameters.Where(p => p.IsRequired).ToDictionary(p => p.Name);
            var actual = parameters.ToDictionary(x => x.Name);

            var unsetParameters = new Dictionary<string, ICommandParameter>();

            foreach (var name in actual.Keys)
            {
                var current = actual[name];

                if (current.Value == null && expected.ContainsKey(name))
                {
                    unsetParameters.Add(current.Name, current);
                }

                // Each name present in the input is removed from the expected set, so whatever
                // remains afterwards is missing entirely.
                expected.Remove(name);
            }

            foreach (var exParam in expected.Values)
            {
                yield return new ParameterValidationError(exParam.Name, "MissingRequiredParameter", "The parameter '" + exParam.Name + "' could not be found but is specified as required.");
            }

            foreach (var unsetParam in unsetParameters.Values)
            {
                yield return new ParameterValidationError(unsetParam.Name, "MissingRequiredParameterValue", "The value of the parameter '" + unsetParam.Name + "' was not specified but is required.");
            }
        }

        protected string ProviderName { get; set; }

        /// <summary>
        /// Applies the same checks as ValidateParameters but throws on failure, and returns the
        /// name-keyed dictionary that the generators read from.
        /// </summary>
        protected Dictionary<string, ICommandParameter> CreateAndValidateParameters(IEnumerable<ICommandParameter> parameters)
        {
            var requiredParameterNames = new HashSet<string>(Parameters.Where(p => p.IsRequired).Select(p => p.Name));
            var dictionary = parameters.ToDictionary(x => x.Name);

            var unsetRequiredParameters = new List<string>();

            foreach (var name in dictionary.Keys)
            {
                var current = dictionary[name];

                if (current.Value == null && requiredParameterNames.Contains(name))
                {
                    unsetRequiredParameters.Add(name);
                }

                requiredParameterNames.Remove(name);
            }

            // Missing names are checked before null values, so when both problems occur only
            // MissingParametersException is thrown.
            if (requiredParameterNames.Any()) throw new MissingParametersException(requiredParameterNames.ToArray());
            if (unsetRequiredParameters.Any()) throw new MissingParameterValueException(unsetRequiredParameters.ToArray());

            return dictionary;
        }
    }
}
