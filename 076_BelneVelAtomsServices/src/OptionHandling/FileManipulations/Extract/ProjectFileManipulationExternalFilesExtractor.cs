/*
 * Unpacks archive external files of a device controller into folders taken from their manifests,
 * but only where the archive extractor finds a matching target rule. ExtractAll first turns each
 * authorized file manipulation into a TargetFileMatchingRule holding its absolute target path and
 * a recursive-search flag, then walks every available external file and advances progress once per
 * file. For each file, the destination folder is resolved from the manifest's action parameter. An
 * archive with unsaved edits in an editor produces an error and is not extracted; otherwise its
 * editors are closed and the archive is extracted. Errors are gathered into a list and returned,
 * not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
using BelneVel.CoreUtil.ExtensionMethods;
using JetBrains.Annotations;
using Syritia.Archive;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Extract
{
	public class ProjectFileManipulationExternalFilesExtractor : IFileManipulationExternalFilesExtractor
	{
		private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;
		private readonly IEditorControlCloser editorControlCloser;
		/// <summary>
		/// One extractor per instance serves both the ShouldExtract decision and the extraction
		/// itself.
		/// </summary>
		private readonly ArchiveFileExtractor archiveFileExtractor = new ArchiveFileExtractor();

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectFileManipulationExternalFilesExtractor"/> class.
		/// </summary>
		/// <param name="editorControlCloser">Editor control closer</param>
		/// <param name="dependencyFileInfoBuilder">Dependency file info builder</param>
		public ProjectFileManipulationExternalFilesExtractor(IEditorControlCloser editorControlCloser, IDependencyFileInfoBuilder dependencyFileInfoBuilder)
		{
			// Both collaborators are mandatory; null fails at construction instead of at the first
			// extraction.
			if (editorControlCloser == null)
			{
				throw new ArgumentNullException(nameof(editorControlCloser));
			}

			if (dependencyFileInfoBuilder == null)
			{
				throw new ArgumentNullException(nameof(dependencyFileInfoBuilder));
			}

			this.editorControlCloser = editorControlCloser;
			this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
		}

		/// <inheritdoc />
		public IEnumerable<FileManipulationError> ExtractAll(FileManipulationDataContext context, IFileManipulationProgress fileManipulationProgress)
		{
			// The rule iterator is lazy, so it is materialized here; the resolver then runs once
			// per manipulation, not once for every external file that reads the rules.
			var targetFileExtractionRules = GetTargetFileExtractionRules(context.FileManipulations, context.TargetFileResolver).ToList();

			// This method is not an iterator, so extraction happens right here and the caller gets
			// an already filled list.
			return ExtractDeviceControllerExternalFiles(context, targetFileExtractionRules, fileManipulationProgress);
		}

		/// <summary>
		/// Manipulations whose target path is not authorized are skipped silently. For example, two
		/// manipulations with one unauthorized target yield a single rule.
		/// </summary>
		internal static IEnumerable<TargetFileMatchingRule> GetTargetFileExtractionRules(IList<FileManipulation> fileManipulations, ITargetFileResolver targetFileResolver)
		{
			foreach (var fileManipulation in fileManipulations)
			{
				if (targetFileResolver.IsTargetPathAuthorized(fileManipulation.TargetFile))
				{
					var targetFile = targetFileResolver.ResolveAbsolutePath(fileManipulation.TargetFile);
					// One recursive action is enough to make the rule recursive; a manipulation
					// with no actions gets false.
					var isRecursiveSearch = fileManipulation.Actions.Any(action => action.GetIsRecursiveSearch());
					yield return new TargetFileMatchingRule
					{
						TargetFile = targetFile,
						IsRecursiveSearch = isRecursiveSearch
					};
				}
			}
		}
		
		internal IEnumerable<FileManipulationError> ExtractDeviceControllerExternalFiles(FileManipulationDataContext context,
																						 ICollection<TargetFileMatchingRule> targetFileExtractionRules,
																						 IFileManipulationProgress fileManipulationProgress)
		{
			var fileManipulationErrors = new List<FileManipulationError>();

			// Only archive files with manifest are supported by the the file manipulation service
			foreach (var externalFile in context.AvailableExternalFilesToManipulate)
			{
				// Every external file is one step of the progress report
				fileManipulationProgress.IncrementProgress();
				// Each call appends to the shared error list instead of returning its own errors.
				ExtractArchiveFile(context, externalFile, targetFileExtractionRules, fileManipulationErrors);
			}

			return fileManipulationErrors;
		}
		
		private void ExtractArchiveFile(FileManipulationDataContext context,
										Atoms.Device.IExternalFile externalFile,
										IEnumerable<TargetFileMatchingRule> targetFileMatchingRules,
										ICollection<FileManipulationError> fileManipulationErrors)
		{
			var targetFileResolver = context.TargetFileResolver;

			// The target folder comes from the manifest's action parameter, not from the archive's
			// own location.
			var dependencyFileInfo = this.dependencyFileInfoBuilder.BuildDependencyFileInfoFromFilePath(externalFile.Manifest.ActionParameter);

			var relativeTargetDependencyPath = dependencyFileInfo.TargetFilePath;
			// Logged before the ShouldExtract check, so skipped files also show up in the log. The
			// logger is optional.
			context.Logger?.WriteInfo("[{0}]\tExtracting external file '{1}'".FormatInvariant(context.SourceOption.Identifier, relativeTargetDependencyPath));

			var targetFolderPath = targetFileResolver.ResolveAbsolutePath(relativeTargetDependencyPath);
			// A file that matches no rule is skipped without an error.
			if (!this.archiveFileExtractor.ShouldExtract(externalFile, targetFileMatchingRules, targetFolderPath))
			{
				return;
			}

			var archiveFile = externalFile.GetArchiveFile();
			// Unsaved edits block extraction, because closing the editor would lose them; the file
			// is reported and left untouched.
			if (editorControlCloser.HasModifications(archiveFile.FullName))
			{
				var fileManipulationError = FileManipulationErrorExtensions.CreateActionErrorMessage(FileManipulationErrorType.TargetFileIsOpenNotSavedKrlEditor,
																			   relativeTargetDependencyPath,
																			   "Target file '{0}' is already open and not saved in a KRL editor. Please close it.",
																			   relativeTargetDependencyPath);
				
				fileManipulationErrors.Add(fileManipulationError);
				// Return here so that the editor is not closed and nothing is extracted.
				return;
			}
			
			// Reverting the delivery may change existing files. Therefore all affected KRL
			// file editors needs to be closed before the actual revert starts.
			this.editorControlCloser.Close(archiveFile.FullName);
			// Runs only after the editors on this archive were closed above.
			this.archiveFileExtractor.Extract(archiveFile, targetFolderPath);
		}
	}
}
