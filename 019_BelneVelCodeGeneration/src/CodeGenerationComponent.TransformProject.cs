/*
 * Runs a code generation pass in a fixed order. It sets up the symbol table, builds the steps, and
 * publishes the build run. It then validates the rules, loads the symbols, runs each step with a
 * cancel check before it, and saves the symbols. FinishCodegeneration always runs last with the
 * result and the elapsed time.
 */
using System.Diagnostics;
using System.Linq;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.TransformationService;

namespace BelneVel.CodeGeneration
{
	public partial class CodeGenerationComponent
	{
		/// <summary>
		/// Runs the build steps for the requested controllers on the calling thread. Cancelling or a failed
		/// rule validation ends the run as Canceled; any other exception ends it as Error and is rethrown.
		/// </summary>
		public void TransformProject(ITransformationData transformationData)
		{
			Stopwatch sw = Stopwatch.StartNew();
			InitializeSymbolTable();
			var factory = new BuildStepFactory(ComponentFramework, ExtensionManager, new BaseQueries(ComponentFramework, symbols, transformationData),
				Logger, transformationData.Controllers, transformationData.PackageBuildingSuppressed);
			factory.CreateBuildSteps();

			// The build run is published under the work-control lock, because other members read
			// it through that lock.
			lock (workControlLock)
			{
				buildRun = new BuildRun(ProgressChanged, factory, transformationData.Parameters);
			}

			RaiseTransformationStarted();
			Logger.Info(Properties.Resources.StartingCodeGeneration, System.DateTime.Now);
			Logger.Indent();
			ReportProgress(0, Properties.Resources.PreparingCodeGeneration, null);

			// Starts as Error, so any exception other than a CancelException leaves Error for the
			// finally block. Such an exception keeps propagating.
			TransformationResult result = TransformationResult.Error;
			try
			{
				if (!transformationData.RuleValidationSuppressed
					&& !CodeGenerationRulesValidator.ValidateProjectBeforeCodeGeneration(transformationData.Controllers.ToList(), ObjectStore, IsRulesSectionActive == true))
				{
					throw new RuleValidationException(Properties.Resources.PreventCodeGenerationIfNotAllOptionsAreInstalled);
				}

				symbolPersistence?.LoadSymbols();
				foreach (IBuildStep step in factory.Steps)
				{
					// Cancellation is noticed only between steps, not while a step is running.
					buildRun.SafeCancelPoint();
					buildRun.EnterNextStep(step.Title, step.Message);
					step.Run(buildRun);
				}

				// Symbols are saved only after every step has succeeded.
				symbolPersistence?.SaveSymbols();
				result = TransformationResult.Success;
			}
			catch (CancelException exception)
			{
				Logger.Warning("{0}", exception.Message);
				result = TransformationResult.Canceled;
			}
			finally
			{
				FinishCodegeneration(result, sw);
			}
		}
	}
}
