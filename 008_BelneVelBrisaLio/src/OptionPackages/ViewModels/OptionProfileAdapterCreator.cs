/*
 * Builds the bindable view-model objects for option profiles: a ProfileData for a profile, and an
 * InstalledOptionData for each option package in it, with the package icon read from its extracted
 * icon file. ExtendedProfileToProfileData calls CreateOptionData once per option. It also wires
 * the new ProfileData so that its property changes are reported through the profile manager view
 * model.
 */
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    public class OptionProfileAdapterCreator : IOptionProfileAdapterCreator
    {
        public ProfileData ExtendedProfileToProfileData(ExtendedOptionProfile profile, IOptionCatalogStore catalogStore, IProfileManagerViewModel profileManagerViewModel)
        {
            var profileData = new ProfileData();
            // The handler is subscribed before the fields are filled, so setting Name and IsActive
            // below already raises forwarded notifications such as "Profiles.Name" on the manager
            // view model.
            profileData.PropertyChanged += delegate(object sender, PropertyChangedEventArgs args)
            {
                profileManagerViewModel.FirePropertyChangedWithoutVerify("Profiles." + args.PropertyName);
            };
            profileData.Name = profile.Name;
            profileData.IsActive = profile.IsActive;
            profileData.IsDefault = profile.IsDefault;
            profileData.Profile = profile;

            // Catalogs are loaded only when the profile is active, so options of inactive profiles
            // get no LoadedOptionCatalog. Every option starts with PreparationState.None and with
            // no restart or reboot flag.
            profile.Options.Select(option => CreateOptionData(option, catalogStore, PreparationState.None, false, false, profile.IsActive)).ForEach(option => profileData.InstalledOptions.Add(option));

            return profileData;
        }

        public InstalledOptionData CreateOptionData(LandaliaOptionPackage option, IOptionCatalogStore optionCatalogStore, PreparationState preparationState, bool applicationRestartRequired, bool rebootRequired, bool loadCatalog = true)
        {
            var optionData = new InstalledOptionData();
            if (loadCatalog)
            {
                optionData.LoadedOptionCatalog = optionCatalogStore.LoadCatalog(option.Path, option.Name);
            }

            optionData.Image = GetImage(option);
            optionData.RebootRequired = rebootRequired;
            optionData.ApplicationRestartRequired = applicationRestartRequired;
            optionData.PreparationState = preparationState;
            optionData.Package = option;
            optionData.Name = option.DisplayName;

            return optionData;
        }

        /// <summary>
        /// Returns bitmap source of image from kop file.
        /// </summary>
        private static ImageSource GetImage(LandaliaOptionPackage landaliaOptionPackage)
        {
            // Only a missing file is handled, by returning an empty BitmapImage; any other error
            // while opening or decoding the file reaches the caller.
            var path = OptionPackageAccess.Instance.ExtractIcon(landaliaOptionPackage);

            BitmapSource image;
            try
            {
                // Use using block to explicitly dispose object after usage (implicit disposure by garbage collection is slow!)
                using (var stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    // OnLoad decodes the whole image now, so the frame stays usable after the
                    // stream is closed at the end of the using block.
                    image = BitmapFrame.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                image = new BitmapImage();
            }

            return image;
        }
    }
}
