// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
namespace TelveVo.eCatalogue.DataModel.Data.Entities
{
    /// <summary>A named value in an item's metadata.</summary>
    public class Property
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
