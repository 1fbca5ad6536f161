/*
 * Runs an inspection plan in the background and saves a run report. RunCore checks its arguments
 * and hands the work to a thread-pool task; because it returns void, callers cannot await it and
 * learn the outcome only through the progress reporter. ExecuteRunnerAsync recomputes the plan
 * checksum, runs the plan against read-only data from the object store, interprets the step
 * results, then writes a report into the inspection plans directory. Failures inside the run are
 * logged and shown as general user messages rather than thrown, and a result is reported in every
 * case.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Inspection.Checksum;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using BelneVel.Inspection.Properties;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.InspectionCore.VersionIndependent.Logic.Plan;
using System;
using System.Threading.Tasks;

namespace BelneVel.Inspection.VersionIndependent.Logic.Plan
{
    public class InspectionPlanRunnerExecutor : IInspectionPlanRunnerExecutor
    {
        #region Members and constructor

        private readonly IInspectionLogger inspectionLogger;
        private readonly IInspectionPlanRunner inspectionPlanRunner;
        private readonly IReportGenerator reportGenerator;
        private readonly IObjectStoreResolver objectStoreResolver;
        private readonly IRunResultInterpreter runResultInterpreter;

        /// <summary>
        /// Fixed location for run reports; the constructor cannot change it.
        /// </summary>
        private readonly string inspectionPlanFolder = Constants.InspectionPlansDirectoryPath;

        public InspectionPlanRunnerExecutor(
            [NotNull] IInspectionLogger inspectionLogger,
            [NotNull] IObjectStoreResolver objectStoreResolver,
            [NotNull] IInspectionPlanRunner inspectionPlanRunner,
            [NotNull] IReportGenerator reportGenerator,
            [NotNull] IRunResultInterpreter runResultInterpreter)
        {
            this.inspectionLogger = inspectionLogger ?? throw new ArgumentNullException(nameof(inspectionLogger));
            this.objectStoreResolver = objectStoreResolver ?? throw new ArgumentNullException(nameof(objectStoreResolver));
            this.inspectionPlanRunner = inspectionPlanRunner ?? throw new ArgumentNullException(nameof(inspectionPlanRunner));
            this.reportGenerator = reportGenerator ?? throw new ArgumentNullException(nameof(reportGenerator));
            this.runResultInterpreter = runResultInterpreter ?? throw new ArgumentNullException(nameof(runResultInterpreter));
        }

        #endregion

        #region exection

        /// <inheritdoc />
        public async void RunCore([NotNull] InspectionPlan inspectionPlan, [NotNull] IProgressReporter progressReporter)
        {
            if (inspectionPlan is null) {
                throw new ArgumentNullException(nameof(inspectionPlan));
            }

            if (progressReporter is null) {
                throw new ArgumentNullException(nameof(progressReporter));
            }

            // The await completes when ExecuteRunnerAsync returns. Errors raised inside its try
            // are handled by its own catch blocks, so they do not fault this task.
            await Task.Run(() => { this.ExecuteRunnerAsync(inspectionPlan, progressReporter); })
                      .ConfigureAwait(false);
        }

        private void ExecuteRunnerAsync(InspectionPlan inspectionPlan, IProgressReporter progressReporter)
        {
            // Stays Undefined if the run fails before interpretation. If only report saving fails,
            // the interpreted result is kept and still reported.
            var inspectionResult = InspectionResult.Undefined;

            try {
                this.inspectionLogger.WriteInfo("Try execute the inspection plan");
                var container = this.objectStoreResolver.GetContainerWithReadOnlyData();
                // A fresh provider recomputes the checksum from the plan's current configuration
                // before every run.
                inspectionPlan.Checksum = new ChecksumProvider().GenerateChecksum(BelneVel.InspectionCore.VersionIndependent.Logic.Plan.InspectionPlanProvider.CreateInspectionPlanConfiguration(inspectionPlan));
                // One timestamp is passed to both the run and the report, so both carry the same
                // time.
                var runDateTime = DateTime.Now;

                var inspectionPlanRunResult = this.inspectionPlanRunner.Run(inspectionPlan, container, progressReporter, 60, false, runDateTime);

                inspectionResult = this.runResultInterpreter.GetInspectionResult(inspectionPlanRunResult.StepResults);

                this.inspectionLogger.WriteInfo("Inspection plan executed");

                this.inspectionLogger.WriteInfo("Try save the inspection run result");
                this.reportGenerator.GenerateRunReport(inspectionPlanRunResult, this.inspectionPlanFolder, false, runDateTime);
                this.inspectionLogger.WriteInfo("Inspection run result saved");
            }
            catch (ReportGenerationException reportGenerationException) {
                // Logs the inner exception's message when there is one, otherwise the exception's
                // own message.
                this.inspectionLogger.WriteError(reportGenerationException.InnerException?.Message ?? reportGenerationException.Message);
                // Report and serialization failures map to the report-save message, while any
                // other exception maps to the run-error message. The resource name, not its text,
                // is what is passed.
                MessageLogger.WriteError(MessageCategories.General, nameof(Resources.InspectionPlanRunReportSaveErrorMessage));
            }
            catch (XmlSerializationException xmlSerializationException) {
                this.inspectionLogger.WriteError(xmlSerializationException.InnerException?.Message ?? xmlSerializationException.Message);
                MessageLogger.WriteError(MessageCategories.General, nameof(Resources.InspectionPlanRunReportSaveErrorMessage));
            }
            catch (Exception e) {
                this.inspectionLogger.WriteError(e.Message);
                MessageLogger.WriteError(MessageCategories.General, nameof(Resources.InspectionPlanRunErrorMessage));
            }
            finally {
                // Runs on every path, so the reporter always receives a result: Undefined after an
                // early failure, the interpreted result otherwise.
                progressReporter.UpdateResult(inspectionResult);
            }
        }

        #endregion
    }
}
