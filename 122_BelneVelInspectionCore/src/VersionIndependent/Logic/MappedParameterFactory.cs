/*
 * Builds the list of MappedParameter objects for an inspection step by matching the step's
 * ParameterConfigurations against parameter definitions by Identifier. For each definition without
 * a matching configuration, a new configuration is created from the definition's data type and a
 * default value, and it is added directly to the step configuration passed in, so the caller's
 * object is modified. A second pass then adds a MappedParameter for every configuration not
 * created in the first pass, paired with the definition of the same identifier when one exists.
 * The default value goes through IfNeededGetFallBackDefaultValue, which replaces values that do
 * not parse as the declared type.
 */
namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    using JetBrains.Annotations;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MappedParameterFactory : IMappedParameterFactory
    {
        /// <summary>
        /// Creates the mapped parameter list.
        /// </summary>
        /// <param name="inspectionStepConfiguration">The inspection step configuration.</param>
        /// <param name="parameterDefinitions">The parameter definitions.</param>
        /// <returns>A filled list of mapped parameters</returns>
        /// <exception cref="System.ArgumentNullException">inspectionStepConfiguration</exception>
        public IList<MappedParameter> CreateMappedParameterList([NotNull] InspectionStepConfiguration inspectionStepConfiguration, IEnumerable<ParameterDefinition> parameterDefinitions)
        {
            // Only the step configuration is required; a null parameterDefinitions is treated as
            // an empty sequence below.
            if (inspectionStepConfiguration == null)
            {
                throw new ArgumentNullException(nameof(inspectionStepConfiguration));
            }

            var mappedParameters = new List<MappedParameter>();
            var linkedParameterIdentifiers = new List<string>();

            // contains both linked and unlinked parameters
            var allParameters = new List<ParameterDefinition>();
            if (parameterDefinitions != null)
            {
                allParameters.AddRange(parameterDefinitions);
            }

            // Lookup is by Identifier alone, so a configuration with the same identifier counts as
            // present even if its stored data type differs.
            foreach (var parameterDefinition in allParameters)
            {
                // if there is no configuration add a new one 
                if (inspectionStepConfiguration.ParameterConfigurations.FirstOrDefault(config => config.Identifier == parameterDefinition.Identifier) == null)
                {
                    var dataType = parameterDefinition.DataType;
                    var defaultValue = parameterDefinition.DefaultValue;
                    // For example, an int definition with default "abc" fails to parse and becomes
                    // 0, while default "5" parses and is kept unchanged.
                    defaultValue = IfNeededGetFallBackDefaultValue(dataType, defaultValue);

                    // The data type is stored as its type name string, for example "System.Int32"
                    // for int.
                    ParameterConfiguration parameterConfiguration = new ParameterConfiguration(parameterDefinition.Identifier, dataType.ToString(), defaultValue);
                    // This adds to the caller's configuration collection, so the new entry stays
                    // on the step after this method returns.
                    inspectionStepConfiguration.ParameterConfigurations.Add(parameterConfiguration);
                    var mappedParam = new MappedParameter(parameterConfiguration, parameterDefinition, true);

                    mappedParameters.Add(mappedParam);
                    // Records identifiers created in this pass so the second loop does not add
                    // them a second time.
                    linkedParameterIdentifiers.Add(parameterDefinition.Identifier);
                }
            }

            // This loop also sees the configurations just added above; the identifier check below
            // is what excludes them.
            foreach (var unlinkedParameterConfiguration in inspectionStepConfiguration.ParameterConfigurations)
            {
                if (linkedParameterIdentifiers.FirstOrDefault(p => p == unlinkedParameterConfiguration.Identifier) == null)
                {
                    // FirstOrDefault leaves the definition null when no definition has this
                    // identifier, so the resulting MappedParameter may carry a configuration
                    // without a definition.
                    var unLinkedDefinition = allParameters.FirstOrDefault(p => p.Identifier == unlinkedParameterConfiguration.Identifier);

                    // add the definition back, so a user can relink it later
                    mappedParameters.Add(new MappedParameter(unlinkedParameterConfiguration, unLinkedDefinition, false));
                }
            }

            return mappedParameters;
        }

        /// <summary>
        /// Returns the value unchanged for string, and for bool, float, double or int when its text
        /// parses as that type. When parsing fails it returns that type's default value: false, 0f,
        /// 0.0 or 0. Any other type returns a boxed int 0.
        /// </summary>
        private static object IfNeededGetFallBackDefaultValue(Type dataType, object defaultValue)
        {
            if (dataType == typeof(string))
            {
                return defaultValue;
            }

            if (dataType == typeof(bool))
            {
                bool result;
                // The parsed value is discarded on success: the original object is returned, so a
                // string "true" stays a string rather than becoming a bool.
                bool isValid = bool.TryParse(defaultValue.ToString(), out result);
                if (!isValid)
                {
                    return result;
                }

                return defaultValue;
            }

            if (dataType == typeof(float))
            {
                float result;
                bool isValid = float.TryParse(defaultValue.ToString(), out result);
                if (!isValid)
                {
                    return result;
                }

                return defaultValue;
            }

            if (dataType == typeof(double))
            {
                double result;
                bool isValid = double.TryParse(defaultValue.ToString(), out result);
                if (!isValid)
                {
                    return result;
                }

                return defaultValue;
            }

            if (dataType == typeof(int))
            {
                int result;
                bool isValid = int.TryParse(defaultValue.ToString(), out result);
                if (!isValid)
                {
                    return result;
                }

                return defaultValue;
            }

            return 0;
        }
    }
}
