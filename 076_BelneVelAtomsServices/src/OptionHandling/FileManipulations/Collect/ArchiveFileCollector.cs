namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Collect
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Syritia.ObjectStore;
	using JetBrains.Annotations;
	using BelneVel.Atoms.Device;
	using BelneVel.AtomsServices.Interfaces.FileManipulation;
	using BelneVel.AtomsServices.Interfaces.OptionHandling;
	using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
	using BelneVel.CoreUtil.ExtensionMethods;
	using BelneVel.CoreUtil.Logging;

	/// <summary>
	/// Copies each existing external file into the archive folder, except files that have an
	/// Error-severity manipulation error.
	/// </summary>
	internal class ArchiveFileCollector
	{
		private readonly ILogger logger;
		private readonly ITargetFileResolver targetFileResolver;

		internal ArchiveFileCollector([NotNull]ITargetFileResolver targetFileResolver, [NotNull]ILogger logger)
		{
			// Only the logger is checked for null here, and targetFileResolver is stored as given.
			if(logger == null)
			{
				throw new ArgumentNullException(nameof(logger));
			}

			this.targetFileResolver = targetFileResolver;
			this.logger = logger;
		}

		/// <summary>
		/// Collects external files into object store and archive file.
		/// </summary>
		/// <param name="deviceController">Device controller with ExternalFiles data container for monitoring file changes and more.. <see cref="IExternalFile"/>.</param>
		/// <param name="objectStore">Object store with IArchiveFolder interface.</param>
		/// <param name="fileManipulationErrors">File manipulation errors accesible e.g. FileManipulationContext.FileManipulationErrors.</param>
		/// <param name="progress">File manipulation progress meter indexer.</param>
		internal void Collect(IDeviceController deviceController, IObjectStore objectStore, IList<FileManipulationError> fileManipulationErrors, IFileManipulationProgress progress)
		{
			// The object store must also implement IArchiveFolder, otherwise this cast throws
			// InvalidCastException.
			var archiveFolder = (Syritia.Archive.IArchiveFolder)objectStore;

			foreach (var externalFile in deviceController.ExternalFiles)
			{
				// Progress is advanced for every external file, including skipped ones, so the
				// count matches ExternalFiles.
				progress.IncrementProgress();
				var externalfileRelativePath = externalFile.Manifest.ActionParameter;
				var externalfilePath = targetFileResolver.ResolveAbsolutePath(externalfileRelativePath);

				// Check if file has been deleted During project Open and method ExtendWithExternalFiles
				if(File.Exists(externalfilePath) && !TargetFileHasFileManipulationError(externalfilePath, targetFileResolver, fileManipulationErrors))
				{
					logger.WriteInfo("Collect file '{0}'".FormatInvariant(externalfileRelativePath));
					var archiveFile = archiveFolder.GetFile(externalFile.ArchiveFolderPath);
					BelneVel.AtomsServices.Commands.ExternalFilesUtilities.CopyFiles(new FileInfo(externalfilePath), archiveFile);
				}
			}
		}

		/// <summary>
		/// Tests if external file path has integrated executor errors.
		/// </summary>
		/// <param name="externalfilePath">External file path for check.</param>
		/// <param name="targetFileResolver">Target file resolver.</param>
		/// <param name="fileManipulationErrors">File manipulation errors.</param>
		/// <returns>True if found integrated errors, otherwise false.</returns>
		private static bool TargetFileHasFileManipulationError(string externalfilePath, ITargetFileResolver targetFileResolver, IEnumerable<FileManipulationError> fileManipulationErrors)
		{
			// Error targets are resolved to absolute paths and compared with ordinal,
			// case-sensitive string equality. Warnings never block collection.
			return fileManipulationErrors.Where(x => x.Severity.Equals(Syritia.Components.MessageSeverity.Error)).Any(error => targetFileResolver.ResolveAbsolutePath(error.TargetFile) == externalfilePath);
		}
	}
}
