using System;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data
{
    /// <summary>
    /// One step of an inspection plan: its configuration, the inspection function it runs (null
    /// when that function is not installed) and its parameters mapped onto the function's
    /// parameter definitions.
    /// </summary>
    public class InspectionStep
    {
        /// <summary>
        /// A new step for <paramref name="inspectionFunction"/> with its default parameters.
        /// </summary>
        public InspectionStep([NotNull] InspectionFunction inspectionFunction, [NotNull] IMappedParameterFactory mappedParameterFactory)
            : this(new InspectionStepConfiguration(inspectionFunction), inspectionFunction, mappedParameterFactory)
        {
        }

        /// <summary>
        /// A step whose inspection function is not available.
        /// </summary>
        public InspectionStep([NotNull] InspectionStepConfiguration inspectionStepConfiguration, [NotNull] IMappedParameterFactory mappedParameterFactory)
            : this(inspectionStepConfiguration, null, mappedParameterFactory)
        {
        }

        public InspectionStep([NotNull] InspectionStepConfiguration inspectionStepConfiguration, InspectionFunction inspectionFunction, [NotNull] IMappedParameterFactory mappedParameterFactory)
        {
            if (inspectionStepConfiguration == null)
            {
                throw new ArgumentNullException(nameof(inspectionStepConfiguration));
            }

            if (mappedParameterFactory == null)
            {
                throw new ArgumentNullException(nameof(mappedParameterFactory));
            }

            InspectionStepConfiguration = inspectionStepConfiguration;
            InspectionFunction = inspectionFunction;
            MappedParameters = new ReadOnlyCollection<MappedParameter>(
                mappedParameterFactory.CreateMappedParameterList(inspectionStepConfiguration, inspectionFunction?.ParametersDefinitions));
        }

        public InspectionStepConfiguration InspectionStepConfiguration { get; private set; }

        public InspectionFunction InspectionFunction { get; private set; }

        public ReadOnlyCollection<MappedParameter> MappedParameters { get; private set; }
    }
}
