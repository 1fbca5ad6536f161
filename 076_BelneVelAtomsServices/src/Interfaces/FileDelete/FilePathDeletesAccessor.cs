using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;

namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
	internal static class FilePathDeletesAccessor
	{
		/// <summary>
		/// Name of the property node that is used to persist file deletes.
		/// </summary>
		private const string FileDeleteNodeName = "FileDelete";

		/// <summary>
		/// Writes the file deletes into the properties structure.
		/// </summary>
		/// <param name="optionDescription">option description object of the option package</param>
		/// <param name="filePathDeletes">file deletes defined by the option package developer</param>
		internal static void CreateFilePathDeletes(IOptionDescription optionDescription, IList<DependencyFileInfoContainer<string>> filePathDeletes)
		{
			// Paths without dependency data are written to the general list, and paths with
			// dependency data are grouped by platform and version.
			FileDeleteMetaData fileDeleteMetaData = FileDeleteMetaDataConverter.ConvertToFileDeleteMetaData(filePathDeletes);
			// The whole set of deletes is stored as one XML string in a single property under a
			// fixed name.
			optionDescription.PropertiesRoot.CreateProperty(FileDeleteNodeName, fileDeleteMetaData.SerializeObject());
		}

		/// <summary>
		/// Reads file deletes from the properties structure.
		/// </summary>
		/// <param name="optionDescription">option description object of the option package</param>
		/// <returns>list of file deletes</returns>
		internal static IList<DependencyFileInfoContainer<string>> GetFilePathDeletes(IOptionDescription optionDescription)
		{
			IPropertyDescription propertyDescription = optionDescription.PropertiesRoot.GetProperty(FileDeleteNodeName);
			// An option that has no stored property is treated as having no file deletes, so an
			// empty list is returned.
			FileDeleteMetaData fileDeleteMetaData = propertyDescription == null ? new FileDeleteMetaData() : propertyDescription.Value.ToString().DeserializeToObject<FileDeleteMetaData>();
			return FileDeleteMetaDataConverter.ConvertToExtendedFileInfoContainers(fileDeleteMetaData);
		}
	}
}
