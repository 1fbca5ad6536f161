/*
 * Bundles five profile helpers so that one object can be passed around instead of each helper
 * separately. The values are set once in the constructor and exposed through get-only properties.
 */
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Logic;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    /// <summary>
    /// The helpers the profile manager works with, handed over as one.
    /// </summary>
    public class OptionProfileUtils
    {
        /// <summary>
        /// The arguments are stored as given, without null checks. All holders of this object share
        /// the same helper instances, since none of them can be replaced later.
        /// </summary>
        public OptionProfileUtils(IOptionProfileManager optionProfileManager, IOptionProfileNameValidator optionProfileNameValidator, IOptionProfileAdapterCreator optionProfileAdapterCreator,
            IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover, IOptionCatalogStore optionCatalogStore)
        {
            this.OptionProfileManager = optionProfileManager;
            this.OptionProfileNameValidator = optionProfileNameValidator;
            this.OptionProfileAdapterCreator = optionProfileAdapterCreator;
            this.OptionAndOptionDependenciesRemover = optionAndOptionDependenciesRemover;
            this.OptionCatalogStore = optionCatalogStore;
        }

        public IOptionProfileManager OptionProfileManager { get; }

        public IOptionProfileNameValidator OptionProfileNameValidator { get; }

        public IOptionProfileAdapterCreator OptionProfileAdapterCreator { get; }

        public IOptionAndOptionDependenciesRemover OptionAndOptionDependenciesRemover { get; }

        public IOptionCatalogStore OptionCatalogStore { get; }
    }
}
