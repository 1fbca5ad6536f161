using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
	/// <summary>
	/// Converter methods for <see cref="FileDeleteMetaData"/>.
	/// </summary>
	public static class FileDeleteMetaDataConverter
	{
		/// <summary>
		/// Converts file delete data into a collection of <see cref="DependencyFileInfoContainer{T}"/>. 
		/// The <see cref="FileDeleteMetaData.FilePaths"/> do not contain any <see cref="DependencyNodeData"/>.
		/// All elements in <see cref="FileDeleteMetaData.PlatformFileDeletes"/> have a <see cref="PlatformDependencyNodeData"/>.
		/// </summary>
		/// <param name="fileDeleteMetaData">file deletes</param>
		/// <returns>all file deletes as <see cref="DependencyFileInfoContainer{T}"/></returns>
		public static IList<DependencyFileInfoContainer<string>> ConvertToExtendedFileInfoContainers(FileDeleteMetaData fileDeleteMetaData)
		{
			var fileInfos = new List<DependencyFileInfoContainer<string>>();
			// A null input gives an empty list, not an exception.
			if (fileDeleteMetaData == null)
			{
				return fileInfos;
			}
			foreach (var nonPlatformString in fileDeleteMetaData.FilePaths)
			{
				// General paths get an empty DependencyFileInfo, which marks them as applying to
				// every platform.
				fileInfos.Add(new DependencyFileInfoContainer<string>(new DependencyFileInfo(), nonPlatformString));
			}
			foreach (var platformDelete in fileDeleteMetaData.PlatformFileDeletes)
			{
				foreach (var nonPlatformString in platformDelete.FilePaths)
				{
					var fileInfo = new DependencyFileInfo();
					// Each platform path gets its own DependencyFileInfo that holds only its
					// platform and version.
					fileInfo.DependencyNodeDatas.Add(new PlatformDependencyNodeData(platformDelete.TargetPlatform, platformDelete.TargetVersion));
					fileInfos.Add(new DependencyFileInfoContainer<string>(fileInfo, nonPlatformString));
				}
			}
			return fileInfos;
		}

		/// <summary>
		/// Converts extended file info containers with containers that don't have any <see cref="DependencyNodeData"/> into
		/// <see cref="FileDeleteMetaData.FilePaths"/>, those that do, into <see cref="FileDeleteMetaData.PlatformFileDeletes"/> with a <see cref="PlatformDependencyNodeData"/>.
		/// </summary>
		/// <param name="filePathDeletes">file deletes as <see cref="DependencyFileInfoContainer{T}"/></param>
		/// <returns>structured file deletes</returns>
		public static FileDeleteMetaData ConvertToFileDeleteMetaData(IList<DependencyFileInfoContainer<string>> filePathDeletes)
		{
			var result = new FileDeleteMetaData();
			// Containers with no dependency data at all are the ones that apply to every platform.
			result.FilePaths.AddRange(filePathDeletes.Where(x => x.DependencyFileInfo.DependencyNodeDatas.Count == 0).Select(x => x.ReferenceClass));
			foreach (var file in filePathDeletes.Where(x => x.DependencyFileInfo.DependencyNodeDatas.Any()))
			{
				// Any container that has dependency data must hold a PlatformDependencyNodeData,
				// or First throws.
				var platformNodeData = file.DependencyFileInfo.DependencyNodeDatas.OfType<PlatformDependencyNodeData>().First();
				// Paths with the same controller type and the same version string go into one
				// group. For example, two paths for the same type and version give one
				// PlatformFileDelete that holds both paths.
				var platformFileDelete = result.PlatformFileDeletes.FirstOrDefault(x => x.TargetPlatform == platformNodeData.ControllerType && x.TargetVersion == platformNodeData.Version);
				if (platformFileDelete == null)
				{
					platformFileDelete = new PlatformFileDelete
					{
						TargetPlatform = platformNodeData.ControllerType,
						TargetVersion = platformNodeData.Version
					};
					result.PlatformFileDeletes.Add(platformFileDelete);
				}
				platformFileDelete.FilePaths.Add(file.ReferenceClass);
			}
			return result;
		}
	}
}
