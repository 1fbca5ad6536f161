/*
 * Upgrade step contract that fills in missing icons in the DTM catalog.
 */
namespace BelneVel.Dtms.Base.Base.Upgrade
{
    public interface IDtmCatalogUgprader
    {
        void UpdateMissingDtmCatalogIcons();
    }
}
