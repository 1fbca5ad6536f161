using System;
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress
{
	/// <summary>
	/// Null adapter for a task progress reporter.
	/// </summary>
	public class FileManipulationProgressReporterNullableAdapter : IFileManipulationProgressReporterAdapter
	{
		/// <inheritdoc />
		public bool Canceled { get; set; }

		/// <summary>
		/// Disposes all allocated resource.
		/// </summary>
		public void Dispose()
		{
		}

		/// <inheritdoc />
		public void Progress(double progressPercentage, object userState)
		{
		}
	}
}
