/*
 * Contract for an object that handles one inspection step. It exposes the step and its executor
 * context, neither of them null. CanValidate reports whether the step can be validated, and
 * Validate yields the step's run result. Executors are disposable, so whoever obtains one must
 * dispose it.
 */
using System;
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Step
{
    public interface IInspectionStepExecutor : IDisposable
    {
        #region Properties

        InspectionStep InspectionStep { [NotNull] get; }

        /// <summary>
        /// Gets the inspection step executor context.
        /// </summary>
        /// <value>
        /// The inspection step executor context.
        /// </value>
        InspectionStepExecutorContext InspectionStepExecutorContext { [NotNull] get; }

        #endregion Properties

        #region Methods

        InspectionStepCanValidateResult CanValidate();

        InspectionStepRunResult Validate();

        #endregion Methods
    }
}
