// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System.IO;
using TelveVo.eCatalogue.DataModel.Data.Entities;

namespace TelveVo.eCatalogue.DataModel.FileIO
{
    /// <summary>Reads the catalogue metadata stored in a component file.</summary>
    public static class FileMetadataReader
    {
        /// <summary>The host reads the metadata part of the component file; here the item only names the file.</summary>
        public static T GetMetadataItem<T>(string localFilePath) where T : Item, new()
        {
            if (!File.Exists(localFilePath))
            {
                throw new FileNotFoundException("Component file not found.", localFilePath);
            }

            return new T { Name = Path.GetFileNameWithoutExtension(localFilePath), LocalFilePath = localFilePath };
        }
    }
}
