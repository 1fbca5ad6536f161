using System;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    /// <summary>
    /// Binds a version independent inspection function to the checks of its version dependent
    /// plug-in: whether a step can be validated, and its validation.
    /// </summary>
    public class InspectionStepExecutorContext
    {
        public InspectionStepExecutorContext(
            InspectionFunction inspectionFunction,
            Func<InspectionStep, IContainer, InspectionStepCanValidateResult> canValidateFunction,
            Func<InspectionStep, IContainer, InspectionStepRunResult> validateFunction,
            int versionDependentInspectionFunctionAssemblyHashCode,
            IInspectionLogger logger)
        {
            InspectionFunction = inspectionFunction;
            CanValidateFunction = canValidateFunction;
            ValidateFunction = validateFunction;
            VersionDependentInspectionFunctionAssemblyHashCode = versionDependentInspectionFunctionAssemblyHashCode;
            Logger = logger;
        }

        public InspectionFunction InspectionFunction { get; private set; }

        public Func<InspectionStep, IContainer, InspectionStepCanValidateResult> CanValidateFunction { get; private set; }

        public Func<InspectionStep, IContainer, InspectionStepRunResult> ValidateFunction { get; private set; }

        /// <summary>
        /// Tells apart the plug-in assemblies the function came from within this process.
        /// </summary>
        public int VersionDependentInspectionFunctionAssemblyHashCode { get; private set; }

        public IInspectionLogger Logger { get; private set; }
    }
}
