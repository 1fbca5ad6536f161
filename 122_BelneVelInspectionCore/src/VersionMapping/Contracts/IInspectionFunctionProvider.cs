using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Step;
using System;

namespace BelneVel.InspectionCore.VersionMapping.Contracts
{
    /// <summary>
    /// Version-independent entry point that sits over the version-dependent providers and hides
    /// which API version a function uses.
    /// </summary>
    public interface IInspectionFunctionProvider
    {
        #region Methods

        /// <summary>
        /// Gets all inspection functions installed in the system.
        /// </summary>
        InspectionFunctionLoadResult GetAllInspectionFunctions();

        /// <summary>
        /// Creates an executor for an inspection step. The executor is version-dependent.
        /// </summary>
        /// <param name="inspectionStep">The inspection step.</param>
        /// <param name="dataContainer">A container with object store references.</param>
        /// <returns>An inspection step executor.</returns>
        IInspectionStepExecutor CreateInspectionStepExecutor([NotNull] InspectionStep inspectionStep, IContainer dataContainer);

        /// <summary>
        /// Checks, if the searched inspection function is installed in the system.
        /// </summary>
        /// <param name="inspectionFunctionIdentifier">Searched funtion identifier.</param>
        /// <returns>Returns true if the inspection function is found, otherwises false.</returns>
        bool IsInspectionFunctionInstalled([NotNull] Guid inspectionFunctionIdentifier);

        #endregion Methods
    }
}
