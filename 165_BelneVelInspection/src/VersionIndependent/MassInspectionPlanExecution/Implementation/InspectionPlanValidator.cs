/*
 * Checks whether an inspection plan can be executed and returns the outcome as a result value,
 * logging a message for each problem it finds. A null plan, or a plan without steps, ends the
 * check at once. Otherwise every step is examined, so all missing functions and invalid parameter
 * sets are logged before the single NotExecutableInspectionFunction result is returned. Parameter
 * checks are handed to the injected validator, and the function folder path appears only in log
 * text.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    using System;
    using System.Linq;

    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using InspectionCore.VersionIndependent.Contracts.Operation;
    using DataContracts;
    using OperationContracts;
    using InspectionCore.VersionIndependent.Contracts.Data;

    /// <summary>
    /// Class for validation of an inspection plan.
    /// </summary>
    public class InspectionPlanValidator : IInspectionPlanValidator
    {
        private readonly IInspectionLogger logger;
        private readonly IParameterValidator parameterValidator;
       
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionPlanValidator" /> class.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parameterValidator"/> and <paramref name="logger"/> must not be <c>null</c>.
        /// </exception>
        /// <param name="parameterValidator">The parameter validator</param>
        /// <param name="logger">The logger</param>
        public InspectionPlanValidator(
            [NotNull] IParameterValidator parameterValidator,
            [NotNull] IInspectionLogger logger)
        {
            if (parameterValidator == null)
            {
                throw new ArgumentNullException("parameterValidator");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.parameterValidator = parameterValidator;
            this.logger = logger;
        }

        /// <summary>
        /// Validates the specified inspection plan for inspection execution.
        /// </summary>
        /// <param name="inspectionPlan">The inspection plan.</param>
        /// <param name="functionFolderPath">The function folder path.</param>
        /// <returns>
        /// Indicating the success of the validation.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="functionFolderPath"/> must not be <c>null</c> or empty.
        /// </exception>
        public InspectionPlanValidationResult ValidateInspectionPlan(InspectionPlan inspectionPlan, [NotNull]string functionFolderPath)
        {
            if (inspectionPlan == null)
            {
                this.logger.WriteError("Inspection plan is null");
                return InspectionPlanValidationResult.NoInspectionPlan;
            }

            if (string.IsNullOrEmpty(functionFolderPath))
            {
                throw new ArgumentException("functionFolderPath");
            }

            this.logger.WriteInfo(string.Format("Validate inspection plan '{0}'", inspectionPlan.Name));

            // A null step collection and an empty one are treated alike.
            if (inspectionPlan.InspectionSteps == null || !inspectionPlan.InspectionSteps.Any())
            {
                this.logger.WriteWarning(string.Format("No inspection steps found for inspection plan '{0}'", inspectionPlan.Name));
                return InspectionPlanValidationResult.NoInspectionSteps;
            }

            // The flag is set and the loop goes on instead of returning at once, so every faulty
            // step gets its own warning. Example: in three steps where the first lacks its
            // function and the third fails parameter validation, two warnings are logged and
            // NotExecutableInspectionFunction is returned.
            var inspectionFunctionNotFoundOrNotValid = false;
            foreach (var inspectionStep in inspectionPlan.InspectionSteps)
            {
                // A step without a function is not passed to the parameter validator, because its
                // mapped parameters are validated against that function.
                if (inspectionStep.InspectionFunction == null)
                {
                    this.logger.WriteWarning(
                        "Could not find inspection function '" + inspectionStep.InspectionStepConfiguration.InspectionFunctionName +
                        "' in '" + functionFolderPath +
                        "'");
                    inspectionFunctionNotFoundOrNotValid = true;
                }
                else if (!this.parameterValidator.ValidateMappedParameters(inspectionStep.MappedParameters, inspectionStep.InspectionFunction))
                {
                    this.logger.WriteWarning(
                        "The inspection parameters of inspection step '" +
                        inspectionStep.InspectionStepConfiguration.InspectionFunctionName + "' are not valid.");
                    inspectionFunctionNotFoundOrNotValid = true;
                }
            }

            // Success is returned only when each step has a function and its mapped parameters
            // pass validation.
            if (inspectionFunctionNotFoundOrNotValid)
            {
                return InspectionPlanValidationResult.NotExecutableInspectionFunction;
            }

            return InspectionPlanValidationResult.Success;
        }
    }
}
