using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Step;
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Logic.Step
{
    /// <summary>
    /// Provides members to execute inspection steps.
    /// </summary>
    public class InspectionStepExecutor : IInspectionStepExecutor
    {
        /// <summary>
        /// Stays null when the two-argument constructor is used, and is then passed on as null to
        /// the context's validate functions.
        /// </summary>
        private readonly IContainer dataContainer;
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionStepExecutor"/> class.
        /// </summary>
        /// <param name="inspectionStep">Inspection step which is to be executed.</param>
        /// <param name="inspectionStepExecutorContext">Inspection step executor context with which the inspection step is to be executed.</param>
        public InspectionStepExecutor([NotNull] InspectionStep inspectionStep, [NotNull] InspectionStepExecutorContext inspectionStepExecutorContext)
        {
            // nameof is not used, so renaming a parameter needs the string updated by hand.
            this.InspectionStep = inspectionStep ?? throw new ArgumentNullException("inspectionStep");
            this.InspectionStepExecutorContext = inspectionStepExecutorContext ?? throw new ArgumentNullException("inspectionStepExecutorContext");
        }

        /// <summary> Initializes a new instance of the <see cref="InspectionStepExecutor"/> class.</summary>
        /// <param name="inspectionStep">Inspection step which is to be executed.</param>
        /// <param name="dataContainer">Base data to determine the version specific inspection steps.</param>
        /// <param name="inspectionStepExecutorContext">Inspection step executor context with which the inspection step is to be executed.</param>
        public InspectionStepExecutor([NotNull] InspectionStep inspectionStep, [NotNull] IContainer dataContainer, [NotNull] InspectionStepExecutorContext inspectionStepExecutorContext)
        {
            this.InspectionStep = inspectionStep ?? throw new ArgumentNullException("inspectionStep");
            // Unlike the other two arguments, this one is stored without a null check despite its
            // NotNull annotation.
            this.dataContainer = dataContainer;
            this.InspectionStepExecutorContext = inspectionStepExecutorContext ?? throw new ArgumentNullException("inspectionStepExecutorContext");
        }

        /// <summary>
        /// Gets the inspection step.
        /// </summary>
        public InspectionStep InspectionStep { get; private set; }

        /// <summary>
        /// Gets the inspection step executor context.
        /// </summary>
        public InspectionStepExecutorContext InspectionStepExecutorContext { get; private set; }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // There is no finalizer, so this path always runs with disposing set to true.
            this.Dispose(true);
        }

        /// <summary>
        /// It is checked whether it is possible to validate with the inspection step.
        /// </summary>
        /// <returns>Returns the result of the {see cref="InspectionStepCanValidateResult"/>.</returns>
        public InspectionStepCanValidateResult CanValidate()
        {
            // The context decides whether validation is possible; this class only forwards the
            // step and the container. After Dispose the context is null, so calling this then
            // throws NullReferenceException.
            return InspectionStepExecutorContext.CanValidateFunction(this.InspectionStep, dataContainer);
        }

        /// <summary>
        /// Executes a validation with the inspection step.
        /// </summary>
        /// <returns>Returns the result of the {see cref="InspectionStepRunResult"/>.</returns>
        public InspectionStepRunResult Validate()
        {
            // Same forwarding as CanValidate. Must not be called after Dispose, because the step
            // and context references have been cleared.
            return InspectionStepExecutorContext.ValidateFunction(this.InspectionStep, dataContainer);
        }

        /// <summary>
        /// Disposes the <c>unmanaged</c> and optionally the <c>Managed</c> resources hold by this...
        /// </summary>
        /// <param name="disposing">set to <c>True</c> to dispose <c>Managed</c> resources, otherwise <c>false</c></param>
        protected virtual void Dispose(bool disposing)
        {
            // Guards against repeated Dispose calls; a second call does nothing.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Only the references are dropped; the step and context themselves are not
                    // disposed here.
                    this.InspectionStep = null;
                    this.InspectionStepExecutorContext = null;
                }

                this.disposed = true;
            }
        }
    }
}
