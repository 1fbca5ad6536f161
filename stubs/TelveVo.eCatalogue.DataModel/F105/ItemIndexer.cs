// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
namespace TelveVo.eCatalogue.DataModel.Indexer
{
    /// <summary>Indexes the catalogue's sources.</summary>
    public class ItemIndexer
    {
    }
}
