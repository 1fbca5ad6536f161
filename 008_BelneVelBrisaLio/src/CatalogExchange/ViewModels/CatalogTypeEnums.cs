namespace BelneVel.BrisaLio.CatalogExchange.ViewModels
{
    /// <summary>
    /// The catalogs the catalog exchange dialog can replace.
    /// </summary>
    public enum CatalogTypeEnums
    {
        Robots,
        ExternalKinematics,
    }
}
