/*
 * Build step that clears every file model wrapper held by the file model provider service and
 * reports zero weight. BuildStepFactory queues it right after the hashing step and before any code
 * generator step.
 */
using System;

using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CodeGeneration.Contracts;

namespace BelneVel.CodeGeneration
{
	public class ClearFileModelStep : IBuildStep
	{
		private IFileModelWrapperProvider fileModelWrapperProvider;

		public ClearFileModelStep(IServiceProvider serviceProvider)
		{
			ServiceProvider = serviceProvider;
		}

		public BuildContext Context { get; set; }

		public IFileModelWrapperProvider FileModelWrapperProvider
		{
			get { return fileModelWrapperProvider ?? (fileModelWrapperProvider = ServiceProvider.GetService(typeof (IFileModelWrapperProvider)) as IFileModelWrapperProvider); }
		}

		public string Message
		{
			get { return Properties.Resources.PrepareFileModelForControllerMessage; }
		}

		public int PrecentualWeight
		{
			get { return 0; }
		}

		public IServiceProvider ServiceProvider { get; set; }

		public string Title
		{
			get { return Properties.Resources.ClearFileModelHeader; }
		}

		public void Run(IBuildRun buildRun)
		{
			// If no provider service is registered, the step does nothing instead of failing.
			if (FileModelWrapperProvider != null)
			{
				FileModelWrapperProvider.ClearAll();
			}
		}

		public override string ToString()
		{
			return "Clearing file model";
		}
	}
}
