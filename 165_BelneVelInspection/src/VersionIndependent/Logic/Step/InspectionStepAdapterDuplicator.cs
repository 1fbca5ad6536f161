/*
 * Creates a copy of an inspection step adapter and attaches it to a given plan adapter.
 * DuplicateInspectionStepAdapter rebuilds the step's parameter configurations as new objects and
 * wraps them in a new step configuration based on the original. It then builds a new
 * InspectionStep, with the same inspection function when there is one, and keeps the original's
 * installed flag.
 */
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Step;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using System;
using System.Linq;

namespace BelneVel.Inspection.VersionIndependent.Logic.Step
{
    /// <summary>
    /// Defines the <see cref="InspectionStepAdapterDuplicator" />.
    /// </summary>
    public class InspectionStepAdapterDuplicator : IInspectionStepAdapterDuplicator
    {
        private readonly IMappedParameterFactory mappedParameterFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionStepAdapterDuplicator"/> class.
        /// </summary>
        /// <param name="mappedParameterFactory">The mapped parameter factory</param>
        public InspectionStepAdapterDuplicator([NotNull] IMappedParameterFactory mappedParameterFactory)
        {
            if (mappedParameterFactory is null) {
                throw new ArgumentNullException(nameof(mappedParameterFactory));
            }

            this.mappedParameterFactory = mappedParameterFactory;
        }

        /// <inheritdoc/>
        public InspectionStepAdapter DuplicateInspectionStepAdapter(InspectionStepAdapter inspectionStepToDuplicate, InspectionPlanAdapter inspectionPlanAdapter)
        {
            var isInstalled = inspectionStepToDuplicate.IsInstalled;

            var inspectionStepToDuplicateData = inspectionStepToDuplicate.InspectionStep;
            var inspectionStepConfiguration = inspectionStepToDuplicateData.InspectionStepConfiguration;
            // Each parameter becomes a new ParameterConfiguration with the same identifier, type
            // and value, so the copy has its own list and entries. The value objects themselves
            // are passed on unchanged.
            var parameterConfigurationsToDuplicate = inspectionStepConfiguration.ParameterConfigurations.Select(parameterConfiguration => new ParameterConfiguration(parameterConfiguration.Identifier, parameterConfiguration.Type, parameterConfiguration.Value)).ToList();

            var duplicatedInspectionStepConfiguration = new InspectionStepConfiguration(inspectionStepConfiguration, parameterConfigurationsToDuplicate);

            InspectionStep duplicateInspectionStepData;
            var inspectionFunctionToDuplicate = inspectionStepToDuplicateData.InspectionFunction;
            // A step without an inspection function uses the constructor that takes none, so a
            // null function is never passed on.
            if (inspectionFunctionToDuplicate is null) {
                duplicateInspectionStepData = new InspectionStep(duplicatedInspectionStepConfiguration, this.mappedParameterFactory);
            }
            else {
                duplicateInspectionStepData = new InspectionStep(duplicatedInspectionStepConfiguration, inspectionFunctionToDuplicate, this.mappedParameterFactory);
            }

            // The copy belongs to the plan adapter passed in, which need not be the one the
            // original belongs to.
            return new InspectionStepAdapter(duplicateInspectionStepData, inspectionPlanAdapter, isInstalled);
        }
    }
}
