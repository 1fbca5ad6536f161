/*
 * Tracks a code generation run as weighted steps against the step factory's StepCount and turns
 * that into a percentage. The percentage is raised through the progress handler, marshalled onto
 * TheApplication's synchronizing thread when the caller runs elsewhere. Cancel sets a lock-guarded
 * flag that makes SafeCancelPoint throw CancelException. FinishRun cleans the build results left
 * in the last step's context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.TransformationService;

namespace BelneVel.CodeGeneration
{
	public class BuildRun : IBuildRun
	{
		/// <summary>
		/// Static, so one lock guards the cancel flag of every BuildRun instance, and Cancel on one
		/// thread is seen by IsSafeCancelPoint on another.
		/// </summary>
		static readonly object LockObject = new object();
		readonly ProgressChangedEventHandler progressChanged;
		readonly BuildStepFactory buildStepFactory;
		public ITransformationParameters Parameters { get; }
		/// <summary>
		/// Set by FinishRun; until then EnterNextStep routes any step reaching 100 percent through
		/// TheApplication.Synchronize.
		/// </summary>
		bool finished;
		bool isCancelled;

		public BuildRun(ProgressChangedEventHandler progressChanged, BuildStepFactory buildStepFactory)
			: this(progressChanged, buildStepFactory, new TransformationParameters())
		{
			this.progressChanged = progressChanged;
			this.buildStepFactory = buildStepFactory;
		}

		public BuildRun(ProgressChangedEventHandler progressChanged, BuildStepFactory buildStepFactory, [NotNull] ITransformationParameters parameters)
		{
			Parameters = parameters ?? throw new ArgumentNullException("parameters");
			this.progressChanged = progressChanged;
			this.buildStepFactory = buildStepFactory;
		}

		#region Progressbar

		public int CurrentStep { get; set; }

		public bool IsSafeCancelPoint
		{
			get
			{
				bool result;
				lock (LockObject)
				{
					result = isCancelled;
				}
				return result;
			}
		}

		public int Percentage
		{
			// Truncates toward zero, so CurrentStep 3 of StepCount 8 gives 37.5, reported as 37.
			// Weights can push CurrentStep past StepCount and the value above 100.
			get { return (int) (((double) CurrentStep/buildStepFactory.StepCount)*100d); }
		}

		public void Cancel()
		{
			lock (LockObject)
			{
				isCancelled = true;
			}
		}

		public void EnterNextStep(string stepTitle, string message)
		{
			EnterNextStep(stepTitle, message, 1);
		}

		public void EnterNextStep(string stepTitle, string message, int weight)
		{
			CurrentStep += weight;
			int percentage = Percentage;
			if (percentage >= 100 && !finished)
			{
				TheApplication.Synchronize<int, string, string>(ReportProgress, percentage, stepTitle, message);
			}
			else
			{
				if (TheApplication.SynchronizeInvoke.InvokeRequired)
				{
					TheApplication.SynchronizeInvoke.Invoke(new Action<int, string, string>(ReportProgress),
					                                        new object[] {percentage, stepTitle, message});
				}
				else
				{
					// On the synchronizing thread the handler is called directly, with the
					// percentage itself as sender, and no trace line is written.
					if (progressChanged != null)
						progressChanged(percentage,
						                new ProgressChangedEventArgs(percentage,
						                                             new CodeGenerationProgressInfo(stepTitle, message)));
				}
			}
		}

		public void FinishRun()
		{
			// Last() throws on an empty step list, and finished is set only after every
			// PlatformModel's build results in that context have been cleaned.
			CleanBuildResults(buildStepFactory.Steps.Last().Context);
			finished = true;
		}

		private static void CleanBuildResults(BuildContext context)
		{
			foreach (KeyValuePair<object, object> entry in context)
			{
				PlatformModel platformModel = entry.Value as PlatformModel;
				if (platformModel != null)
				{
					foreach (IBuildResult buildResult in platformModel.BuildResults)
					{
						buildResult.Clean();
					}
				}
			}
		}

		public void Header(string header)
		{
			ReportProgress(Percentage, header, null);
		}

		public void Message(string message)
		{
			ReportProgress(Percentage, null, message);
		}

		public void ReportProgress(int percentProgress)
		{
			if (progressChanged != null)
			{
				progressChanged(this, new ProgressChangedEventArgs(percentProgress, null));
			}
		}

		/// <summary>
		/// If the cancel flag is set, throw an exception.
		/// </summary>
		public void SafeCancelPoint()
		{
			if (IsSafeCancelPoint)
				throw new CancelException();
		}

		private void ReportProgress(int progressPercentage, string header, string message)
		{
			if (progressChanged != null)
			{
				if (TheApplication.SynchronizeInvoke.InvokeRequired)
				{
					// ISynchronizeInvoke.Invoke blocks until this method runs again on the owning
					// thread, where InvokeRequired is false and the event is raised.
					TheApplication.SynchronizeInvoke.Invoke(new Action<int, string, string>(ReportProgress),
					                                        new object[] {progressPercentage, header, message});
				}
				else
				{
					progressChanged(this,
					                new ProgressChangedEventArgs(progressPercentage,
					                                             new CodeGenerationProgressInfo(header, message)));
				    Trace.WriteLine($"{progressPercentage} %");
				}
			}
		}

		#endregion
	}
}
