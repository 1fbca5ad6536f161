using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.FileDelete
{
	/// <summary>
	/// Provides option file deletes.
	/// </summary>
	public class OptionFileDeleteProvider : IOptionFileDeleteProvider
	{
		/// <summary>
		/// Returns all file paths with file deletes for the specified option filtered by controller versions/type.
		/// </summary>
		/// <param name="optionDescription">The option description.</param>
		/// <param name="controllerType">The controller type.</param>
		/// <param name="controllerVersion">The controller version.</param>
		/// <returns>List of file data, which should be removed during installation.</returns>
		public IEnumerable<string> GetFileDeleteFiles([NotNull] IOptionDescription optionDescription, ControllerType controllerType, [NotNull] Version controllerVersion)
		{
			// Unfiltered list of all fileDelete entries of the option; filtering by controller
			// happens below.
			IList<DependencyFileInfoContainer<string>> filePathDeletes = optionDescription.GetFileDeleteContainers();

			if (!filePathDeletes.Any())
			{
				return Enumerable.Empty<string>();
			}

			// Returned lazily, so the filter runs each time the caller enumerates the result.
			return GetCommonAndMatchingPlatformDependantFilePaths(
				controllerType,
				controllerVersion,
				filePathDeletes);
		}

		/// <summary>
		/// Returns all file paths with file deletes for the specified option filtered by controller versions/type.
		/// </summary>
		/// <param name="optionDescription">The option description.</param>
		/// <param name="controllerExternalFiles">The external files assigned to the controller.</param>
		/// <param name="controllerType">The controller type.</param>
		/// <param name="controllerVersion">The controller version.</param>
		/// <returns>List of all external files, which should be removed during installation.</returns>
		public IEnumerable<string> GetFileDeleteFiles(
			[NotNull] IOptionDescription optionDescription,
			[NotNull] IEnumerable<IExternalFile> controllerExternalFiles,
			ControllerType controllerType,
			[NotNull] Version controllerVersion)
		{
			IList<DependencyFileInfoContainer<string>> filePathDeletes = optionDescription.GetFileDeleteContainers();

			if (!filePathDeletes.Any())
			{
				yield break;
			}

			// Materialised once because Contains below is evaluated for every controller file.
			var manifestActionParameters = GetCommonAndMatchingPlatformDependantFilePaths(
				controllerType,
				controllerVersion,
				filePathDeletes).ToList();

			// Yields only paths that exist on the controller, using the controller file's own
			// spelling; matching ignores case.
			foreach (var externalFile in controllerExternalFiles.Where(extFile => manifestActionParameters.Contains(extFile.Manifest.ActionParameter, StringComparer.OrdinalIgnoreCase)))
			{
				yield return externalFile.Manifest.ActionParameter;
			}
		}

		/// <summary>
		/// Returns all deleted file paths, which needs restore for the specified option filtered by controller versions/type.
		/// </summary>
		/// <param name="optionDescription">The option description.</param>
		/// <param name="controllerExternalFiles">The external files assigned to the controller.</param>
		/// <param name="controllerType">The controller type.</param>
		/// <param name="controllerVersion">The controller version.</param>
		/// <returns>List of all deleted files, which needs restore.</returns>
		public IEnumerable<string> GetFileDeleteFilesToRestore(
			[NotNull] IOptionDescription optionDescription,
			[NotNull] IEnumerable<IExternalFile> controllerExternalFiles,
			ControllerType controllerType,
			[NotNull] Version controllerVersion)
		{
			IList<DependencyFileInfoContainer<string>> filePathDeletes = optionDescription.GetFileDeleteContainers();

			if (!filePathDeletes.Any())
			{
				yield break;
			}

			// Paths of files still on the controller; anything listed for the option but absent
			// here was deleted and needs restoring.
			var externalFileManifestActionParameters = controllerExternalFiles.Select(externalFile => externalFile.Manifest.ActionParameter).ToList();

			var commonAndMatchingPlatformDependantFilePaths = GetCommonAndMatchingPlatformDependantFilePaths(
				controllerType,
				controllerVersion,
				filePathDeletes);

			// Case-insensitive comparison, so a path differing only in letter case counts as
			// present and is not restored.
			foreach (var deleteFile in commonAndMatchingPlatformDependantFilePaths.Where(filePath => !externalFileManifestActionParameters.Contains(filePath, StringComparer.OrdinalIgnoreCase)))
			{
				yield return deleteFile;
			}
		}

		/// <summary>
		/// An entry with no dependency nodes applies to every controller; otherwise only its first
		/// platform node decides, and entries whose nodes contain no platform node are never
		/// returned.
		/// </summary>
		private static IEnumerable<string> GetCommonAndMatchingPlatformDependantFilePaths(
			ControllerType controllerType,
			Version controllerVersion,
			IEnumerable<DependencyFileInfoContainer<string>> filePathDeletes)
		{
			// Produces a string such as "KRC4 V8.3.22" from type and version, matched by prefix
			// against the node's formatted text.
			var controller = string.Format("{0} V{1}", controllerType, controllerVersion);

			foreach (var filePathDeleteInfoContainer in filePathDeletes)
			{
				if (filePathDeleteInfoContainer.DependencyFileInfo.DependencyNodeDatas.Count == 0)
				{
					yield return filePathDeleteInfoContainer.ReferenceClass;
				}
				else
				{
					var filePlatformNodeData = filePathDeleteInfoContainer.DependencyFileInfo.DependencyNodeDatas.OfType<PlatformDependencyNodeData>().FirstOrDefault();
					if (filePlatformNodeData != null)
					{
						var dependencyNodeString = filePlatformNodeData.ToFormattedDependencyNodeDataString(false);
						// Prefix match means a node text like "KRC4 V8.3" selects every 8.3.x
						// version of that type; the comparison is culture-sensitive and
						// case-sensitive.
						if (controller.StartsWith(dependencyNodeString))
						{
							yield return filePathDeleteInfoContainer.ReferenceClass;
						}
					}
				}
			}
		}
	}
}
