// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
namespace TelveVo.eCatalogue.DataModel.Data.Entities
{
    public enum CollectionRole
    {
        None,
        Afc,
    }
}
