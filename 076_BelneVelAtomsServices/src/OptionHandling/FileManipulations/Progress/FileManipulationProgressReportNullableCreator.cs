using JetBrains.Annotations;
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress
{
	/// <summary>
	/// Implements a factory for creating a file manipulation progress report adapter.
	/// </summary>
	/// <seealso cref="IFileManipulationProgressReporterCreator" />
	public class FileManipulationProgressReportNullableCreator : IFileManipulationProgressReporterCreator
	{
		/// <summary>
		/// One adapter instance is created here and handed out by every Create call.
		/// </summary>
		private readonly FileManipulationProgressReporterNullableAdapter adapter;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileManipulationProgressReportNullableCreator"/> class.
		/// </summary>
		public FileManipulationProgressReportNullableCreator()
		{
			this.adapter = new FileManipulationProgressReporterNullableAdapter();
		}

		/// <inheritdoc />
		[NotNull]
		public IFileManipulationProgressReporterAdapter Create(string name)
		{
			// The name is ignored. Because the same adapter is always returned, disposing it after
			// one use does not stop it working for later uses.
			return this.adapter;
		}
	}
}
