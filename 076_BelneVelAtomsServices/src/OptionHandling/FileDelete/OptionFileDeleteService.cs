using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileDelete
{
	/// <summary>
	/// Service for deleting and restoring external files.
	/// </summary>
	public class OptionFileDeleteService : IOptionFileDeleteService
	{
		private readonly Func<FileDeleteContext, FileHistory, IExternalFile> addExternalFileFunction;
		private readonly IFileHistoryManager fileHistoryManager;
		private readonly IEditorControlCloser editorControlCloser;
		private readonly ILogger logger;

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionFileDeleteService" /> class.
		/// </summary>
		/// <param name="fileHistoryManager">The file history manager.</param>
		/// <param name="editorControlCloser">The editor control closer.</param>
		/// <param name="logger">The logger.</param>
		/// <exception cref="ArgumentNullException">Thrown if any of the following parameters are null: fileHistoryManager, editorControlCloser, logger</exception>
		public OptionFileDeleteService(
			[NotNull] IFileHistoryManager fileHistoryManager,
			[NotNull] IEditorControlCloser editorControlCloser,
			[NotNull] ILogger logger)
		{
			if (fileHistoryManager == null)
			{
				throw new ArgumentNullException("fileHistoryManager");
			}

			if (editorControlCloser == null)
			{
				throw new ArgumentNullException("editorControlCloser");
			}

			if (logger == null)
			{
				throw new ArgumentNullException("logger");
			}

			this.fileHistoryManager = fileHistoryManager;
			this.editorControlCloser = editorControlCloser;
			this.logger = logger;
			// The production constructor restores files by adding an empty placeholder file; the
			// test constructor replaces this delegate.
			this.addExternalFileFunction = AddEmptyExternalFileToController;
		}

		/// <summary>
		/// UNIT-TEST-CONSTRUCTOR: Initializes a new instance of the <see cref="OptionFileDeleteService" /> class.
		/// </summary>
		/// <param name="fileHistoryManager">The file history manager.</param>
		/// <param name="editorControlCloser">The editor control closer.</param>
		/// <param name="addExternalFileFunction">The add external file function.</param>
		/// <param name="logger">The logger.</param>
		internal OptionFileDeleteService(
			IFileHistoryManager fileHistoryManager,
			IEditorControlCloser editorControlCloser,
			Func<FileDeleteContext, FileHistory, IExternalFile> addExternalFileFunction,
			ILogger logger)
			: this(fileHistoryManager, editorControlCloser, logger)
		{
			this.addExternalFileFunction = addExternalFileFunction;
		}

		/// <summary>
		/// Deletes the fileDelete files from the option described in <paramref name="context"/>.
		/// Please note that only the external files, which are also present on the device controller, will be removed.
		/// All other files, described by the fileDelete stanza in the Options.xml, will be ignored during the delete process.
		/// </summary>
		/// <param name="context">The file delete context containing all files which have to be deleted.</param>
		/// <returns>An instance of the <see cref="IFileDeleteResult" />, which holds information about occurred errors during the delete process.</returns>
		public IFileDeleteResult Delete(FileDeleteContext context)
		{
			LogInfo(
				"Try delete fileDelete files from option '{0}' on device controller '{1}'.",
				context.OptionDescription.DisplayName,
				context.DeviceController.DisplayName);
			var archiveFilePathTempFilePathPairs = BuildArchiveFilePathTempFilePathPairs(context);

			var fileDeleteResult = new FileDeleteResult();
			// With no entries the working directory is still removed, so callers get the same
			// cleanup on the early exit.
			if (!archiveFilePathTempFilePathPairs.Any())
			{
				LogInfo(
					"There are no fileDelete entries in option '{0}'. No files to delete.",
					context.OptionDescription.DisplayName);

				LogInfo("Delete temporary folder '{0}'", context.WorkingDirectory);
				DirectoryExtended.DeleteFailSafe(context.WorkingDirectory);
				return fileDeleteResult;
			}

			var tempDirectory = Directory.CreateDirectory(context.WorkingDirectory);
			var archiveFolder = (IArchiveFolder)context.ObjectStore;
			foreach (var pair in archiveFilePathTempFilePathPairs)
			{
				// Reset per file so a subdirectory created for a name clash applies only to that
				// file.
				var tempDir = tempDirectory;

				// Option entries not present on the controller are skipped silently and produce no
				// error.
				var externalFile = context.DeviceController.ExternalFiles.FirstOrDefault(extFile => extFile.Manifest.ActionParameter.Equals(pair.ArchiveFilePath, StringComparison.InvariantCultureIgnoreCase));

				if (externalFile == null)
				{
					LogInfo("External file '{0}' does not exist on device controller. There is no need to save external file.", pair.ArchiveFilePath);
					continue;
				}

				var externalFileDisplayName = externalFile.DisplayName;
				// Falls back to the file name of the option path, so the temp file always has a
				// name.
				if (string.IsNullOrEmpty(externalFileDisplayName))
				{
					externalFileDisplayName = Path.GetFileName(pair.ArchiveFilePath);
				}

				// when a krl-file is open in editor then the file can not be safely deleted, because
				// changes may not be saved yet
				if (editorControlCloser.HasModifications(externalFile.ArchiveFolderPath))
				{
					var errorMessage = Resources.FileDeleteFileIsOpenNotSavedKrlEditorError.FormatInvariant(externalFileDisplayName);
					fileDeleteResult.Errors.Add(new FileDeleteError(FileDeleteErrorType.FileToDeleteIsOpenNotSavedKrlEditor, pair.ArchiveFilePath, errorMessage));
					continue;
				}

				// Closed only after the unsaved-changes check, so an editor with pending edits is
				// left open and the file is kept.
				editorControlCloser.Close(pair.ArchiveFilePath);

				if (externalFile.Manifest.AdditionType == ExternalFileAdditionType.Automatically)
				{
					// External files with type automatically are auto-generated e.g. SSBElements.
					// They should never be deleted
					var errorMessage = Resources.FileDeleteFileIsAutoGeneratedError.FormatInvariant(externalFileDisplayName);
					fileDeleteResult.Errors.Add(new FileDeleteError(FileDeleteErrorType.FileToDeleteIsAutoGenerated, pair.ArchiveFilePath, errorMessage));
					continue;
				}

				var externalFileToMove = ExternalFilesUtilities.GetArchiveFile(externalFile);
				var tempFile = Path.Combine(tempDir.FullName, externalFileDisplayName);

				// If the file already exists we have to create another
				// sub-directory, because we cannot copy a file twice into the same destination.
				// Without this operation we could not delete more than one file with the same name.
				var fileExists = File.Exists(tempFile);
				// A GUID subdirectory per clash keeps two files with the same display name from
				// overwriting each other in the temp folder.
				if (fileExists)
				{
					tempDir = tempDirectory.CreateSubdirectory(Guid.NewGuid().ToString("N"));
					tempFile = Path.Combine(tempDir.FullName, externalFileDisplayName);
				}

				LogInfo("Copy External file '{0}' to '{1}'.", externalFileDisplayName, tempFile);
				// The history is created from this temp copy, so the copy must finish before
				// CreateFileDeleteHistory and before the archive file is removed.
				pair.TempFilePath = tempFile;
				externalFileToMove.Copy(tempDir, false, false);

				LogInfo("Create history for external file {0}", externalFileDisplayName);

				fileHistoryManager.CreateFileDeleteHistory(
					context.DeviceController,
					context.ObjectStore,
					externalFile,
					context.OptionDescription,
					pair.TempFilePath);

				LogInfo("Remove external file {0}", externalFileDisplayName);
				// Looked up again by archive path because the earlier file object was used as the
				// copy source; a missing archive file still lets the external file entry be
				// removed.
				externalFileToMove = archiveFolder.GetFile(externalFile.ArchiveFolderPath);
				if (externalFileToMove != null)
				{
					externalFileToMove.Remove();
				}

				externalFile.Remove();
			}

			// The temp copies are only needed until the histories are written, so the folder is
			// deleted after the loop.
			LogInfo("Delete temporary folder '{0}'", context.WorkingDirectory);
			DirectoryExtended.DeleteFailSafe(context.WorkingDirectory);

			return fileDeleteResult;
		}

		/// <summary>
		/// Restores all deleted external files as described in <paramref name="context"/>.
		/// </summary>
		/// <param name="context">The file delete context containing all files which have to be restored.</param>
		public void Restore(FileDeleteContext context)
		{
			try
			{
				// Only FileDelete histories for this option are considered; other history types
				// stay untouched.
				var fileHistories = this.fileHistoryManager.GetFileHistories(
					context.DeviceController,
					context.ObjectStore,
					new FileHistoryOptionFilter(context.OptionDescription))
					.Where(history => history.HistoryTypeEnum == HistoryType.FileDelete).ToList();

				var controllerExternalFiles = context.DeviceController.ExternalFiles.ToList();

				foreach (var restorePath in context.FileDeleteFiles)
				{
					// all external files stored in options begin with a slash.
					// this is a workaround for cleaning the path.
					var cleanedRestorePath = restorePath.Replace(":\\", "\\");
					var fileHistory = fileHistories.FirstOrDefault(
						history =>
							history.OriginalExternalFilePath.EndsWith(cleanedRestorePath, StringComparison.OrdinalIgnoreCase));

					if (fileHistory != null)
					{
						var externalFileOnController = controllerExternalFiles.FirstOrDefault(file => file.ArchiveFolderPath.Equals(fileHistory.OriginalExternalFilePath, StringComparison.OrdinalIgnoreCase));
						// A file already on the controller is not overwritten; its history is
						// still removed below.
						if (externalFileOnController == null)
						{
							var newExternalFile = this.addExternalFileFunction.Invoke(context, fileHistory);
							if (newExternalFile == null)
							{
								LogInfo(
									"Restore external file {0} failed.",
									fileHistory.OriginalExternalFilePath);
								// On failure the history is still removed by the later loop, so
								// this file cannot be restored again from it.
								continue;
							}

							this.fileHistoryManager.RecoverHistoryToProject(
								context.DeviceController,
								context.ObjectStore,
								newExternalFile,
								context.OptionDescription,
								logger);
						}
					}
				}

				// delete fileDelete histories after all external files exist
				foreach (var fileHistory in fileHistories)
				{
					this.fileHistoryManager.RemoveFileHistory(context.DeviceController, context.ObjectStore, fileHistory);
				}
			}
			finally
			{
				// The working directory is removed even when a restore throws.
				DirectoryExtended.DeleteFailSafe(context.WorkingDirectory);
			}
		}

		/// <summary>
		/// Builds a single archive file path temp file path for each fileDelete node.
		/// </summary>
		/// <param name="context">The file delete context.</param>
		/// <returns>List of <see cref="ArchiveFilePathTempFilePathPair" />.</returns>
		private static List<ArchiveFilePathTempFilePathPair> BuildArchiveFilePathTempFilePathPairs(FileDeleteContext context)
				{
			return
				context.FileDeleteFiles.Select(
					fileDeleteFile => new ArchiveFilePathTempFilePathPair { ArchiveFilePath = fileDeleteFile }).ToList();
				}

		private IExternalFile AddEmptyExternalFileToController([NotNull] FileDeleteContext context, [NotNull] FileHistory fileHistory)
		{
			if (!Directory.Exists(context.WorkingDirectory))
			{
				Directory.CreateDirectory(context.WorkingDirectory);
			}

			var tempFile = new FileInfo(Path.Combine(context.WorkingDirectory, Guid.NewGuid().ToString("N")));

			try
			{
				// AddExternalFileCommand needs a real source file; an empty one is added and its
				// content is filled from the history afterwards.
				File.Create(tempFile.FullName).Close();

				var folderIndex = fileHistory.OriginalExternalFilePath.IndexOf(@"ExternalFiles\", StringComparison.OrdinalIgnoreCase);
				// 14 is the length of "ExternalFiles\", so the start index points at the path
				// below that folder; e.g. "A\ExternalFiles\R1\x.src" gives "R1\x.src".
				var folderStartIndex = folderIndex < 0 ? -1 : folderIndex + 14;

				// Rejects paths without the folder marker and paths ending right after it, which
				// would give an empty relative path.
				if (folderStartIndex < 0 || folderStartIndex >= fileHistory.OriginalExternalFilePath.Length)
				{
					LogInfo(
						"File history has invalid OriginalExternalFilePath '{0}'.",
						fileHistory.OriginalExternalFilePath);

					return null;
				}

				var externalFilePath = fileHistory.OriginalExternalFilePath.Substring(folderStartIndex);

				var command = new AddExternalFileCommand(context.ObjectStore);
				command.Execute(context.DeviceController, new ExternalFileManifest(), tempFile, externalFilePath);

				// This lookup is case-sensitive, unlike the other path comparisons, and returns
				// null if the added file's path differs in case.
				return context.DeviceController.ExternalFiles.FirstOrDefault(file => file.ArchiveFolderPath.Equals(fileHistory.OriginalExternalFilePath));
			}
			finally
			{
				// The placeholder is removed whether or not the add succeeded.
				File.Delete(tempFile.FullName);
			}
		}

		private void LogInfo(string message, params object[] arguments)
		{
			message = message.FormatInvariant(arguments);
			this.logger.WriteInfo(message);
		}
	}
}
