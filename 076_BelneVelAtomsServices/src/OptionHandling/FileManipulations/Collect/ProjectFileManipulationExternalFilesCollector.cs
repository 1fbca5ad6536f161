namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Collect
{
	using System.Collections.Generic;
	using Syritia.ObjectStore;
	using BelneVel.Atoms.Device;
	using BelneVel.AtomsServices.Interfaces.FileManipulation;
	using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;

	/// <summary>
	/// External files collector of project file manipulation data context.
	/// Implements <see cref="IFileManipulationExternalFilesCollector"/>.
	/// </summary>
	public class ProjectFileManipulationExternalFilesCollector : IFileManipulationExternalFilesCollector
	{
		/// <summary>
		/// Collects all external files to device controller.
		/// </summary>
		/// <param name="context">File manipulation data context containing information for target file manipulation. <see cref="FileManipulationDataContext"/>.</param>
		/// <param name="fileManipulationErrors">File manipulation errors accesible e.g. FileManipulationContext.FileManipulationErrors.</param>
		/// <param name="progress">File manipulation progress meter indexer.</param>
		public void CollectAll(FileManipulationDataContext context, IList<FileManipulationError> fileManipulationErrors, IFileManipulationProgress progress)
		{
			// All collection goes through ArchiveFileCollector. The errors list lets files that
			// failed manipulation be left out.
			CollectExternalFilesToDeviceController(context, progress, fileManipulationErrors);
		}

		/// <summary>
		/// Collects external files to device controller.
		/// </summary>
		/// <param name="context">File manipulation data context containing information for master file manipulation.</param>
		/// <param name="progress">File manipulation progress meter indexer.</param>
		/// <param name="fileManipulationErrors">File manipulation errors accesible e.g. FileManipulationContext.FileManipulationErrors.</param>
		private static void CollectExternalFilesToDeviceController(FileManipulationDataContext context, IFileManipulationProgress progress, IList<FileManipulationError> fileManipulationErrors)
		{
			IObjectStore objectStore = context.ObjectStore;
			IDeviceController deviceController = context.DeviceController;
			// A new collector is built per call from the context's resolver and logger. A null
			// logger throws ArgumentNullException.
			var collector = new ArchiveFileCollector(context.TargetFileResolver, context.Logger);
			collector.Collect(deviceController, objectStore, fileManipulationErrors, progress);
		}
	}
}
