/*
 * Compares project files with the files on the connected controller and returns the differences as
 * a directory tree of modifications; Save does nothing. Load returns null when the target is
 * unreachable, otherwise it runs CreateTree, inside a modal progress dialog when the framework is
 * user-interactive. CreateTree gets the file and directory lists from SynchFilesFilter and passes
 * them to ComputeModifications. That method runs three passes in order, sharing the
 * currentProgress field: project-only files become Added, files on both sides become Changed when
 * their contents differ, and the remaining target files become Removed. Each result is hung under
 * a "KRC" root node by its directory path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using Syritia.Components;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using JetBrains.Annotations;
using BelneVel.WorkOnlineWorkVisual.Properties;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.WorkOnlineWorkVisual.Commands.SynchronizationWithProject
{
	public class DeviceControllerModificationPersistence : IModificationPersistence
	{
		private static readonly IChecksumProvider ChecksumProvider = new Md5ChecksumProvider();
		private static readonly char[] PathSeparator = { Path.DirectorySeparatorChar };
		private readonly IConnectionManager connectionManager;
		private readonly ISyritiaComponentFramework componentFramework;
		private readonly IFileRepository fileRepository;
		private readonly string[] selectedObjects;
		private readonly string[] ignoreObjects;
		/// <summary>
		/// Progress accumulates across the passes at 20, then 60, then 20 points, so one run over a
		/// fresh instance reaches 100.
		/// </summary>
		private double currentProgress;

		public DeviceControllerModificationPersistence(ISyritiaComponentFramework componentFramework, IFileRepository fileRepository, IConnectionManager connectionManager, [CanBeNull]string[] selectedObjects)
			: this(componentFramework, fileRepository, connectionManager, selectedObjects, null)
		{
		}

		public DeviceControllerModificationPersistence(ISyritiaComponentFramework componentFramework, IFileRepository fileRepository, IConnectionManager connectionManager, [CanBeNull]string[] selectedObjects, [CanBeNull]string[] ignoreObjects)
		{
			this.componentFramework = componentFramework;
			this.fileRepository = fileRepository;
			this.connectionManager = connectionManager;
			this.selectedObjects = selectedObjects;
			this.ignoreObjects = ignoreObjects;
		}

		public Modification Load()
		{
			var connectionTarget = connectionManager.GetActiveConnectionTarget();
			try
			{
				connectionTarget.CheckAvailability();
			}
			catch (TargetNotReachableException)
			{
				// cannot load modifications if not connected to a controller
				return null;				
			}

			Modification modification = null;
			if (componentFramework.UserInteractive)
			{
				// Exceptions from CreateTree are captured in the progress result and rethrown
				// below, after the dialog returns.
				var progressResult = new ModalProgressReporter(Resources.ComparingFiles, new ProgressDialogSettings{ ShowCancelButton = false, IncludeHeaderTextInProgress = false }).Execute(progress =>
				{
					try
					{
						modification = CreateTree(connectionTarget, progress);
						return new ProgressResult { Result = modification, Cancelled = false };
					}
					catch (Exception e)
					{
						return new ProgressResult { Error = e, Result = null };
					}
				});
				if (progressResult.Error != null)
				{
					throw progressResult.Error;
				}
			}
			else
			{
				modification = CreateTree(connectionTarget, null);
			}
			return modification;
		}

		public void Save(Modification modification)
		{
			// not supported
		}

		internal DirectoryModification ComputeModifications(IList<IFile> projectFiles, [NotNull]IList<string> projectDirectories, IList<TargetFileInfo> targetInfos, [NotNull]IList<string> targetDirectories, [NotNull]IConnectionTarget connectionTarget, IProgressReporter progressReporter)
		{
			if (projectDirectories == null)
			{
				throw new ArgumentNullException(nameof(projectDirectories));
			}
			if (targetDirectories == null)
			{
				throw new ArgumentNullException(nameof(targetDirectories));
			}
			// The copies have their own lock objects, so FilesOnBothSides can remove matched
			// target entries from parallel workers without touching the caller's lists.
			var targetFilesCopy = new SynchronizedCollection<TargetFileInfo>(new object(), targetInfos);
			var projectFilesCopy = new SynchronizedCollection<IFile>(new object(), projectFiles);
			// Directories present on only one side are compared case-insensitively; target-only
			// ones become Removed directory nodes and project-only ones become Added.
			var addedTargetDirs = targetDirectories.Except(projectDirectories, StringComparer.InvariantCultureIgnoreCase).ToList();
			var addedProjectDirs = projectDirectories.Except(targetDirectories, StringComparer.InvariantCultureIgnoreCase).ToList();
			var rootModification = new DirectoryModification("KRC", KrcMirrorRootPath, ModificationType.None) { CurrentName = "KRC:" };
			var modifications = FilesAddedOnSource(projectFilesCopy, targetFilesCopy, progressReporter);
			modifications.AddRange(FilesOnBothSides(connectionTarget, projectFilesCopy, targetFilesCopy, progressReporter));
			// The pass order matters: FilesOnBothSides removes every matched target entry, so only
			// target-only files remain for this pass. Its lazy Select is evaluated here by
			// AddRange.
			modifications.AddRange(FilesAddedOnTarget(targetFilesCopy, progressReporter));
			modifications.ForEach(x => AddModification(x, rootModification, Path.GetDirectoryName(x.OriginalPath), addedTargetDirs, addedProjectDirs));

			return rootModification;
		}

		private void AddModification(Modification modification, DirectoryModification rootModification, string parentDirectoryName, IList<string> addedTargetDirs, IList<string> addedProjectDirs)
		{
			var parentModification = EnsureParentModification(rootModification, parentDirectoryName, addedTargetDirs, addedProjectDirs);
			parentModification.Children.Add(modification);
			modification.Parent = parentModification;
		}

		internal const string KrcMirrorRootPath = @"KRC:\";

		private Modification CreateTree(IConnectionTarget connectionTarget, IProgressReporter progressReporter)
		{
			var synchFilesFilter = new SynchFilesFilter(fileRepository, connectionTarget, selectedObjects, ignoreObjects);
			SynchFileList synchFileList;
			// A partial list is used when either the selected or the ignored list has entries;
			// null and empty both lead to the full list.
			if ((selectedObjects != null && selectedObjects.Any()) || (ignoreObjects != null && ignoreObjects.Any()))
			{
				synchFileList = synchFilesFilter.CreatePartialFiles();
			}
			else
			{
				synchFileList = synchFilesFilter.CreateAllFiles();
			}
			return ComputeModifications(synchFileList.ProjectFiles, synchFileList.ProjectDirectories, synchFileList.TargetFiles, synchFileList.TargetDirectories, connectionTarget, progressReporter);
		}

		/// <summary>
		/// The first path segment is skipped because it matches the root node. For
		/// "KRC:\R1\Program" the segments "R1" and "Program" are found or created in turn, with the
		/// paths "KRC:\R1" and "KRC:\R1\Program".
		/// </summary>
		private DirectoryModification EnsureParentModification(DirectoryModification parentModification, string path, IList<string> addedTargetDirs, IList<string> addedProjectDirs)
		{
			foreach (var segment in path.Split(PathSeparator, StringSplitOptions.RemoveEmptyEntries).Skip(1))
			{
				// Existing children are matched by name ignoring case, so a directory node is
				// created only once per distinct name.
				var subDirectory = parentModification.Children.OfType<DirectoryModification>().FirstOrDefault(m => m.CurrentName.Equals(segment, StringComparison.OrdinalIgnoreCase));
				if (subDirectory != null)
				{
					parentModification = subDirectory;
				}
				else
				{
					var subDirectoryPath = Path.Combine(parentModification.CurrentPath, segment);
					var modificationType = ModificationType.None;
					// These lookups use the list's default string equality on the combined path,
					// unlike the case-insensitive name match above.
					if (addedProjectDirs.Contains(subDirectoryPath))
					{
						modificationType = ModificationType.Added;
					}

					if (addedTargetDirs.Contains(subDirectoryPath))
					{
						modificationType = ModificationType.Removed;
					}
					subDirectory = new DirectoryModification(segment, subDirectoryPath, modificationType);
					parentModification.Children.Add(subDirectory);
					subDirectory.Parent = parentModification;
					parentModification = subDirectory;
				}
			}
			return parentModification;
		}

		private List<Modification> FilesAddedOnSource(SynchronizedCollection<IFile> projectFileInfos, SynchronizedCollection<TargetFileInfo> targetFileInfos, IProgressReporter progressReporter)
		{
			List<Modification> result = new List<Modification>();
			// Whatever the file count, the step ends exactly 20 points later.
			double endOfStep = currentProgress + 20; 

			// The divisor is count plus one, so an empty list causes no division by zero; with 3
			// files each step is 5, reaching 15 before the jump to 20.
			var progressStepWidth = 20d / (projectFileInfos.Count + 1);

			foreach (var projectFile in projectFileInfos)
			{
				currentProgress += progressStepWidth;
				if (progressReporter != null)
				{
					progressReporter.Progress(currentProgress, projectFile.RepositoryPath ?? "");
				}

				var targetFileInfo = targetFileInfos.FirstOrDefault(t => t.Path.Equals(projectFile.RepositoryPath, StringComparison.OrdinalIgnoreCase));
				if (targetFileInfo == null)
				{
					// No checksum is computed for a file that exists only in the project, so the
					// current checksum is marked invalid.
					var newModification = new FileModification(Path.GetFileName(projectFile.RepositoryPath), string.Empty, projectFile.RepositoryPath, ModificationType.Added) { IsCurrentChecksumInvalid = true };
					newModification.OutOfSync = true;
					result.Add(newModification);
				}
			}

			// fix progress bar issue
			currentProgress = endOfStep;
			if(progressReporter != null)
				progressReporter.Progress(endOfStep, string.Empty);

			return result;
		}

		private IEnumerable<FileModification> FilesAddedOnTarget(SynchronizedCollection<TargetFileInfo> targetFileInfos, IProgressReporter progressReporter)
		{
			double endOfStep = currentProgress + 20;

			var progressStepWidth = 20d / (targetFileInfos.Count + 1);

			IEnumerable<FileModification> result = targetFileInfos.Select(targetFileInfo =>
			{
				currentProgress += progressStepWidth;
				progressReporter?.Progress(currentProgress, targetFileInfo.Path ?? "");


				// A file present only on the target keeps the checksum reported by the target, so
				// it is marked valid.
				var newModification = new FileModification(Path.GetFileName(targetFileInfo.Path), string.Empty, targetFileInfo.Path, ModificationType.Removed) { CurrentChecksum = targetFileInfo.Checksum, IsCurrentChecksumInvalid = false };
				newModification.OutOfSync = true;
				return newModification;
			});

			//fix progress bar issue
			progressReporter?.Progress(endOfStep, string.Empty);
			
			return result;
		}

		private List<Modification> FilesOnBothSides(IConnectionTarget connectionTarget, SynchronizedCollection<IFile> projectFileInfos, SynchronizedCollection<TargetFileInfo> targetFileInfos, IProgressReporter progressReporter)
		{
			double endOfStep = 60 + currentProgress;

			// With 2 project files each step is 20, reaching 40 before the final report at the
			// 60-point mark.
			var progressStepWidth = 60d / (projectFileInfos.Count + 1);

			// Workers add results concurrently, so the order of the returned list is not fixed.
			var modifications = new SynchronizedCollection<Modification>();

			Parallel.ForEach(projectFileInfos, (file, state) =>
			{
				TargetFileInfo targetFileInfo;

				// The lock makes the progress increment, the lookup and the removal atomic, so two
				// workers cannot claim the same target entry.
				lock (targetFileInfos.SyncRoot)
				{
					currentProgress += progressStepWidth;
					progressReporter?.Progress(currentProgress, file.RepositoryPath ?? "");
					targetFileInfo = targetFileInfos.FirstOrDefault(t => t.Path.Equals(file.RepositoryPath, StringComparison.OrdinalIgnoreCase));

					if (targetFileInfo == null)
					{
						return;
					}

					targetFileInfos.Remove(targetFileInfo);
				}

				// Checksums are computed outside the lock so that files can be hashed in parallel;
				// equal checksums, compared ignoring case, mean no change.
				var checksum = ChecksumProvider.GetChecksum(file);
				if (checksum.Equals(targetFileInfo.Checksum, StringComparison.OrdinalIgnoreCase))
				{
					return;
				}

				// For KRL files, a second comparison uses checksums computed with the true flag on
				// both sides; if these match, the file is not reported.
				if (file.IsKrlFile())
				{
					var sourceChecksumWithoutLineBreaks = ChecksumProvider.GetChecksum(file, true);
					var targetSimpleChecksum = GetSimpleTargetChecksum(connectionTarget, targetFileInfo);

					if (sourceChecksumWithoutLineBreaks.Equals(targetSimpleChecksum, StringComparison.OrdinalIgnoreCase))
					{
						return;
					}
				}

				// The changed entry carries the project checksum as current and no original
				// checksum.
				var newModification = new FileModification(Path.GetFileName(file.RepositoryPath), string.Empty, file.RepositoryPath, ModificationType.Changed) { CurrentChecksum = checksum, OriginalChecksum = null };
				newModification.OutOfSync = true;
				modifications.Add(newModification);
			});

			progressReporter?.Progress(endOfStep, string.Empty);

			return modifications.ToList();
		}

		/// <summary>
		/// A stored simple checksum is used when present; otherwise the file is read from the
		/// controller and hashed with the same flag, and the stream is disposed afterwards.
		/// </summary>
		private static string GetSimpleTargetChecksum(IConnectionTarget connectionTarget, TargetFileInfo existingTarget)
		{
			var checksum = existingTarget.SimpleChecksum;

			if (string.IsNullOrEmpty(checksum))
			{
				using (var content = connectionTarget.OpenRead(existingTarget.Path))
				{
					checksum = ChecksumProvider.GetChecksum(content, true);
				}
			}
			return checksum;
		}
	}
}
