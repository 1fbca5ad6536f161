/*
 * Runs an inspection plan step by step and collects one result per executed step; the run result
 * interpreter derives the overall verdict from them. Each step gets a fresh executor from the
 * function provider, which is first asked whether it can validate. Only then is validation started
 * on a pool thread and waited for up to the step time limit. Progress and cancellation are
 * optional, and a failing step is logged and recorded as a failed result instead of stopping the
 * plan.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Syritia.Components;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Run;
using BelneVel.InspectionCore.VersionMapping.Contracts;

namespace BelneVel.InspectionCore.VersionIndependent.Logic.Plan
{
    /// <summary>
    /// Runs the steps of an inspection plan one after another against the data of a project: each
    /// step's inspection function is created by the function provider, checked whether it can
    /// validate, and then validates within the maximum step duration.
    /// </summary>
    public class InspectionPlanRunner : IInspectionPlanRunner
    {
        private readonly IInspectionFunctionProvider inspectionFunctionProvider;
        private readonly IRunResultInspectionPlanInfoProvider runResultInspectionPlanInfoProvider;
        private readonly IInspectionLogger logger;
        private readonly IRunResultInterpreter runResultInterpreter;

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionPlanRunner"/> class.
        /// </summary>
        public InspectionPlanRunner(
            [NotNull] IInspectionFunctionProvider inspectionFunctionProvider,
            [NotNull] IRunResultInspectionPlanInfoProvider runResultInspectionPlanInfoProvider,
            [NotNull] IInspectionLogger logger,
            [NotNull] IRunResultInterpreter runResultInterpreter)
        {
            // All four collaborators are required; a null one makes construction fail with
            // ArgumentNullException.
            this.inspectionFunctionProvider = inspectionFunctionProvider ?? throw new ArgumentNullException(nameof(inspectionFunctionProvider));
            this.runResultInspectionPlanInfoProvider = runResultInspectionPlanInfoProvider ?? throw new ArgumentNullException(nameof(runResultInspectionPlanInfoProvider));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.runResultInterpreter = runResultInterpreter ?? throw new ArgumentNullException(nameof(runResultInterpreter));
        }

        /// <inheritdoc />
        public InspectionPlanRunResult Run(InspectionPlan inspectionPlan, IContainer dataContainer, IProgress progress, int maxStepExecutionDuration, bool isProjectInspectionPlan, DateTime executedOn, string originalProjectPath = null)
        {
            if (inspectionPlan == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlan));
            }

            // ProjectName is the file name without folder and extension (Cell1 for a path ending
            // in Cell1.proj), or null without a path; the run time uses invariant culture, so the
            // text is independent of machine settings.
            var runResult = new InspectionPlanRunResult
            {
                InspectionPlanConfiguration = this.runResultInspectionPlanInfoProvider.CreateInspectionPlanConfiguration(inspectionPlan, isProjectInspectionPlan),
                ProjectName = string.IsNullOrEmpty(originalProjectPath) ? null : System.IO.Path.GetFileNameWithoutExtension(originalProjectPath),
                InspectionExecutedOn = executedOn.ToString(CultureInfo.InvariantCulture)
            };

            // Begin receives the plan name and the step count, which Progress later counts up to.
            progress?.Begin(inspectionPlan.Name, inspectionPlan.InspectionSteps.Count);
            int completed = 0;
            foreach (var inspectionStep in inspectionPlan.InspectionSteps)
            {
                // Cancellation is checked before each step, so a running step is finished and
                // later steps get no result at all.
                if (progress != null && progress.CancelRequested())
                {
                    break;
                }

                runResult.StepResults.Add(this.RunStep(inspectionStep, dataContainer, maxStepExecutionDuration));
                progress?.Progress(++completed);
            }

            // The overall result is computed even after cancellation, from only the steps that
            // ran.
            runResult.Result = this.runResultInterpreter.GetInspectionResult(runResult.StepResults);
            return runResult;
        }

        private InspectionStepRunResult RunStep(InspectionStep inspectionStep, IContainer dataContainer, int maxStepExecutionDuration)
        {
            try
            {
                using (var executor = this.inspectionFunctionProvider.CreateInspectionStepExecutor(inspectionStep, dataContainer))
                {
                    var canValidate = executor.CanValidate();
                    // A step that cannot validate is reported as failed, with the executor's
                    // messages and assembly hash code, and validation is not run.
                    if (!canValidate.CanExecuteValidation)
                    {
                        var notValidated = new InspectionStepRunResult(inspectionStep, inspectionStep.InspectionStepConfiguration.InspectionFunctionName)
                        {
                            Succeeded = false,
                            VersionDependentInspectionFunctionAssemblyHashCode = canValidate.VersionDependentInspectionFunctionAssemblyHashCode
                        };
                        notValidated.LocalizedMessages.AddRange(canValidate.LocalizedMessages);
                        return notValidated;
                    }

                    // Validation runs on a pool thread so that the wait below can stop waiting
                    // after the limit.
                    var validation = Task.Run(() => executor.Validate());
                    // A limit of 0 or less means no limit, and the code goes straight to Result
                    // and blocks until validation ends; with a limit of 30, it waits at most 30
                    // seconds.
                    if (maxStepExecutionDuration > 0 && !validation.Wait(TimeSpan.FromSeconds(maxStepExecutionDuration)))
                    {
                        this.logger.WriteWarning($"Inspection step of '{inspectionStep.InspectionStepConfiguration.InspectionFunctionName}' exceeded its maximum duration of {maxStepExecutionDuration} s.");
                        var timedOut = new InspectionStepRunResult(inspectionStep, inspectionStep.InspectionStepConfiguration.InspectionFunctionName) { Succeeded = false };
                        timedOut.LocalizedMessages.Add($"The inspection step did not finish within {maxStepExecutionDuration} seconds.");
                        return timedOut;
                    }

                    // Result blocks until validation is done and rethrows a failure of Validate
                    // wrapped in an AggregateException, which the catch below unwraps.
                    return validation.Result;
                }
            }
            catch (Exception exception)
            {
                // Takes the first inner exception of an AggregateException, so the log and the
                // message show the real cause; other exceptions, including those from creating the
                // executor, are used as they are.
                var inner = (exception as AggregateException)?.InnerException ?? exception;
                this.logger.WriteError(inner, $"Inspection step of '{inspectionStep.InspectionStepConfiguration.InspectionFunctionName}' failed.");
                var failed = new InspectionStepRunResult(inspectionStep, inspectionStep.InspectionStepConfiguration.InspectionFunctionName) { Succeeded = false };
                failed.LocalizedMessages.Add(inner.Message);
                return failed;
            }
        }
    }
}
