using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    /// <summary>
    /// Turns deployment package data into the view model objects used by the option package
    /// screens.
    /// </summary>
    public interface IOptionProfileAdapterCreator
    {
        /// <summary>
        /// Creates an <see cref="InstalledOptionData"/>.
        /// </summary>
        /// <param name="option">The <see cref="LandaliaOptionPackage"/> which is used as input for the creation.</param>
        /// <param name="optionCatalogStore">The instance of <see cref="IOptionCatalogStore"/> which is used to retrieve the <see cref="LocalOptionData"/> from when <paramref name="option"/> provides an identifier.</param>
        /// <param name="preparationState">The preparation state.</param>
        /// <param name="applicationRestartRequired">Indicates whether an application restart might be required or not.</param>
        /// <param name="rebootRequired">Indicates whether a reboot is required or not.</param>
        /// <param name="loadCatalog">Indicates whether the catalog should be loaded or not.</param>
        InstalledOptionData CreateOptionData(LandaliaOptionPackage option, IOptionCatalogStore optionCatalogStore, PreparationState preparationState, bool applicationRestartRequired, bool rebootRequired, bool loadCatalog = true);

        /// <summary>
        /// The profile manager view model is passed in so the resulting profile data stays tied to
        /// the view model that owns the profile list.
        /// </summary>
        ProfileData ExtendedProfileToProfileData(ExtendedOptionProfile profile, IOptionCatalogStore catalogStore, IProfileManagerViewModel profileManagerViewModel);
    }
}
