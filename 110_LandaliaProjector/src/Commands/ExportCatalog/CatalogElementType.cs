/*
 * Kinds of catalog element distinguished by the catalog export.
 */
namespace Landalia.Projector.Commands.ExportCatalog
{
    public enum CatalogElementType
    {
        Controllers,
        RobotsAndExtKins,
        Robots,
        ExternalKinematics
    }
}
