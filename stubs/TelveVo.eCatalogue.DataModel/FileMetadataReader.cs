// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System.IO;
using TelveVo.eCatalogue.DataModel.Data.Entities;

namespace TelveVo.eCatalogue.DataModel.FileIO
{
    /// <summary>Reads the catalogue metadata stored in a component file.</summary>
    public static class FileMetadataReader
    {
        /// <summary>
        /// The host reads the metadata part of its component file; that file format is not available here,
        /// so no metadata can be read from any file.
        /// </summary>
        public static T GetMetadataItem<T>(string localFilePath) where T : Item, new()
        {
            if (!File.Exists(localFilePath))
            {
                throw new FileNotFoundException("Component file not found.", localFilePath);
            }

            throw new InvalidDataException("The catalogue metadata of the component file " + localFilePath + " cannot be read: the host's component file format is not available here.");
        }
    }
}
