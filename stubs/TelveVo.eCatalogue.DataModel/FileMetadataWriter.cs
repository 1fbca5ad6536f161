// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using TelveVo.eCatalogue.DataModel.Data.Entities;

namespace TelveVo.eCatalogue.DataModel.FileIO
{
    /// <summary>Writes the catalogue metadata into a component file.</summary>
    public class FileMetadataWriter
    {
        /// <summary>The host's component file format is not available here: nothing is written.</summary>
        public bool TryWriteToFile(Item item)
        {
            return false;
        }
    }
}
