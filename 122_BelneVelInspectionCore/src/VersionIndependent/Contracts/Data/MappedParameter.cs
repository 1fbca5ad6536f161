/*
 * Pairs a required parameter configuration with an optional definition and records whether the
 * configuration was generated from that definition. IsParameterConfigurationValueDefault tells
 * whether the stored value matches the definition's default.
 */
using System;
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data
{
    public class MappedParameter
    {
        /// <summary>
        /// The definition may be null; in that case IsParameterConfigurationValueDefault is always
        /// false.
        /// </summary>
        public MappedParameter([NotNull]ParameterConfiguration parameterConfiguration, ParameterDefinition parameterDefinition, bool isParameterConfigurationCreatedFromDefinition)
        {
            if (parameterConfiguration == null)
            {
                throw new ArgumentNullException("parameterConfiguration");
            }

            ParameterDefinition = parameterDefinition;
            ParameterConfiguration = parameterConfiguration;
            IsParameterConfigurationCreatedFromDefinition = isParameterConfigurationCreatedFromDefinition;
        }

        public ParameterConfiguration ParameterConfiguration
        {
            get; private set;
        }

        public ParameterDefinition ParameterDefinition
        {
            get; private set;
        }

        public bool IsParameterConfigurationCreatedFromDefinition
        {
            get; private set;
        }

        /// <summary>
        /// Equality of boxed values also requires the same type, so a default of 5 as int and a
        /// value of 5 as long compare false.
        /// </summary>
        public bool IsParameterConfigurationValueDefault
        {
            get
            {
                // This compares with object.Equals, so it is value equality. Two equal boxed
                // values such as 5 and 5 compare true. It is also false whenever the definition
                // is missing.
                return ParameterConfiguration != null && ParameterDefinition != null && Equals(ParameterDefinition.DefaultValue, ParameterConfiguration.Value);
            }
        }
    }
}
