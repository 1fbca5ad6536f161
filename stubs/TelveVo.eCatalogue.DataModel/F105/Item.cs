// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
namespace TelveVo.eCatalogue.DataModel.Data.Entities
{
    /// <summary>An item of the catalogue.</summary>
    public class Item
    {
    }
}
