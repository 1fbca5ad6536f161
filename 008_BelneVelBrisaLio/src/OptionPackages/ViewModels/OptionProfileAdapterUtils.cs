using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    /// <summary>
    /// What a profile's options are listed with: the shared catalog store, their preparation and restart
    /// states, and whether their catalogs are loaded.
    /// </summary>
    public class OptionProfileAdapterUtils
    {
        public IOptionCatalogStore OptionCatalogStoreCache { get; set; }

        public PreparationState PreparationState { get; set; }

        public bool RestartRequired { get; set; }

        public bool RebootRequired { get; set; }

        public bool LoadCatalog { get; set; }
    }
}
