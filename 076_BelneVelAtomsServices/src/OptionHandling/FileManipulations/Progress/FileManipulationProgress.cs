using System;
using System.Linq;
using JetBrains.Annotations;
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress
{
	/// <summary>
	/// Progress of a FileManipulation. It collaborates with a progress reporter adapter but can be hleld more abstract.
	/// </summary>
	/// <seealso cref="IFileManipulationProgress" />
	public class FileManipulationProgress : IFileManipulationProgress
	{
		/// <summary>
		/// The adapter is never null after construction; the constructor throws on null.
		/// </summary>
		private readonly IFileManipulationProgressReporterAdapter progressAdapter;

		private int maximumSteps;
		private int actualStep;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileManipulationProgress"/> class.
		/// </summary>
		/// <param name="progressAdapter">The progress adapter.</param>
		/// <exception cref="ArgumentNullException">progressAdapter</exception>
		public FileManipulationProgress([NotNull] IFileManipulationProgressReporterAdapter progressAdapter)
		{
			if (progressAdapter == null)
			{
				throw new ArgumentNullException(nameof(progressAdapter));
			}

			this.progressAdapter = progressAdapter;
		}

		/// <inheritdoc />
		public void IncrementProgress()
		{
			actualStep++;

			// A maximum of zero is raised to one so the percentage never divides by zero, even if
			// SetProgressMaximumValue was never called.
			if (this.maximumSteps == 0)
			{
				this.maximumSteps = 1;
			}
			
			// Extra increments are clamped so the reported value never goes over 100 percent.
			if (actualStep > this.maximumSteps)
			{
				actualStep = this.maximumSteps;
			}

			if (this.progressAdapter != null)
			{
				this.progressAdapter.Progress(100.0 * actualStep / this.maximumSteps, null);
			}
		}

		/// <inheritdoc />
		public void SetProgressMaximumValue(params int[] elementCounts)
		{
			// With no counts, or counts that sum below one, the maximum becomes 1. Each call also
			// sets the step back to zero.
			var maximum = elementCounts.Sum();
			this.maximumSteps = maximum < 1 ? 1 : maximum;

			this.actualStep = 0;
		}
	}
}
